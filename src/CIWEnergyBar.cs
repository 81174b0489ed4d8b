using UnityEngine;

/// <summary>
/// Energy bar: value 0 to 1; state -1 in a challenge, 0 filling, 1 in hooray time.
/// </summary>
public class CIWEnergyBar : MonoBehaviour
{
	public UISprite bar;
	public int barState;
	public float barValue;

	public void SetValue(float value)
	{
		barValue = value;
		bar.fillAmount = value;
	}

	public void SetState(int state)
	{
		barState = state;
	}
}
