/*
 * Checks the saved player record and the game's running counters: the defaults of a new player,
 * saving and reloading, values staying right while CSecretKey.secretkey changes, the ten-place
 * score list, costume and missile choice, level-up awards and pet growth by hunger. Each test
 * starts from TestScene.NewPlayer. Where storage matters, it loads a new CGameData to read back
 * what was saved.
 */
using UnityEngine;
using Xunit;

public class PlayerDataTests
{
    [Fact]
    public void NewPlayerSurvivesSaveAndLoadUnderANewKey()
    {
        CGameData data = TestScene.NewPlayer();
        CUserData user = data.userData;
        Assert.Equal(0, user.coin_Gold);
        Assert.Equal(0, user.GetItemCount(4));
        Assert.Equal(0, user.GetProfile(12));
        // A new player has a full ten-entry ranking list whose scores start at zero.
        Assert.Equal(10, user.rankingList.Length);
        Assert.Equal(EGoodsState.GS_Equit, user.clothing[0]);
        Assert.Equal(1, user.buddiesLv[(int)EBuddiesType.BT_Rocket]);
        Assert.Equal(E_CCPetLv.CCL_NoBuild, user.cultivateData.pets[3].lv);
        Assert.StartsWith("device-", user.deviceID);
        Assert.True(user.soundOnoff);

        user.coin_Gold = 1234;
        user.coin_Diamond = 56;
        user.fuel = 7.5f;
        user.SetItemCount(1, 3);
        user.SetProfile(5, 9);
        data.SaveUser();
        // The key in use at save time is recorded before it is changed.
        int savedKey = CSecretKey.secretkey;

        // Loading with a different key in place must put the saved key back and read every value
        // as written.
        CSecretKey.secretkey = savedKey + 17;
        CUserData loaded = new CGameData().userData;
        Assert.Equal(savedKey, CSecretKey.secretkey);
        Assert.Equal(new[] { 1234f, 56f, 7.5f, 3f, 9f }, new[] { loaded.coin_Gold, loaded.coin_Diamond, loaded.fuel, loaded.GetItemCount(1), loaded.GetProfile(5) });
        Assert.Equal(user.deviceID, loaded.deviceID);
    }

    [Fact]
    public void ValuesStayRightWhileTheKeyChanges()
    {
        CUserData user = TestScene.NewPlayer().userData;
        CGameManage game = CGameManage.instance;
        user.coin_Gold = 100;
        user.coin_LuckyDraw = 4;
        user.fuel = 2;
        user.SetItemCount(0, 5);
        user.SetProfile(12, 8);
        user.cultivateData.pets[0].exp = 30;
        user.cultivateData.pets[0].hunger = 60;
        game.distance = 12.5f;
        game.crashClowns = 3;
        game.crashFireRing = 2;
        game.goldNum = 40;
        game.energy = 50;
        for (int i = 0; i < 5; i++)
        {
            int before = CSecretKey.secretkey;
            // Passing 7 and 9 in turn to Chanage; on each pass the key must differ from before and
            // the user's copy must follow it.
            CSecretKey.Chanage(before == 7 ? 9 : 7);
            Assert.NotEqual(before, CSecretKey.secretkey);
            Assert.Equal(CSecretKey.secretkey, user.secretkey);
            // Every value written before the loop, on the player and on CGameManage, must read
            // back unchanged after each key change.
            Assert.Equal(new[] { 100f, 4f, 2f, 5f, 8f, 30f, 60f }, new[] { user.coin_Gold, user.coin_LuckyDraw, user.fuel, user.GetItemCount(0), user.GetProfile(12), user.cultivateData.pets[0].exp, user.cultivateData.pets[0].hunger });
            Assert.Equal(new[] { 12.5f, 3f, 2f, 40f, 50f }, new[] { game.distance, game.crashClowns, game.crashFireRing, game.goldNum, game.energy });
        }
    }

