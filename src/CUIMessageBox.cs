using UnityEngine;

/// <summary>
/// Message box with one button per name; a press hides it and answers the button's index.
/// </summary>
public class CUIMessageBox : MonoBehaviour
{
	public delegate void OnClickButton(int index);

	public UILabel msgLabel;
	public GameObject[] buttons;

	private OnClickButton _callback;

	public void ShowBox(string msg, OnClickButton callback, params string[] buttonNames)
	{
		gameObject.SetActive(true);
		msgLabel.text = msg;
		_callback = callback;
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].SetActive(i < buttonNames.Length);
			if (i < buttonNames.Length)
			{
				buttons[i].GetComponentsInChildren<UILabel>(true)[0].text = buttonNames[i];
			}
		}
	}

	/// <summary>
	/// NGUI button message, with the pressed button.
	/// </summary>
	void OnButton(GameObject button)
	{
		gameObject.SetActive(false);
		OnClickButton callback = _callback;
		_callback = null;
		if (callback != null)
		{
			callback(System.Array.IndexOf(buttons, button));
		}
	}
}
