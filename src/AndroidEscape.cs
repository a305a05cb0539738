/*
 * Turns the hardware back key, which Unity reports as KeyCode.Escape, into a static event. One
 * instance is kept across scene loads, and later duplicates destroy themselves in Start.
 */
using System;
using UnityEngine;

public class AndroidEscape : MonoBehaviour
{
    public static event Action OnEscapePressed;
    static AndroidEscape instance;

    void Start()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnEscapePressed?.Invoke();
        }
    }
}
