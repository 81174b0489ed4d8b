using UnityEngine;

/// <summary>
/// The level-up panel: records the missions that the run has newly done, and levels up once all
/// three are.
/// </summary>
public class CIPLevelUp : CUIPanel
{
	protected override void disposeEnable()
	{
		base.disposeEnable();
		bool[] done = CGameData.instance.userData.missionIsDone;
		bool all = true;
		for (int i = 0; i < done.Length; i++)
		{
			done[i] = done[i] || CGameData.instance.CheckIsMissionIsDone(i);
			all = all && done[i];
		}
		if (all)
		{
			CGameData.instance.LevelUP();
		}
		CGameData.instance.SaveUser();
	}
}
