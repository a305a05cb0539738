/// <summary>
/// Names the game milestones tracked as achievements, including five treasure-upgrade tiers and six
/// meat-upgrade tiers.
/// </summary>
public enum AchievementType
{
    CrackEgg,
    FirstHunt,
    FirstTraining,
    FirstMeal,
    ShareScreenshots,
    SleepTimes,
    UpgradeTreasures1,
    UpgradeTreasures2,
    UpgradeTreasures3,
    UpgradeTreasures4,
    UpgradeTreasures5,
    UpgradeMeat1,
    UpgradeMeat2,
    UpgradeMeat3,
    UpgradeMeat4,
    UpgradeMeat5,
    UpgradeMeat6,
    EatMeat,
    PetDragon,
    LevelUp,
    TrainTimes
}
