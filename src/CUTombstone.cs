/*
 * Drops this object to a local position with an ease-in tween. When the tween ends,
 * fallToTheGround plays a sound, plays the object's animation and spawns an effect at its centre.
 */
using UnityEngine;

public class CUTombstone : MonoBehaviour
{
    public GameObject effectTmp;
    public float fallDuration;
    public AudioClip downGroundAudio;

    public void Fall(Vector3 targetPoint)
    {
        TweenPosition tPosition = GetComponent<TweenPosition>();

        if (tPosition == null)
        {
            tPosition = gameObject.AddComponent<TweenPosition>();
        }

        tPosition.method = UITweener.Method.EaseIn;

        tPosition.duration = fallDuration;
        tPosition.from = transform.localPosition;
        tPosition.to = targetPoint;
        tPosition.eventReceiver = gameObject;
        // The tween calls the method by this name on gameObject, so renaming fallToTheGround
        // breaks the landing.
        tPosition.callWhenFinished = "fallToTheGround";
        // Reset is called before Play so a reused tween starts again from the new from value.
        tPosition.Reset();
        tPosition.Play(true);
    }

    public void fallToTheGround()
    {
        CMusicManage.PlayOneShot(downGroundAudio);
        animation.Play();
        GameObject obj = Instantiate(effectTmp) as GameObject;
        obj.transform.parent = transform;
        obj.transform.localPosition = Vector3.zero;
    }
}
