/*
 * Checks the AR flow of the Game scene: building the image target, tracking it, cracking the egg,
 * petting the dragon, and handling back presses and rotation. Scripted commands drive the inputs:
 * quality sets the image quality reported to the target builder, tilt sets the phone's attitude,
 * track found and track lost drive tracking, and rotate turns the screen. Screen lists the visible
 * objects, with tags such as egg-filled and lines such as Egg at for placed AR objects.
 */
using MalbersAnimations;
using UnityEngine;
using Xunit;

public class GameArTests
{
    [Fact]
    public void BuildingTheTargetNeedsMediumQualityAndAFlatPhoneAndTrackingShowsTheArObjects()
    {
        using var player = new Player();
        player.StartGame();
        string screen = player.Screen();
        // Before any quality reading, the first quality egg is only outlined and the hint asks for
        // a flat phone.
        Assert.Contains("QualityEgg1 <egg-border>", screen);
        Assert.Contains("HoldFlatHint", screen);

        // Low quality fills one egg and colours the meter red. Holding the phone flat removes the
        // hint, but the build button still stays hidden at low quality.
        player.Do("quality low", "tilt flat");
        screen = player.Screen();
        Assert.Contains("QualityEgg1 <egg-filled>", screen);
        Assert.Contains("QualityEgg2 <egg-border>", screen);
        Assert.Contains("MeterLow #FF0000", screen);
        Assert.DoesNotContain("HoldFlatHint", screen);
        Assert.DoesNotContain("BuildTargetBtn", screen);

        // Medium quality alone is not enough while upright: the button shows only with medium
        // quality and a flat phone together.
        player.Do("quality medium", "tilt upright");
        Assert.DoesNotContain("BuildTargetBtn", player.Screen());
        player.Do("tilt flat");
        screen = player.Screen();
        Assert.Contains("QualityEgg2 <egg-filled>", screen);
        Assert.Contains("QualityEgg3 <egg-border>", screen);
        Assert.Contains("BuildTargetBtn", screen);

        // Tracking before the target is built shows no AR objects.
        player.Do("track found");
        Assert.DoesNotContain("in view:", player.Screen());
        // Once the target is built, tracking places the egg and hides the builder.
        player.Do("press BuildTargetBtn", "track found");
        screen = player.Screen();
        Assert.Contains("Egg at", screen);
        Assert.DoesNotContain("TargetBuilderUI", screen);

        // A lost target hides the AR objects at once, but the lost screen waits. It is absent
        // after 1 s and present after 2.8 s in total, fully opaque since no alpha is listed.
        player.Do("track lost", "wait 1");
        screen = player.Screen();
        Assert.DoesNotContain("in view:", screen);
        Assert.DoesNotContain("LostScreen", screen);
        player.Do("wait 1.8");
        Assert.Contains("LostScreen", player.Screen());
        Assert.DoesNotContain("LostScreen alpha", player.Screen());

        // Finding the target again clears the lost screen and brings back the egg.
        player.Do("track found", "wait 0.3");
        screen = player.Screen();
        Assert.DoesNotContain("LostScreen", screen);
        Assert.Contains("Egg at", screen);

        player.Do("track lost", "wait 2.8");
        // ReloadBtn on the lost screen reloads the Game scene, which starts again at the target
        // builder.
        Assert.Contains("scene loaded: Game", player.Do("press ReloadBtn", "wait 0.2"));
        Assert.Contains("TargetBuilderUI", player.Screen());
    }

