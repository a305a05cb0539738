using UnityEngine;

namespace VelnoMex
{
    /// <summary>
    /// Shakes its object with EggShake for a given time, then puts it back where it stood.
    /// </summary>
    public class ObjectShaker : MonoBehaviour
    {
        [SerializeField] private EggShake eggShake;

        private Vector3 restPosition;
        private float shakeTimeLeft;

        public void StartShaking(float seconds)
        {
            if (!eggShake.enabled)
            {
                restPosition = eggShake.transform.localPosition;
            }
            shakeTimeLeft = seconds;
            eggShake.enabled = true;
        }

        private void Update()
        {
            if (!eggShake.enabled)
            {
                return;
            }

            shakeTimeLeft -= Time.deltaTime;
            if (shakeTimeLeft <= 0)
            {
                eggShake.enabled = false;
                eggShake.transform.localPosition = restPosition;
            }
        }
    }
}
