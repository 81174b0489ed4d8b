/*
 * Sets the tint alpha of every child renderer to half the tween factor each tween update, and puts
 * it back to 0.5 when disabled. CSSkill turns it on in a skill's last second.
 */
using UnityEngine;

public class CEBlink : UITweener 
{
	protected Renderer[] parts;


	void Start () 
	{
		parts = GetComponentsInChildren<Renderer>();
	}


	protected override void OnUpdate (float factor, bool isFinished)
	{
		foreach(Renderer r in parts)
		{
			if(r != null && r.material!=null)
			{
				r.material.SetColor("_TintColor",new Color(0.5f,0.5f,0.5f,0.5f * factor));
			}
		}
	}

	private void OnDisable()
	{
		foreach(Renderer r in parts)
		{
			if(r != null && r.material!=null)
			{
				r.material.SetColor("_TintColor",new Color(0.5f,0.5f,0.5f,0.5f));
			}
		}
	}
}
