/*
 * Routes a back press in this scene. Any subscriber to its own static event takes the press first.
 * Otherwise the first active listed object is escaped, and if none is open the Menu scene loads.
 */
using System;
using UnityEngine;

public class GameEscape : MonoBehaviour
{
    [Header("Only non AR objects")]
    [SerializeField] private EscapeableObject[] escapeableObjects;

    public static event Action OnEscapePressed;


    void OnEnable()
    {
        AndroidEscape.OnEscapePressed += EscapePressed;
    }

    void OnDisable()
    {
        AndroidEscape.OnEscapePressed -= EscapePressed;
    }

    void EscapePressed()
    {
        if (OnEscapePressed != null)
        {
            OnEscapePressed.Invoke();
            return;
        }


        // Array order sets priority, and only one object is closed per press.
        foreach (var escapeableObject in escapeableObjects)
        {
            if (escapeableObject.IsActive())
            {
                escapeableObject.Escape();
                return;
            }
        }

        // There is not active objects, GO TO MENU
        ScenePreloader.LoadScene("Menu");
    }
}
