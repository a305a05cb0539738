using UnityEngine;

/// <summary>
/// Runs Init on objects that begin inactive or must subscribe before hiding themselves.
/// </summary>
public class ObjectInitializer : MonoBehaviour
{
    [SerializeField] NotEnoughMessage notEnoughMessage;
    // Start is called before the first frame update
    void Start()
    {
        notEnoughMessage.Init();
    }
}
