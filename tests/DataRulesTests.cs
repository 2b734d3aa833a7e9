/*
 * Boots the game on a new data folder, then checks rules that come from the config tables through
 * the GameManager and DataManager singletons: how mode records are found, how the survival reward
 * grows, what zeni fighters cost, and how daily missions count. Each test calls Boot first, so the
 * singletons and config data exist and the saved data starts empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AFramework;
using Xunit;

public class DataRulesTests
{
    static void Boot()
    {
        // A new data folder gives an empty save, which the zeni == 0 and unlocked-fighter checks
        // depend on.
        GameRun.Boot(GameRun.NewDataFolder());
        GameRun.Wait(1);
    }

    [Fact]
    public void EveryDifficultyAndModeFindsItsModeRecord()
    {
        Boot();
        var gm = SingletonMono<GameManager>.I;
        foreach (GameDifficult difficult in Enum.GetValues(typeof(GameDifficult)))
            foreach (GameMode mode in Enum.GetValues(typeof(GameMode)))
            {
                var record = ConfigDataManager.configGameMode.GetRecord(gm.GetModeID((int)difficult, (int)mode));
                Assert.NotNull(record);
                Assert.Equal(difficult, record.GetGameDifficult());
                // The enum member is spelled TRANING, but its record is named TRAINING, so the
                // expected name is mapped here.
                Assert.Equal(mode == GameMode.TRANING ? "TRAINING" : mode.ToString(), record.name);
            }
    }

    [Fact]
    public void SurvivalRewardGrowsWithTheOpponentsBeaten()
    {
        Boot();
        var gm = SingletonMono<GameManager>.I;
        gm.gameMode = GameMode.SURVIVAL;
        gm.gameDifficult = GameDifficult.HARD;
        int baseReward = ConfigDataManager.configGameMode.records.Single(r => r.name == "SURVIVAL" && r.difficult == (int)GameDifficult.HARD).reward;
        // Resets the run so the opponent count starts from none before the first reward is read.
        gm.ResetRunToMainMenu();

        var rewards = new List<int> { gm.GetZenieReward() };
        for (int beaten = 1; beaten <= 4; beaten++)
        {
            gm.NextEnemy();
            rewards.Add(gm.GetZenieReward());
        }
        // With a base reward of 100, the expected rewards read 0, 50, 200, 400, 600: nothing
        // before any win, half the base after one, then 2, 4 and 6 times the base.
        Assert.Equal(new[] { 0, baseReward / 2, 2 * baseReward, 4 * baseReward, 6 * baseReward }, rewards);
    }

    [Fact]
    public void AZeniFighterCostsItsPrice()
    {
        Boot();
        var dm = SingletonMono<DataManager>.I;
        var zeniFighters = ConfigDataManager.configFighter.records.Where(r => r.price_type == CurrencyType.ZENI).ToList();
        Assert.All(zeniFighters.Where(r => r.unlock_price == 0), r => Assert.True(dm.IsUnlockCharacter(r.name)));
        Assert.Equal(0, dm.zeni);

        var priced = zeniFighters.Where(r => r.unlock_price > 0).ToList();
        Assert.NotEmpty(priced);
        foreach (var r in priced)
        {
            // Adds exactly the price, so zeni back at 0 after the purchase shows that the whole
            // price was taken.
            dm.AddZeni(r.unlock_price);
            // As BuyFighterDialog pays: under the currency's other name.
            dm.UnlockNewCharacter(CurrencyType.ZENIE, r.unlock_price, r.name);
            Assert.Equal(0, dm.zeni);
            Assert.True(dm.IsUnlockCharacter(r.name));
        }
    }

    [Fact]
    public void EachDailyMissionCountsTowardsItsRecord()
    {
        Boot();
        var dm = SingletonMono<DataManager>.I;
        int[] ids = { DailyMissionType.PLAY_VERSUS, DailyMissionType.PLAY_SURVIVAL, DailyMissionType.WATCH_ADS, DailyMissionType.USE_CASINO_ONCE, 5 };
        // The config must hold exactly these ids, the raw 5 included, with none missing or extra.
        Assert.Equal(ids.OrderBy(x => x), ConfigDataManager.configDailyMission.records.Select(r => r.id).OrderBy(x => x));

        foreach (int id in ids)
        {
            var record = ConfigDataManager.configDailyMission.GetRecord(id);
            // One step per call, so after target calls the mission's number must equal its target.
            for (int i = 0; i < record.target; i++)
                dm.UpdateDailyMission(id, 1);
            Assert.Equal(record.target, dm.GetDailyMission(id).number);
        }
    }
}
