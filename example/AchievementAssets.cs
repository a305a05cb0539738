/*
 * Builds the achievement assets from a JSON data file. Load first reads every rarity into a
 * dictionary keyed by name. It then turns each achievement entry into an AchievementData that
 * points at one of those rarities, and wraps each in an Achievement. The rarities pass has to come
 * first, because each achievement looks its rarity up by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Loads the achievements and their rarities from the data file that ships with the game into the
/// assets Unity would hold. Each Play Games id is read from its GPGSIds constant.
/// </summary>
public static class AchievementAssets
{
    /// <summary>
    /// Resolved against the app's base directory, so the file is found beside the running program
    /// whatever the working directory is.
    /// </summary>
    private static readonly string DataFile = Path.Combine(AppContext.BaseDirectory, "Data", "achievements.json");

    public static List<Achievement> Load()
    {
        using JsonDocument document = JsonDocument.Parse(File.ReadAllText(DataFile));
        // Keyed by rarity name. A later entry with the same name replaces an earlier one.
        var rarities = new Dictionary<string, AchievementRarity>();
        foreach (JsonElement entry in document.RootElement.GetProperty("rarities").EnumerateArray())
        {
            var rarity = ScriptableObject.CreateInstance<AchievementRarity>();
            rarity.name = entry.GetProperty("name").GetString();
            rarity.RarityInt = entry.GetProperty("gem").GetInt32();
            rarity.GoldReward = entry.GetProperty("gold").GetInt32();
            string hex = entry.GetProperty("color").GetString();
            // Reads color as #RRGGBB and skips the first character, so "#FFA500" gives 255, 165,
            // 0, with alpha fixed at 255. A string shorter than seven characters throws.
            rarity.RewardColor = new Color32(Convert.ToByte(hex.Substring(1, 2), 16), Convert.ToByte(hex.Substring(3, 2), 16), Convert.ToByte(hex.Substring(5, 2), 16), 255);
            rarities[rarity.name] = rarity;
        }

        // ToList runs the lazy Select before the using declaration disposes the document. Without
        // it, enumerating later would read a disposed JsonDocument.
        return document.RootElement.GetProperty("achievements").EnumerateArray().Select(entry =>
        {
            var data = ScriptableObject.CreateInstance<AchievementData>();
            data.AchievementType = Enum.Parse<AchievementType>(entry.GetProperty("type").GetString());
            data.name = data.AchievementType.ToString();
            data.AchievementTitle = entry.GetProperty("title").GetString();
            data.AchievementDescription = entry.GetProperty("description").GetString();
            data.AchievementRarity = rarities[entry.GetProperty("rarity").GetString()];
            data.CountToComplete = entry.GetProperty("count").GetInt32();
            data.PlayServicesId = (string)typeof(GPGSIds).GetField(entry.GetProperty("playGamesId").GetString()).GetValue(null);
            return new Achievement().Set("achievementData", data);
        }).ToList();
    }
}
