/*
 * Keeps one persistent achievement tracker that asks each listed achievement to load its stored
 * preference and advances counters when gameplay events fire. Awake claims the static instance and
 * keeps it across scene loads, while a later copy destroys its own object. OnEnable and OnDisable
 * pair the subscriptions to other controllers' static events. Each handler maps one event to one
 * or more achievement types through IncreaseCounterOf, which looks up the matching list entry, so
 * one event can advance several tiered achievements at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class AchievementsController : MonoBehaviour
{
    public static AchievementsController instance;

    [SerializeField] private GameObject achievementPrefab;
    [SerializeField] private List<Achievement> achievements;

    /// <summary>
    /// Returns the serialized list instance itself, the same one the counters are looked up in.
    /// </summary>
    public List<Achievement> GetAllAchievements()
    {
        return achievements;
    }


    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        LoadPlayerPrefs();
    }

    private void LoadPlayerPrefs()
    {
        foreach (var achievement in achievements)
        {
            achievement.LoadPlayerPref();
        }
    }

    /// <summary>
    /// Subscriptions are made on enable and removed on disable, so a copy that destroys itself
    /// leaves no handler behind.
    /// </summary>
    void OnEnable()
    {
        EggCracker.OnCrackOpenEgg += IncreaseCrackEgg;
        AnimationController.OnPetDragon += IncreasePetDragon;
        HuntController.OnStartHunt += IncreaseHunt;
        CandyController.OnEatCandy += IncreaseEat;
        TrainingController.OnTrained += IncreaseTraining;
        VelnoMex.Social.ScreenshotShare.OnScreenshotShare += IncreaseScreenshotShare;
        EnergyController.OnEnergyBecameLow += IncreaseSleep;
        TreasuresController.OnUpgradeTreasure += IncreaseTreasure;
        MeatController.OnUpgradeMeat += IncreaseMeat;
        LevelController.OnLevelUp += IncreaseLevel;
    }

    void OnDisable()
    {
        EggCracker.OnCrackOpenEgg -= IncreaseCrackEgg;
        AnimationController.OnPetDragon -= IncreasePetDragon;
        HuntController.OnStartHunt -= IncreaseHunt;
        CandyController.OnEatCandy -= IncreaseEat;
        TrainingController.OnTrained -= IncreaseTraining;
        VelnoMex.Social.ScreenshotShare.OnScreenshotShare -= IncreaseScreenshotShare;
        EnergyController.OnEnergyBecameLow -= IncreaseSleep;
        TreasuresController.OnUpgradeTreasure -= IncreaseTreasure;
        MeatController.OnUpgradeMeat -= IncreaseMeat;
        LevelController.OnLevelUp -= IncreaseLevel;
    }

    /// <summary>
    /// The new level value is ignored, so every level-up adds one to the LevelUp counter.
    /// </summary>
    private void IncreaseLevel(int obj)
    {
        IncreaseCounterOf(AchievementType.LevelUp);
    }

    /// <summary>
    /// Each meat upgrade advances all six meat tiers by one, so the six tiers always hold the same
    /// count.
    /// </summary>
    private void IncreaseMeat()
    {
        IncreaseCounterOf(AchievementType.UpgradeMeat1);
        IncreaseCounterOf(AchievementType.UpgradeMeat2);
        IncreaseCounterOf(AchievementType.UpgradeMeat3);
        IncreaseCounterOf(AchievementType.UpgradeMeat4);
        IncreaseCounterOf(AchievementType.UpgradeMeat5);
        IncreaseCounterOf(AchievementType.UpgradeMeat6);
    }

    /// <summary>
    /// Tiers here depend on the argument and are cumulative. For example, upgradesUnlocked of 3
    /// raises tiers 1, 2 and 3, zero or a negative value raises none, and any value of 5 or more
    /// raises all five.
    /// </summary>
    private void IncreaseTreasure(int upgradesUnlocked)
    {
        if (upgradesUnlocked > 0)
        {
            IncreaseCounterOf(AchievementType.UpgradeTreasures1);
        }

        if (upgradesUnlocked > 1)
        {
            IncreaseCounterOf(AchievementType.UpgradeTreasures2);
        }

        if (upgradesUnlocked > 2)
        {
            IncreaseCounterOf(AchievementType.UpgradeTreasures3);
        }

        if (upgradesUnlocked > 3)
        {
            IncreaseCounterOf(AchievementType.UpgradeTreasures4);
        }

        if (upgradesUnlocked > 4)
        {
            IncreaseCounterOf(AchievementType.UpgradeTreasures5);
        }
    }

    private void IncreaseSleep()
    {
        IncreaseCounterOf(AchievementType.SleepTimes);
    }

    private void IncreaseScreenshotShare()
    {
        IncreaseCounterOf(AchievementType.ShareScreenshots);
    }

    /// <summary>
    /// The trick passed in is not used, so any training advances both the first-training and the
    /// training-count achievements.
    /// </summary>
    private void IncreaseTraining(Trick trick)
    {
        IncreaseCounterOf(AchievementType.FirstTraining);
        IncreaseCounterOf(AchievementType.TrainTimes);
    }

    /// <summary>
    /// Every candy eaten advances both the first-meal and the meat-eating counters.
    /// </summary>
    private void IncreaseEat()
    {
        IncreaseCounterOf(AchievementType.FirstMeal);
        IncreaseCounterOf(AchievementType.EatMeat);
    }

    private void IncreaseCrackEgg()
    {
        IncreaseCounterOf(AchievementType.CrackEgg);
    }

    private void IncreasePetDragon()
    {
        IncreaseCounterOf(AchievementType.PetDragon);
    }

    /// <summary>
    /// The gold amount is ignored and only the first-hunt counter advances.
    /// </summary>
    private void IncreaseHunt(float goldToAdd)
    {
        IncreaseCounterOf(AchievementType.FirstHunt);
    }

    /// <summary>
    /// List.Find returns the first achievement whose data has this type, so if types repeat, only
    /// the earliest entry is counted.
    /// </summary>
    private void IncreaseCounterOf(AchievementType achievementType)
    {
        var achievement = achievements.Find(a => a.AchievementData.AchievementType == achievementType);
        achievement.IncreaseCounter();
    }
}
