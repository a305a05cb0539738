/*
 * Erases every PlayerPrefs key and value when DeleteAllPrefs is called.
 */
using UnityEngine;

public class DeleteAllPlayerPrefs : MonoBehaviour
{
    public void DeleteAllPrefs()
    {
        Debug.Log("DELETING ALL PLAYER PREFS");
        PlayerPrefs.DeleteAll();
    }
}
