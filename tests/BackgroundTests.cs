/*
 * Scene tests for the scrolling background pieces, for the camera that should put world x 0 on the
 * screen's left edge, and for holding costume frames on sprites. Each test starts from
 * TestScene.Clear(), builds its objects with TestScene.Add or new GameObject, and advances time
 * with TestScene.Frames. Anything that waits for a frame, such as tiling, camera placement or
 * frame holds, is checked only after those frames have run.
 */
using UnityEngine;
using Xunit;

public class BackgroundTests
{
    [Fact]
    public void LayerScrollsDropsPassedItemsAndFillsItsWidth()
    {
        TestScene.Clear();
        CBGLayer layer = TestScene.Add<CBGLayer>("layer");
        CBGItem template = TestScene.Add<CBGItem>("tile");
        template.itemWidth = 4;
        template.gameObject.SetActive(false);
        layer.bgItemTemplates = new[] { template };
        layer.layerMinWidth = 10;
        layer.depth = 0.5f;
        // After one frame the layer is expected to hold three tiles at x 0, 4 and 8. With
        // itemWidth 4, two tiles reach only 8, short of layerMinWidth 10, while a third reaches
        // 12. Their z alternates -0.05, 0.05, -0.05.
        TestScene.Frames(1);

        CBGItem[] items = layer.GetComponentsInChildren<CBGItem>();
        Assert.Equal(new[] { 0f, 4f, 8f }, System.Array.ConvertAll(items, i => i.transform.localPosition.x));
        Assert.Equal(new[] { -0.05f, 0.05f, -0.05f }, System.Array.ConvertAll(items, i => i.transform.localPosition.z));

        // After UpdateBG(10) and one more frame, the tiles are expected one unit further left at
        // -1, 3 and 7. The last tile is expected at z 0.05, where the last tile of the first pass
        // had -0.05.
        layer.UpdateBG(10);
        TestScene.Frames(1);
        items = layer.GetComponentsInChildren<CBGItem>();
        Assert.Equal(new[] { -1f, 3f, 7f }, System.Array.ConvertAll(items, i => i.transform.localPosition.x));
        Assert.Equal(0.05f, items[2].transform.localPosition.z);
    }

    [Fact]
    public void JoinedLayerTilesTheWidthReusesCopiesAndHidesOncePassed()
    {
        TestScene.Clear();
        CBGJoinLayer join = TestScene.Add<CBGJoinLayer>("join");
        join.left = TestScene.Add<CBGItem>("left", join.transform);
        join.center = TestScene.Add<CBGItem>("center", join.transform);
        join.right = TestScene.Add<CBGItem>("right", join.transform);
        join.left.itemWidth = join.right.itemWidth = 2;
        join.center.itemWidth = 4;
        // Center is placed right after the 2-wide left piece; the copies expected at 6, 10 and 14
        // follow it at its width of 4.
        join.center.transform.localPosition = new Vector3(2, 0, 0);
        TestScene.Frames(1);

        // For a width of 20 the test expects six pieces: left at 0, center at 2, three copies at
        // 6, 10 and 14, and right at 20 - 2 = 18. The join itself is expected at x 5.
        join.ShowJoin(5, 20);
        Assert.Equal(6, join.GetComponentsInChildren<CBGItem>().Length);
        Assert.Equal(18f, join.right.transform.localPosition.x);
        Assert.Equal(5f, join.transform.localPosition.x);

        // A second call at the same width should still give six pieces, so the first call's copies
        // are reused rather than added again; tiles[3] to tiles[5] are the copies.
        join.ShowJoin(0, 20);
        CBGItem[] tiles = join.GetComponentsInChildren<CBGItem>();
        Assert.Equal(6, tiles.Length);
        Assert.Equal(new[] { 6f, 10f, 14f }, new[] { tiles[3].transform.localPosition.x, tiles[4].transform.localPosition.x, tiles[5].transform.localPosition.x });
        // At width 12 the right piece would sit at 10, leaving room for center (2 to 6) and one
        // copy (6 to 10): four pieces counted, the copies beyond that no longer returned.
        join.ShowJoin(0, 12);
        Assert.Equal(4, join.GetComponentsInChildren<CBGItem>().Length);

        // Moved far enough left, the join is expected to turn itself inactive after one frame, and
        // the copy held in tiles[3] with it.
        join.transform.localPosition = new Vector3(-39, 0, 0);
        TestScene.Frames(1);
        Assert.False(join.gameObject.activeSelf);
        Assert.False(tiles[3].gameObject.activeSelf);
    }

    [Fact]
    public void CameraPutsWorldZeroOnTheLeftEdge()
    {
        TestScene.Clear();
        Screen.width = 960;
        Screen.height = 640;
        Camera cam = TestScene.Add<Camera>("cam");
        cam.orthographicSize = 5;
        cam.transform.position = new Vector3(0, 3, -10);
        cam.gameObject.AddComponent<CCameraAutoLeft>();
        TestScene.Frames(1);
        // Half the view height is orthographicSize 5; at 960 by 640 the half width is 5 × 960 /
        // 640 = 7.5, so a camera at x 7.5 shows world x 0 at its left edge. The test also expects
        // y to go from 3 to 0 and z to stay at -10.
        Assert.Equal(new Vector3(7.5f, 0, -10), cam.transform.position);
    }

    /// <summary>
    /// Makes a sprite under parent. For frames above 0 it gives the sprite one clip of that many
    /// empty frames; for 0 the clips are left as the sprite made them.
    /// </summary>
    static Uni2DSprite Sprite(Transform parent, int frames)
    {
        Uni2DSprite sprite = TestScene.Add<Uni2DSprite>("sprite", parent);
        if (frames > 0)
        {
            Uni2DAnimationClip clip = new Uni2DAnimationClip();
            for (int i = 0; i < frames; i++)
                clip.frames.Add(new Uni2DAnimationFrame());
            sprite.spriteAnimation.clips = new[] { clip };
        }
        return sprite;
    }

    [Fact]
    public void CostumeFramesHoldOnTheChosenIndex()
    {
        TestScene.Clear();
        GameObject body = new GameObject("body");
        // plain has no clip, and the test expects it to stay at clip index -1 through the costume
        // change.
        Uni2DSprite a = Sprite(body.transform, 4), b = Sprite(body.transform, 4), plain = Sprite(body.transform, 0);
        CChangeClothin clothin = body.AddComponent<CChangeClothin>();
        clothin.SetClothin(2);
        // The first SetClothin call is not expected to show at once: frame 0 until the three
        // frames below have run, then frame 2 held with the animation stopped.
        Assert.Equal(0, a.spriteAnimation.FrameIndex);
        TestScene.Frames(3);
        Assert.Equal(2, a.spriteAnimation.FrameIndex);
        Assert.Equal(2, b.spriteAnimation.FrameIndex);
        Assert.False(a.spriteAnimation.IsPlaying);
        Assert.Equal(-1, plain.spriteAnimation.CurrentClipIndex);
        clothin.SetClothin(1);
        // The second SetClothin call is expected to take effect at once, with no frames run in
        // between.
        Assert.Equal(1, b.spriteAnimation.FrameIndex);

        GameObject suitBody = new GameObject("suit");
        Uni2DSprite c = Sprite(suitBody.transform, 4);
        CUni2dSuit suit = suitBody.AddComponent<CUni2dSuit>();
        // A suit with index 3 is expected to hold frame 3 of its 4-frame clip after three frames.
        suit.index = 3;
        TestScene.Frames(3);
        Assert.Equal(3, c.spriteAnimation.FrameIndex);
    }
}
