/*
 * Holds a static DragonActivated event. OnDragonActivated raises it with the caller as sender and
 * empty event args.
 */
using System;
using UnityEngine;

public class EventController : MonoBehaviour
{
    public static event EventHandler DragonActivated;

    public static void OnDragonActivated(object obj)
    {
        DragonActivated?.Invoke(obj, EventArgs.Empty);
    }
}
