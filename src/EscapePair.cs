using UnityEngine;

/// <summary>
/// Hides one object and, if it is set, shows another in its place.
/// </summary>
[System.Serializable]
public class EscapePair
{
    [SerializeField] private GameObject objectToHide;
    [SerializeField] private GameObject objectToShow;

    public void Hide()
    {
        
        // Unity's equality also treats a destroyed object as empty, leaving an optional object to show.
        if (objectToShow == null)
        {
        }
        else
        {
            objectToShow.SetActive(true);
        }
        objectToHide.SetActive(false);
    }


    /// <summary>
    /// The pair counts as open while the object it hides is active.
    /// </summary>
    public bool IsActive()
    {
        return objectToHide.activeSelf;
    }
}
