/*
 * A toggle for meat spawning: each press flips a local flag, passes it to the meat controller and
 * shows a cancel icon while the flag is on. Outside code calls TryToHideButton or TryToShowButton.
 * Hiding needs zero meats and also switches spawning off; showing needs at least one meat.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class SpawnMeatBtn : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] MeatController meatController;
    [SerializeField] private GameObject cancelGO;

    private bool isActive;

    private void Start()
    {
        TryToHideButton();
    }

    private void TryToShowInactiveIcon()
    {
        if (isActive)
        {
            cancelGO.SetActive(true);
        }
        else
        {
            cancelGO.SetActive(false);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // The local flag is the only record of the toggle; it is never read back from the
        // controller.
        isActive = !isActive;
        meatController.SetMeatSpawningActive(isActive);
        TryToShowInactiveIcon();
    }

    public void TryToHideButton()
    {
        if (meatController.GetCurrentMeats() == 0)
        {
            HideButton();
        }
    }

    private void HideButton()
    {
        Debug.Log("Hide button!");
        isActive = false;
        meatController.SetMeatSpawningActive(false);
        TryToShowInactiveIcon();
        gameObject.SetActive(false);
    }

    public void TryToShowButton()
    {
        if (0 < meatController.GetCurrentMeats())
        {
            ShowButton();
        }
    }

    private void ShowButton()
    {
        Debug.Log("Show button!");
        gameObject.SetActive(true);
        TryToShowInactiveIcon();
    }
}
