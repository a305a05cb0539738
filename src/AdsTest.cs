using UnityEngine;

/// <summary>
/// Has no behaviour, because its only method, Start, is empty.
/// </summary>
public class AdsTest : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

}
