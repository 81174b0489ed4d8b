/*
 * Drives single effect components through TestScene frames and checks the colour, position,
 * rotation, scale, child objects and lifetime each one produces. Each test starts with
 * TestScene.Clear and builds its own objects. It then sets the component's public fields and
 * advances a fixed number of frames before asserting. Values that come out of frame-by-frame
 * motion are compared to three decimals.
 */
using UnityEngine;
using Xunit;

public class EffectsTests
{
    /// <summary>
    /// Gives an Animation a clip whose length sets the timing the tests check against.
    /// </summary>
    static AnimationClip Clip(float length)
    {
        return new AnimationClip { name = "clip", length = length };
    }

    [Fact]
    public void BlinkTintsByTheTweenAndResetsWhenDisabled()
    {
        TestScene.Clear();
        GameObject role = new GameObject("role");
        // The renderer sits on a child while the blink sits on the parent, so the blink has to
        // reach renderers below its own object.
        Renderer part = TestScene.Add<Renderer>("part", role.transform);
        CEBlink blink = role.AddComponent<CEBlink>();
        TestScene.Frames(30);
        // The check reads the material's _TintColor alpha, so the blink must drive that property;
        // 0.25 mid-blink and exactly 0.5 after disabling bracket its effect.
        Assert.Equal(0.25f, part.material.GetColor("_TintColor").a, 3);
        blink.enabled = false;
        Assert.Equal(0.5f, part.material.GetColor("_TintColor").a);
    }

    [Fact]
    public void AutoDestroyRemovesItsObjectWhenTheAnimationEnds()
    {
        TestScene.Clear();
        Animation anim = TestScene.Add<Animation>("effect");
        anim.clip = Clip(0.5f);
        anim.gameObject.SetActive(false);
        anim.gameObject.SetActive(true);
        anim.gameObject.AddComponent<CAutoDestroy>();
        // The clip lasts 0.5: the object must still exist after 20 frames and be gone after 20
        // more, so removal waits on the animation's length.
        TestScene.Frames(20);
        // Unity's overloaded == reports a destroyed object as null, which is how removal is
        // detected.
        Assert.True(anim.gameObject != null);
        TestScene.Frames(20);
        Assert.True(anim.gameObject == null);
    }

    [Fact]
    public void OutColorFadesOutAfterPlayEvent()
    {
        TestScene.Clear();
        GameObject glow = new GameObject("glow");
        glow.AddComponent<Renderer>();
        glow.AddComponent<Animation>().clip = Clip(1);
        COutColorTime fade = glow.AddComponent<COutColorTime>();
        fade.velocity = 1;
        bool called = false;
        fade.onEvent = () => called = true;
        Assert.Equal(0.5f, glow.renderer.material.GetColor("_TintColor").a);
        TestScene.Frames(10);
        // PlayEvent must call onEvent at once, since the flag is checked with no frame in between.
        fade.PlayEvent();
        Assert.True(called);
        TestScene.Frames(6);
        // With velocity 1, six frames take the alpha from 0.5 to 0.4, and thirty more end the fade
        // with the object inactive and its scale at zero.
        Assert.Equal(0.4f, glow.renderer.material.GetColor("_TintColor").a, 3);
        TestScene.Frames(30);
        Assert.False(glow.activeSelf);
        Assert.Equal(Vector3.zero, glow.transform.localScale);
    }

    [Fact]
    public void JetObjectSpawnsAPropThatMovesSpinsAndGoes()
    {
        TestScene.Clear();
        CJetObject jet = TestScene.Add<CJetObject>("jet");
        jet.transform.position = new Vector3(1, 2, 0);
        GameObject prop = new GameObject("prop");
        prop.SetActive(false);
        // The prefab stays inactive; only its clone, found by Unity's "(Clone)" name suffix, is
        // checked.
        jet.objects = new[] { prop };
        jet.translate = new Vector3(6, 0, 0);
        jet.rotation = new Vector3(0, 0, 60);
        jet.duration = 0.5f;
        jet.CreateObject();
        GameObject spawned = GameObject.Find("prop(Clone)");
        TestScene.Frames(15);
        // Fifteen frames of the 0.5 duration leave the clone a quarter of the way: x = 1 + 6 ×
        // 0.25 = 2.5 and z = 60 × 0.25 = 15, so the move starts at the jet's position.
        Assert.Equal(2.5f, spawned.transform.position.x, 3);
        Assert.Equal(15f, spawned.transform.localEulerAngles.z, 3);
        TestScene.Frames(16);
        // Sixteen frames more pass the duration, and the clone must be destroyed by then.
        Assert.True(spawned == null);

        // With the jet's own object inactive, CreateObject must spawn nothing.
        jet.gameObject.SetActive(false);
        jet.CreateObject();
        Assert.Null(GameObject.Find("prop(Clone)"));
    }

