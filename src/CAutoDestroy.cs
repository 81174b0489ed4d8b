/*
 * Destroys its game object on the first frame its legacy animation is not playing.
 */
using UnityEngine;
using System.Xml.Serialization;
using LitJson;

/// <summary>
/// 自动销毁
/// </summary>
public class CAutoDestroy : MonoBehaviour 
{

	void Start () 
	{
	
	}
	
	void Update () 
	{
		if(!animation.isPlaying)
		{
			Destroy(this.gameObject);
		}
	}
}
