using UnityEngine;

public class CSSpurt : CSSkill 
{
	private CSRole _role;

	private bool isDestroying;
	
	/// <summary>
	/// Added to the speed scale in Start, then removed gradually at the end.
	/// </summary>
	private float _spurtRota = 3.6f;
	
	void Awake()
	{
		_duration = 5;
	}

	
	void Start () 
	{
		_role = this.GetComponent<CSRole>();
		
		_role.mVelocityScale += _spurtRota;

		Camera.main.transform.parent.animation.Play();
	}

	/// <summary>
	/// Does not remove the skill. It starts the ramp-down in OnUpdate, and base.DestroyThis runs
	/// when the ramp finishes.
	/// </summary>
	public override void DestroyThis ()
	{
		isDestroying = true;

		Camera.main.transform.parent.animation.Stop();
	}
	
	protected override void OnUpdate ()
	{
		_role.mIsInvincible = true;
		

		_duration -= Time.deltaTime;

		if(isDestroying)
		{

			// Takes 5 off the scale per second, so the full 3.6 fades in about 0.72 s. The final
			// step is removed in destroyCallBack, so exactly 3.6 is taken off in total.
			float s = 5*Time.deltaTime;

			if(s>=_spurtRota)
			{
				base.DestroyThis();
			}
			else
			{
				_spurtRota-=s;

				_role.mVelocityScale-=s;
			}
		}
		
		// _duration keeps falling during the ramp, so this branch repeats each frame. It only sets
		// the flag again and stops the camera animation again.
		if(_duration <0)
		{
			this.DestroyThis();
			
			return;
		}

		// Same coin pull as CSAbsorbGold: a 5-unit radius at 40 units per second.
		float d = 5;

		float absorbVelocity = 40;
		
		float offset = absorbVelocity*Time.deltaTime;
		
		foreach(GameObject item in CSceneObjManage.instance.itemList)
		{
			if(item==null)
				continue;

			CSceneItem coin = item.GetComponent<CSceneItem>();
			
			if(coin != null && coin.itemType == SceneItemType.Coin)
			{
				float d2 = Vector3.Distance(this.transform.position,coin.transform.position);
				
				if(d2<d&&coin.isValid)
				{
					Vector3 direction = (this.transform.position - coin.transform.position);
					
					float f = offset/d2;
					
					
					coin.transform.position += direction*f;
				}
			}
		}	
	}
	
	protected override void destroyCallBack ()
	{
		_role.mVelocityScale-=_spurtRota;

		_role.mIsInvincible = false;

		base.destroyCallBack ();

		// Adds one second of invincibility after the sprint. Awake sets 5 seconds first, and
		// SetDuration then shortens it.
		CSInvincible skill = _role.gameObject.AddComponent<CSInvincible>();

		skill.SetDuration(1);
	}
}
