/*
 * Builds a background strip from a left piece, a run of copies of the center piece and a right
 * piece, sized to a requested width, and hides it once it scrolls out of view. ShowJoin places the
 * strip and reuses copies kept in _centerList, instantiating only when more are needed. Update
 * deactivates the strip and every copy once its local x drops below -_width.
 */
using UnityEngine;
using System.Collections.Generic;

public class CBGJoinLayer : MonoBehaviour 
{

	/// <summary>
	/// 左侧点
	/// </summary>
	public CBGItem left;

	/// <summary>
	/// 中间点
	/// </summary>
	public CBGItem center;

	/// <summary>
	/// 右侧点
	/// </summary>
	public CBGItem right;

	private List<CBGItem> _centerList;

	private float _width;

	void Start () 
	{
		if(_centerList == null)
		{
			_centerList = new List<CBGItem>();
		}

	}
	
	void Update () 
	{
		if(this.transform.localPosition.x < -_width)
		{
			this.gameObject.SetActive(false);

			foreach(CBGItem i in _centerList)
			{
				i.gameObject.SetActive(false);
			}

		}
	}

	public void ShowJoin(float posX,float width)
	{
		if(_centerList == null)
		{
			_centerList = new List<CBGItem>();
		}

		this.gameObject.SetActive(true);

		this.transform.localPosition = new Vector3(posX,0,this.transform.localPosition.z);

		float centerWidth = width - left.itemWidth - right.itemWidth;

		// Example: width 10, left and right 1 each, center 2 gives centerWidth 8 and count 4, so
		// the template plus three copies sit at offsets 2, 4 and 6.
		int count = (int)(centerWidth/center.itemWidth) ;

		count = Mathf.Max(1,count);
		
		for(int i=1;i<count;i++)
		{
			CBGItem item = null;
			
			// Copy i lives at _centerList[i-1], so a new one is made only when the list is shorter
			// than i.
			if(_centerList.Count<i)
			{
				item = Instantiate(center) as CBGItem;
				item.transform.parent = this.transform;
				_centerList.Add(item);
			}
			else
			{
				item = _centerList[i-1];
				item.gameObject.SetActive(true);
			}

			item.transform.localPosition = center.transform.localPosition + new Vector3(center.itemWidth*(i),0,0);
		}

		// Copies that an earlier, wider call made and this width does not need are hidden.
		for(int i=count;i<=_centerList.Count;i++)
		{
			_centerList[i-1].gameObject.SetActive(false);
		}

		// The right piece goes just past the last center slot: in the example, 4 * 2 = 8 units
		// after the template.
		this.right.transform.localPosition = new Vector3(center.transform.localPosition.x + count*center.itemWidth,0,this.right.transform.localPosition.z);

		// Sets the threshold Update tests, from the right piece's local x plus the requested
		// width.
		_width = this.right.transform.localPosition.x + width;
	}
}
