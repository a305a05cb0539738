/*
 * Holds one dragon trick's settings and tracks its cooldown through a TimeController keyed by the
 * object's name. UseTrick records the current time as the last use. CooldownProgress divides the
 * controller's tick count by cooldown and caps the result at 1.
 */
using UnityEngine;

public class Trick : MonoBehaviour
{
    [SerializeField] private DragonTrickName trickName;
    
    [Header("Stats")]
    [SerializeField, Range(5, 100)] private float cooldown;
    [SerializeField, Range(5, 40)] private int energyCost;
    [SerializeField, Range(2, 100)] private int goldCost;
    [SerializeField, Range(1, 100)] private int xpGain;
    
    [Header("Duration")]
    [SerializeField, Range(2, 10)] private float duration;
    
    [Header("----- Debug --")]
    [SerializeField, Range(5, 100)] private float currentCooldown;

    private TimeController timeController;

    private readonly string trickCooldownName = "trickCooldown-";
    
    private void Start()
    {
        // The object's name forms the saved key, so tricks with the same name share a cooldown.
        // Start must run before any cooldown call.
        timeController = new TimeController(trickCooldownName + gameObject.name);
    }

    public void UseTrick()
    {
        timeController.SetLastWithdrawnTimeToNow();
    }

    public float CooldownProgress()
    {
        // With a cooldown of 20, 5 ticks gives 0.25, and 30 ticks gives 1.
        return Mathf.Min((float)timeController.GetTicks() / (float)cooldown, 1);
    }

    public bool IsOnCooldown()
    {
        // Returns true once the ticks reach the cooldown, the same point at which progress hits 1.
        return timeController.GetTicks() >= cooldown;
    }

    public DragonTrickName GetDragonTrickName()
    {
        return trickName;
    }

    public int GetEnergyCost()
    {
        return energyCost;
    }
    
    public int GetGoldCost()
    {
        return goldCost;
    }

    public int GetXP()
    {
        return xpGain;
    }

    public float GetDuration()
    {
        return duration;
    }
}