    [Fact]
    public void LionArrowSweepsItsTipBetweenTheBounds()
    {
        TestScene.Clear();
        CLionArrow arrow = TestScene.Add<CLionArrow>("arrow");
        GameObject node = new GameObject("node"), end = new GameObject("end");
        node.transform.parent = end.transform.parent = arrow.transform;
        arrow.nodeObject = node;
        arrow.endObject = end;
        arrow.width = 5;
        arrow.velocity = 1;
        TestScene.Frames(60);
        // After 60 frames the tip sits at x = width 5, y 2.7, and the node at 0.54, a fifth of the
        // tip's height; 62 frames later the tip is at -2.7, the opposite bound.
        Assert.Equal(2.7f, end.transform.localPosition.y, 3);
        Assert.Equal(5f, end.transform.localPosition.x, 3);
        Assert.Equal(0.54f, node.transform.localPosition.y, 3);
        // Of the five children expected, node and end account for two.
        Assert.Equal(5, arrow.transform.childCount);
        TestScene.Frames(62);
        Assert.Equal(-2.7f, end.transform.localPosition.y, 3);
    }

    [Fact]
    public void TombstoneFallsThenLandsWithItsEffect()
    {
        TestScene.Clear();
        CUTombstone stone = TestScene.Add<CUTombstone>("stone");
        stone.gameObject.AddComponent<Animation>().clip = Clip(1);
        stone.transform.localPosition = new Vector3(0, 5, 0);
        stone.effectTmp = new GameObject("dust");
        stone.fallDuration = 0.5f;
        // The stone falls from y 5 to y 1 over fallDuration 0.5.
        stone.Fall(new Vector3(0, 1, 0));
        TestScene.Frames(15);
        float y = stone.transform.localPosition.y;
        // About halfway through in frames the stone must still be above 3, less than half of the
        // 4-unit drop, and no dust may exist yet.
        Assert.True(y < 5 && y > 3, "ease-in: slow at first, got " + y);
        Assert.Null(stone.transform.FindChild("dust(Clone)"));
        TestScene.Frames(16);
        // Landing puts the stone exactly on the target, adds the dust clone as its child and
        // starts its Animation.
        Assert.Equal(1f, stone.transform.localPosition.y, 3);
        Assert.NotNull(stone.transform.FindChild("dust(Clone)"));
        Assert.True(stone.animation.isPlaying);
    }

    [Fact]
    public void DebrisShowsLandsAndGathers()
    {
        TestScene.Clear();
        CSDebrisRun debris = TestScene.Add<CSDebrisRun>("debris");
        debris.animationSprite = debris.gameObject.AddComponent<Uni2DSprite>();
        Uni2DAnimationClip clip = new Uni2DAnimationClip { frameRate = 10 };
        clip.frames.Add(new Uni2DAnimationFrame());
        clip.frames.Add(new Uni2DAnimationFrame());
        debris.animationSprite.spriteAnimation.clips = new[] { clip };
        debris.targetPoint = new GameObject("target").transform;
        debris.targetPoint.position = new Vector3(1, 0, 0);
        debris.frameRateScale = 2;
        debris.gameObject.SetActive(false);

        // Show must activate the inactive object and restart the sprite animation at frame 0.
        debris.Show(new Vector3(3, 4, 0));
        Assert.True(debris.gameObject.activeSelf);
        Assert.Equal(0, debris.animationSprite.spriteAnimation.FrameIndex);
        debris.Land();
        Assert.True(debris.isLand);
        // Land scales the clip's frame rate: 10 × frameRateScale 2 = 20.
        Assert.Equal(20f, clip.frameRate);
        debris.GatherFragment(0.5f, new Vector3(5, 0, 0));
        // The expected (5,4,0) keeps y 4 from Show and takes x 5 from the point passed to
        // GatherFragment, not the target point's x of 1.
        Assert.Equal(new Vector3(5, 4, 0), debris.transform.position);
    }
}
