/*
 * Fades this object's tint out after PlayEvent and then hides it. OnEnable resets the tint alpha
 * to 0.5 and restarts the animation. Update does nothing until PlayEvent starts the fade.
 */
using UnityEngine;

public class COutColorTime : MonoBehaviour {

    public float velocity;

    private float value = 0;

    public delegate void OnEvent();
    public OnEvent onEvent;
    bool isOuting;
    int fangxiang = 1;

	// Use this for initialization
	void Start () 
    {}
	
    /// <summary>
    /// Starts the fade down from 0.5 and notifies any onEvent listener at once, not when the fade
    /// ends. With velocity 1 the fade lasts half a second.
    /// </summary>
    public void PlayEvent()
    {
        Debug.Log("playevent");
        fangxiang = -1;
        value = 0.5f;
        isOuting = true;
        if (onEvent != null)
            onEvent();
    }

    void OnEnable()
    {
        renderer.material.SetColor("_TintColor", new Color(1,1,1,0.5f));
        isOuting = false;

        animation.Stop();
        animation.Rewind();
        animation.Play();
        
    }

	// Update is called once per frame
	void Update () 
    {
        if(!isOuting)
            return;
        value += velocity * Time.deltaTime * fangxiang;
        if (fangxiang > 0)
        {
            if (value > 1)
            {
                value = 1;
                fangxiang = -1;
            }
        }
        else if( value <= 0)
        {
            // OnEnable does not restore this scale, so a re-enabled object stays invisible unless
            // its scale is reset elsewhere.
            transform.localScale = Vector3.zero;
            gameObject.SetActive(false);
        }
        renderer.material.SetColor("_TintColor", new Color(1,1,1,value));

        
        
	}
}
