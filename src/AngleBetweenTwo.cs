/*
 * Each frame, projects three transforms onto the XZ plane, so each Vector2's y holds world z. It
 * then measures the direction from position1 to position2 and from position1 to candy as angles
 * from 0 to 360 degrees, and logs both with their signed difference.
 */
using UnityEngine;

public class AngleBetweenTwo : MonoBehaviour
{
    public Transform position1;
    public Transform position2;
    public Transform candy;

    void Start()
    {

    }

    void Update()
    {
        Vector2 v0 = new Vector2(position1.position.x, position1.position.z);
        Vector2 v1 = new Vector2(position2.position.x, position2.position.z);
        Vector2 v2 = new Vector2(candy.position.x, candy.position.z);

        Vector2 dir0 = (v1 - v0).normalized;
        Vector2 dir1 = (v2 - v0).normalized;

        float dirAngle0 = Mathf.Atan2(dir0.y, dir0.x) * Mathf.Rad2Deg;
        float dirAngle1 = Mathf.Atan2(dir1.y, dir1.x) * Mathf.Rad2Deg;
        if (dirAngle0 < 0)
        {
            dirAngle0 += 360;
        }

        if (dirAngle1 < 0)
        {
            dirAngle1 += 360;
        }

        // For example, directions +x and -z give angles of 0 and 270, and DeltaAngle returns -90.
        Debug.Log("D " + dirAngle0 + " C " + dirAngle1 + " Delta " + Mathf.DeltaAngle(dirAngle0, dirAngle1));
    }
}
