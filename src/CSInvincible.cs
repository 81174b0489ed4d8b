/*
 * Keeps the role invincible for 5 seconds, reasserting the flag each frame, and clears it when the
 * skill is destroyed.
 */
using UnityEngine;

public class CSInvincible : CSSkill 
{
	private CSRole _role;

	void Awake()
	{
		_duration = 5;

		_role = this.GetComponent<CSRole>();

		_role.mIsInvincible = true;
	}


	void Start () 
	{
	
	}

	protected override void OnUpdate ()
	{
		// Set every frame because CSSpurt clears the flag when it ends.
		_role.mIsInvincible = true;


		_duration -= Time.deltaTime;

		if(_duration <0)
		{
			this.DestroyThis();

			return;
		}


	}

	protected override void destroyCallBack ()
	{
		if(_role!=null)
		{
			_role.mIsInvincible = false;
		}

		base.destroyCallBack ();
	}
}
