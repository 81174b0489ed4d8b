/*
 * Holds the width of one background piece, which CBGJoinLayer reads to tile pieces.
 */
using UnityEngine;

public class CBGItem : MonoBehaviour 
{
	/// <summary>
	/// 背景物体图片宽度
	/// </summary>
	public float itemWidth;

	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
}
