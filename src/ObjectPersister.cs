/*
 * Keeps the first instance alive across scene loads and destroys any later copy whose Start runs
 * while an instance is already registered.
 */
using UnityEngine;

/// <summary>
/// Singleton 
/// </summary>
public class ObjectPersister : MonoBehaviour
{
    public static ObjectPersister instance;

    private void Start()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
