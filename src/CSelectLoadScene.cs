/*
 * Loads the oldUser scene index when tips.bin exists in persistent data, newUser otherwise.
 */
using UnityEngine;
using System.IO;

public class CSelectLoadScene : MonoBehaviour {
	public int newUser;
	public int oldUser;
	public CLoadScene loadScene;

	void Start () {
		if(File.Exists(Application.persistentDataPath+"/tips.bin")){
			SetLoadIndex(oldUser);
		}else{
			SetLoadIndex(newUser);
		}
	}

	/// <summary>
	/// With loadScene set, only its target changes; otherwise the scene loads immediately.
	/// </summary>
	private void SetLoadIndex(int index){
		if (loadScene != null) {
						loadScene.sceneLevel = index;
				} else {
			Application.LoadLevel(index);
				}
	}
	
}
