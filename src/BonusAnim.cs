/*
 * Plays a matching spark burst and shows a matching text object when the static XP or energy bonus
 * event fires. The subscriptions exist only while this component is enabled.
 */
using UnityEngine;

public class BonusAnim : MonoBehaviour
{
    [SerializeField] private SparksSpawner xpSparkSpawner;
    [SerializeField] private SparksSpawner energySparkSpawner;

    [SerializeField] private GameObject xpTextObject;
    [SerializeField] private GameObject energyTextObject;

    private void OnEnable()
    {
        XpBonus.OnXpBonus += AnimateXpBonus;
        EnergyBonus.OnEnergyBonus += AnimateEnergyBonus;
    }

    private void OnDisable()
    {
        XpBonus.OnXpBonus -= AnimateXpBonus;
        EnergyBonus.OnEnergyBonus -= AnimateEnergyBonus;
    }

    private void AnimateXpBonus()
    {
        xpSparkSpawner.SpawnBursts();
        // Nothing here turns the text object off again; BonusAnimText.HideFromAnim does that when
        // it is invoked.
        xpTextObject.SetActive(true);

    }

    private void AnimateEnergyBonus()
    {
        energySparkSpawner.SpawnBursts();
        energyTextObject.SetActive(true);
    }
}
