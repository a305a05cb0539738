using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Opens the configured URL as soon as the pointer goes down on this UI element.
/// </summary>
public class OpenUrlBtn : MonoBehaviour, IPointerDownHandler
{
    [SerializeField]
    private string urlToOpen;

    public void OnPointerDown(PointerEventData eventData)
    {
        Application.OpenURL(urlToOpen);
    }
}
