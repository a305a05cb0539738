/*
 * Builds the Menu scene from code through SceneKit helpers. Build first creates a root for
 * loading, the shared sound objects and controllers for analytics, achievements, the play service
 * and portrait orientation, then a canvas with the basic menu, an egg panel and an info panel.
 * Each Build helper wires component fields with Set and binds buttons to controller methods, so
 * objects that are referenced must exist before the helper runs: the menu controller before the
 * egg selecter, each selecter before its buttons. BuildSound is public so the game scene can reuse
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using VelnoMex;
using static SceneKit;

/// <summary>
/// The Menu scene as Unity would hold it.
/// </summary>
public static class MenuScene
{
    /// <summary>
    /// The address the donation menu shows; the balance server's ledger knows it.
    /// </summary>
    public static string DonationAddress = "1DragonDonationAddress1111111111";

    /// <summary>
    /// Builds one full menu; nothing is checked for objects that already exist.
    /// </summary>
    public static void Build()
    {
        BuildPersistentRoot();
        BuildSound();
        Obj("Analytics").AddComponent<TableDragonAnalytics>();
        Obj("AchievementsController").AddComponent<AchievementsController>().Set("achievements", AchievementAssets.Load());
        Obj("GooglePlayController").AddComponent<GooglePlayController>();
        // With the orientation fixed to Portrait, Host.RunFrame turns any landscape screen back.
        Obj("OrientationLocker").AddComponent<ScreenOrientationLocker>().Set("targetOrientation", ScreenOrientation.Portrait);

        GameObject canvas = Canvas("MenuCanvas");
        GameObject basicMenu = Ui("BasicMenu", canvas.transform);
        GameObject eggPanel = Ui("EggSelecterPanel", canvas.transform, false);
        GameObject infoPanel = Ui("InfoPanel", canvas.transform, false);

        // The controller needs both the egg panel and the basic menu, so they are created first.
        var menuController = Obj("MenuController").AddComponent<MenuController>()
            .Set("eggSelecterGo", eggPanel)
            .Set("basicMenuGo", basicMenu);

        Button("PlayBtn", basicMenu.transform, menuController.ClickOnPlay);
        // The info button hides the basic menu and shows the info panel; InfoCloseBtn does the
        // reverse.
        ChangeMenuButton("InfoBtn", basicMenu.transform, basicMenu, infoPanel);

        // The menus are built after BasicMenu exists, since each adds buttons or labels to it.
        BuildAchievementMenu(canvas.transform, basicMenu);
        BuildDonationMenu(canvas.transform, basicMenu);
        BuildTutorial(canvas.transform, basicMenu);
        BuildEggSelecter(eggPanel, menuController);
        BuildInfoPanel(infoPanel, basicMenu);
    }

    /// <summary>
    /// One root that survives scene loads: scene loading, its overlay and the back key.
    /// </summary>
    private static void BuildPersistentRoot()
    {
        // Scene preloading, the back-key handler and the loading overlay all sit on this one
        // canvas.
        GameObject root = Canvas("PersistentRoot");
        root.AddComponent<ObjectPersister>();
        root.AddComponent<ScenePreloader>();
        root.AddComponent<AndroidEscape>();
        GameObject loading = Ui("LoadingScreen", root.transform, false);
        Label("LoadingText", loading.transform, "Loading...");
        Picture("LoadingIcon", loading.transform).gameObject.AddComponent<ConsistentRotator>().Set("rotationSpeed", -360f);
        // The overlay is given the loading screen built just above as the object it controls.
        root.AddComponent<LoadingOverlay>().Set("loadingObject", loading);
    }

    /// <summary>
    /// The effects and the music, used by both scenes.
    /// </summary>
    public static void BuildSound()
    {
        GameObject sfx = Obj("Sfx");
        sfx.AddComponent<SfxController>()
            .Set("audioSource", sfx.AddComponent<AudioSource>())
            .Set("tapSound", Sound("tap"))
            .Set("addressCopiedSound", Sound("address-copied"))
            .Set("withdrawReward", Sound("withdraw-reward"))
            .Set("levelUpSound", Sound("level-up"))
            .Set("chewSound", Sound("chew"))
            .Set("eggCrackFinalSound", Sound("egg-crack-final"))
            .Set("eggCrackSounds", Sounds("egg-crack-1", "egg-crack-2", "egg-crack-3"))
            .Set("achievementSound", Sound("achievement"))
            .Set("negativeSound", Sound("negative"))
            .Set("coinSounds", Sounds("coin-1", "coin-2"))
            .Set("bonusXpSound", Sound("bonus-xp"))
            .Set("bonusEnergySound", Sound("bonus-energy"))
            .Set("dragonTrickSounds", Array.ConvertAll(Enum.GetNames(typeof(DragonTrickName)),
                trick => new DelayedAudioClip { audioClip = Sound("trick-" + trick.ToLowerInvariant()), delay = 0.3f }));

        GameObject music = Obj("Music");
        var source = music.AddComponent<AudioSource>();
        // The starting volume equals the controller's maximumVolume below.
        source.volume = 0.6f;
        // The scene's music source plays the default melody from the start; the stand-in's music
        // goes on until another clip is played, as a looping source does.
        source.clip = Sound("default-melody");
        source.Play();
        // The controller gets the same source that is already playing, plus the hunt and default
        // melodies.
        music.AddComponent<MelodyController>()
            .Set("huntMelody", Sound("hunt-melody"))
            .Set("defaultMelody", Sound("default-melody"))
            .Set("audioSource", source)
            .Set("maximumVolume", 0.6f);
    }

    private static void ChangeMenuButton(string name, Transform parent, GameObject hide, GameObject show)
    {
        GameObject button = Button(name, parent);
        var change = button.AddComponent<ChangeMenuBtn>().Set("hideMenu", hide).Set("showMenu", show);
        // ChangeMenu is added to Button.onClick, which Host's press command invokes directly.
        button.GetComponent<Button>().onClick.AddListener(change.ChangeMenu);
    }

    private static void BuildTutorial(Transform canvas, GameObject basicMenu)
    {
        GameObject tutorial = Ui("TutorialUI", canvas, false);
        var parts = new List<GameObject>();
        string[] texts =
        {
            "Put the phone flat over a table and build the target.",
            "Tap the egg until it cracks.",
            "Pet, feed and send your dragon hunting.",
            "Train tricks, level up and hoard treasure."
        };
        // Labels are numbered from 1, TutorialPart1 to TutorialPart4, and listed in text order.
        for (int i = 0; i < texts.Length; i++)
            parts.Add(Label("TutorialPart" + (i + 1), tutorial.transform, texts[i], false).gameObject);
        // TutorialUI gets the parts in order, the basic menu and a progress label.
        var tutorialUI = tutorial.AddComponent<TutorialUI>()
            .Set("basicUI", basicMenu)
            .Set("tutorialParts", parts)
            .Set("progressText", Label("TutorialProgress", tutorial.transform));
        Button("TutorialNextBtn", tutorial.transform, tutorialUI.ShowNextTutorialPartOrHide);
        // BasicUI on the basic menu holds the tutorial so it can open it.
        basicMenu.AddComponent<BasicUI>().Set("tutorialUI", tutorialUI);
    }

    private static void BuildEggSelecter(GameObject panel, MenuController menuController)
    {
        GameObject eggs = Ui("Eggs", panel.transform);
        var eggControllers = new List<EggController>();
        // Each row lines up with the name of the same index: FireEgg gets Red and Yellow,
        // ForestEgg Olive and Green, NightEgg Black.
        DragonBodyColor[][] colours =
        {
            new[] { DragonBodyColor.Red, DragonBodyColor.Yellow },
            new[] { DragonBodyColor.Olive, DragonBodyColor.Green },
            new[] { DragonBodyColor.Black }
        };
        string[] names = { "FireEgg", "ForestEgg", "NightEgg" };
        for (int i = 0; i < names.Length; i++)
        {
            GameObject egg = Picture(names[i], eggs.transform).gameObject;
            // Eggs sit 600 apart: FireEgg at 0, ForestEgg at 600, NightEgg at 1200.
            egg.transform.localPosition = new Vector3(i * 600f, 0, 0);
            // Each egg gets its own copy of its colour row as a list.
            eggControllers.Add(egg.AddComponent<EggController>().Set("dragonColors", new List<DragonBodyColor>(colours[i])));
        }

        // The selecter is created before the arrows so their click handlers can point at it.
        var selecter = eggs.AddComponent<EggSelecter>();
        GameObject left = Button("LeftArrow", panel.transform, selecter.ClickLeft, false);
        GameObject right = Button("RightArrow", panel.transform, selecter.ClickRight);
        // The arrow buttons and menu controller are set after the buttons exist; the curve eases
        // from 0 to 1 over one unit of time.
        selecter.Set("transitionTime", 1f)
            .Set("eggControllers", eggControllers)
            .Set("animationCurve", AnimationCurve.EaseInOut(0, 0, 1, 1))
            .Set("leftArrowGo", left)
            .Set("rightArrowGo", right)
            .Set("menuController", menuController);
        Button("ChooseEggBtn", panel.transform, selecter.ClickThisOne);

        // Swipes call the same ClickLeft and ClickRight as the arrows, so Host's swipe command and
        // arrow presses move the selection alike.
        var swipeLeft = new UnityEvent();
        swipeLeft.AddListener(selecter.ClickLeft);
        var swipeRight = new UnityEvent();
        swipeRight.AddListener(selecter.ClickRight);
        eggs.AddComponent<SwipeTracker>().Set("onSwipeLeft", swipeLeft).Set("onSwipeRight", swipeRight);
    }

    private static void BuildInfoPanel(GameObject infoPanel, GameObject basicMenu)
    {
        // The info panel's escape handler returns to the basic menu.
        infoPanel.AddComponent<InfoEscape>().Set("menuObject", basicMenu);
        Label("InfoText", infoPanel.transform, "Your dragon lives on the table in front of you.");
        Button("PrivacyPolicyBtn", infoPanel.transform).AddComponent<OpenUrlBtn>().Set("urlToOpen", "https://example.com/privacy-policy");
        Button("RateGameBtn", infoPanel.transform).AddComponent<OpenUrlBtn>().Set("urlToOpen", "https://example.com/rate");
        GameObject deleteButton = Button("DeleteSavesBtn", infoPanel.transform);
        // The delete component is added and bound to the button's click in one expression.
        deleteButton.GetComponent<Button>().onClick.AddListener(deleteButton.AddComponent<DeleteAllPlayerPrefs>().DeleteAllPrefs);
        ChangeMenuButton("InfoCloseBtn", infoPanel.transform, infoPanel, basicMenu);
    }

    private static void BuildAchievementMenu(Transform canvas, GameObject basicMenu)
    {
        GameObject panel = Ui("AchievementMenu", canvas, false);
        GameObject list = Ui("AchievementList", panel.transform);
        GameObject logo = Picture("AchievementLogo", panel.transform).gameObject;
        GameObject descriptionObject = Ui("AchievementDescription", panel.transform, false);
        var description = descriptionObject.AddComponent<AchievementDescription>()
            .Set("achievementLogo", logo)
            .Set("achievementTitle", Label("AchievementTitle", descriptionObject.transform))
            .Set("achievementDescription", Label("AchievementDescriptionText", descriptionObject.transform));

        // The item is made as an asset, not a scene object, and serves as the prefab the
        // achievement menu copies for each entry.
        GameObject item = Engine.CreateAsset("AchievementItem", typeof(RectTransform));
        var gems = new List<Image>();
        for (int i = 0; i < 4; i++)
        {
            GameObject gem = Ui("Gem" + i, item.transform);
            gems.Add(gem.AddComponent<Image>());
            // Gems 0 to 3 get the sprites gem-0 to gem-3.
            gems[i].sprite = Asset<Sprite>("gem-" + i);
        }
        item.AddComponent<AchievementMenuItem>().Set("gems", gems);

        var menu = panel.AddComponent<AchievementMenu>()
            .Set("achievementPrefab", item.GetComponent<AchievementMenuItem>())
            .Set("achievementParent", list.transform)
            .Set("basicMenu", basicMenu)
            .Set("achievementMenu", panel)
            .Set("achievementDescription", description);
        // The button that opens the menu lives on the basic menu; the one that closes it lives on
        // the panel.
        Button("AchievementsBtn", basicMenu.transform, menu.Activate);
        Button("AchievementsBackBtn", panel.transform, menu.Deactivate);
    }

    /// <summary>
    /// The donation menu, with the balance asked of the local balance server.
    /// </summary>
    private static void BuildDonationMenu(Transform canvas, GameObject basicMenu)
    {
        GameObject donation = Obj("BtcDonation");
        // The balance URL is the string BalanceServer.Start() returns with the v1/btc/main/addrs/
        // path appended.
        var balance = donation.AddComponent<BtcBalance>().Set("url", BalanceServer.Start() + "v1/btc/main/addrs/");
        // The donated-percent label is placed on the basic menu, not on the donation panel.
        var controller = donation.AddComponent<BtcDonationController>()
            .Set("btcAddress", DonationAddress)
            .Set("btcBalance", balance)
            .Set("percentDonatedText", Label("DonatedPercent", basicMenu.transform));

        GameObject panel = Ui("DonationMenu", canvas, false);
        Label("DonationText", panel.transform, "Donate to play without ads");
        var menu = panel.AddComponent<BitcoinDonateMenu>()
            .Set("percentAdFreeText", Label("PercentAdFree", panel.transform))
            .Set("btcAddressText", Label("BtcAddress", panel.transform))
            .Set("btcDonationController", controller)
            .Set("menuObj", basicMenu);
        Button("CopyAddressBtn", panel.transform, menu.CopyAddressIntoMemory);
        Button("DonationBackBtn", panel.transform, menu.Deactivate);
        // Activate is bound to a button on the basic menu, and the back button calls Deactivate.
        Button("DonateBtn", basicMenu.transform, menu.Activate);
    }
}
