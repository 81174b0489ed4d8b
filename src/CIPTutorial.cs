using UnityEngine;

/// <summary>
/// The new player's tutorial.
/// </summary>
public class CIPTutorial : MonoBehaviour
{
	public static CIPTutorial instance;

	public void SetDistance()
	{
	}

	public void ShowTutorialPanel(SceneItemType type)
	{
	}
}
