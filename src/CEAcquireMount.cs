/*
 * Shows a short panel announcing the mount a role has acquired. Show activates it, places it on
 * the other vertical half from the role, picks the mount frame and label texture, and restarts the
 * text animation. While active, Update scrolls the background texture and counts down the display
 * time. When the time runs out it spawns an effect at the role and hides itself.
 */
using UnityEngine;

public class CEAcquireMount : MonoBehaviour
{
    public Uni2DSprite mBackground;
    public Uni2DSprite mMount;
    public Uni2DSprite mText;
    public Texture2D[] mMoutLabel;
    public GameObject mEffect;
    private Transform _role;
    private float offsetX = 0;
    [SerializeField]
    float _showTime;
	// Use this for initialization
	void Start ()
    {
	    
	}

    void SetAnimationSpeed(Animation anima)
    {
        anima.Rewind();
        foreach (AnimationState item in anima)
        {
            item.speed = 1;
        }
    }

    public void Show(EMountType type, Transform role, float showTime  = 1.5f)
    {
        _role = role;
        gameObject.SetActive(true);

        
        // Keeps the panel's height but flips its sign, so a role above y = 0 puts the panel below,
        // and otherwise above.
        transform.position = new Vector3(transform.position.x, Mathf.Abs(transform.position.y) * (role.position.y > 0 ? -1 : 1), transform.position.z);

        SetAnimationSpeed(mText.animation);
      
        // EMountType starts at 1, so MT_Rocket uses frame and label 0 and MT_Cannon uses 1.
        mMount.SetFrame(mMount.spriteAnimation.GetClipByIndex(0).frames[(int)type - 1]);
        mText.SpriteData.renderMeshMaterial.SetTexture("_MainTex", mMoutLabel[(int)type - 1]);
        mText.animation.Play();
        _showTime = showTime;
    }
	
	// Update is called once per frame
	void Update () 
    {
        // The offset wraps into the range 0 to 1 and advances three texture widths per second.
        offsetX += CGameManage.realDelTime * 3;
        if (offsetX > 1.0f)
        {
            offsetX -= 1.0f;
        }
        mBackground.SpriteData.renderMeshMaterial.SetTextureOffset("_MainTex",new Vector2(offsetX, 0));
        // Uses CGameManage.realDelTime rather than Time.deltaTime for both the scroll and the
        // countdown.
        _showTime -= CGameManage.realDelTime;
        if (_showTime <= 0f)
        {
            GameObject effect =  Instantiate(mEffect) as GameObject;
            effect.transform.position = _role.transform.position;
            mText.animation.Stop();
            gameObject.SetActive(false);
        }
	}
}

/// <summary>
/// Mounts, from 1: Show takes frame and label type - 1.
/// </summary>
public enum EMountType
{
	MT_Rocket = 1,
	MT_Cannon
}
