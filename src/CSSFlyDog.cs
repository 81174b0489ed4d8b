/*
 * Flying enemy that first shows a warning icon at the view's right edge, tracking the role's
 * height for a random prepare time, then flies left along a sine wave around the icon's height.
 * While preparing, the icon moves toward the role's y at a random follow speed and the dog stays
 * 10 units right of it. After that, the icon's clip 1 and the sound play once and the icon hides
 * when the dog passes it. Both are removed once the dog's local x reaches -10.
 */
using UnityEngine;

public class CSSFlyDog : CSSpecialObj 
{
	/// <summary>
	/// 预警图标
	/// </summary>
	public Uni2DSprite warningIconTemplate;

	private Uni2DSprite warningIcon;

	private float _prepareTime;

	private float _prepareTotalTime;

	private float _followVelocity ;

	/// <summary>
	/// 速度
	/// </summary>
	public float velocity = 1;

	/// <summary>
	/// 震动幅度
	/// </summary>
	public float range = 1;

	/// <summary>
	/// 震动速度
	/// </summary>
	public float shakeVelocity = 1;

	/// <summary>
	/// 遁走速度
	/// </summary>
	public float followVelocityMax = 1;

	/// <summary>
	/// 遁走速度
	/// </summary>
	public float followVelocityMin = 1.5f;

	/// <summary>
	/// 准备时间最小
	/// </summary>
	public float prepareTimeMin = 1;

	/// <summary>
	/// 准备时间最大
	/// </summary>
	public float prepareTimeMax = 2;

	void Start () 
	{
		_prepareTime = 0;

		_prepareTotalTime = Random.Range(prepareTimeMin,prepareTimeMax);

		_followVelocity = Random.Range(followVelocityMin,followVelocityMax);
		
		CSceneItem item = this.GetComponent<CSceneItem>();
		
		if(item!=null)
		{
			item.isLessen = false;
			item.triggerEvent = CSceneObjManage.instance.SceneItemTriggerEvent;
		}

		Vector3 position = new Vector3(sceneRight,role.transform.position.y,-0.1f);

		warningIcon = Instantiate(warningIconTemplate) as Uni2DSprite;
		warningIcon.transform.parent = this.transform.parent;
		warningIcon.transform.localPosition = position;
		
		
		this.transform.localPosition = position;
		warningIcon.transform.localPosition = position;
	}


	void Update () 
	{
		if(CGameManage.instance.isPause)
		{
			return;
		}


		if(_prepareTime<_prepareTotalTime)
		{
			_prepareTime+= Time.deltaTime;

			float d = (warningIcon.transform.position.y - role.transform.position.y);

			// Only the sign of the gap is used, so the icon moves at a constant _followVelocity
			// toward the role and can overshoot by up to one frame's step.
			d = Time.deltaTime*_followVelocity*(d<0?1:-1);

			warningIcon.transform.Translate(0,d,0);

			this.transform.position = warningIcon.transform.position + new Vector3(10,0,0);
		}
		else
		{

			// The clip index check makes the switch to clip 1 and the sound happen only on the
			// first attack frame.
			if(warningIcon.spriteAnimation.CurrentClipIndex!=1)
			{
				warningIcon.spriteAnimation.Play(1);
				audio.Play();
			}

			float x = this.transform.localPosition.x - velocity*Time.deltaTime;
			
			
			// The wave's phase comes from x, so the path depends only on horizontal position.
			this.transform.localPosition = new Vector3(x,Mathf.Sin(x*shakeVelocity)*range+warningIcon.transform.position.y,this.transform.localPosition.z);

			if(this.transform.position.x < warningIcon.transform.position.x)
			{
				warningIcon.renderer.enabled = false;
			}

			if(this.transform.localPosition.x<=-10)
			{
				if(warningIcon!=null)
				{
					Destroy(warningIcon.gameObject);
					warningIcon = null;
				}

				BaseDestroyThis();
			}
		}


	}
}
