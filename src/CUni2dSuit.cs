/*
 * Puts every child Uni2DSprite on clip 0, paused on the frame given by index. Awake sets the frame
 * to _index, which is 0 by default; later sets of index move every sprite to the new frame.
 */
using UnityEngine;

public class CUni2dSuit : MonoBehaviour
{

    Uni2DSprite[] _units;

    public int index
    {
        get { return _index; }
        set
        {
            _index = value;

            // Uses the sprites collected in Awake, so setting index before Awake has run fails.
            foreach (Uni2DSprite item in _units)
            {
                item.spriteAnimation.Pause();
                item.spriteAnimation.FrameIndex = _index;
            }
        }
    }
    int _index;
	// Use this for initialization
	void Start ()
    {
        Debug.Log(_units.Length);
	}

    void Awake()
    {
        // Play(0) selects the clip, and Pause holds it on the frame set next.
        _units = GetComponentsInChildren<Uni2DSprite>();
        foreach (Uni2DSprite item in _units)
        {
            item.spriteAnimation.Play(0);
            item.spriteAnimation.Pause();
            item.spriteAnimation.FrameIndex = _index;
        }

    }
	// Update is called once per frame
	void Update () {
	
	}
}
