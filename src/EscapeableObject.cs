/*
 * Default escape behaviour hides this object on a back press and counts it as open while it is
 * active.
 */
using UnityEngine;

public class EscapeableObject : MonoBehaviour
{
    public virtual void Escape()
    {
        gameObject.SetActive(false);
    }


    public virtual bool IsActive()
    {
        return gameObject.activeSelf;
    }
}