    [Fact]
    public void BetterScoresTakeTheirPlaceInTheTen()
    {
        CUserData user = TestScene.NewPlayer().userData;
        // AddScore returns the place a score takes in the descending list: 50 at 0, then 80 at 0
        // pushing 50 down, then 60 at 1 between them.
        Assert.Equal(0, user.AddScore(new CDGameResult { score = 50 }));
        Assert.Equal(0, user.AddScore(new CDGameResult { score = 80 }));
        Assert.Equal(1, user.AddScore(new CDGameResult { score = 60 }));
        Assert.Equal(new[] { 80, 60, 50, 0 }, new[] { user.rankingList[0].score, user.rankingList[1].score, user.rankingList[2].score, user.rankingList[3].score });
        // Seven 40s fill the list to ten (80, 60, 50 and seven 40s), so a 10 returns place 10,
        // past the end, and is not kept.
        for (int i = 0; i < 7; i++)
            user.AddScore(new CDGameResult { score = 40 });
        Assert.Equal(10, user.AddScore(new CDGameResult { score = 10 }));
        Assert.Equal(40, user.rankingList[9].score);
    }

    [Fact]
    public void CostumeAndMissileChoice()
    {
        CUserData user = TestScene.NewPlayer().userData;
        // Choosing costume Moto, owned at index 2, unequips the default at 0.
        user.clothing[2] = EGoodsState.GS_UnEquit;
        user.selectClothing = EClothingType.CT_Clothing_Moto;
        Assert.Equal(EGoodsState.GS_UnEquit, user.clothing[0]);
        Assert.Equal(2, user.GetIndexForClothing());
        user.selectMissiles = (EClothingType)3;
        Assert.Equal(3, user.GetIndexForMissiles());
        Assert.Equal((EClothingType)3, user.selectMissiles);

        // Marking the chosen missile slot as owned but unequipped drops the choice back to the
        // default, which is equipped again.
        user.missiles[3] = EGoodsState.GS_UnEquit;
        Assert.Equal(0, user.GetIndexForMissiles());
        Assert.Equal(EClothingType.CT_Clothing_Default, user.selectMissiles);
        Assert.Equal(EGoodsState.GS_Equit, user.missiles[0]);
    }

    [Fact]
    public void LevelUpGrantsTheTitlesAwardsAndSaves()
    {
        CGameData data = TestScene.NewPlayer();
        // At rank 5 with a mission done, LevelUP pays the title's gold, 20 diamonds and the pirate
        // costume, raises the rank to 6, clears the mission and saves.
        data.userData.rankLv = 5;
        data.userData.missionIsDone[1] = true;
        CTitleData title = data.GetCurrentTitleData();
        Assert.Equal(5, title.lv);
        Assert.Contains(EGoodsType.GT_Clothing_Pirate, title.awards);
        data.LevelUP();
        Assert.Equal(title.awardGold, data.userData.coin_Gold);
        Assert.Equal(20, data.userData.coin_Diamond);
        Assert.Equal(EGoodsState.GS_UnEquit, data.userData.clothing[1]);
        Assert.Equal(6, data.userData.rankLv);
        Assert.False(data.userData.missionIsDone[1]);
        Assert.Equal(6, new CGameData().userData.rankLv);

        // At rank 30, LevelUP leaves the rank as it is.
        data.userData.rankLv = 30;
        data.LevelUP();
        Assert.Equal(30, data.userData.rankLv);
    }

    [Fact]
    public void PetGrowsByHunger()
    {
        CCultivateData.CCPet pet = TestScene.NewPlayer().userData.cultivateData.pets[0];
        pet.expGrowthRate = new[] { 3f, 2f, 1f };
        // Hunger bands: 100 gives rate 3, 99 down to 50 give rate 2, 49 down to 31 give rate 1,
        // and 30 gives 0.
        foreach (var (hunger, rate) in new[] { (100f, 3f), (99f, 2f), (50f, 2f), (49f, 1f), (31f, 1f), (30f, 0f) })
        {
            pet.hunger = hunger;
            Assert.Equal(rate, pet.expGrowthCurrent);
        }
    }
}
