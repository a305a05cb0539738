/*
 * Holds the body colours an egg can hatch with and records its local position at Start, which
 * EggSelecter uses to centre that egg.
 */
using System.Collections.Generic;
using UnityEngine;

public class EggController : MonoBehaviour
{
    [SerializeField] List<DragonBodyColor> dragonColors = new List<DragonBodyColor>();

    Vector3 initialPosition;

    void Start()
    {
        initialPosition = gameObject.transform.localPosition;
    }

    public Vector3 GetInitialPosition()
    {
        return initialPosition;
    }

    public List<DragonBodyColor> GetDragonBodyColors()
    {
        return dragonColors;
    }
}
