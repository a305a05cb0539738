/*
 * Switches screens by deactivating hideMenu and activating showMenu.
 */
using UnityEngine;

public class ChangeMenuBtn : MonoBehaviour
{
    [SerializeField] GameObject hideMenu;
    [SerializeField] GameObject showMenu;

    public void ChangeMenu()
    {
        hideMenu.SetActive(false);
        showMenu.SetActive(true);
    }
}
