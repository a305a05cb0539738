/*
 * Controls one pooled candy object. Spawning shows one random candy model within the allowed
 * range, with its rigidbody enabled and a random rotation. Eating disables the rigidbody and
 * raises the static eat event. Update then pulls the candy toward the head until scalingTime
 * elapses, after which the object goes back to the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CandyController : MonoBehaviour
{
    [SerializeField] private List<RigidbodyToggler> candies;
    [SerializeField] [Range(0, 2)] private float candySpawnHeight;
    [SerializeField] [Range(0, 1)] private float scalingTime;
    [SerializeField] private GameObjectPool candyPool;
    [SerializeField] private Transform headTransform;
    private RigidbodyToggler currentCandyBody;
    private float currentScalingTime;
    private bool scalingActive;

    public static event Action OnEatCandy;


    /// <summary>
    /// candylevel caps the choice, and Range with int bounds excludes the upper bound. With five
    /// candies and level 2, Range(0, 3) picks index 0, 1 or 2, and a level at or above the last
    /// index allows every candy.
    /// </summary>
    public void ActivateRandomCandy(int candylevel, Vector3 spawnPosition)
    {
        int candyLength = Mathf.Min(candies.Count - 1, candylevel);
        DeactivateAllCandies();

        int candyIndex = UnityEngine.Random.Range(0, candyLength+1);
        candies[candyIndex].gameObject.SetActive(true);

        // The model sits candySpawnHeight above this object's origin, and this object is then
        // moved to spawnPosition.
        Vector3 localPosition = Vector3.zero;
        localPosition.y = candySpawnHeight;

        currentCandyBody = candies[candyIndex];
        currentCandyBody.EnableRigidbody();
        currentCandyBody.transform.localScale = Vector3.one;
        currentCandyBody.transform.localPosition = localPosition;
        currentCandyBody.transform.localRotation =
            Quaternion.Euler(
                UnityEngine.Random.value*360,
                UnityEngine.Random.value*360,
                UnityEngine.Random.value*360);

        gameObject.transform.position = spawnPosition;
    }


    private void DeactivateAllCandies()
    {
        foreach (var candy in candies)
        {
            candy.gameObject.SetActive(false);
        }
    }

    public void EatCandy()
    {
        currentScalingTime = 0;
        scalingActive = true;
        currentCandyBody.DisableRigidbody();
        TriggerEatCandyEvent();
    }

    private void TriggerEatCandyEvent()
    {
        OnEatCandy?.Invoke();
    }

    void Update()
    {
        if (!scalingActive)
        {
            return;
        }

        // The lerp factor reaches 1 at scalingTime, so the candy lands on the head by the end.
        // Each step starts from the already moved position, which makes the approach faster than a
        // plain linear move.
        currentScalingTime += Time.deltaTime;

        currentCandyBody.transform.position = Vector3.Lerp(
            currentCandyBody.transform.position,
            headTransform.position,
            currentScalingTime / scalingTime);
        if (currentScalingTime > scalingTime)
        {
            scalingActive = false;
            // The pool receives this controller's object rather than the model, so the whole candy
            // is returned.
            candyPool.ReturnObject(gameObject);
        }
    }
}
