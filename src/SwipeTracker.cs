/*
 * Tracks the first touch and, when it ends, raises one of two UnityEvents depending on its
 * horizontal travel.
 */
using UnityEngine;
using UnityEngine.Events;

public class SwipeTracker : MonoBehaviour
{
    private Vector2 startPosition;
    private Vector2 direction;
    private bool swipeFinished;

    [SerializeField]
    private UnityEvent onSwipeLeft;
    [SerializeField]
    private UnityEvent onSwipeRight;

    private void Update()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    swipeFinished = false;
                    startPosition = touch.position;
                    direction = Vector2.zero;
                    break;
                case TouchPhase.Moved:
                    // direction is the start minus the current position. Moving the finger from
                    // x=400 to x=300 gives +100 and raises onSwipeRight, while moving it rightward
                    // by more than 50 px raises onSwipeLeft.
                    direction = startPosition - touch.position;
                    break;
                case TouchPhase.Ended:
                    swipeFinished = true;
                    break;
            }
        }

        if (swipeFinished)
            SendSwipe();
    }

    private void SendSwipe()
    {
        swipeFinished = false;

        // Travel of 50 px or less in either direction raises nothing.
        if (direction.x < -50)
        {
            onSwipeLeft.Invoke();
            Debug.Log("Swipe left");
        }
        else if (direction.x > 50)
        {
            onSwipeRight.Invoke();
            Debug.Log("Swipe right");
        }
    }
}
