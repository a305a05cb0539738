/*
 * Counts taps on the egg and cracks it on the last one. Each tap shakes the egg and raises
 * OnCrackEgg. When the count reaches zero, CrackEgg marks the egg cracked, opens the DragonEgg,
 * raises DragonActivated, saves the cracked flag and finally raises OnCrackOpenEgg.
 */
using MalbersAnimations;
using VelnoMex;
using System;
using UnityEngine;

public class EggCracker : MonoBehaviour
{
    [SerializeField] private DragonEgg dragonEgg;
    [SerializeField] private ObjectShaker objectShaker;

    private bool eggCracked;
    [SerializeField][Range(1,10)]
    private int tapsToSpawn = 5;

    public static event Action OnCrackEgg;
    public static event Action OnCrackOpenEgg;

    private void OnEnable()
    {
        // Once cracked, re-enabling the object hides it again at once.
        if (eggCracked)
        {
            gameObject.SetActive(false);
        }
    }

    public void EggTap()
    {
        // Taps after cracking are ignored, so the crack sequence runs at most once per instance.
        if (eggCracked)
            return;

        // tapsToSpawn itself is counted down, so with the default of 5 the fifth tap cracks the
        // egg.
        tapsToSpawn--;
        objectShaker.StartShaking(0.2f);
        TriggerCrackEgg();

        if(tapsToSpawn <= 0)
            CrackEgg();
    }
    void TriggerCrackEgg()
    {
        OnCrackEgg?.Invoke();
    }
    void CrackEgg()
    {
        eggCracked = true;
        dragonEgg.CrackEgg();
        EventController.OnDragonActivated(this);
        PlayerPrefWrapper.SetEggCracked();
        TriggerCrackOpenEgg();
    }
    void TriggerCrackOpenEgg()
    {
        OnCrackOpenEgg?.Invoke();
    }
    public bool IsCracked()
    {
        return eggCracked;
    }
}
