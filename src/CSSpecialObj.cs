/*
 * Base for special scene objects: holds spawn settings, the current role and a destroy callback.
 * BaseDestroyThis hands the object to destroyThis when one is set and otherwise destroys the game
 * object itself, so whoever sets the callback takes over removal.
 */
using UnityEngine;

public class CSSpecialObj : MonoBehaviour 
{
	public float rota;

	public float distance;

	public int districtMin;

	public int districtMax;

	/// <summary>
	/// 特殊物件销毁事件
	/// </summary>
	public DestroyThis destroyThis;

	/// <summary>
	/// 当前角色关联
	/// </summary>
	[HideInInspector]
	public CSRole role;

	/// <summary>
	/// 最后关卡索引
	/// </summary>
	[HideInInspector]
	public int lastDistrict;
	
	protected float sceneRight
	{
		// View width in world units: orthographic size is half the view height, so this is the
		// aspect ratio times twice the size.
		get{return Screen.width*(Camera.main.orthographicSize/Screen.height)*2;}
	}
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
	
	protected void BaseDestroyThis()
	{
		if(destroyThis!=null)
		{
			destroyThis(this);
		}
		else
		{
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// 销毁物件
	/// </summary>
	public delegate void DestroyThis(CSSpecialObj obj);
}
