using UnityEngine;

/// <summary>
/// On/off switch, flipped by its click.
/// </summary>
public class CUISwitch : MonoBehaviour
{
	public bool isOn;

	void OnClick()
	{
		isOn = !isOn;
	}
}
