/*
 * Panels switch through the static currentPanel. Hiding a panel with isRecord pushes it onto
 * oldPanels, and backOldPanel pops the latest one and shows it without recording, so going back
 * doesn't grow the stack.
 */
using UnityEngine;
using System.Collections.Generic;

public class CUIPanel : MonoBehaviour {

	public EPanel panelType;
	public static CUIPanel currentPanel;
	
	public static List<CUIPanel> oldPanels = new List<CUIPanel>();
	public static bool backOldPanel()
	{
		if (oldPanels.Count == 0) {
			return false;
		}
		
		CUIPanel panel = oldPanels [oldPanels.Count-1];
		panel.ShowPanel (false);
		oldPanels.RemoveAt (oldPanels.Count-1);
		return true;
	}

	/// <summary>
	/// Hides the current panel first, recording it unless isRecord is false; subclasses change show
	/// and hide through disposeEnable and disposeDisable.
	/// </summary>
	public void ShowPanel(bool isRecord = true)
	{
		if (currentPanel != null) {
			currentPanel.HidPanel (isRecord);
		}
		currentPanel = this;
		disposeEnable ();
	}

	public void HidPanel(bool isRecord = true)
	{
		if (isRecord) {
			oldPanels.Add (this);
		}
		
		currentPanel = null;
		disposeDisable ();
	}

	public void HidPanelToOld(){
		backOldPanel ();
	}

	protected virtual void disposeEnable()
	{
		this.gameObject.SetActive (true);
	}

	protected virtual void disposeDisable()
	{
		this.gameObject.SetActive (false);
	}
	
}

public enum EPanel
{
	PT_NONE,
	PT_Launch,
	PT_Game_Pause,
	PT_Game_Over,
	PT_Game_LevelUP
}
