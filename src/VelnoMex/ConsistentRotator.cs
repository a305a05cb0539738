/*
 * Spins this object every frame about its local rotateAroundAxis at rotationSpeed degrees per
 * second, independent of frame rate; negative speeds turn it the other way.
 */
using UnityEngine;

namespace VelnoMex
{
    public class ConsistentRotator : MonoBehaviour
    {
        [SerializeField,Range(-1000f,1000f)]
        private float rotationSpeed;
        [SerializeField]
        private Vector3 rotateAroundAxis = new Vector3(0, 0, 1);

        void Update()
        {
            gameObject.transform.Rotate(rotateAroundAxis, rotationSpeed * Time.deltaTime);
        }
    }
}
