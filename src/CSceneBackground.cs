using UnityEngine;

/// <summary>
/// The run's background: its layers and its music.
/// </summary>
public class CSceneBackground : MonoBehaviour
{
	public static CSceneBackground instance;

	public AudioClip[] musics;

	void Awake()
	{
		instance = this;
	}

	public void BackGroudMusic(int index)
	{
	}
}
