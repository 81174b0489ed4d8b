/*
 * Moves one debris piece through its states. Show resets it and places it, Land plays its
 * animation faster and records where it lies relative to targetPoint, and GatherFragment moves it
 * toward a point while keeping that offset.
 */
using UnityEngine;

public class CSDebrisRun : MonoBehaviour
{
    public Uni2DSprite animationSprite;
    public Transform targetPoint;
    public bool isLand;
    Vector3 startPos;
    Vector3 startLocalityPos;
    Vector3 offset;
    public float frameRateScale= 1f;
	// Use this for initialization
	void Start () {
        startPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Show(Vector3 pos)
    {
        animationSprite.spriteAnimation.FrameIndex = 1;
        animationSprite.spriteAnimation.Stop(true);
        gameObject.SetActive(true);
        // Undoes Land's speed-up; with frameRateScale 2, a rate of 12 becomes 24 on landing and
        // returns to 12 here. Clearing isLand stops a second Show from dividing again.
        if (isLand)
        {
            animationSprite.spriteAnimation.GetClipByIndex(0).frameRate /= frameRateScale;
        }
        isLand = false;
        transform.position = pos;
    }

    public void Hid()
    {
        gameObject.SetActive(false);
    }

    public void Land()
    {
        isLand = true;
        animationSprite.spriteAnimation.Play(0);
        // The clip's frame rate is scaled for the landing; Show scales it back.
        animationSprite.spriteAnimation.Clip.frameRate *= frameRateScale;
        startPos = transform.position;
        // The offset keeps the pieces spread around the gather point the same way they lay around
        // targetPoint.
        offset = startPos - targetPoint.position;
    }

    public void GatherFragment(float rota, Vector3 toPos)
    {
        // rota 0 leaves the piece where it landed, and rota 1 puts it at toPos plus its offset.
        transform.position = Vector3.Lerp(startPos, toPos + offset , rota);
    }
}
