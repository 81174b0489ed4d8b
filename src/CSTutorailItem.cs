/*
 * Tutorial item that, when the role enters it, ends touch input, stops the mount and disables
 * gravity and player control, then eases the mount toward height valueY each frame. When the role
 * leaves, control and gravity return, the tutorial panel for this item's type shows if one exists,
 * and the item deactivates.
 */
using UnityEngine;

/// <summary>
/// 教学物品
/// </summary>
public class CSTutorailItem : CSceneItem 
{
	public float valueY ;

	public float velocity = 5;

	private CSRole _role;


	void Start () 
	{
	
	}

	void Update () 
	{
		if(_role!=null)
		{
			// Lerp by deltaTime*velocity closes that fraction of the gap each frame: at 5 and 0.02
			// s, a tenth.
			float y = Mathf.Lerp(_role.Mount.transform.position.y , valueY,Time.deltaTime*velocity);

			_role.Mount.transform.position = new Vector3(_role.Mount.transform.position.x,y,_role.Mount.transform.position.z);
		}

	}

	/// <summary>
	/// Replaces the base trigger handling, so triggerEvent and isValid are not consulted here.
	/// </summary>
	protected override void OnTriggerEnter (Collider other)
	{
		CSRole role = other.GetComponent<CSRole>();

		if(role!=null)
		{
			_role = role;

			_role.Mount.InputTouchEnd(0,0);

			role.Mount.rigidbody.useGravity = false;
			role.Mount.rigidbody.velocity = Vector3.zero;

			CSceneObjManage.instance.disableControl = true;


		}
	}

	private void OnTriggerExit(Collider other)
	{
		// Only the role that entered ends the hold; other colliders leaving are ignored.
		if(_role != null && other.gameObject == _role.gameObject)
		{
			CSceneObjManage.instance.disableControl = false;

			if(CIPTutorial.instance!=null)
			{
				CIPTutorial.instance.ShowTutorialPanel(this.itemType);
			}

			this.gameObject.SetActive(false);

			_role.Mount.rigidbody.useGravity = true;

		}
	}
}
