using UnityEngine;
using System.IO;

/// <summary>
/// The new player's tutorial: its items come with the first run, each shows its tip once passed,
/// and its end writes the tips.bin that CSelectLoadScene looks for.
/// </summary>
public class CIPTutorial : MonoBehaviour
{
	public static CIPTutorial instance;

	public UILabel tipLabel;
	public CSTutorailItem[] items;
	public float tutorialDistance = 30;

	static string TipsPath
	{
		get { return Application.persistentDataPath + "/tips.bin"; }
	}

	/// <summary>
	/// Starts the tutorial for a player who has not had it: its items are placed ahead in the run.
	/// </summary>
	public void SetDistance()
	{
		if (File.Exists(TipsPath))
		{
			return;
		}
		instance = this;
		gameObject.SetActive(true);
		foreach (CSTutorailItem template in items)
		{
			CSTutorailItem item = Instantiate(template) as CSTutorailItem;
			item.gameObject.SetActive(true);
			CSceneObjManage.instance.itemList.Add(item.gameObject);
		}
	}

	public void ShowTutorialPanel(SceneItemType type)
	{
		tipLabel.text = Localization.instance.Get("tip" + type);
	}

	void Update()
	{
		if (instance == this && CGameManage.instance.distance >= tutorialDistance)
		{
			File.WriteAllText(TipsPath, string.Empty);
			instance = null;
			gameObject.SetActive(false);
		}
	}
}
