using System.Collections.Generic;
using UnityEngine;

public class EggSaver
{
    /// <summary>
    /// Constructing it picks and saves a dragon at once. No object needs to be kept.
    /// </summary>
    public EggSaver(List<DragonBodyColor> dragonColors)
    {
        List<int> dragonColorInts = new List<int>();

        foreach (var color in dragonColors)
        {
            dragonColorInts.Add((int)color);
        }

        ChooseEgg(dragonColorInts);
    }

    void ChooseEgg(List<int> dragonColors)
    {
        // Scales a random value by 24. For example, 0.5 gives eye index 12; a value of 1 gives 23.
        int eyesColorIndex = Mathf.Min(Mathf.FloorToInt(UnityEngine.Random.value * 24f), 23);
        int bodyColorIndex = SelectDragonColor(dragonColors);

        SaveDragon(eyesColorIndex, bodyColorIndex);
    }

    int SelectDragonColor(List<int> dragonColors)
    {
        // For example, 3 colours and a random value of 0.4 give floor(1.2) = 1, the second colour;
        // a value of 1 gives the last colour.
        int bodyColorId = Mathf.Min(Mathf.FloorToInt(dragonColors.Count * UnityEngine.Random.value), dragonColors.Count - 1);
        return dragonColors[bodyColorId];
    }

    void SaveDragon(int eyesColorIndex, int bodyColorIndex)
    {
        Debug.Log("SAVING DRAGON");
        PlayerPrefWrapper.SetEyesColorIndex(eyesColorIndex);
        PlayerPrefWrapper.SetBodyColorIndex(bodyColorIndex);
        PlayerPrefWrapper.SetIsInitialized();
    }
}
