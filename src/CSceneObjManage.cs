using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scene manager of a run.
/// </summary>
public class CSceneObjManage : MonoBehaviour
{
	public delegate void OnBonusScore(int score);

	public static CSceneObjManage instance;

	public List<GameObject> itemList = new List<GameObject>();
	public OnBonusScore onBounsScore;
	public bool disableControl;

	void Awake()
	{
		instance = this;
	}

	public void InitGame()
	{
	}

	public void ClearGame()
	{
	}

	public void EnterHoorayTime()
	{
	}

	public void StartSpurt()
	{
	}

	public void UserShortDash()
	{
	}

	public void RoleRevival()
	{
	}

	public void SceneItemTiggerEvent(CSceneItem item, Collider other)
	{
	}
}
