using UnityEngine;

public class CSceneItem : MonoBehaviour 
{
	/// <summary>
	/// 物件类型
	/// </summary>
	[SerializeField]
	private SceneItemType _itemType;
	
	/// <summary>
	/// 触发事件
	/// </summary>
	public TriggerEvent triggerEvent;

	/// <summary>
	/// 声音特效
	/// </summary>
	public AudioClip sound;

	/// <summary>
	/// 视觉特效
	/// </summary>
	public GameObject effect;

	/// <summary>
	/// 特效类型
	/// </summary>
	public ESceneItemEffectType effectType;

	/// <summary>
	/// 是否有效
	/// </summary>
	[HideInInspector]
	public bool isValid = true;

	/// <summary>
	/// 是否被缩小效果影响
	/// </summary>
	public bool isLessen = true;
	
	public SceneItemType itemType
	{
		set{_itemType = value;}
		get{return _itemType;}
	}

	/// <summary>
	/// Base trigger, used by items that do not override it. Invalid items ignore all contacts.
	/// </summary>
	protected virtual void OnTriggerEnter(Collider other)
	{
		if(isValid == false)
		{
			return;
		}
		
		if(triggerEvent!=null)
		{
			triggerEvent(this,other);
		}
		
		// The handler may set isValid to false. Only then, and only when isLessen is true, is the
		// object hidden. Otherwise the handler has to remove it.
		if(isValid==false&&isLessen == true)
		{
			this.gameObject.SetActive(false);
		}
	}

	protected float sceneRight
	{
		// Full width of the orthographic view in world units: half height times aspect, doubled.
		// For example, 960x640 with size 3.2 gives 9.6.
		get{return Screen.width*(Camera.main.orthographicSize/Screen.height)*2;}
	}

	/// <summary>
	/// 触发事件
	/// </summary>
	public delegate void TriggerEvent(CSceneItem item,Collider other);
}

/// <summary>
/// Kinds of scene items, as the level data names them.
/// </summary>
public enum SceneItemType
{
	Coin,
	Clown,
	FireRing,
	Magnet,
	Invincible,
	Slow,
	Enemy
}

/// <summary>
/// Where a taken item's effect shows: where the item was, or on the role.
/// </summary>
public enum ESceneItemEffectType
{
	SET_AtItem,
	SET_AtRole
}
