/*
 * Checks the game loop after hatching: hunting for gold, XP and meat, feeding, tricks, flybys,
 * levelling, energy refill and sleep, hoarding, meat upgrades, tutorial steps and bonuses. Tests
 * set PlayerPrefs before Hatch to start from a chosen gold, level, XP or energy. They shorten
 * controller timings through Set so the waits stay short, then check both saved prefs and screen
 * text. Where a first hunt or first training pays its achievement, the expected gold is read after
 * Hatch and raised by 10.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameLoopTests
{
    /// <summary>
    /// Cuts a hunt to one second, so the 1.3 s waits used with it reach its end.
    /// </summary>
    private static void ShortHunt(Player player) => player.Find<HuntController>("HuntController").Set("huntingDuration", 1f);

    /// <summary>
    /// Runs one whole hunt, withdraws its reward, and returns the combined output of those steps.
    /// </summary>
    private static string HuntAndWithdraw(Player player)
    {
        ShortHunt(player);
        return player.Do("press HuntButton", "wait 1.3", "press WithdrawBtn", "wait 0.2");
    }

    [Fact]
    public void MeatFromAHuntFeedsTheDragonAndRaisesEnergy()
    {
        using var player = new Player();
        player.Hatch();
        // The leading whitespace keeps names such as UpgradeMeatButton from matching, so only a
        // MeatButton of its own counts. It appears once the hunt brings meat.
        Assert.DoesNotMatch(@"\sMeatButton", player.Screen());
        HuntAndWithdraw(player);
        Assert.Contains("MeatButton", player.Screen());
        var meat = player.Find<MeatController>("MeatController");
        int meatsBefore = meat.GetCurrentMeats();
        var energy = player.Find<EnergyController>("EnergyController");
        float energyBefore = energy.GetCurrentEnergy();

        // A table tap before pressing MeatButton places nothing and spends no meat.
        player.TapTable(0.4f, -0.3f);
        Assert.Equal(meatsBefore, meat.GetCurrentMeats());
        player.Do("press MeatButton");
        // After the press, the cancel icon marks placing mode. The next tap spends one meat and
        // puts a candy on the table.
        Assert.Contains("MeatCancelIcon", player.Screen());
        player.TapTable(0.4f, -0.3f);
        Assert.Equal(meatsBefore - 1, meat.GetCurrentMeats());
        Assert.Contains("CandyModel", player.Screen());

        // Within six seconds the dragon eats the candy, plays EatDrink and the chew sound, and
        // gains 10 energy.
        string output = player.Do("wait 6");
        Assert.Contains("animal action: EatDrink", output);
        Assert.Contains("sound: chew", output);
        Assert.Equal(energyBefore + 10, energy.GetCurrentEnergy());
    }

    [Fact]
    public void HuntCostsEnergyFailsOnCooldownOrLowEnergyAndPaysItsRewardEvenAfterARelaunch()
    {
        using var player = new Player();
        player.Hatch();
        // The first hunt also pays its achievement's gold.
        float gold = PlayerPrefs.GetFloat("goldAmount") + 10;
        var energy = player.Find<EnergyController>("EnergyController");
        Assert.Equal(100, energy.GetCurrentEnergy());
        ShortHunt(player);

        // Starting a hunt takes 20 energy (100 to 80) and swaps the button for the progress bar.
        string output = player.Do("press HuntButton");
        Assert.Equal(80, energy.GetCurrentEnergy());
        string screen = player.Screen();
        Assert.Contains("HuntProgress", screen);
        Assert.DoesNotContain("HuntButton", screen);
        // The hunt melody plays during the hunt. The reward without the ad boost is 22 gold and 30
        // XP.
        Assert.Contains("music: hunt-melody", player.Do("wait 1.3"));
        screen = player.Screen();
        Assert.Contains("RewardGold \"22x\"", screen);
        Assert.Contains("RewardXp \"+30 XP\"", screen);
        Assert.DoesNotContain("BountifulLands", screen);

        // Withdrawing pays gold, 30 XP and one to three meat, and returns to the default melody.
        output = player.Do("press WithdrawBtn", "wait 1.2");
        Assert.Contains("sound: withdraw-reward", output);
        Assert.Contains("sound: coin-", output);
        Assert.Contains("music: default-melody", output);
        // The gold text shows the starting gold plus 10 from the achievement and 22 from the hunt.
        Assert.Contains("GoldText \"" + (gold + 22) + "\"", player.Screen());
        Assert.Equal(30, PlayerPrefs.GetInt("currentXp"));
        Assert.InRange(player.Find<MeatController>("MeatController").GetCurrentMeats(), 1, 3);

        // A second hunt during the cooldown shows Not ready yet, plays the negative sound and
        // takes no energy. The message is gone 2.2 s later.
        output = player.Do("press HuntButton");
        Assert.Contains("NotEnoughTitle \"Not ready yet\"", player.Screen());
        Assert.Contains("sound: negative", output);
        Assert.Equal(80, energy.GetCurrentEnergy());
        player.Do("wait 2.2");
        Assert.DoesNotContain("NotEnoughMessage", player.Screen());

        // With the cooldown cut to 0.1 s and energy at 80 - 70 = 10, below the 20 a hunt costs,
        // the refusal becomes Not enough energy and energy stays at 10.
        player.Find<HuntController>("HuntController").Set("huntCooldown", 0.1f);
        energy.AddEnergy(-70);
        player.Do("press HuntButton");
        Assert.Contains("NotEnoughTitle \"Not enough energy\"", player.Screen());
        Assert.Equal(10, energy.GetCurrentEnergy());

        // Back at 60 energy the hunt runs, and its reward is still pending when the app
        // relaunches.
        energy.AddEnergy(50);
        player.Do("press HuntButton", "wait 1.3");
        Assert.Contains("HuntRewardPanel", player.Screen());
        player.Launch();
        player.Do("press PlayBtn", "wait 0.3");
        // After the relaunch the pending 22 shows again and is withdrawn once. That makes 22 + 22
        // over the start and clears canWithdrawReward.
        Assert.Contains("RewardGold \"22x\"", player.Screen());
        player.Do("press WithdrawBtn");
        Assert.Equal(gold + 44, PlayerPrefs.GetFloat("goldAmount"));
        Assert.Equal(0, PlayerPrefs.GetInt("canWithdrawReward"));
    }

    [Fact]
    public void TricksUnlockByLevelCostEnergyAndGoldAndPlayWhenTheDragonIsIdle()
    {
        using var player = new Player();
        PlayerPrefs.SetFloat("goldAmount", 100);
        player.Hatch();
        // The first training also pays its achievement's gold.
        float gold = PlayerPrefs.GetFloat("goldAmount") + 10;
        string screen = player.Do("press TricksToggle", "screen");
        // At level 1 only Sit is open, Jump is listed as locked, and Dig and Roast are not listed
        // at all.
        Assert.Contains("Sit-btn", screen);
        Assert.Contains("TrickName \"Sit!\"", screen);
        Assert.Matches(@"Jump-btn\s+Locked", screen);
        Assert.DoesNotContain("Dig-btn", screen);
        Assert.DoesNotContain("Roast-btn", screen);

        // Pressing the locked Jump plays no trick.
        Assert.DoesNotContain("sound: trick-jump", player.Do("press Jump-btn", "wait 0.8"));
        // Sit plays the Confuse action and its sound, costs 5 energy and 2 gold, and gives 10 XP.
        // The panel hides while the trick runs.
        string output = player.Do("press Sit-btn", "wait 1");
        Assert.Contains("animal action: Confuse", output);
        Assert.Contains("sound: trick-sit", output);
        Assert.Equal(95, player.Find<EnergyController>("EnergyController").GetCurrentEnergy());
        Assert.Equal(gold - 2, PlayerPrefs.GetFloat("goldAmount"));
        Assert.Equal(10, PlayerPrefs.GetInt("currentXp"));
        Assert.DoesNotContain("TricksPanel", player.Screen());

        // The panel is back within 3.2 s, yet Sit is still on cooldown: Not ready yet shows and no
        // gold is taken.
        player.Do("wait 3.2");
        Assert.Contains("TricksPanel", player.Screen());
        player.Do("press Sit-btn");
        Assert.Contains("NotEnoughTitle \"Not ready yet\"", player.Screen());
        Assert.Equal(gold - 2, PlayerPrefs.GetFloat("goldAmount"));

        var dragon = player.Find<Transform>("Dragon");
        float heading = dragon.eulerAngles.y;
        // Holding TurnLeftBtn turns the dragon. After release its heading holds, compared to one
        // decimal place.
        player.Do("hold TurnLeftBtn", "wait 0.3", "release TurnLeftBtn");
        float turned = dragon.eulerAngles.y;
        Assert.NotEqual(heading, turned);
        player.Do("wait 0.3");
        Assert.Equal(turned, dragon.eulerAngles.y, 1);
    }

    [Fact]
    public void FlybyCirclesTheDragonThenBringsItHome()
    {
        using var player = new Player();
        PlayerPrefs.SetFloat("goldAmount", 100);
        // Level 9 opens Flyby, and followTargetDuration cut to 2 s shortens the circling.
        PlayerPrefs.SetInt("currentLevel", 9);
        player.Hatch();
        player.Find<TricksModeController>("DragonModes").Set("followTargetDuration", 2f);
        player.Do("press TricksToggle", "press Flyby-btn", "wait 2");
        Assert.Contains("Dragon at", player.Screen());
        Assert.Contains("flying", player.Screen());
        // Seven seconds later the dragon is on the ground within 0.3 of the origin.
        player.Do("wait 7");
        Assert.Contains("on the ground", player.Screen());
        Assert.True(Vector3.Distance(Vector3.zero, player.Find<Transform>("Dragon").position) < 0.3f);
    }

    [Fact]
    public void XpFillsTheBarAndALevelUpShowsTheBannerWithSoundAndUnlocksATrick()
    {
        using var player = new Player();
        // Starting at 100 XP, the hunt's 30 makes 130. Level 2 with 10 left over means level 1
        // needed 120.
        PlayerPrefs.SetInt("currentXp", 100);
        player.Hatch();
        Assert.Contains("LevelText \"Level: 1\"", player.Screen());
        string output = HuntAndWithdraw(player) + player.Do("wait 1");
        Assert.Contains("LevelText \"Level: 2\"", player.Screen());
        Assert.Equal(2, PlayerPrefs.GetInt("currentLevel"));
        Assert.Equal(10, PlayerPrefs.GetInt("currentXp"));
        Assert.Contains("LevelUpBanner", player.Screen());
        // The banner and a Spark clone show during the level-up and are gone 2 s later, after the
        // level-up sound and the level_up 2 event.
        Assert.Contains("Spark(Clone)", player.Screen());
        output += player.Do("wait 2");
        Assert.Contains("sound: level-up", output);
        Assert.Contains("analytics: level_up 2", output);
        Assert.DoesNotContain("LevelUpBanner", player.Screen());
        // Level 2 unlocks Jump.
        Assert.DoesNotMatch(@"Jump-btn\s+Locked", player.Do("press TricksToggle", "screen"));
    }

    [Fact]
    public void EnergyRefillsForTheTimeAwayAndLowEnergySendsTheDragonHomeToSleepUntilItIsBack()
    {
        using var player = new Player();
        PlayerPrefs.SetInt("energy", 2);
        // With saved energy 2 stamped 200 s ago, the time away adds 2 for a total of 4, a rate of
        // 0.01 per second. At that rate the remaining 96 takes 9600 s, the 160 minutes shown.
        PlayerPrefs.SetString("energyTimeController", System.DateTime.Now.AddSeconds(-200).ToString());
        string output = player.Hatch();
        var energy = player.Find<EnergyController>("EnergyController");
        Assert.Equal(4, energy.GetCurrentEnergy());
        Assert.Contains("EnergyPerMinuteText \"(<color=yellow>160 minutes</color> to full energy)\"", player.Screen());
        // At 4 energy the bar's fill sits at x -288, checked to whole units.
        Assert.Equal(-288, player.Find<Transform>("EnergyBarFill").localPosition.x, 0);

        // Low energy sends the dragon to sleep during Hatch, and a second later it is within 0.5
        // of the origin.
        Assert.Contains("animal action: SleepEnter", output);
        player.Do("wait 1");
        Assert.True(Vector3.Distance(Vector3.zero, player.Find<Transform>("Dragon").position) <= 0.5f);

        // A rate of 30 per second wakes the dragon within half a second with at least 5 energy.
        // Three seconds later energy is 40 or more and the refill text is gone.
        energy.Set("baseEnergyPerSecond", 30f);
        output = player.Do("wait 0.5");
        Assert.Contains("animal action: SleepExit", output);
        Assert.True(energy.GetCurrentEnergy() >= 5);
        player.Do("wait 3");
        Assert.True(energy.GetCurrentEnergy() >= 40);
        Assert.DoesNotContain("EnergyPerMinuteText", player.Screen());
    }

    [Fact]
    public void HoardingPutsAllGoldIntoTheTreasureWhosePilesUnlockUpgrades()
    {
        using var player = new Player();
        // 350 gold, all hoarded at once, reaches the second pile but not the third.
        PlayerPrefs.SetFloat("goldAmount", 350);
        player.Hatch();
        int gold = (int)PlayerPrefs.GetFloat("goldAmount");
        player.Do("tap Treasure");
        Assert.Contains("TreasureProgress \"0/5\"", player.Screen());
        Assert.Contains("play games: leaderboard UI", player.Do("press LeaderboardBtn", "wait 1.2"));
        player.Do("press TreasureCloseBtn");

        // Hoarding reports the whole hoard as the leaderboard score and saves it in
        // treasureHoarded.
        string output = player.Do("press HoardButton", "wait 1.2");
        Assert.Contains("play games: score " + gold + " to LEADERBOARD_ID_LEADERBOARD", output);
        Assert.Equal(gold, PlayerPrefs.GetInt("treasureHoarded"));
        string screen = player.Screen();
        Assert.Contains("HoardTotal \"" + gold + "\"", screen);
        Assert.Contains("HoardDot2", screen);
        Assert.DoesNotContain("HoardDot3", screen);
        Assert.True(player.Find<Transform>("TreasurePile2").gameObject.activeSelf);
        Assert.False(player.Find<Transform>("TreasurePile3").gameObject.activeSelf);
        // Two piles raise the energy rate to 0.015 per second and the hunt's gold from 22 to 26.
        Assert.Equal(0.015f, player.Find<EnergyController>("EnergyController").GetEnergyPerSecond(), 5);
        Assert.Equal(26, player.Find<HuntController>("HuntController").GetGoldToAdd());

        player.Do("tap Treasure");
        screen = player.Screen();
        // The treasure screen counts 2 of 5 piles, with lock 2 open and lock 3 shut.
        Assert.Contains("TreasureProgress \"2/5\"", screen);
        Assert.Contains("TreasureLock2 <unlocked>", screen);
        Assert.Contains("TreasureLock3 <locked>", screen);
        player.Do("press TreasureCloseBtn");
        Assert.DoesNotContain("TreasureExplanation", player.Screen());
    }

    [Fact]
    public void UpgradingMeatPutsGoldTowardTheNextLevelAndTheButtonGoesAtTheTop()
    {
        using var player = new Player();
        PlayerPrefs.SetFloat("goldAmount", 50);
        player.Hatch();
        int gold = (int)PlayerPrefs.GetFloat("goldAmount");
        // Level 1 to 2 costs 40, and hoardedMeatGold ends as the gold minus that price. The next
        // level costs 60.
        Assert.Contains("UpgradeMeatPrice \"40\"", player.Screen());
        player.Do("press UpgradeMeatButton");
        Assert.Equal(2, PlayerPrefs.GetInt("meatLevel"));
        Assert.Equal(gold - 40, PlayerPrefs.GetInt("hoardedMeatGold"));
        Assert.Contains("UpgradeMeatPrice \"60\"", player.Screen());

        // From level 6 one upgrade reaches 7, after which the button is gone.
        PlayerPrefs.SetInt("meatLevel", 6);
        PlayerPrefs.SetFloat("goldAmount", 200);
        player.Launch();
        player.Do("press PlayBtn", "wait 0.3");
        player.BuildTarget();
        player.Do("press UpgradeMeatButton");
        Assert.Equal(7, PlayerPrefs.GetInt("meatLevel"));
        Assert.DoesNotContain("UpgradeMeatButton", player.Screen());
    }

    [Fact]
    public void TutorialStepsShowAfterTheirDelaysFinishOnTheirEventsAndResumeOnTheNextLaunch()
    {
        using var player = new Player();
        Assert.Contains("music: default-melody", player.StartGame());
        player.BuildTarget();
        // The egg step shows about a second after the target is built, with the hunt button still
        // hidden.
        string screen = player.Do("wait 1.1", "screen");
        Assert.Contains("TutorialEggText", screen);
        Assert.DoesNotContain("HuntButton", screen);
        player.Do("tap Egg", "tap Egg", "tap Egg", "tap Egg", "tap Egg");
        Assert.DoesNotContain("TutorialEggText", player.Screen());
        // Cracking the egg ends the egg step. Five seconds later the hunt step shows with its
        // button but no tricks toggle, and step 1 is saved.
        screen = player.Do("wait 5", "screen");
        Assert.Contains("TutorialHuntText", screen);
        Assert.Contains("HuntButton", screen);
        Assert.DoesNotContain("TricksToggle", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("tutorialStepCompleted"));

        player.Launch();
        player.Do("press PlayBtn", "wait 0.3");
        player.BuildTarget();
        // After the relaunch, the saved step 1 brings the hunt step back within 2.1 s.
        screen = player.Do("wait 2.1", "screen");
        Assert.Contains("TutorialHuntText", screen);
        Assert.DoesNotContain("TricksToggle", screen);
        ShortHunt(player);
        player.Do("press HuntButton", "wait 1.3", "press WithdrawBtn");
        // Withdrawing the hunt's reward completes step 2.
        Assert.Equal(2, PlayerPrefs.GetInt("tutorialStepCompleted"));
        Assert.DoesNotContain("TutorialHuntText", player.Screen());

        // The meat from the hunt opens the feed step; its hint goes with it once a candy is eaten.
        Assert.Contains("TutorialFeedText", player.Do("wait 2.1", "screen"));
        player.Do("press MeatButton");
        Assert.Contains("FeedTapGroundText", player.Screen());
        player.TapTable(0.4f, -0.3f);
        player.Do("wait 6");
        // Eating the candy completes step 3 and clears the tap-ground hint.
        Assert.Equal(3, PlayerPrefs.GetInt("tutorialStepCompleted"));
        Assert.DoesNotContain("FeedTapGroundText", player.Screen());
    }

    [Fact]
    public void PettingOrFeedingSoonAfterATrickGivesABonusOnce()
    {
        using var player = new Player();
        PlayerPrefs.SetFloat("goldAmount", 100);
        player.Hatch();
        player.Do("press TricksToggle", "press Sit-btn", "wait 1");
        Assert.Equal(10, PlayerPrefs.GetInt("currentXp"));

        // A pet soon after a trick gives 5 bonus XP (10 to 15) with its sound and text.
        string output = player.Do("tap Dragon");
        Assert.Contains("sound: bonus-xp", output);
        Assert.Contains("XpBonusText", player.Screen());
        Assert.Equal(15, PlayerPrefs.GetInt("currentXp"));
        // Another pet 1.6 s later gives no bonus, so the bonus comes only once.
        Assert.DoesNotContain("sound: bonus-xp", player.Do("wait 1.6", "tap Dragon"));
        Assert.Equal(15, PlayerPrefs.GetInt("currentXp"));
    }

    [Fact]
    public void ThePirouetteTrickPlaysTheDragonsOwnSound()
    {
        using var player = new Player();
        PlayerPrefs.SetFloat("goldAmount", 100);
        PlayerPrefs.SetInt("currentLevel", 9);
        player.Hatch();
        // Pirrouete, open at level 9, plays the Level Up action, its trick sound and the dragon's
        // own pirouette sound.
        string output = player.Do("press TricksToggle", "press Pirrouete-btn", "wait 1.5");
        Assert.Contains("animal action: Level Up", output);
        Assert.Contains("sound: trick-pirrouete", output);
        Assert.Contains("sound: pirouette", output);
    }
}