    [Fact]
    public void FiveTapsCrackTheEggAndTheNextLaunchFliesTheDragonIn()
    {
        using var player = new Player();
        player.StartGame();
        player.BuildTarget();
        Assert.Contains("materials 4,5", player.Screen());

        // Four taps crack the shell with sound but leave the egg, and wasEggCracked is not saved
        // yet.
        string output = player.Do("tap Egg", "tap Egg", "tap Egg", "tap Egg");
        Assert.Contains("sound: egg-crack-1", output);
        Assert.Contains("Egg at", player.Screen());
        Assert.False(PlayerPrefs.HasKey("wasEggCracked"));

        // The fifth tap plays the final crack, replaces the egg with the dragon, enables its
        // StepsManager and saves wasEggCracked.
        output = player.Do("tap Egg");
        Assert.Contains("sound: egg-crack-final", output);
        string screen = player.Screen();
        Assert.DoesNotContain("Egg at", screen);
        Assert.Contains("Dragon at", screen);
        Assert.True(player.Find<StepsManager>("Dragon").active);
        Assert.True(PlayerPrefs.HasKey("wasEggCracked"));
        // The material indexes saved at the crack must show again on the dragon after the
        // relaunch.
        string materials = "materials " + PlayerPrefs.GetInt("dragonEyesIndex") + "," + PlayerPrefs.GetInt("dragonBodyIndex");

        player.Launch();
        player.Do("press PlayBtn", "wait 0.3");
        // With wasEggCracked saved, building the target brings a flying dragon and no egg.
        // BuildTarget's output still contains the EGG WAS SPAWNED line.
        Assert.Contains("EGG WAS SPAWNED", player.BuildTarget());
        screen = player.Screen();
        Assert.DoesNotContain("Egg at", screen);
        Assert.Contains("Dragon at", screen);
        Assert.Contains("flying", screen);
        Assert.Contains(materials, screen);
    }

    [Fact]
    public void TappingTheDragonPetsItWithHearts()
    {
        using var player = new Player();
        player.Hatch();

        // The tricks panel, open for the first time, leaves the dragon free.
        string output = player.Do("wait 0.2", "press TricksToggle", "tap Dragon");
        // A tap plays either the Pet or the Happy action, and the hearts it shows are gone 1.6 s
        // later.
        Assert.Matches("animal action: (Pet|Happy)", output);
        Assert.Contains("with hearts", player.Screen());
        player.Do("wait 1.6");
        Assert.DoesNotContain("with hearts", player.Screen());
    }

    [Fact]
    public void BackClosesTheTreasureExplanationFirstThenGoesToMenuAndRotationMovesTheTricksPanel()
    {
        using var player = new Player();
        player.StartGame();
        player.BuildTarget();

        var tricksPanel = player.Find<RectTransform>("TricksPanel");
        // In landscape the tricks panel sits at (-200, 540); in portrait it moves to (-75, 625).
        Assert.Contains("screen rotated to landscape", player.Do("rotate landscape"));
        Assert.Equal(new Vector2(-200, 540), tricksPanel.anchoredPosition);

        player.Do("tap Treasure");
        Assert.Contains("TreasureProgress \"0/5\"", player.Screen());
        // The first back closes the treasure explanation and keeps the Game scene active. Only a
        // later back goes to the Menu.
        player.Do("back");
        Assert.DoesNotContain("TreasureExplanation", player.Screen());
        Assert.Equal("Game", Engine.ActiveScene);

        player.Do("rotate portrait");
        Assert.Equal(new Vector2(-75, 625), tricksPanel.anchoredPosition);
        player.Do("tap Treasure");
        // In portrait the explanation's top part sits at (0, -450).
        Assert.Equal(new Vector2(0, -450), player.Find<RectTransform>("TreasureExplanationTop").anchoredPosition);
        // This back closes the explanation again before the rotation.
        player.Do("back", "rotate landscape");

        // The Menu fixes Portrait: the screen turns back and stays.
        Assert.Contains("scene loaded: Menu", player.Do("back", "wait 0.2"));
        // Loading the Menu turns the screen back to portrait, and a later rotate request leaves it
        // that way.
        Assert.True(Screen.width < Screen.height);
        Assert.Contains("screen stays as it is", player.Do("rotate landscape"));
    }
}
