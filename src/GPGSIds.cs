/// <summary>
/// Holds the Google Play Games ID strings as named constants: twenty-one achievement IDs, as many
/// as AchievementType has members, and one leaderboard ID. Because they are const, each value is
/// copied into the calling code when that code is compiled, so code built against an older value
/// keeps that value until it is recompiled.
/// </summary>
public static class GPGSIds
{
    public const string achievement_treasures_of_the_lost_seas = "ACHIEVEMENT_ID_TREASURES_OF_THE_LOST_SEAS";
    public const string achievement_fish = "ACHIEVEMENT_ID_FISH";
    public const string achievement_getting_sleepy = "ACHIEVEMENT_ID_GETTING_SLEEPY";
    public const string achievement_armory_is_growing_nicely = "ACHIEVEMENT_ID_ARMORY_IS_GROWING_NICELY";
    public const string achievement_lup = "ACHIEVEMENT_ID_LUP";
    public const string achievement_full_belly = "ACHIEVEMENT_ID_FULL_BELLY";
    public const string achievement_rack_of_lamb = "ACHIEVEMENT_ID_RACK_OF_LAMB";
    public const string achievement_chest_and_a_chalice = "ACHIEVEMENT_ID_CHEST_AND_A_CHALICE";
    public const string achievement_crack_the_egg = "ACHIEVEMENT_ID_CRACK_THE_EGG";
    public const string achievement_king_arthur_might_miss_this = "ACHIEVEMENT_ID_KING_ARTHUR_MIGHT_MISS_THIS";
    public const string achievement_fullgrown_chicken = "ACHIEVEMENT_ID_FULLGROWN_CHICKEN";
    public const string achievement_love_is_in_the_air = "ACHIEVEMENT_ID_LOVE_IS_IN_THE_AIR";
    /// <summary>
    /// This is the only leaderboard ID; it sits among the achievement constants rather than in a
    /// separate group.
    /// </summary>
    public const string leaderboard_leaderboard = "LEADERBOARD_ID_LEADERBOARD";
    public const string achievement_pouch_full_of_gold = "ACHIEVEMENT_ID_POUCH_FULL_OF_GOLD";
    public const string achievement_practice_makes_perfect = "ACHIEVEMENT_ID_PRACTICE_MAKES_PERFECT";
    public const string achievement_training_day = "ACHIEVEMENT_ID_TRAINING_DAY";
    public const string achievement_we_celebrate_with_a_hunt = "ACHIEVEMENT_ID_WE_CELEBRATE_WITH_A_HUNT";
    public const string achievement_pork_leg = "ACHIEVEMENT_ID_PORK_LEG";
    public const string achievement_pork_slab = "ACHIEVEMENT_ID_PORK_SLAB";
    public const string achievement_tastes_like_a_chicken = "ACHIEVEMENT_ID_TASTES_LIKE_A_CHICKEN";
    public const string achievement_sharing_is_caring = "ACHIEVEMENT_ID_SHARING_IS_CARING";
    public const string achievement_steak = "ACHIEVEMENT_ID_STEAK";
}
