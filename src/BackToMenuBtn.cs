/*
 * Pressing this element loads the "Menu" scene through the scene preloader.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BackToMenuBtn : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        ScenePreloader.LoadScene("Menu");
    }
}
