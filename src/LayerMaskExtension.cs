/*
 * Checks a layer's bit in a mask: layer 3 tests value & 8.
 */
using UnityEngine;

public static class LayerMaskExtension
{
    public static bool Contains(this LayerMask layerMask, int layer)
    {
        return (layerMask.value & (1 << layer)) != 0;
    }
}
