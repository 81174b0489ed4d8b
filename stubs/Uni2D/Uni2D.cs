// Uni2D replacement: only what the game's scripts call, written from those calls. A sprite plays
// clips of frames by frameRate in frame time; a frame marked triggerEvent raises
// onAnimationFrameEvent, and the end of a clip raises onAnimationEndEvent and holds the last frame.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Uni2DAnimationFrame
{
    public bool triggerEvent;
}

[Serializable]
public class Uni2DAnimationClip
{
    public float frameRate = 12f;
    public List<Uni2DAnimationFrame> frames = new List<Uni2DAnimationFrame>();
}

public class Uni2DAnimationEvent
{
    public int clipIndex;
    public Uni2DSpriteAnimation spriteAnimation;
}

public class Uni2DAnimationFrameEvent : Uni2DAnimationEvent
{
}

[Serializable]
public class Uni2DEditorSpriteData
{
    public Material renderMeshMaterial = new Material();
}

[Serializable]
public class Uni2DSpriteAnimation
{
    public delegate void AnimationFrameEventHandler(Uni2DAnimationFrameEvent a_rAnimationFrameEvent);
    public delegate void AnimationEndEventHandler(Uni2DAnimationEvent a_rAnimationEvent);

    public Uni2DAnimationClip[] clips = new Uni2DAnimationClip[0];
    public AnimationFrameEventHandler onAnimationFrameEvent;
    public AnimationEndEventHandler onAnimationEndEvent;
    internal Uni2DSprite sprite;
    private int _clipIndex = -1;
    private int _frameIndex;
    private float _time;
    private bool _playing;

    public int ClipCount { get { return clips.Length; } }
    public int CurrentClipIndex { get { return _clipIndex; } }
    public Uni2DAnimationClip Clip { get { return _clipIndex >= 0 ? clips[_clipIndex] : null; } }
    public Uni2DSprite Sprite { get { return sprite; } }
    public bool IsPlaying { get { return _playing; } }

    public int FrameIndex
    {
        get { return _frameIndex; }
        set
        {
            _frameIndex = value;
            _time = 0;
        }
    }

    public Uni2DAnimationClip GetClipByIndex(int a_iClipIndex)
    {
        return clips[a_iClipIndex];
    }

    public bool Play(int a_iClipIndex)
    {
        if (a_iClipIndex < 0 || a_iClipIndex >= clips.Length)
            return false;
        _clipIndex = a_iClipIndex;
        _frameIndex = 0;
        _time = 0;
        _playing = true;
        RaiseFrame();
        return true;
    }

    public void Pause()
    {
        _playing = false;
    }

    public void Stop(bool a_bResetToMainFrame = true)
    {
        _playing = false;
        if (a_bResetToMainFrame)
            _frameIndex = 0;
    }

    internal void Update(float deltaTime)
    {
        if (!_playing || Clip == null || Clip.frameRate <= 0)
            return;
        _time += deltaTime;
        float frameTime = 1f / Clip.frameRate;
        while (_playing && _time >= frameTime)
        {
            _time -= frameTime;
            if (_frameIndex + 1 >= Clip.frames.Count)
            {
                _playing = false;
                if (onAnimationEndEvent != null)
                    onAnimationEndEvent(new Uni2DAnimationEvent { clipIndex = _clipIndex, spriteAnimation = this });
            }
            else
            {
                _frameIndex++;
                RaiseFrame();
            }
        }
    }

    private void RaiseFrame()
    {
        Uni2DAnimationFrame frame = Clip.frames.Count > _frameIndex ? Clip.frames[_frameIndex] : null;
        if (frame != null && frame.triggerEvent && onAnimationFrameEvent != null)
            onAnimationFrameEvent(new Uni2DAnimationFrameEvent { clipIndex = _clipIndex, spriteAnimation = this });
    }
}

public class Uni2DSprite : MonoBehaviour
{
    public Uni2DSpriteAnimation spriteAnimation = new Uni2DSpriteAnimation();
    [SerializeField]
    private Uni2DEditorSpriteData _spriteData = new Uni2DEditorSpriteData();
    private Uni2DAnimationFrame _frame;

    public Uni2DEditorSpriteData SpriteData { get { return _spriteData; } }
    public Uni2DAnimationFrame CurrentFrame { get { return _frame; } }

    void Awake()
    {
        spriteAnimation.sprite = this;
    }

    public void SetFrame(Uni2DAnimationFrame a_rFrame)
    {
        _frame = a_rFrame;
    }

    void Update()
    {
        spriteAnimation.Update(Time.deltaTime);
    }
}
