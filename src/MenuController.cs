/*
 * Handles the main menu's Play button. A player whose dragon was already saved goes straight to
 * the Game scene; otherwise the egg selector opens. The Android back key quits the app only while
 * the basic menu is showing.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
    [SerializeField] GameObject eggSelecterGo;
    [SerializeField] GameObject basicMenuGo;

    public void ClickOnPlay()
    {
        // EggSaver sets this flag when an egg is chosen.
        if (PlayerPrefWrapper.IsInitialized())
        {
            ScenePreloader.LoadScene("Game");
        }
        else
        {
            ShowEggSelecter();
        }
    }

    public void PressBackFromEggSelecter()
    {
        eggSelecterGo.SetActive(false);
        basicMenuGo.SetActive(true);
    }

    void ShowEggSelecter()
    {
        eggSelecterGo.SetActive(true);
        basicMenuGo.SetActive(false);
    }

    private void OnEnable()
    {
        AndroidEscape.OnEscapePressed += EscapePressed;
    }

    private void OnDisable()
    {
        AndroidEscape.OnEscapePressed -= EscapePressed;
    }

    void EscapePressed()
    {
        if (basicMenuGo.activeSelf)
        {
            Debug.Log("Quitting");
            Application.Quit();
        }
    }
}
