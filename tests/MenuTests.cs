/*
 * Tests the main menu through a Player, which sends text commands to the host and reads back the
 * printed screen. The tests cover the four-step tutorial shown on a first start, egg selection
 * with its arrows and swipe, the saved dragon colours and the load of Game, Back across panels,
 * and deleting saves. Launch restarts the app on the same saved data, so the tests can check what
 * persists between starts.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TutorialShowsOnTheFirstStartOnlyAndNextStepsThroughIt()
    {
        using var player = new Player();
        Assert.Contains("TutorialProgress \"1/4\"", player.Screen());
        // The tutorial covers the menu, so Play is not listed until the tutorial has been stepped
        // through.
        Assert.DoesNotContain("PlayBtn", player.Screen());

        player.Do("press TutorialNextBtn");
        Assert.Contains("TutorialProgress \"2/4\"", player.Screen());
        // Three more Next presses after step 2 go past step 4 and close the tutorial.
        player.Do("press TutorialNextBtn", "press TutorialNextBtn", "press TutorialNextBtn");
        string screen = player.Screen();
        Assert.DoesNotContain("TutorialUI", screen);
        Assert.Contains("PlayBtn", screen);

        // The relaunch keeps the saves, so a finished tutorial stays hidden.
        player.Launch();
        Assert.DoesNotContain("TutorialUI", player.Screen());
    }

    [Fact]
    public void ChoosingAnEggSavesItsColoursAndLoadsGameAndASavedDragonGoesStraightThere()
    {
        using var player = new Player();
        player.ReadMenuTutorial();
        string output = player.Do("press PlayBtn", "screen");
        Assert.Contains("EggSelecterPanel", output);
        // The first egg starts selected, so only the right arrow is shown.
        Assert.DoesNotContain("LeftArrow", output);
        Assert.Contains("RightArrow", output);

        // The swipe moves to the next egg, and the wait lets the slide settle before the arrows
        // are read.
        player.Do("swipe left", "wait 1.1");
        output = player.Screen();
        Assert.Contains("LeftArrow", output);
        Assert.Contains("FireEgg <FireEgg-sprite> (off screen)", output);
        Assert.DoesNotContain("ForestEgg <ForestEgg-sprite> (off screen)", output);
        // A plain tap after the swipe slides nothing.
        Assert.Contains("RightArrow", player.Do("tapat 540 960", "screen"));

        // One press after a single swipe reaches the last egg, which hides the right arrow.
        player.Do("press RightArrow", "wait 1.1");
        Assert.DoesNotContain("RightArrow", player.Screen());

        output = player.Do("press ChooseEggBtn", "wait 0.2");
        Assert.Contains("scene loaded: Game", output);
        Assert.Equal(1, PlayerPrefs.GetInt("isInitialized"));
        // The chosen egg sets the body colour to Black, while the eyes index only has to fall
        // within 0–24.
        Assert.Equal((int)DragonBodyColor.Black, PlayerPrefs.GetInt("dragonBodyIndex"));
        Assert.InRange(PlayerPrefs.GetInt("dragonEyesIndex"), 0, 24);

        // After the relaunch, the saved dragon lets Play go straight to Game without the egg
        // panel.
        player.Launch();
        output = player.Do("press PlayBtn", "wait 0.2");
        Assert.Contains("scene loaded: Game", output);
    }

    [Fact]
    public void BackClosesTheOpenPanelAndQuitsFromTheMainMenu()
    {
        using var player = new Player();
        player.ReadMenuTutorial();

        player.Do("press InfoBtn");
        Assert.Contains("InfoPanel", player.Screen());
        Assert.Contains("open url: https://example.com/privacy-policy", player.Do("press PrivacyPolicyBtn"));
        // Back closes the open info panel without quitting.
        player.Do("back");
        Assert.DoesNotContain("InfoPanel", player.Screen());
        Assert.False(player.Host.Quit);

        // Back on the egg panel returns to the main menu, and only Back on the main menu quits.
        player.Do("press PlayBtn", "back");
        string screen = player.Screen();
        Assert.DoesNotContain("EggSelecterPanel", screen);
        Assert.Contains("PlayBtn", screen);
        Assert.False(player.Host.Quit);

        Assert.Contains("application quit", player.Do("back"));
        Assert.True(player.Host.Quit);
    }

    [Fact]
    public void DeleteSavesClearsEverySavedKey()
    {
        using var player = new Player();
        player.ReadMenuTutorial();
        Assert.True(PlayerPrefs.HasKey("TutorialRead"));
        player.Do("press InfoBtn", "press DeleteSavesBtn");
        // After deleting saves, the tutorial flag is gone, so a relaunch shows the tutorial from
        // step one again.
        Assert.False(PlayerPrefs.HasKey("TutorialRead"));
        player.Launch();
        Assert.Contains("TutorialProgress \"1/4\"", player.Screen());
    }
}
