/*
 * Builds the whole Game scene in code. Build makes one GameScene, and BuildScene runs a fixed
 * series of builder methods that create objects and components and wire them together through
 * chained Set calls. The private fields carry objects from one builder to the next, so the order
 * in BuildScene matters: a builder may only read fields an earlier one filled. Several links are
 * closed afterwards, when a component built later is handed back to one built earlier, such as the
 * candy feeder given to the meat controller. The four layer constants set both the objects' layers
 * and the input controller's ray masks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MalbersAnimations;
using MalbersAnimations.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VelnoMex;
using VelnoMex.Social;
using Vuforia;
using static SceneKit;

/// <summary>
/// The Game scene as Unity would hold it. The AR objects sit under the image target and show while
/// it is tracked; the table's origin is the dragon's home.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Unity layer indices. BuildInputAndEscape turns each into a one-bit mask, so DragonLayer 9
    /// gives 1 &lt;&lt; 9 = 512. The dig mound uses the same dragon mask.
    /// </summary>
    public const int GroundLayer = 8;
    public const int DragonLayer = 9;
    public const int EggLayer = 10;
    public const int TreasureLayer = 11;

    /// <summary>
    /// UI roots. Canvas, hud, the two bars and the tricks panel are made in BuildScene. The other
    /// panels are made by the builders that fill them, and BuildInputAndEscape later reads the
    /// panels for the ray blocker.
    /// </summary>
    private GameObject canvas, hud, topBar, bottomBar, arObjects, tricksPanel, huntRewardPanel, treasurePanel;
    /// <summary>
    /// Set in BuildLevelAndBonusUi and read by BuildScreenshot, so the bonus UI must be built
    /// first.
    /// </summary>
    private EnergyBonus energyBonus;
    private Camera arCameraComponent;
    /// <summary>
    /// Set in BuildScreenshot and handed to GameEscape in BuildInputAndEscape.
    /// </summary>
    private EscapeableObject screenshotEscape;
    /// <summary>
    /// Transform of the AR camera object. The screenshot and caption cameras become its children,
    /// and the dragon, targets and hearts are given it as their camera.
    /// </summary>
    private Transform arCamera;
    private GoldController gold;
    private EnergyController energy;
    private LevelController level;
    private MeatController meat;
    private HuntController hunt;
    private TrainingController training;
    private TreasuresController treasures;
    private GameMechanics mechanics;
    private GameObject dragon, egg, treasure;
    private Animal animal;
    private AnimalAIControl dragonAI;
    private DragonMovementController movement;
    private AnimationController animation;
    private Transform dragonHead;
    private DragonTargetChooser targetChooser;
    private TricksModeController tricksMode;
    private TricksModeView tricksView;
    private HuntingActionController huntingAction;
    private CandyFeeder candyFeeder;
    private TricksLevelLock tricksLevelLock;
    private TreasureExplanation treasureExplanation;
    private GoldTextUpdater goldText;
    /// <summary>
    /// Bottom-bar buttons are kept as fields because the tutorial steps point at them and
    /// BuildScreenshot adds the screenshot button's click listener.
    /// </summary>
    private GameObject meatButton, huntButton, tricksToggle, upgradeMeatButton, hoardButton, screenshotButton;

    /// <summary>
    /// Each call makes a fresh instance, so the fields start empty for every build.
    /// </summary>
    public static void Build() => new GameScene().BuildScene();

    private void BuildScene()
    {
        MenuScene.BuildSound();
        // The camera comes first, since arCamera and arCameraComponent are read by the dragon, the
        // targets and the screenshot cameras.
        BuildCamera();
        canvas = Canvas("GameCanvas");
        hud = Ui("Hud", canvas.transform);
        topBar = Ui("TopBar", hud.transform);
        // The bars are 200 high and centred 860 above and below the canvas middle, so the top bar
        // spans 760 to 960.
        topBar.transform.localPosition = new Vector3(0, 860, 0);
        ((RectTransform)topBar.transform).sizeDelta = new Vector2(1080, 200);
        bottomBar = Ui("BottomBar", hud.transform);
        bottomBar.transform.localPosition = new Vector3(0, -860, 0);
        ((RectTransform)bottomBar.transform).sizeDelta = new Vector2(1080, 200);
        // Passed false, the same flag Bar forwards as active, so the tricks panel starts hidden.
        // BuildTricks later fills it with the viewport and turn buttons.
        tricksPanel = Ui("TricksPanel", canvas.transform, false);
        ((RectTransform)tricksPanel.transform).anchoredPosition = new Vector2(-75, 625);

        // Controllers come first because every later builder wires its components to gold, energy,
        // level and the other controllers.
        BuildControllers();
        // Must run before BuildArObjects, which parents everything under the arObjects object this
        // call creates.
        BuildTargetBuilder();
        BuildArObjects();
        // Creates the meat, upgrade, hoard and screenshot buttons that BuildTutorial and
        // BuildScreenshot later use.
        BuildHud();
        BuildTricks();
        BuildHunt();
        BuildTreasureUi();
        BuildLevelAndBonusUi();
        BuildTutorial();
        BuildAchievementPopup();
        BuildScreenshot();
        // Runs last because it reads the panels, the egg, the treasure explanation and the
        // screenshot escape made by the earlier builders.
        BuildInputAndEscape();
    }

    private void BuildCamera()
    {
        GameObject cameraObject = Obj("ARCamera");
        cameraObject.tag = "MainCamera";
        // Placed 1.2 up and 1.2 back and pitched 45 degrees down. Because the drop equals the
        // distance back, its view centre falls on the origin.
        cameraObject.transform.position = new Vector3(0, 1.2f, -1.2f);
        cameraObject.transform.rotation = Quaternion.Euler(45, 0, 0);
        arCameraComponent = cameraObject.AddComponent<Camera>();
        arCameraComponent.fieldOfView = 60f;
        cameraObject.AddComponent<OnTapEventInvoker>();
        arCamera = cameraObject.transform;
    }

    /// <summary>
    /// The game's state: gold, energy, level, meat, hunting, training and treasure.
    /// </summary>
    private void BuildControllers()
    {
        gold = Obj("GoldController").AddComponent<GoldController>();
        energy = Obj("EnergyController").AddComponent<EnergyController>();
        // Set names a member and its value and returns the component. Each controller can
        // therefore be configured in one chain and stored as its concrete type.
        level = Obj("LevelController").AddComponent<LevelController>().Set("xpMultiplierPerLevel", 1.2f);
        meat = Obj("MeatController").AddComponent<MeatController>()
            .Set("baseEnergyPerMeat", 10)
            .Set("energyMultiplierPerLevel", 0.98f)
            .Set("baseCostPerMeatLevelUpgrade", 20)
            .Set("energyController", energy)
            .Set("levelController", level)
            .Set("goldController", gold);
        // Energy cost, duration and cooldown are set here. The hunting action controller is added
        // in BuildTargetsAndModes, and the progress bar and reward texts are added in BuildHunt.
        hunt = Obj("HuntController").AddComponent<HuntController>()
            .Set("huntingDuration", 15f)
            .Set("energyCost", 20)
            .Set("huntCooldown", 30f)
            .Set("energyController", energy);
        // HuntReward needs the hunt controller itself, so it is set in a second statement once
        // hunt is assigned. The chain above cannot refer to hunt yet.
        hunt.Set("huntReward", new HuntReward()
            .Set("baseXP", 30)
            .Set("baseGold", 20)
            .Set("goldMultiplierLevel", 1.1f)
            .Set("levelController", level)
            .Set("goldController", gold)
            .Set("meatController", meat)
            .Set("huntController", hunt));
        // The training controller's dragon and tricks mode are added in BuildTargetsAndModes, once
        // those exist.
        training = Obj("TrainingController").AddComponent<TrainingController>()
            .Set("energyController", energy)
            .Set("goldController", gold)
            .Set("levelController", level);
        // Five prices here, and the same count of five appears in the treasure piles, hoard dots
        // and lock icons built later. The tricks level lock is added in BuildTricks and the piles
        // in BuildTreasure.
        treasures = Obj("TreasuresController").AddComponent<TreasuresController>()
            .Set("listOfPrices", new List<int> { 100, 300, 700, 1500, 3000 })
            .Set("energyUpgradeMultiplier", 1.5f)
            .Set("xpUpgradeMultiplier", 1.5f)
            .Set("goldController", gold)
            .Set("energyController", energy)
            .Set("huntController", hunt)
            .Set("levelController", level);
        // GameMechanics receives its animation controller later, in BuildArObjects.
        mechanics = Obj("GameMechanics").AddComponent<GameMechanics>()
            .Set("meatController", meat)
            .Set("trainingController", training)
            .Set("huntController", hunt);
        Obj("EventController").AddComponent<EventController>();
        Obj("OrientationLocker").AddComponent<GameScreenOrientationLocker>().Set("targetOrientation", ScreenOrientation.AutoRotation);
    }

    /// <summary>
    /// Scanning the table: the quality eggs and meter, the build button and the hold-flat hint.
    /// </summary>
    private void BuildTargetBuilder()
    {
        GameObject builderUi = Ui("TargetBuilderUI", canvas.transform);
        var eggSprite = Asset<Sprite>("egg-filled");
        var eggBorder = Asset<Sprite>("egg-border");
        var eggImages = new List<Image>();
        // The three quality eggs start showing the border sprite. StarsUI receives the images and
        // both sprites.
        for (int i = 1; i <= 3; i++)
        {
            Image image = Picture("QualityEgg" + i, builderUi.transform);
            image.sprite = eggBorder;
            eggImages.Add(image);
        }
        var stars = builderUi.AddComponent<StarsUI>().Set("eggImages", eggImages).Set("eggSprite", eggSprite).Set("eggBorderSprite", eggBorder);
        GameObject meterObject = Ui("QualityMeter", builderUi.transform);
        // The meter images are created in Low, Medium, High order, and the array keeps that order
        // for LowMedHigh.
        var meterImages = new[] { "Low", "Medium", "High" }.Select(n => Ui("Meter" + n, meterObject.transform).AddComponent<Image>()).ToArray();
        var meter = meterObject.AddComponent<FrameQualityMeter>();
        meter.LowMedHigh = meterImages;

        GameObject builderObject = Obj("TargetBuilder");
        var builder = builderObject.AddComponent<UserDefinedTargetBuildingBehaviour>();
        var handler = builderObject.AddComponent<UserDefinedTargetHandler>();
        // Built hidden, and clicking it calls the handler's BuildNewTarget. BuildTargetBtn holds
        // the button object.
        GameObject buildButton = Button("BuildTargetBtn", builderUi.transform, handler.BuildNewTarget, false);
        var buildTarget = builderUi.AddComponent<BuildTargetBtn>().Set("buildTargetBtn", buildButton);
        builderUi.AddComponent<HoldParallellyShower>().Set("holdParallelyGo",
            Label("HoldFlatHint", builderUi.transform, "Hold the phone flat over the table", false).gameObject);

        GameObject lostHolder = Ui("TargetLost", canvas.transform);
        GameObject lostScreen = Ui("LostScreen", lostHolder.transform, false);
        var lostGroup = lostScreen.AddComponent<CanvasGroup>();
        // The lost screen starts inactive and fully transparent. TargetLostScreen gets the group,
        // the object and a 2 second delay.
        lostGroup.alpha = 0;
        Label("LostText", lostScreen.transform, "The table is out of sight");
        GameObject reload = Button("ReloadBtn", lostScreen.transform);
        // AddComponent returns the new ReloadScene, so its ClickReloadScene becomes the button's
        // listener in one line.
        reload.GetComponent<Button>().onClick.AddListener(reload.AddComponent<ReloadScene>().ClickReloadScene);
        var lost = lostHolder.AddComponent<TargetLostScreen>()
            .Set("canvasGroup", lostGroup)
            .Set("canvasObject", lostScreen)
            .Set("delay", 2f);

        // The image target sits at the scene root, and arObjects is its inactive child. The
        // dragon, egg, treasure and targets therefore follow its pose and stay hidden while
        // arObjects is inactive.
        GameObject imageTarget = Obj("ImageTarget");
        arObjects = Obj("ARObjects", imageTarget.transform, false);
        var trackable = imageTarget.AddComponent<TrackableBehaviour>();
        // The tracking handler receives the AR root, the scanning UI and the lost screen.
        imageTarget.AddComponent<CustomTrackableTargetHandler>()
            .Set("ARObjects", arObjects)
            .Set("targetBuilderGO", builderUi)
            .Set("targetLostScreen", lost);
        // The user-defined target handler is completed last, since it needs the builder,
        // trackable, meter and quality views made above.
        handler.Set("targetBuilder", builder)
            .Set("imageTarget", trackable)
            .Set("frameQualityMeter", meter)
            .Set("targetQualityViews", new MonoBehaviour[] { stars, buildTarget });
    }

    /// <summary>
    /// Creates a child at a local position on the given layer. The layer is what the input
    /// controller's masks select by.
    /// </summary>
    private static GameObject Solid(string name, Transform parent, int layer, Vector3 position)
    {
        GameObject go = Obj(name, parent);
        go.layer = layer;
        go.transform.localPosition = position;
        return go;
    }

    private void BuildArObjects()
    {
        // The 0.02-high box is centred at y = -0.01, so its top face lies exactly at y = 0, the
        // table plane.
        Solid("Ground", arObjects.transform, GroundLayer, Vector3.zero).AddComponent<BoxCollider>().Set("center", new Vector3(0, -0.01f, 0)).Set("size", new Vector3(3, 0.02f, 3));

        dragon = Solid("Dragon", arObjects.transform, DragonLayer, Vector3.zero);
        // The sphere spans y -0.03 to 0.27. The kinematic body is not moved by physics forces, but
        // its collider still takes raycasts on the dragon layer.
        dragon.AddComponent<SphereCollider>().Set("center", new Vector3(0, 0.12f, 0)).Set("radius", 0.15f);
        dragon.AddComponent<Rigidbody>().isKinematic = true;
        animal = dragon.AddComponent<Animal>();
        var agent = dragon.AddComponent<NavMeshAgent>();
        // The agent stops once it is within 0.05 of its destination.
        agent.stoppingDistance = 0.05f;
        dragonAI = dragon.AddComponent<AnimalAIControl>();
        var lookAt = dragon.AddComponent<LookAt>();
        var blink = dragon.AddComponent<BlinkEyes>();
        dragon.AddComponent<MaterialChanger>();
        dragon.AddComponent<DragonMaterialSetter>();
        var steps = dragon.AddComponent<StepsManager>();
        dragon.AddComponent<DragonStepActivator>().Set("stepManager", steps);
        // The animator gets a 1 s Idle clip and a 2 s Level Up clip. The Level Up clip names
        // PlayPirouetteSound at 0.5 s, and DragonSoundController on the same object holds the
        // pirouette sound and audio source.
        var dragonAnimator = dragon.AddComponent<Animator>().Clips(("Idle", 1f));
        dragonAnimator.AddClip("Level Up", 2f, new AnimationEvent(0.5f, "PlayPirouetteSound"));
        var dragonAudio = dragon.AddComponent<AudioSource>();
        dragon.AddComponent<DragonSoundController>().Set("pirouetteSound", Sound("pirouette")).Set("audioSource", dragonAudio);
        // DragonMovementController bundles the animal, blink, pathfinding and look-at components
        // with the camera transform. The spawner, modes and animation controller all take this one
        // object.
        movement = dragon.AddComponent<DragonMovementController>()
            .Set("dragonScript", animal)
            .Set("blinkEyesScript", blink)
            .Set("pathfinderScript", dragonAI)
            .Set("lookAtScript", lookAt)
            .Set("cameraTransform", arCamera);
        // An empty marker 0.15 up and 0.2 ahead of the dragon's centre. It is passed to the candy
        // action, with a 0.12 maximum distance, and to the candy template as its head transform.
        dragonHead = Obj("DragonHead", dragon.transform).transform;
        dragonHead.localPosition = new Vector3(0, 0.15f, 0.2f);
        // The hearts object starts inactive and gets a LookAtCamera aimed at arCamera.
        // HeartsController receives it with its particle renderer and a 1.5 s click cooldown.
        GameObject hearts = Obj("Hearts", dragon.transform, false);
        hearts.AddComponent<LookAtCamera>().Set("lookAtCamera", arCamera);
        var hearts_ = dragon.AddComponent<HeartsController>()
            .Set("heartsGO", hearts)
            .Set("heartsRenderer", hearts.AddComponent<ParticleSystemRenderer>())
            .Set("clickCooldown", 1.5f);
        animation = dragon.AddComponent<AnimationController>()
            .Set("roastForSeconds", 1.5f)
            .Set("dragon", animal)
            .Set("dragonMovementController", movement)
            .Set("heartsController", hearts_)
            .Set("animator", dragonAnimator);
        dragon.AddComponent<ArPathfinderHelper>();
        // Closes a link from BuildControllers, which made mechanics before the animation
        // controller existed.
        mechanics.Set("animationController", animation);

        // The egg shares the origin with the dragon. Its sphere has radius 0.18 and is centred
        // 0.18 up, so its lowest point is at y = 0.
        egg = Solid("Egg", arObjects.transform, EggLayer, Vector3.zero);
        egg.AddComponent<SphereCollider>().Set("center", new Vector3(0, 0.18f, 0)).Set("radius", 0.18f);
        var shake = egg.AddComponent<EggShake>().Set("spread", 0.02f);
        // The shake component starts disabled and is handed to the ObjectShaker. The cracker is
        // set to five taps to spawn.
        shake.enabled = false;
        var dragonEgg = egg.AddComponent<DragonEgg>().Set("dragon", dragon);
        egg.AddComponent<EggCracker>()
            .Set("dragonEgg", dragonEgg)
            .Set("objectShaker", egg.AddComponent<ObjectShaker>().Set("eggShake", shake))
            .Set("tapsToSpawn", 5);
        egg.AddComponent<MaterialChanger>();
        egg.AddComponent<EggMaterialSetter>();

        // The spawner receives the egg, the dragon's movement controller, animal and animator, and
        // the energy controller.
        Obj("DragonSpawner", arObjects.transform).AddComponent<DragonSpawner>()
            .Set("dragon", movement)
            .Set("dragonAnimal", animal)
            .Set("eggObject", egg)
            .Set("energyController", energy)
            .Set("dragonAnimator", dragonAnimator);

        // Treasure is built first, since TrickTarget reads treasure.transform. Feeding is built
        // last, since it needs the candy feeder made by BuildTargetsAndModes.
        BuildTreasure();
        BuildTargetsAndModes();
        BuildFeeding();
    }

    private void BuildTreasure()
    {
        // Sits at (0.6, 0, 0.4), about 0.72 from the origin. Its box spans y 0 to 0.2, and a
        // NavMeshObstacle goes to the treasures controller.
        treasure = Solid("Treasure", arObjects.transform, TreasureLayer, new Vector3(0.6f, 0, 0.4f));
        treasure.AddComponent<BoxCollider>().Set("center", new Vector3(0, 0.1f, 0)).Set("size", new Vector3(0.3f, 0.2f, 0.3f));
        // Five empty children named TreasurePile1 to TreasurePile5, passed as a list in that
        // order.
        var piles = Enumerable.Range(1, 5).Select(i => Obj("TreasurePile" + i, treasure.transform)).ToList();
        treasures.Set("treasurePiles", piles).Set("navMeshObstacle", treasure.AddComponent<NavMeshObstacle>());
    }

    /// <summary>
    /// A plain target at a local position under arObjects, tagged with its TargetName.
    /// </summary>
    private DragonTarget Target(string name, TargetName targetName, Vector3 position)
    {
        GameObject go = Obj(name, arObjects.transform);
        go.transform.localPosition = position;
        return go.AddComponent<DragonTarget>().Set("targetName", targetName);
    }

    /// <summary>
    /// Each trick target gets a 0.1 trigger box, a 0.8 target range, the treasure as blocked point
    /// with a 0.3 blocked distance, and the trick it plays through the animation controller.
    /// </summary>
    private TargetAnimateOnRandomPosition TrickTarget(string name, TargetName targetName, DragonTrickName trick)
    {
        GameObject go = Obj(name, arObjects.transform);
        var trigger = go.AddComponent<BoxCollider>().Set("size", new Vector3(0.1f, 0.1f, 0.1f));
        trigger.isTrigger = true;
        return go.AddComponent<TargetAnimateOnRandomPosition>()
            .Set("targetName", targetName)
            .Set("animationController", animation)
            .Set("dragonTrick", trick)
            .Set("targetRange", 0.8f)
            .Set("blockedPoint", treasure.transform)
            .Set("blockedDistance", 0.3f);
    }

    /// <summary>
    /// Places the target at the given height above the origin and drives it with a CircularMover of
    /// the given radius at speed 1. The target itself is given a 0.5 to 1.5 speed range.
    /// </summary>
    private DragonTarget CircleTarget(string name, TargetName targetName, float height, float radius)
    {
        GameObject go = Obj(name, arObjects.transform);
        go.transform.localPosition = new Vector3(0, height, 0);
        var mover = go.AddComponent<CircularMover>().Set("radius", radius).Set("speed", 1f);
        return go.AddComponent<TargetCircularMover>()
            .Set("targetName", targetName)
            .Set("circularMover", mover)
            .Set("speedMin", 0.5f)
            .Set("speedMax", 1.5f);
    }

    /// <summary>
    /// Where the dragon goes in each mode, and the modes that choose it.
    /// </summary>
    private void BuildTargetsAndModes()
    {
        // Starts at the origin. MoveTowardsCamera then gets the camera and a 0.4 distance from
        // centre.
        DragonTarget towardsCamera = Target("TowardsCameraTarget", TargetName.TowardsCamera, Vector3.zero);
        towardsCamera.gameObject.AddComponent<MoveTowardsCamera>().Set("arCamera", arCamera).Set("distanceFromCenter", 0.4f);
        TargetAnimateOnRandomPosition digTarget = TrickTarget("DigTarget", TargetName.DigTarget, DragonTrickName.Dig);
        GameObject mound = Obj("DigMound", digTarget.transform);
        mound.AddComponent<BoxCollider>().Set("size", new Vector3(0.1f, 0.1f, 0.1f)).isTrigger = true;
        // activatedBy is a layer mask: 1 << DragonLayer = 512, so only objects on layer 9 match
        // it. The mound is given a 0.05 height and a 1 s duration.
        mound.AddComponent<UpMover>().Set("height", 0.05f).Set("duration", 1f).activatedBy = 1 << DragonLayer;
        // Six targets in all, and the chooser receives the whole list, Home included.
        var targets = new List<DragonTarget>
        {
            Target("HomeTarget", TargetName.Home, Vector3.zero),
            towardsCamera,
            CircleTarget("RunInCirclesTarget", TargetName.RunInCircles, 0f, 0.5f),
            CircleTarget("FlyInCirclesTarget", TargetName.FlyInCircles, 1.5f, 0.6f),
            digTarget,
            TrickTarget("SitTarget", TargetName.SitTarget, DragonTrickName.Sit)
        };

        GameObject modes = Obj("DragonModes", arObjects.transform);
        targetChooser = modes.AddComponent<DragonTargetChooser>().Set("dragon", movement).Set("dragonActions", targets);
        tricksMode = modes.AddComponent<TricksModeController>()
            .Set("dragonTargetChooser", targetChooser)
            .Set("animationController", animation)
            .Set("followTargetDuration", 6f);
        // Five timers, one per target other than Home. The towards-camera timer runs 2 s and the
        // others 4 s.
        var timers = new List<TargetTimer>
        {
            Timer(TargetName.RunInCircles, 4f),
            Timer(TargetName.DigTarget, 4f),
            Timer(TargetName.SitTarget, 4f),
            Timer(TargetName.FlyInCircles, 4f),
            Timer(TargetName.TowardsCamera, 2f)
        };
        huntingAction = modes.AddComponent<HuntingActionController>().Set("dragonTargetChooser", targetChooser).Set("targetTimers", timers);
        var sleep = modes.AddComponent<SleepModeController>()
            .Set("energyController", energy)
            .Set("dragonTransform", dragon.transform)
            .Set("dragonTargetChooser", targetChooser)
            .Set("animationController", animation)
            .Set("dragonMovementController", movement);
        // Idle mode uses TowardsCamera as its action name.
        var idle = modes.AddComponent<IdleModeController>().Set("dragonTargetChooser", targetChooser).Set("idleActionName", TargetName.TowardsCamera);
        candyFeeder = modes.AddComponent<CandyFeeder>()
            .Set("dragonAI", dragonAI)
            .Set("animationController", animation)
            .Set("meatController", meat);
        var candyAction = modes.AddComponent<CandyActionController>()
            .Set("candyFeeder", candyFeeder)
            .Set("maxCandyHeadDistance", 0.12f)
            .Set("dragonAI", dragonAI)
            .Set("dragon", movement)
            .Set("dragonHeadTransform", dragonHead)
            .Set("dragonAnimal", animal)
            .Set("navMeshAgent", dragon.GetComponent<NavMeshAgent>())
            .Set("animationController", animation);
        // ControllerSwitcher receives all five mode controllers plus the animation controller.
        modes.AddComponent<ControllerSwitcher>()
            .Set("idleModeController", idle)
            .Set("tricksModeController", tricksMode)
            .Set("candyActionController", candyAction)
            .Set("huntingActionController", huntingAction)
            .Set("sleepModeController", sleep)
            .Set("animationController", animation);
        // These three Set calls finish controllers made in BuildControllers, whose partners only
        // exist now.
        meat.Set("candyFeeder", candyFeeder);
        training.Set("dragon", animal).Set("tricksModeController", tricksMode);
        hunt.Set("huntingActionController", huntingAction);
    }

    /// <summary>
    /// TargetTimer takes targetName through an object initializer, then duration through Set.
    /// </summary>
    private static TargetTimer Timer(TargetName name, float duration) => new TargetTimer { targetName = name }.Set("duration", duration);

    /// <summary>
    /// The candy pool: its template is a hidden scene object, so clones keep its scene references.
    /// </summary>
    private void BuildFeeding()
    {
        GameObject poolObject = Obj("CandyPool", arObjects.transform);
        // The pool holds five candies.
        var pool = poolObject.AddComponent<GameObjectPool>().Set("poolSize", 5);
        GameObject candy = Obj("Candy", arObjects.transform, false);
        var models = new List<RigidbodyToggler>();
        for (int i = 1; i <= 3; i++)
        {
            GameObject model = Obj("CandyModel" + i, candy.transform, false);
            // Each model sits on layer 12, outside the four named layers, and starts inactive
            // under the hidden template.
            model.layer = 12;
            // Each RigidbodyToggler wraps its model's own rigidbody and its 0.03-radius sphere
            // collider.
            models.Add(model.AddComponent<RigidbodyToggler>()
                .Set("body", model.AddComponent<Rigidbody>())
                .Set("collide", model.AddComponent<SphereCollider>().Set("radius", 0.03f)));
        }
        candy.AddComponent<CandyController>()
            .Set("candies", models)
            .Set("candySpawnHeight", 0.3f)
            .Set("scalingTime", 0.5f)
            .Set("candyPool", pool)
            .Set("headTransform", dragonHead);
        pool.Set("goPrefab", candy);
        // The feeder only gets the pool here, after the template and its CandyController are
        // complete.
        candyFeeder.Set("gameObjectPool", pool);
    }

    /// <summary>
    /// Makes a bar with a 300 by 40 Image child named name + "Fill". That fill is child 0, which
    /// BuildHud relies on for the level bar image. Passing active false hides the bar.
    /// </summary>
    private static DelayedMaskedBar Bar(string name, Transform parent, bool active = true)
    {
        GameObject bar = Ui(name, parent, active);
        GameObject fill = Ui(name + "Fill", bar.transform);
        ((RectTransform)fill.transform).sizeDelta = new Vector2(300, 40);
        fill.AddComponent<Image>();
        return bar.AddComponent<DelayedMaskedBar>().Set("movableBar", fill).Set("updateTime", 0.5f);
    }

    /// <summary>
    /// The top bar (gold, energy, level, back) and the bottom bar's buttons.
    /// </summary>
    private void BuildHud()
    {
        GameObject goldIcon = Ui("GoldIcon", topBar.transform);
        goldIcon.AddComponent<Image>();
        // The icon's animator gets a goldIconDefault clip of length 0 and a 0.3 s goldIconScale
        // clip.
        goldIcon.AddComponent<GoldIconAnimator>().Set("animator", goldIcon.AddComponent<Animator>().Clips(("goldIconDefault", 0f), ("goldIconScale", 0.3f)));
        TextMeshProUGUI goldLabel = Label("GoldText", topBar.transform);
        // Kept in goldText because the coin spawner needs it.
        goldText = goldLabel.gameObject.AddComponent<GoldTextUpdater>().Set("scoreText", goldLabel).Set("updateDelay", 1f).Set("goldController", gold);
        GameObject coins = Ui("Coins", canvas.transform);
        // The coin is an inactive template inside Coins. CoinSpawner gets its CoinAnim with
        // coinsToSpawn set to 10, and each coin's destination is the gold icon.
        GameObject coin = Ui("Coin", coins.transform, false);
        coin.AddComponent<Image>();
        coin.AddComponent<CoinAnim>()
            .Set("rectTransform", coin.transform)
            .Set("maxDistance", 150f)
            .Set("toInitSpeed", 20f)
            .Set("toInitSpeedDamp", 2f)
            .Set("toDestinationSpeed", 60f)
            .Set("destinationTransform", goldIcon.transform);
        coins.AddComponent<CoinSpawner>().Set("goldTextUpdater", goldText).Set("coinPrefab", coin.GetComponent<CoinAnim>()).Set("coinsToSpawn", 10);

        DelayedMaskedBar energyBar = Bar("EnergyBar", topBar.transform);
        // The same DelayedMaskedBar goes to the EnergyBar wrapper and to the energy controller.
        energyBar.gameObject.AddComponent<EnergyBar>().Set("maskedBar", energyBar).Set("updateTime", 0.5f);
        energy.Set("delayedMaskedBar", energyBar);
        GameObject energyInfo = Ui("EnergyInfo", topBar.transform);
        energyInfo.AddComponent<EnergyPerMinute>().Set("textField", Label("EnergyPerMinuteText", energyInfo.transform)).Set("energyController", energy);

        GameObject levelBar = Ui("LevelBar", topBar.transform);
        DelayedMaskedBar levelFill = Bar("LevelProgress", levelBar.transform);
        // The level view controller is built inside the Set call and handed to level, which
        // already exists from BuildControllers. GetChild(0) is the fill Image that Bar made.
        level.Set("levelViewController", levelBar.AddComponent<LevelViewController>()
            .Set("levelController", level)
            .Set("delayedMaskedBar", levelFill)
            .Set("levelText", Label("LevelText", levelBar.transform))
            .Set("levelBarImage", levelFill.transform.GetChild(0).GetComponent<Image>()));
        Button("BackToMenuBtn", topBar.transform).AddComponent<BackToMenuBtn>();

        meatButton = Button("MeatButton", bottomBar.transform);
        // The cancel icon starts hidden, and the meat controller keeps the button component.
        var spawnMeat = meatButton.AddComponent<SpawnMeatBtn>().Set("meatController", meat)
            .Set("cancelGO", Picture("MeatCancelIcon", meatButton.transform, false).gameObject);
        meat.Set("spawnMeatBtn", spawnMeat);

        upgradeMeatButton = Button("UpgradeMeatButton", bottomBar.transform);
        upgradeMeatButton.AddComponent<UpgradeMeatBtn>()
            .Set("textField", Label("UpgradeMeatPrice", upgradeMeatButton.transform))
            .Set("meatController", meat)
            .Set("delayedMaskedBar", Bar("UpgradeMeatProgress", upgradeMeatButton.transform));

        hoardButton = Button("HoardButton", bottomBar.transform);
        // Five hoard dots, HoardDot1 to HoardDot5, in that order.
        hoardButton.AddComponent<HoardGoldBtn>()
            .Set("treasuresController", treasures)
            .Set("delayedMaskedBar", Bar("HoardProgress", hoardButton.transform))
            .Set("hoardDots", Enumerable.Range(1, 5).Select(i => Picture("HoardDot" + i, hoardButton.transform).gameObject).ToList());
        // Created here with no listener. BuildScreenshot adds the click handler.
        screenshotButton = Button("ScreenshotButton", bottomBar.transform);

        GameObject hoardTotal = Ui("HoardTotal", topBar.transform);
        // The hoard total text lives in the top bar and reads the treasures controller with a 1 s
        // update delay.
        hoardTotal.AddComponent<TreasureTextUpdater>()
            .Set("scoreText", hoardTotal.AddComponent<TextMeshProUGUI>())
            .Set("updateDelay", 1f)
            .Set("treasuresController", treasures);
    }

    private void BuildTricks()
    {
        GameObject tricksObject = Obj("Tricks");
        // Row i belongs to the trick whose enum value is i. The nine rows line up with the nine
        // entries in levelsUnlocked below.
        int[][] stats =
        {
            // cooldown, energy, gold, xp, duration
            new[] { 10, 5, 2, 10, 3 }, new[] { 15, 6, 5, 15, 3 }, new[] { 20, 8, 10, 20, 4 },
            new[] { 25, 10, 15, 25, 4 }, new[] { 30, 12, 20, 30, 4 }, new[] { 35, 14, 30, 35, 4 },
            new[] { 40, 16, 40, 45, 5 }, new[] { 50, 20, 60, 60, 8 }, new[] { 60, 25, 80, 80, 5 }
        };
        var tricks = new List<Trick>();
        foreach (DragonTrickName name in Enum.GetValues(typeof(DragonTrickName)))
        {
            // Indexes by the enum value, so each DragonTrickName must be 0 to 8 or this throws
            // IndexOutOfRangeException. For example, value 2 gets a 20 s cooldown, 8 energy, 10
            // gold, 20 XP and a 4 s duration.
            int[] s = stats[(int)name];
            tricks.Add(Obj("Trick-" + name, tricksObject.transform).AddComponent<Trick>()
                .Set("trickName", name)
                .Set("cooldown", (float)s[0])
                .Set("energyCost", s[1])
                .Set("goldCost", s[2])
                .Set("xpGain", s[3])
                .Set("duration", (float)s[4]));
        }

        // The button template comes from Engine.CreateAsset rather than Obj and has Locked,
        // Unlocked and Cooldown children. The creator receives its TricksButton component.
        GameObject buttonPrefab = Engine.CreateAsset("TricksButton", typeof(RectTransform));
        GameObject locked = Ui("Locked", buttonPrefab.transform);
        Picture("LockIcon", locked.transform);
        GameObject unlocked = Ui("Unlocked", buttonPrefab.transform);
        GameObject cooldown = Ui("Cooldown", buttonPrefab.transform);
        GameObject cooldownFill = Ui("CooldownFill", cooldown.transform);
        ((RectTransform)cooldownFill.transform).sizeDelta = new Vector2(200, 20);
        buttonPrefab.AddComponent<TricksButton>()
            .Set("lockedGo", locked)
            .Set("unlockedGo", unlocked)
            .Set("maskedBar", cooldown.AddComponent<MaskedBar>().Set("movableBar", cooldownFill))
            .Set("nameText", Label("TrickName", unlocked.transform))
            .Set("xpText", Label("TrickXp", unlocked.transform))
            .Set("energyText", Label("TrickEnergy", unlocked.transform));

        GameObject viewport = Ui("TricksViewport", tricksPanel.transform);
        var creator = Obj("TricksButtonCreator").AddComponent<TricksModeButtonCreator>()
            .Set("tricks", tricks)
            .Set("tricksButtonPrefab", buttonPrefab.GetComponent<TricksButton>())
            .Set("viewPortTransform", viewport.transform)
            .Set("gameMechanics", mechanics);
        // One unlock level per trick, 0 to 8 in enum order.
        tricksLevelLock = Obj("TricksLevelLock").AddComponent<TricksLevelLock>()
            .Set("levelsUnlocked", new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 })
            .Set("levelController", level)
            .Set("tricksModeButtonCreator", creator);
        // Treasures gets the lock here because the lock needs the button creator built just above.
        treasures.Set("tricksLevelLock", tricksLevelLock);

        // The turn buttons go into the tricks panel and call tricksMode while pressed.
        TurnButton("TurnLeftBtn", tricksMode.StartTurningLeft);
        TurnButton("TurnRightBtn", tricksMode.StartTurningRight);

        tricksToggle = Button("TricksToggle", bottomBar.transform);
        tricksView = tricksToggle.AddComponent<TricksModeView>()
            .Set("trainingActionsParent", tricksPanel)
            .Set("tricksModeController", tricksMode)
            .Set("trainingController", training)
            .Set("huntingActionController", huntingAction)
            .Set("energyController", energy);
        // Clicking the toggle calls ToggleTrainingMode on the view it carries, and training and
        // hunting then get the same view.
        tricksToggle.GetComponent<Button>().onClick.AddListener(tricksView.ToggleTrainingMode);
        training.Set("tricksModeView", tricksView);
        huntingAction.Set("tricksModeView", tricksView);
    }

    /// <summary>
    /// Pressing calls startTurning and releasing calls StopTurning, both through an EventTrigger on
    /// the button. Turning therefore lasts while the pointer is held.
    /// </summary>
    private void TurnButton(string name, Action startTurning)
    {
        GameObject button = Button(name, tricksPanel.transform);
        var press = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
        press.callback.AddListener(startTurning);
        var release = new EventTrigger.Entry { eventID = EventTriggerType.PointerUp };
        release.callback.AddListener(tricksMode.StopTurning);
        button.AddComponent<EventTrigger>().triggers = new List<EventTrigger.Entry> { press, release };
    }

    private void BuildHunt()
    {
        huntButton = Button("HuntButton", bottomBar.transform);
        // A 200 by 20 cooldown fill inside a masked bar, given to ActivateHuntButton with the
        // mechanics and hunt controller.
        GameObject cooldown = Ui("HuntCooldown", huntButton.transform);
        GameObject cooldownFill = Ui("HuntCooldownFill", cooldown.transform);
        ((RectTransform)cooldownFill.transform).sizeDelta = new Vector2(200, 20);
        huntButton.AddComponent<ActivateHuntButton>()
            .Set("gameMechanics", mechanics)
            .Set("maskedBar", cooldown.AddComponent<MaskedBar>().Set("movableBar", cooldownFill))
            .Set("huntController", hunt);
        GameObject energyCost = Ui("HuntEnergyCost", huntButton.transform);
        energyCost.AddComponent<HuntEnergyText>().Set("energyText", energyCost.AddComponent<TextMeshProUGUI>()).Set("huntController", hunt);

        // The reward panel starts hidden, as does its bountiful lands label.
        huntRewardPanel = Ui("HuntRewardPanel", canvas.transform, false);
        Label("HuntRewardTitle", huntRewardPanel.transform, "Your dragon is back from the hunt");
        var rewardTexts = huntRewardPanel.AddComponent<HuntRewardsTexts>()
            .Set("goldText", Label("RewardGold", huntRewardPanel.transform))
            .Set("meatText", Label("RewardMeat", huntRewardPanel.transform))
            .Set("xpText", Label("RewardXp", huntRewardPanel.transform))
            .Set("huntController", hunt)
            .Set("bountifulLands", Label("BountifulLands", huntRewardPanel.transform, "Bountiful lands!", false).gameObject);
        // The withdraw button calls hunt.WithdrawReward.
        Button("WithdrawBtn", huntRewardPanel.transform, hunt.WithdrawReward);
        // The ad placement identifiers are plain strings set here. The ad prompt starts hidden
        // inside the reward panel.
        var adPlacement = Obj("UnityAdsPlacement").AddComponent<UnityAdsPlacement>().Set("gameId", "dragon-game").Set("placementId", "rewardedVideo");
        GameObject adPrompt = Ui("AdPrompt", huntRewardPanel.transform, false);
        Label("AdPromptText", adPrompt.transform, "Watch an ad for a bigger reward?");
        var adController = huntRewardPanel.AddComponent<AdController>().Set("adPrompt", adPrompt).Set("unityAdsPlacement", adPlacement);
        Button("WatchAdBtn", adPrompt.transform, adController.WatchAd);
        // The hunt progress bar hangs from the canvas and starts hidden. The bottom bar is given
        // as hideDuringHuntObjects.
        hunt.Set("delayedMaskedBar", Bar("HuntProgress", canvas.transform, false))
            .Set("huntRewardTexts", rewardTexts)
            .Set("hideDuringHuntObjects", bottomBar);

        GameObject message = Ui("NotEnoughMessage", canvas.transform);
        var messageAnimator = message.AddComponent<Animator>();
        messageAnimator.AddClip("ErrorMessageIn", 0.3f);
        // The out clip names HideFromAnim at its 0.3 s end. The message holds the title and help
        // texts for both the cooldown and energy cases, plus a 1.5 s hide delay.
        messageAnimator.AddClip("ErrorMessageOut", 0.3f, new AnimationEvent(0.3f, "HideFromAnim"));
        var notEnough = message.AddComponent<NotEnoughMessage>()
            .Set("titleTextField", Label("NotEnoughTitle", message.transform))
            .Set("helpTextField", Label("NotEnoughHelp", message.transform))
            .Set("cooldownTitleText", "Not ready yet")
            .Set("cooldownHelpText", "Wait for the cooldown to end")
            .Set("energyTitleText", "Not enough energy")
            .Set("energyHelpText", "Feed your dragon or let it rest")
            .Set("hideDelay", 1.5f)
            .Set("animator", messageAnimator);
        // ObjectInitializer receives the message component.
        Obj("ObjectInitializer").AddComponent<ObjectInitializer>().Set("notEnoughMessage", notEnough);
    }

    private void BuildTreasureUi()
    {
        // The panel starts hidden. Its five lock icons use the locked and unlocked sprites and
        // read the treasures controller.
        treasurePanel = Ui("TreasureExplanation", canvas.transform, false);
        GameObject top = Ui("TreasureExplanationTop", treasurePanel.transform);
        var icons = Enumerable.Range(1, 5).Select(i => Picture("TreasureLock" + i, top.transform)).ToArray();
        treasureExplanation = treasurePanel.AddComponent<TreasureExplanation>()
            .Set("unlockedIcon", Asset<Sprite>("unlocked"))
            .Set("lockedIcon", Asset<Sprite>("locked"))
            .Set("iconImages", icons)
            .Set("treasuresController", treasures)
            .Set("progressText", Label("TreasureProgress", top.transform))
            .Set("parentGo", treasurePanel)
            .Set("topRectTransform", top.transform);
        Label("TreasureText", top.transform, "Hoard gold to grow your treasure; each pile unlocks an upgrade.");
        treasurePanel.AddComponent<HideableTreasureExplanation>();
        // The leaderboard and close buttons call the explanation's methods. treasureExplanation is
        // also given to the input controller later.
        Button("LeaderboardBtn", top.transform, treasureExplanation.ClickOnLeaderboardsButton);
        Button("TreasureCloseBtn", top.transform, treasureExplanation.Hide);
    }

    /// <summary>
    /// Each call makes its own spark template and spawner under the canvas, so the level-up and the
    /// two bonus effects each get their own pool. Every spawner has ten pooled sparks, ten per
    /// burst and two colors.
    /// </summary>
    private SparksSpawner Sparks(string name)
    {
        GameObject spark = Engine.CreateAsset("Spark", typeof(RectTransform));
        var sparkImage = spark.AddComponent<Image>();
        spark.AddComponent<RectTransformBurstAnimator>().Set("rectTransform", spark.transform).Set("image", sparkImage);
        GameObject go = Ui(name, canvas.transform);
        return go.AddComponent<SparksSpawner>()
            .Set("sparkPrefab", spark.GetComponent<RectTransformBurstAnimator>())
            .Set("parent", go.transform)
            .Set("initialVelocityRange", new Vector2(400, 400))
            .Set("rotationRange", 5f)
            .Set("gravityY", 2000f)
            .Set("dampX", 0.5f)
            .Set("objectPoolCount", 10)
            .Set("sparksToSpawn", 10)
            .Set("listOfColors", new List<Color32> { new Color32(255, 215, 0, 255), new Color32(255, 255, 255, 255) });
    }

    /// <summary>
    /// A hidden label with a 1.5 s clip whose event at 1.5 s names HideFromAnim. It returns the
    /// object for BonusAnim.
    /// </summary>
    private GameObject BonusText(string name, string text)
    {
        TextMeshProUGUI label = Label(name, canvas.transform, text, false);
        label.gameObject.AddComponent<Animator>().AddClip("BonusText", 1.5f, new AnimationEvent(1.5f, "HideFromAnim"));
        label.gameObject.AddComponent<BonusAnimText>();
        return label.gameObject;
    }

    private void BuildLevelAndBonusUi()
    {
        GameObject banner = Ui("LevelUpBanner", canvas.transform, false);
        Label("LevelUpText", banner.transform, "Level up!");
        // The events at 0.2, 0.5 and 2 s name the level-up trigger, the spark spawn and the hide,
        // the last at the clip's end.
        banner.AddComponent<Animator>().AddClip("LevelUp", 2f,
            new AnimationEvent(0.2f, "TriggerLevelUpFromAnim"),
            new AnimationEvent(0.5f, "SpawnSparksFromAnim"),
            new AnimationEvent(2f, "HideLevelUpFromAnim"));
        var levelUp = banner.AddComponent<LevelUpAnimation>().Set("sparksSpawner", Sparks("LevelUpSparks"));
        // LupAnim receives the banner's LevelUpAnimation.
        Obj("LupAnim").AddComponent<LupAnim>().Set("levelUpAnimation", levelUp);

        Obj("BonusAnim").AddComponent<BonusAnim>()
            .Set("xpSparkSpawner", Sparks("XpBonusSparks"))
            .Set("energySparkSpawner", Sparks("EnergyBonusSparks"))
            .Set("xpTextObject", BonusText("XpBonusText", "Bonus XP!"))
            .Set("energyTextObject", BonusText("EnergyBonusText", "Bonus energy!"));
        GameObject bonuses = Obj("Bonuses");
        // XpBonus gives 5 for petting, with an allowed delay of 15 s, through the level
        // controller.
        bonuses.AddComponent<XpBonus>().Set("levelController", level).Set("bonusForPetting", 5).Set("allowedDelay", 15f);
        // Kept in energyBonus for the screenshot canvas's next-bonus text.
        energyBonus = bonuses.AddComponent<EnergyBonus>()
            .Set("energyController", energy)
            .Set("bonusForScreenshot", 10)
            .Set("bonusForFeedingAfterTraining", 5)
            .Set("allowedFeedingDelay", 15f)
            .Set("ticksForBonusForScreenshot", 7200.0);
    }

    /// <summary>
    /// Makes a hidden panel whose first child is the step's text, then adds T with its target and
    /// delay. BuildTutorial relies on that text being child 0.
    /// </summary>
    private T Step<T>(string name, string text, GameObject target, float delay) where T : TutorialStep
    {
        GameObject step = Ui(name, canvas.transform, false);
        Label(name + "Text", step.transform, text);
        return step.AddComponent<T>().Set("targetTransform", target.transform).Set("delayToActivate", delay);
    }

    private void BuildTutorial()
    {
        var feed = Step<TutorialStepFeed>("TutorialFeed", "Feed your dragon: press the meat button", meatButton, 2f)
            .Set("meatController", meat)
            .Set("candyFeeder", candyFeeder);
        GameObject feedTap = Label("FeedTapGroundText", feed.transform, "Tap the table to drop meat", false).gameObject;
        // During feeding, the tap hint is shown and the step's own text (child 0) is hidden.
        feed.Set("showDuringFeeding", new[] { feedTap })
            .Set("hideDuringFeeding", new[] { feed.transform.GetChild(0).gameObject });
        // Meat comes from a withdrawn hunt, so the feed step follows the hunt step.
        TutorialStep[] steps =
        {
            Step<TutorialStepEgg>("TutorialEgg", "Tap the egg to hatch it", topBar, 1f),
            Step<TutorialStepHunt>("TutorialHunt", "Send your dragon hunting", huntButton, 2f),
            feed,
            Step<TutorialStepTrain>("TutorialTrain", "Train a trick", tricksToggle, 2f),
            Step<TutorialStepUpgradeFood>("TutorialUpgradeFood", "Upgrade the food", upgradeMeatButton, 2f),
            Step<TutorialStepHoardGold>("TutorialHoardGold", "Hoard your gold", hoardButton, 2f),
            Step<TutorialStepMoments>("TutorialMoments", "Share the moments with your dragon", screenshotButton, 2f).Set("hideAfter", 5f)
        };
        // The controller receives the steps in this array's order.
        Obj("TutorialController").AddComponent<TutorialController>().Set("tutorialSteps", steps);
    }

    private void BuildAchievementPopup()
    {
        GameObject achievementCanvas = Ui("AchievementCanvas", canvas.transform);
        GameObject popup = Ui("AchievementPopup", achievementCanvas.transform, false);
        var animator = popup.AddComponent<Animator>();
        // Both clips are 0.5 s, and each ends with an event naming its end handler.
        animator.AddClip("AchievementPopUp", 0.5f, new AnimationEvent(0.5f, "PopUpAnimationEnded"));
        animator.AddClip("AchievementHide", 0.5f, new AnimationEvent(0.5f, "HideAnimationEnded"));
        // The view receives four gem images, PopupGem0 to PopupGem3, and a 3 s hide delay.
        var view = popup.AddComponent<AchievementView>()
            .Set("achievementTitleText", Label("AchievementPopupTitle", popup.transform))
            .Set("backgroundImage", popup.AddComponent<Image>())
            .Set("gems", Enumerable.Range(0, 4).Select(i => Picture("PopupGem" + i, popup.transform).gameObject).ToList())
            .Set("animator", animator)
            .Set("hideAchievementDelay", 3f);
        achievementCanvas.AddComponent<AchievementCanvas>().Set("achievementView", view);
        // AchievementGoldClaimer gets the gold controller.
        Obj("AchievementGoldClaimer").AddComponent<AchievementGoldClaimer>().Set("goldController", gold);
    }

    /// <summary>
    /// Screenshot mode: grabbing a short frame sequence with the screenshot camera, playing it back,
    /// the caption, and saving and sharing the GIF.
    /// </summary>
    private void BuildScreenshot()
    {
        GameObject controllerObject = Obj("ScreenshotController");
        var controller = controllerObject.AddComponent<ScreenshotController>();

        // Both extra cameras are inactive children of the AR camera, so they follow its pose.
        GameObject screenshotCameraObject = Obj("ScreenshotCamera", arCamera, false);
        var screenshotCameraComponent = screenshotCameraObject.AddComponent<Camera>();
        screenshotCameraComponent.backgroundColor = new Color32(40, 120, 60, 255);
        var screenshotCamera = screenshotCameraObject.AddComponent<ScreenshotCamera>()
            .Set("arCamera", arCameraComponent)
            .Set("screenshotCamera", screenshotCameraComponent);

        GameObject captionCameraObject = Obj("CaptionCamera", arCamera, false);
        var captionCameraComponent = captionCameraObject.AddComponent<Camera>();
        captionCameraComponent.backgroundColor = new Color32(255, 255, 255, 128);
        var captionCamera = captionCameraObject.AddComponent<CaptionCameraController>()
            .Set("captionCamera", captionCameraComponent)
            .Set("screenshotCamera", screenshotCamera)
            .Set("textField", Label("CaptionCameraText", captionCameraObject.transform));

        var grabber = controllerObject.AddComponent<TextureSequenceScreenGrabber>()
            .Set("captionCameraController", captionCamera)
            .Set("screenshotCamera", screenshotCamera);
        // The grabber's sequence is set to 5 frames per second for 1 second.
        grabber.GetTextureSequence().Set("framesPerSecond", 5).Set("duration", 1f);
        var share = controllerObject.AddComponent<ScreenshotShare>()
            .Set("subjectText", "My dragon")
            .Set("shareText", "Look at my dragon on the table!")
            .Set("fileName", "dragon-moment");
        // Share and saver use the same file name. The saver gets the sharer, the grabber and the
        // caption camera.
        var saver = controllerObject.AddComponent<TextureSequenceGifSaver>()
            .Set("screenshotSharer", share)
            .Set("textureSequenceGrabber", grabber)
            .Set("fileName", "dragon-moment")
            .Set("captionCameraController", captionCamera);

        GameObject screenshotCanvas = Ui("ScreenshotCanvas", canvas.transform, false);
        var preview = Ui("ScreenshotPreview", screenshotCanvas.transform).AddComponent<RawImage>();
        var player = screenshotCanvas.AddComponent<TextureSequencePlayer>().Set("visualOutput", preview);
        GameObject nextBonus = Ui("NextBonus", screenshotCanvas.transform);
        // ScreenshotTicksMissing reads the energy bonus built in BuildLevelAndBonusUi.
        nextBonus.AddComponent<ScreenshotTicksMissing>()
            .Set("energyBonus", energyBonus)
            .Set("textField", Label("NextBonusText", nextBonus.transform));
        GameObject message = Ui("PatienceMessage", canvas.transform, false);
        Label("PatienceText", message.transform, "Saving your moment, please wait");

        GameObject captionCanvas = Ui("CaptionCanvas", canvas.transform, false);
        var captionCanvasController = captionCanvas.AddComponent<CaptionCanvasController>()
            .Set("captionCameraController", captionCamera)
            .Set("inputField", Ui("CaptionInput", captionCanvas.transform).AddComponent<InputField>());
        Button("ApproveCaptionBtn", captionCanvas.transform, captionCanvasController.Approve);
        Button("CancelCaptionBtn", captionCanvas.transform, captionCanvasController.Cancel);

        // The controller receives the grabber, player and saver, the screenshot and message
        // canvases, the hud as hideable object, the AR root and the caption canvas controller.
        controller.Set("screenGrabber", grabber)
            .Set("screenPlayer", player)
            .Set("gifSaver", saver)
            .Set("screenshotCanvasGO", screenshotCanvas)
            .Set("hideableGO", hud)
            .Set("messageCanvas", message)
            .Set("ARObjectsParent", arObjects)
            .Set("captionCavnasController", captionCanvasController);
        Button("CaptionBtn", screenshotCanvas.transform, controller.ActivateCaptionMode);
        Button("ShareBtn", screenshotCanvas.transform, controller.GrabAndShare);
        Button("CloseScreenshotBtn", screenshotCanvas.transform, controller.CloseScreenshotMode);
        // The screenshot button from BuildHud gets its listener here.
        screenshotButton.GetComponent<Button>().onClick.AddListener(controller.ActivateScreenshotMode);
        // Both helpers take the controller, one on the hud and one on the AR root.
        hud.AddComponent<SetHideableHack>().Set("screenshotController", controller);
        arObjects.AddComponent<SetArObjectsHack>().Set("screenshotController", controller);
        // Kept in screenshotEscape for GameEscape in BuildInputAndEscape.
        screenshotEscape = Obj("ScreenshotEscape").AddComponent<EscapeableScreenshotController>()
            .Set("screenshotCanavsGo", screenshotCanvas)
            .Set("screenshotController", controller);
    }

    private void BuildInputAndEscape()
    {
        // The ray blocker receives the five UI rects that can cover the screen, so each panel must
        // already exist.
        var rayBlocker = Obj("UiRayBlocker").AddComponent<UiRayBlocker>().Set("uiTransforms", new[]
        {
            (RectTransform)topBar.transform, (RectTransform)bottomBar.transform, (RectTransform)tricksPanel.transform,
            (RectTransform)huntRewardPanel.transform, (RectTransform)treasurePanel.transform
        });
        // The masks are ground 1 << 8 = 256, dragon 512, egg 1024 and treasure 2048, and each
        // selects only its own layer.
        Obj("InputController").AddComponent<InputController>()
            .Set("gameMechanics", mechanics)
            .Set("eggCracker", egg.GetComponent<EggCracker>())
            .Set("treasureExplanation", treasureExplanation)
            .Set("groundLayerMask", (LayerMask)(1 << GroundLayer))
            .Set("dragonLayerMask", (LayerMask)(1 << DragonLayer))
            .Set("eggLayerMask", (LayerMask)(1 << EggLayer))
            .Set("treasureLayerMask", (LayerMask)(1 << TreasureLayer))
            .Set("uiRayBlocker", rayBlocker);
        // GameEscape gets a single escapeable object, the screenshot escape.
        Obj("GameEscape").AddComponent<GameEscape>().Set("escapeableObjects", new[] { screenshotEscape });
        // The orientation helper receives the canvas rect and the tricks panel rect.
        canvas.AddComponent<TricksDeviceOrientationHelper>()
            .Set("rectTransform", canvas.transform)
            .Set("targetRectTransform", tricksPanel.transform);
    }
}
