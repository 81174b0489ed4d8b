using UnityEngine;

/// <summary>
/// Music and sound effects: one looping track with a fade in, effects on the same source, and one
/// switch for all game sound.
/// </summary>
public class CMusicManage : MonoBehaviour
{
	public static CMusicManage instance;

	private AudioSource _source;
	private float _fadeTime;

	void Awake()
	{
		instance = this;
		_source = GetComponent<AudioSource>();
		if (_source == null)
		{
			_source = gameObject.AddComponent<AudioSource>();
		}
	}

	public void PlayMusic(AudioClip clip, float fadeTime)
	{
		_fadeTime = fadeTime;
		_source.clip = clip;
		_source.loop = true;
		_source.volume = fadeTime > 0 ? 0 : 1;
		_source.Play();
	}

	void Update()
	{
		if (_source.volume < 1)
		{
			_source.volume = Mathf.Min(1, _source.volume + Time.deltaTime / _fadeTime);
		}
	}

	public static void SoundSwitch(bool isOn)
	{
		if (instance != null)
		{
			instance._source.mute = !isOn;
		}
	}

	/// <summary>
	/// An effect, heard unless sound is off.
	/// </summary>
	public static void PlayOneShot(AudioClip clip)
	{
		if (instance != null)
		{
			instance._source.PlayOneShot(clip);
		}
	}
}
