using UnityEngine;

/// <summary>
/// The run's background: its layers scroll with the run, and its music plays.
/// </summary>
public class CSceneBackground : MonoBehaviour
{
	public static CSceneBackground instance;

	public AudioClip[] musics;
	public CBGLayer[] layers;
	public float layerWidth = 20;

	private float _lastDistance;

	void Awake()
	{
		instance = this;
		foreach (CBGLayer layer in layers)
		{
			layer.layerMinWidth = layerWidth;
		}
	}

	/// <summary>
	/// A game track; -1 a random one.
	/// </summary>
	public void BackGroundMusic(int index)
	{
		AudioClip clip = musics[index < 0 ? Random.Range(0, musics.Length) : index];
		CMusicManage.instance.PlayMusic(clip, CGameUI.instance.musicfadeTime);
	}

	void Update()
	{
		float distance = CGameManage.instance.distance;
		if (CGameManage.instance.gameState == EPlayState.PS_Running)
		{
			foreach (CBGLayer layer in layers)
			{
				layer.UpdateBG(distance - _lastDistance);
			}
		}
		_lastDistance = distance;
	}
}
