using UnityEngine;

/// <summary>
/// Loads sceneLevel once the scene has started.
/// </summary>
public class CLoadScene : MonoBehaviour
{
	public int sceneLevel;

	void Update()
	{
		enabled = false;
		Application.LoadLevel(sceneLevel);
	}
}
