using UnityEngine;

/// <summary>
/// Base of the activity popups.
/// </summary>
public class CUIPopBox : MonoBehaviour
{
}
