/*
 * Pulls coins within 5 units toward the role for 8 seconds, then removes itself.
 */
using UnityEngine;

public class CSAbsorbGold : CSSkill 
{
	private float _velocity = 40;

	private float _distance = 5;

	void Awake()
	{
		_duration = 8;
	}

	protected override void OnUpdate ()
	{
		_duration-=Time.deltaTime;

		if(_duration<0)
		{
			this.DestroyThis();
			return;
		}

		float offset = _velocity*Time.deltaTime;

		foreach(GameObject coin in CSceneObjManage.instance.itemList)
		{
			CSceneItem item = coin.GetComponent<CSceneItem>();

			if(item != null && item.itemType == SceneItemType.Coin)
			{
				float d = Vector3.Distance(this.transform.position,item.transform.position);

				if(d<_distance&&item.isValid)
				{
					Vector3 direction = (this.transform.position - item.transform.position);

					// Scaling direction by offset/d moves a coin exactly offset units closer: at
					// 40 units per second and 0.02 s a frame, 0.8 units.
					float f = offset/d;


					item.transform.position += direction*f;
				}
			}
		}				
	}
}
