/*
 * On each frame with a primary mouse press, casts a ray from the main camera through the cursor
 * for up to 100 units. If it hits something and any listener exists, it raises OnTap with the hit.
 */
using System;
using UnityEngine;

public class OnTapEventInvoker : MonoBehaviour
{
    public static event Action<RaycastHit> OnTap;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) == false)
            return;

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out RaycastHit hit, 100) && OnTap != null)
            OnTap(hit);
    }

    private void DebugRay()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(ray, out RaycastHit hit, 100))
            Debug.DrawLine(Input.mousePosition, hit.point);
    }
}
