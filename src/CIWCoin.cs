using UnityEngine;

/// <summary>
/// A coin count.
/// </summary>
public class CIWCoin : MonoBehaviour
{
	public UILabel numberLabel;

	public void SetNumber(int number)
	{
		numberLabel.text = number.ToString();
	}
}
