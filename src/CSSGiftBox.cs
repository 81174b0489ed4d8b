/*
 * Flying gift box that carries one scene item picked by weight and moves it left along a sine
 * path. Start randomizes speed, wavelength, center height and phase, and places the box just past
 * the right view edge. CreateItem picks from _items and attaches a trail effect. Update moves only
 * the item, not the box, and removes the box when a challenge starts or the item passes world x
 * -5.
 */
using UnityEngine;

/// <summary>
/// 礼物盒
/// </summary>
public class CSSGiftBox : CSSpecialObj 
{
	public float velocityMin = 1;

	public float velocityMax = 10;

	public float centerYMin = -3;

	public float centerYMax = 3;

	public float wavelengthMin = 0.1f;

	public float wavelengthMax = 2;

	public float lifeOffsetMax = 5;

	private float velocity = 1;

	private Uni2DSprite _box;

	[SerializeField]
	private CBoxItem[] _items;

	/// <summary>
	/// 拖尾特效
	/// </summary>
	public GameObject trailEffect;

	private float centerY;

	private float lifeOffset;

	private float wavelength;

	private float heightRange;

	private CSceneItem _item;

	void Start () 
	{
		float position = sceneRight+0.5f;
		velocity = Random.Range(velocityMin,velocityMax);
		wavelength = Random.Range(wavelengthMin,wavelengthMax);
		centerY = Random.Range(centerYMin,centerYMax);
		lifeOffset = Random.Range(0,lifeOffsetMax);
		// Keeps the wave inside the view: with orthographic size 5 and centerY 2, the amplitude is
		// 2.4, so y spans -0.4 to 4.4, at most 4.4 against a half-height of 5.
		heightRange = Camera.main.orthographicSize-0.6f-Mathf.Abs(centerY);


		this.transform.localPosition = new Vector3(position,0,this.transform.localPosition.z);


		CreateItem();
	}

	void CreateItem()
	{
		float total = 0;
		
		foreach(CBoxItem o in _items)
		{
			total += o.probability;
		}
		
		float p = Random.Range(0f,total);

		Debug.Log(p);

		int picked = 0;
		
		float sum = 0;
		
		for(int i=0;i<_items.Length;i++)
		{
			sum += _items[i].probability;

			// Weighted pick: with weights 1 and 3 and p = 2.5, the sums are 1 then 4, so index 1
			// is chosen; picked stays 0 if p equals the total.
			if(p<sum)
			{
				picked = i;
				break;
			}
		}


		_item = Instantiate(_items[picked].item) as CSceneItem;
		_item.transform.parent = this.transform;
		_item.transform.localPosition = new Vector3(0,0,-1);
		_item.triggerEvent = CSceneObjManage.instance.SceneItemTriggerEvent;


		GameObject effect = Instantiate(trailEffect) as GameObject;

		effect.transform.parent = _item.transform;
		effect.transform.localPosition = Vector3.zero;

	}

	void Update () 
	{


		if(CGameManage.instance!=null)
		{
			if(CGameManage.instance.isChalenge)
			{
				this.BaseDestroyThis();
			}

			if(CGameManage.instance.isPause)
			{
				return;
			}
		}


		if(_item!=null)
		{
			float x = _item.transform.localPosition.x - velocity*Time.deltaTime;


			Vector3 position;
			
			position.x = x;
			// Position is recomputed from x alone each frame.
			position.y = Mathf.Sin(x/wavelength+lifeOffset)*heightRange+centerY;
			position.z = _item.transform.localPosition.z;



			_item.transform.localPosition = position;

			if(_item.transform.position.x<-5)
			{
				BaseDestroyThis();
			}

		}

	}


	[System.Serializable]
	public class CBoxItem
	{
		public float probability;
		public CSceneItem item;
	}
}
