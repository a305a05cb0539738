/*
 * Colors the egg to match the saved dragon body color. The body color index is mapped to a shell
 * material index for slot 0 and an inside material index for slot 1, and both go to the
 * MaterialChanger on this object.
 */
using MalbersAnimations.Utilities;
using UnityEngine;

public class EggMaterialSetter : MonoBehaviour
{
    [SerializeField]
    private int eggColor;
    [SerializeField]
    private int eggInsideColor;
    void Start()
    {
        // Returns before touching materials when prefs are not initialized, so the serialized
        // values are not applied either.
        if (!PlayerPrefWrapper.IsInitialized())
            return;
        eggColor = GetEggColor();
        eggInsideColor = GetEggInsideColor();

        MaterialChanger materialChanger = GetComponent<MaterialChanger>();

        materialChanger.SetMaterial(0, eggColor);
        materialChanger.SetMaterial(1, eggInsideColor);
    }

    private int GetEggColor()
    {
        int dragonBodyColor = PlayerPrefWrapper.GetBodyColorIndex();

        // The saved int is cast to DragonBodyColor. Red and Yellow share material 4, Olive and
        // Green share 1, Black uses 2. Any other value, including one outside the enum, falls to
        // 0.
        switch ((DragonBodyColor)dragonBodyColor)
        {
            case DragonBodyColor.Red:
            case DragonBodyColor.Yellow:
                return 4;
            case DragonBodyColor.Olive:
            case DragonBodyColor.Green:
                return 1;
            case DragonBodyColor.Black:
                return 2;
            default:
                return 0;
        }
    }
    private int GetEggInsideColor()
    {
        int dragonBodyColor = PlayerPrefWrapper.GetBodyColorIndex();

        // Uses the same grouping as GetEggColor for the inside material: Red and Yellow give 5,
        // Olive and Green give 0, Black gives 3, and any other value gives 0.
        switch ((DragonBodyColor)dragonBodyColor)
        {
            case DragonBodyColor.Red:
            case DragonBodyColor.Yellow:
                return 5;
            case DragonBodyColor.Olive:
            case DragonBodyColor.Green:
                return 0;
            case DragonBodyColor.Black:
                return 3;
            default:
                return 0;
        }
    }
}
