/*
 * Marks a scene object as a named destination for the dragon, and Activate does nothing unless a
 * subclass overrides it.
 */
using System;
using UnityEngine;

[Serializable]
public class DragonTarget : MonoBehaviour
{
    [SerializeField] private TargetName targetName;

    public virtual void Activate()
    {
        return;
    }


    public TargetName GetTargetName()
    {
        return targetName;
    }
}
