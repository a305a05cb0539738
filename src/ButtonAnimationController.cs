/*
 * Plays the Animator's "Pressed" state when a pointer presses this object, then raises a static
 * event shared by every button instance.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Animator))]
public class ButtonAnimationController : MonoBehaviour, IPointerDownHandler
{
    private Animator animator;
    public static System.Action OnButtonTapped;

    private void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        ProcessButtonTapped();
    }

    public virtual void ProcessButtonTapped()
    {
        animator.Play("Pressed");
        // Null until something subscribes, so it is checked before invoking.
        if (OnButtonTapped != null)
            OnButtonTapped();
    }
}
