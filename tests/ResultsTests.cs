/*
 * Loads the Game Over results scene with the static level results set beforehand. It checks the
 * score lines, faces, coins, rate-us prompt, navigation buttons, rewarded video and ad removal.
 */
using UnityEngine;
using Xunit;

public class ResultsTests : GameTest
{
    [Fact]
    public void AClearedLevelIsScoredIntoCoins()
    {
        GameConstantLocal.LevelCleared = true;
        GameConstantLocal.timer = 12.7f;
        GameConstantLocal.passengersSatisfactionInt = 90;
        PlayerPrefs.SetInt("BusSelected", 2);
        PlayerPrefs.SetInt("Bus2", 1);
        PlayerPrefs.SetInt("CurrentCash", 100);
        Load("Game Over");
        Assert.True(Obj("LevelCleared").activeSelf && Obj("Mission").activeSelf && Obj("Happy").activeSelf);
        // At level 3 with 90 satisfaction, bus 2 and 12.7 seconds left, the total 13800 is the sum
        // 7200 + 2880 + 3600 + 120.
        Assert.Equal(new[] { "7200", "2880", "3600", "120", "13800" },
            new[] { Text("MissionCompletion"), Text("PassengerSatisfaction"), Text("CoachBonus"), Text("TimeBonus"), Text("Total") });
        Assert.Equal(Color.green, Obj("PassengerSatisfaction").GetComponent<UnityEngine.UI.Text>().color);
        // The total is added to the 100 saved coins, 100 + 13800 = 13900, and stored as
        // CurrentCash.
        Assert.Equal("x 13900", Text("Coins"));
        Assert.Equal(13900, PlayerPrefs.GetInt("CurrentCash"));
        Assert.Contains("ads: show banner", output.ToString());
        Do("click onClickMissionCross");
        Assert.False(Obj("Mission").activeSelf);
    }

    [Fact]
    public void SatisfactionBandsAddOrTakeAShareOfTheBase()
    {
        GameConstantLocal.LevelId = 1;
        // Lower satisfaction turns the line into a deduction: 20 costs 600, and 0 costs twice
        // that.
        foreach (var (satisfaction, bonus, face) in new[] { (60f, "0", "Neutral"), (20f, "-600", "Sad"), (0f, "-1200", "Angry") })
        {
            GameConstantLocal.LevelCleared = true;
            GameConstantLocal.passengersSatisfactionInt = satisfaction;
            Load("Game Over");
            Assert.Equal(bonus, Text("PassengerSatisfaction"));
            Assert.True(Obj(face).activeSelf);
        }
    }

    [Fact]
    public void TheLastLevelShowsAllLevelsCleared()
    {
        GameConstantLocal.LevelCleared = true;
        // Level 15 is the last level, so clearing it shows AllLevelsCleared instead of
        // LevelCleared.
        GameConstantLocal.LevelId = 15;
        Load("Game Over");
        Assert.True(Obj("AllLevelsCleared").activeSelf);
        Assert.False(Obj("LevelCleared").activeSelf);
    }

    [Fact]
    public void RateUsPromptFollowsItsStateAndLaterBringsItBackAfterTwoClears()
    {
        GameConstantLocal.LevelCleared = true;
        Load("Game Over");
        // The prompt stays hidden on the first clear and appears on the second; Later hides it for
        // the next two clears and brings it back on the third.
        Assert.False(Obj("RateUs").activeSelf);
        Load("Game Over");
        Assert.True(Obj("RateUs").activeSelf);
        Do("click onClickRateUsLater");
        Assert.False(Obj("RateUs").activeSelf);
        Load("Game Over");
        Load("Game Over");
        Assert.False(Obj("RateUs").activeSelf);
        Load("Game Over");
        Assert.True(Obj("RateUs").activeSelf);
        Do("click onClickRateUsYes");
        // Yes stores 4 in RateUs, opens the market page, and keeps the prompt away on later
        // clears.
        Assert.Equal(4, PlayerPrefs.GetInt("RateUs"));
        Assert.Contains("open market://details?id=", output.ToString());
        Load("Game Over");
        Assert.False(Obj("RateUs").activeSelf);
    }

    [Fact]
    public void NextRestartAndTheOtherButtonsGoOn()
    {
        GameConstantLocal.LevelCleared = true;
        Load("Game Over");
        // Next moves from level 3 to 4 and loads GamePlay, and a Restart afterwards keeps LevelId
        // 4.
        Do("click OnClickNext");
        Assert.Equal(("GamePlay", 4), (Scene(), GameConstantLocal.LevelId));
        Assert.True(Obj("Level4").activeSelf);
        Assert.Contains("ads: show static interstitial", output.ToString());
        Load("Game Over");
        Do("click OnClickRestart");
        Assert.Equal(("GamePlay", 4), (Scene(), GameConstantLocal.LevelId));

        foreach (var (button, scene) in new[] { ("OnClickSelectBus", "VehicleSelection"), ("OnClickMainMenu", "MainMenu"), ("LoadNextScene", "Store") })
        {
            Load("Game Over");
            Do("click " + button);
            Assert.Equal(scene, Scene());
        }
        Load("Game Over");
        Do("click OnClickMoreGames", "click OnFaceBook", "click OnTweeter");
        // Each of the three buttons writes one open line, so splitting on it gives four parts.
        Assert.Equal(3, output.ToString().Split("\nopen ").Length - 1);
    }

    [Fact]
    public void RewardedVideoSaysNoOffersOrPaysOnceWhenCompleted()
    {
        Load("Game Over");
        Do("click onClickRewardedVideo");
        Assert.True(Obj("Reward").activeSelf);
        Assert.Equal("No Offers Currently Available", Text("Text"));

        // Until both ad flags are set the panel reports no offers; once they are set, a second of
        // waiting pays 6200 coins into the empty cash.
        AdsManagerKG.rewardedVideoCallBackReturned = AdsManagerKG.rewardedVideoCompleted = true;
        Do("wait 1");
        Assert.Equal(6200, PlayerPrefs.GetInt("CurrentCash"));
        Assert.Equal("You Have Successfully Earned 6200 Coins", Text("Text"));
        Do("click CloseReward");
        Assert.False(Obj("Reward").activeSelf || Obj("RewardedVideo").activeSelf || Obj("RewardedVideoShadow").activeSelf);
    }

    [Fact]
    public void RemoveAdsButtonsHideOnceAdsAreRemoved()
    {
        PlayerPrefs.SetInt("Ads", 1);
        Load("Game Over");
        // With Ads set to 1, the remove-ads buttons hide after a short wait and no ad call is
        // made.
        Do("wait 0.1");
        Assert.False(Obj("RemoveAds").activeSelf || Obj("RemoveAdsSummary").activeSelf);
        Assert.DoesNotContain("ads:", output.ToString());
    }
}
