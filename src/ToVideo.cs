/*
 * Defines a component whose three methods all have empty bodies.
 */
using UnityEngine;

public class ToVideo : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    void ConvertToVideo()
    {

    }
}
