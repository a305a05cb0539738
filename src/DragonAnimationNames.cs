/// <summary>
/// Names dragon animations; its only member is LevelUp.
/// </summary>
public enum DragonAnimationNames
{
    LevelUp
}
