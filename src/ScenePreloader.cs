/*
 * Loads a scene asynchronously and tells listeners when loading starts and ends. LoadScene is
 * static but runs its waiting coroutine on the instance set in Start, so an instance must exist
 * first. A second copy destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScenePreloader : MonoBehaviour
{
    public static ScenePreloader instance;

    public static event System.Action OnStartLoading;
    public static event System.Action OnEndLoading;

    void Start()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
    }

    public static void LoadScene(string sceneName)
    {
        InvokeStartLoading();

        AsyncOperation loadSceneTask = null;

        loadSceneTask = SceneManager.LoadSceneAsync(sceneName);
        instance.StartCoroutine(WaitForSceneLoad(loadSceneTask));
    }

    static void InvokeStartLoading()
    {
        Debug.Log("Invoke");
        // Raising an event that has no subscribers would throw, hence the null checks.
        if (ScenePreloader.OnStartLoading != null)
        {
            Debug.Log("actu Invoke");
            ScenePreloader.OnStartLoading.Invoke();
        }
    }

    static void InvokeEndLoading()
    {
        if (ScenePreloader.OnEndLoading != null)
        {
            ScenePreloader.OnEndLoading.Invoke();
        }
    }

    static IEnumerator WaitForSceneLoad(AsyncOperation sceneLoader)
    {
        // Polls once per frame until the load reports done, then raises OnEndLoading.
        while (sceneLoader.isDone == false)
        {
            yield return null;
        }

        sceneLoader.allowSceneActivation = true;

        InvokeEndLoading();
    }
}
