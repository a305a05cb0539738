/*
 * Jitters the object every frame around its local start position. The object is offset by an
 * independent random amount in [-spread, spread] on each axis.
 */
using UnityEngine;

public class EggShake : MonoBehaviour
{
    [SerializeField]
    [Range(0f, 0.1f)]
    private float spread;
    private Vector3 initialPosition;

    private void Start()
    {
        initialPosition = this.gameObject.transform.localPosition;
    }

    private void Update()
    {
        // The offset is always measured from the stored start position rather than added to the
        // current position. The jitter therefore never drifts, and it stays within spread on each
        // axis.
        this.gameObject.transform.localPosition = initialPosition + GetRandomSpreadVector();
    }

    private Vector3 GetRandomSpreadVector()
    {
        float x = UnityEngine.Random.Range(-spread, spread);
        float y = UnityEngine.Random.Range(-spread, spread);
        float z = UnityEngine.Random.Range(-spread, spread);

        return new Vector3(x, y, z);
    }
}
