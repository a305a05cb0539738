/*
 * Queues spawned candies in order and slows the dragon AI while any remain, and eating always
 * removes the oldest candy first. A countdown, reset on each spawn and each eat, eats the front
 * candy automatically if eatAutomaticallyDelay seconds pass first. When the queue empties, the AI
 * speeds are restored and turning stops.
 */
using System.Collections.Generic;
using MalbersAnimations;
using UnityEngine;

public class CandyFeeder : MonoBehaviour
{
    [SerializeField] private GameObjectPool gameObjectPool;
    [SerializeField] private AnimalAIControl dragonAI;
    [SerializeField] private AnimationController animationController;
    [SerializeField] private MeatController meatController;

    private Queue<GameObject> candyQueue = new Queue<GameObject>();

    [Header("Debug")] [SerializeField] private float eatCandyIn;
    [SerializeField] private float eatAutomaticallyDelay = 10;

    public void SpawnCandy(Vector3 spawnPosition)
    {
        dragonAI.ToTrot = 0;
        dragonAI.ToRun = 0.1f;

        var candy = gameObjectPool.TryBorrowDisabledObject();
        // The meat level decides which candy models this spawn may use.
        candy.GetComponent<CandyController>().ActivateRandomCandy(meatController.GetMeatLevel(), spawnPosition);
        candy.SetActive(true);
        candy.transform.position = spawnPosition;
        candyQueue.Enqueue(candy);

        ResetAutoEatCandy();
    }

    private void ResetAutoEatCandy()
    {
        eatCandyIn = eatAutomaticallyDelay;
    }

    /// <summary>
    /// Queue.Peek throws on an empty queue, so callers check IsCandyActive first.
    /// </summary>
    public Transform GetCandyTransform()
    {
        return candyQueue.Peek().transform;
    }

    public bool IsCandyActive()
    {
        return candyQueue.Count > 0;
    }

    /// <summary>
    /// On an empty queue nothing is dequeued, but the speed restore, turn stop and countdown reset
    /// still run.
    /// </summary>
    public void EatCandy()
    {
        if (IsCandyActive())
        {
            var eatingCandy = candyQueue.Dequeue();
            eatingCandy.GetComponent<CandyController>().EatCandy();
        }

        if (!IsCandyActive())
        {
            dragonAI.ToTrot = 1;
            dragonAI.ToRun = 2;

            animationController.StopTurning();
        }

        ResetAutoEatCandy();
    }

    /// <summary>
    /// The countdown only runs while candy is queued.
    /// </summary>
    void Update()
    {
        if (IsCandyActive())
        {
            eatCandyIn -= Time.deltaTime;
    
            if (eatCandyIn < 0)
            {
                EatCandy(); 
                return;
            }
        }   
    }
}
