/*
 * Restarts play by loading the scene named Game through ScenePreloader.
 */
using UnityEngine;

public class ReloadScene : MonoBehaviour
{
    public void ClickReloadScene()
    {
        ScenePreloader.LoadScene("Game");
    }
}
