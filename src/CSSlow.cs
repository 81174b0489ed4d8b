using UnityEngine;

public class CSSlow : CSSkill 
{
	private CSRole _role;
	 
	private float _slowRota = 0.5f;
	
	void Start () 
	{
		_role = this.GetComponent<CSRole>();

		// Applied additively and undone in destroyCallBack, so slow and sprint stack. For
		// example, a scale of 1 becomes 0.5.
		_role.mVelocityScale -= _slowRota;
	}

	void Awake()
	{
		_duration = 8;
	}
	
	protected override void OnUpdate ()
	{
		_duration -= Time.deltaTime;
		
		if(_duration <0)
		{
			this.DestroyThis();
			
			return;
		}
		
		
	}

	protected override void destroyCallBack ()
	{
		_role.mVelocityScale += _slowRota;
		
		base.destroyCallBack ();
	}
}
