using UnityEngine;

/// <summary>
/// Base class for timed effects on the role. Subclasses count _duration down in OnUpdate and call
/// DestroyThis.
/// </summary>
public class CSSkill : MonoBehaviour 
{
	public GameObject effectdisappearTmp;

	protected float _duration;

	protected EEffectType effectType;

	protected hidEffect deHidEffect;

	public void setHidDelegate(EEffectType type,hidEffect de)
	{
		effectType = type;
		deHidEffect = de;
	}

	public void SetDuration(float time)
	{
		_duration = time;
	}

	private CEBlink blink;

	/// <summary>
	/// Order: the hide delegate is notified, then subclass cleanup runs, then the vanish effect
	/// spawns. Only this component is removed, not the GameObject.
	/// </summary>
	public virtual void DestroyThis()
	{
		if(deHidEffect!=null)
		{
			deHidEffect(effectType);
		}

		destroyCallBack();

		if(effectdisappearTmp!=null)
		{
			GameObject effect = Instantiate(effectdisappearTmp) as GameObject;

			effect.transform.position = this.transform.position;

		}


		Destroy(this);
	}

	void Update () 
	{
		// The first frame only fetches CEBlink. Without a CEBlink there is never any blinking.
		if(blink==null)
		{
			blink = GetComponent<CEBlink>();
		}
		else
		{
			// Blinks during the last second of _duration. Raising the duration above 1 stops the
			// blinking again.
			if(_duration <= 1&&blink.enabled==false)
			{
				blink.enabled = true;
			}

			if(_duration > 1&&blink.enabled==true)
			{
				blink.enabled = false;
			}
		}


		OnUpdate();


	}

	/// <summary>
	/// The skill's work each frame, after the blink check.
	/// </summary>
	protected virtual void OnUpdate()
	{
		
	}

	/// <summary>
	/// The skill's cleanup, run by DestroyThis before the vanish effect.
	/// </summary>
	protected virtual void destroyCallBack()
	{
		if(blink!=null)
		{
			blink.enabled = false;
		}

	}
}

/// <summary>
/// The effect that a skill shows on the role.
/// </summary>
public enum EEffectType
{
	ET_AbsorbGold,
	ET_Invincible,
	ET_Slow
}

public delegate void hidEffect(EEffectType type);
