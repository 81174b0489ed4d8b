/*
 * Shows every child Uni2DSprite that has clips paused on one frame, chosen by the index given to
 * SetClothin.
 */
using UnityEngine;

public class CChangeClothin : MonoBehaviour
{

    private int _index;

    Uni2DSprite[] _units;
	// Use this for initialization
	void Start () 
    {
        _units = GetComponentsInChildren<Uni2DSprite>();

        SetClothin(_index);
	}

    public void SetClothin(int index)
    {
        _index = index;
        // Called before Start, the index is only stored; Start applies it.
        if (_units == null)
            return;

        foreach (Uni2DSprite item in _units)
        {
            if (item.spriteAnimation.ClipCount > 0)
            {
                item.spriteAnimation.Play(0);
                item.spriteAnimation.FrameIndex = index;
                item.spriteAnimation.Pause();
            }
        }
    }
}
