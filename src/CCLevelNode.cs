/*
 * Carries a level node's data on a scene object, plus serializable ladder slot flags.
 */
using UnityEngine;

public class CCLevelNode : MonoBehaviour
{
	[SerializeField]
	public CDLevelNode nodeData;

	void Start ()
	{
	}

	void Update ()
	{

		
	}
}


[System.Serializable]
public class CLadderNode
{
	public bool[] isEnabels;
} 
