/*
 * Checks the achievements screen and the unlocking of achievements by driving the game through a
 * Player's scripted commands. It matches the text dumped by Screen and the output that Do returns.
 * Each test opens a fresh Player in a using block, and PlayerPrefs is used both to set up state
 * and to check what was saved. The menu test counts the listed items and their faded gems. The egg
 * test follows one unlock from pop-up to payout, and the pet test checks that events after the
 * unlock pay nothing more.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AchievementTests
{
    private static void SkipMenuTutorial(Player player) =>
        player.ReadMenuTutorial();

    [Fact]
    public void TheMenuListsEveryAchievementWithItsGemFadedWhileUnclaimedAndSignsInToPlayGames()
    {
        using var player = new Player();
        player.ReadMenuTutorial();
        // Opening the list signs in to Play Games and opens its achievements UI. It also shows the
        // in-game list in place of the main menu, so PlayBtn is absent.
        string output = player.Do("press AchievementsBtn");
        Assert.Contains("play games: signed in", output);
        Assert.Contains("play games: achievements UI", output);
        string screen = player.Screen();
        Assert.DoesNotContain("PlayBtn", screen);
        // All 21 items show their gem at alpha 0.20 while unclaimed. The pattern takes a one-digit
        // gem index, so Gem3 tagged gem-3 is one of them.
        Assert.Equal(21, Regex.Matches(screen, "AchievementItem\\(Clone\\)").Count);
        Assert.Equal(21, Regex.Matches(screen, "Gem\\d <gem-\\d> alpha 0.20").Count);
        Assert.Contains("Gem3 <gem-3> alpha 0.20", screen);

        // Holding an item swaps its logo for its title and description, and releasing swaps them
        // back.
        player.Do("hold AchievementItem(Clone)");
        screen = player.Screen();
        Assert.Contains("AchievementTitle \"Crack the egg\"", screen);
        Assert.Contains("AchievementDescriptionText \"Hatch your dragon.\"", screen);
        Assert.DoesNotContain("AchievementLogo", screen);
        player.Do("release AchievementItem(Clone)");
        screen = player.Screen();
        Assert.DoesNotContain("AchievementTitle", screen);
        Assert.Contains("AchievementLogo", screen);
        // The trailing 2 picks the second clone, whose title differs from the first.
        player.Do("hold AchievementItem(Clone) 2");
        Assert.Contains("AchievementTitle \"We celebrate with a hunt\"", player.Screen());
        player.Do("release AchievementItem(Clone) 2");

        player.Do("back");
        Assert.Contains("PlayBtn", player.Screen());
        // Back from the list returns to the main menu and does not set the host's Quit flag.
        Assert.False(player.Host.Quit);
    }

    [Fact]
    public void CrackingTheEggUnlocksItsAchievementOnceWithPopUpGoldSoundPlayGamesAndAnalytics()
    {
        using var player = new Player();
        player.ReadMenuTutorial();
        player.Do("press AchievementsBtn", "back");
        PlayerPrefs.SetInt("tutorialCompleted", 1);
        player.Do("press PlayBtn", "press ChooseEggBtn", "wait 0.3");
        player.BuildTarget();

        // The fifth tap cracks the egg, and the achievement fires once: a sound, progress 100
        // reported to Play Games, an analytics event, a pop-up with gem 0, and 10 gold saved to
        // goldAmount.
        string output = player.Do("tap Egg", "tap Egg", "tap Egg", "tap Egg", "tap Egg", "wait 0.8");
        Assert.Contains("sound: achievement", output);
        Assert.Contains("play games: achievement ACHIEVEMENT_ID_CRACK_THE_EGG progress 100", output);
        Assert.Contains("analytics: achievement_unlocked Crack the egg", output);
        Assert.Contains("AchievementPopupTitle \"Crack the egg\"", player.Screen());
        Assert.Contains("PopupGem0", player.Screen());
        Assert.Equal(10, PlayerPrefs.GetFloat("goldAmount"));
        // CrackEggClaimed records the claim, and the pop-up is gone three seconds later.
        Assert.Equal(1, PlayerPrefs.GetInt("CrackEggClaimed"));
        player.Do("wait 3");
        Assert.DoesNotContain("AchievementPopup", player.Screen());

        player.Do("back", "wait 0.3", "press AchievementsBtn");
        // A claimed gem is listed with no alpha suffix, so its tag is followed straight by the
        // line end. Removing carriage returns lets the \n match hold for either line-ending style.
        Assert.Contains("Gem0 <gem-0>\n", player.Screen().Replace("\r", ""));
        player.Do("back", "press PlayBtn", "wait 0.3");
        // Entering the Game scene again leaves goldAmount at 10, so the claim is not paid twice.
        Assert.Equal(10, PlayerPrefs.GetFloat("goldAmount"));
    }

    [Fact]
    public void AnAchievementUnlocksAndPaysOnceHoweverOftenItsEventComesAlsoAfterMenuAndBack()
    {
        using var player = new Player();
        player.Hatch();
        // Gold is read after Hatch, so only payouts that follow count toward the check below.
        float gold = PlayerPrefs.GetFloat("goldAmount");
        // Leaving to the menu and coming back rebuilds the Game scene, so the single payout must
        // also hold across a fresh scene.
        player.Do("back", "wait 0.3", "press PlayBtn", "wait 0.3");
        player.BuildTarget();
        player.Do("wait 2.5");

        string output = "";
        // Nine pets raise PetDragon to 9 without the Love is in the air unlock.
        for (int i = 0; i < 9; i++)
            output += player.Do("tap Dragon");
        Assert.Equal(9, PlayerPrefs.GetInt("PetDragon"));
        Assert.DoesNotContain("Love is in the air", output);

        // Three more taps reach the tenth pet. PetDragon stops at 10, the unlock appears exactly
        // once in all the output, and it pays 10 gold once.
        for (int i = 0; i < 3; i++)
            output += player.Do("tap Dragon");
        Assert.Equal(10, PlayerPrefs.GetInt("PetDragon"));
        Assert.Single(Regex.Matches(output, "analytics: achievement_unlocked Love is in the air"));
        Assert.Equal(gold + 10, PlayerPrefs.GetFloat("goldAmount"));
    }
}
