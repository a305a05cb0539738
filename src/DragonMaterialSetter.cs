/*
 * Applies the player's saved eye and body color indices to material slots 0 and 1 of the
 * MaterialChanger on this object. Nothing is applied unless PlayerPrefWrapper reports it is
 * initialized.
 */
using MalbersAnimations.Utilities;
using UnityEngine;

public class DragonMaterialSetter : MonoBehaviour
{
    [SerializeField]
    private int dragonEyesColor;
    [SerializeField]
    private int dragonBodyColor;

    void Start()
    {
        // Returning here leaves the materials untouched, so the Inspector values of the two fields
        // are never applied.
        if (!PlayerPrefWrapper.IsInitialized())
            return;

        dragonEyesColor = PlayerPrefWrapper.GetEyesColorIndex();
        dragonBodyColor = PlayerPrefWrapper.GetBodyColorIndex();

        MaterialChanger materialChanger = GetComponent<MaterialChanger>();

        materialChanger.SetMaterial(0, dragonEyesColor);
        materialChanger.SetMaterial(1, dragonBodyColor);
    }
}
