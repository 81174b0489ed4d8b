/*
 * Tests for plain data classes and one UI item. They cover picking level chunks by type, turning
 * the vector and quaternion wrappers back into engine types, and parsing an upgrade's
 * slash-separated effect numbers. The last test checks a reward item's state display, its labels
 * and its click callback.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataTests
{
    static CDLevelChunk Chunk(string name, EChunkType type)
    {
        return new CDLevelChunk { name = name, type = type };
    }

    [Fact]
    public void LevelNodePicksChunksByType()
    {
        CDLevelChunk a = Chunk("a", EChunkType.Normal), b = Chunk("b", EChunkType.Challenge),
            c = Chunk("c", EChunkType.Challenge), d = Chunk("d", EChunkType.Gold);
        CDLevelNode node = new CDLevelNode { chunks = new List<CDLevelChunk> { a, b, c, d } };
        // The picks are random, so each is drawn 20 times. The only Challenge chunk other than b
        // is c, the only Gold one is d, and the chunks not of type Challenge are a and d.
        for (int i = 0; i < 20; i++)
        {
            Assert.Same(c, node.GetOtherChallengeChunk(b));
            Assert.Same(d, node.GetRandomChunk(EChunkType.Gold));
            Assert.Contains(node.GetNoTypeRandomChunk(EChunkType.Challenge), new[] { a, d });
        }
        // No chunk has type Fly, so the pick is expected to be null.
        Assert.Null(node.GetRandomChunk(EChunkType.Fly));

        CDLevelNode single = new CDLevelNode { chunks = new List<CDLevelChunk> { b } };
        // With b as the only chunk, asking for another Challenge chunk is expected to give b back.
        // Asking for one not of type Challenge finds none and gives null.
        Assert.Same(b, single.GetOtherChallengeChunk(b));
        Assert.Null(single.GetNoTypeRandomChunk(EChunkType.Challenge));
    }

    [Fact]
    public void LevelVectorsConvertBothWays()
    {
        Assert.Equal(new Vector3(1, 2, 3), CDVector3.vector3(new CDVector3(new Vector3(1, 2, 3))));
        Quaternion q = new CDQuaternion(new Quaternion(0.1f, 0.2f, 0.3f, 0.9f)).quaternion;
        Assert.Equal(new[] { 0.1f, 0.2f, 0.3f, 0.9f }, new[] { q.x, q.y, q.z, q.w });
    }

    [Fact]
    public void UpgradeEffectsParseOnceAndRejectBadNumbers()
    {
        CUpgradeItemData data = new CUpgradeItemData { effectmsg = "1.5/2/3" };
        Assert.Equal(new[] { 1.5f, 2f, 3f }, data.effects);
        // The same instance on two reads: the parsed array is expected to be kept, not rebuilt on
        // each read.
        Assert.Same(data.effects, data.effects);
        // A piece that is not a number, like the x in 1/x, is expected to throw FormatException
        // rather than be skipped or read as 0.
        Assert.Throws<System.FormatException>(() => new CUpgradeItemData { effectmsg = "1/x" }.effects);
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        // German culture writes 1,5 for one and a half, so still getting 1.5 from "1.5" shows that
        // the parse does not follow the current culture.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        Assert.Equal(new[] { 1.5f }, new CUpgradeItemData { effectmsg = "1.5" }.effects);
        System.Globalization.CultureInfo.CurrentCulture = culture;
    }

    [Fact]
    public void RewardItemShowsItsStateAndAnswersItsClick()
    {
        TestScene.Clear();
        CARewardItem item = TestScene.Add<CARewardItem>("item");
        GameObject get = new GameObject("get"), got = new GameObject("got"), locked = new GameObject("locked");
        item.haveToReceiveObjs = new[] { get };
        item.receiveObjs = new[] { got };
        item.unReceiveObjs = new[] { locked };
        item.itemIcon = TestScene.Add<UISprite>("icon");
        item.itemNumber = TestScene.Add<UILabel>("number");

        foreach (int state in new[] { -1, 0, 1 })
        {
            // Each state should show exactly one of the three lists: -1 the to-receive objects, 0
            // the received ones, 1 the locked ones.
            item.SetState(state);
            Assert.Equal(new[] { state == -1, state == 0, state == 1 }, new[] { get.activeSelf, got.activeSelf, locked.activeSelf });
        }
        item.SetItem("awards/1", "500");
        Assert.Equal("awards/1", item.itemIcon.spriteName);
        Assert.Equal("500", item.itemNumber.text);
        // SetLabel writes to the same number label that SetItem filled.
        item.SetLabel("7 days");
        Assert.Equal("7 days", item.itemNumber.text);

        int clicked = -1;
        item.index = 4;
        item.onReceiveAward = i => clicked = i;
        // SendMessage reaches the handler by name on the item's GameObject; the callback is
        // expected to get the item's index, 4.
        item.SendMessage("OnClickReceiveAward");
        Assert.Equal(4, clicked);
    }
}
