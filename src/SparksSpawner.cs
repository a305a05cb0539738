/*
 * Fires a burst of sparks on request. SpawnBursts borrows sparksToSpawn animators from a pool,
 * gives each a random launch velocity, spin and color, and activates them. Update then steps every
 * live spark and returns each one to the pool once it reports finished.
 */
using System.Collections.Generic;
using UnityEngine;

public class SparksSpawner : MonoBehaviour
{
    [SerializeField] private RectTransformBurstAnimator sparkPrefab;
    [SerializeField] private Transform parent;
    [SerializeField] private Vector2 initialVelocityRange;
    [SerializeField][Range(1f, 10f)] private float rotationRange;
    [SerializeField][Range(1000, 3000)] private float gravityY;
    [SerializeField][Range(0, 1)] private float dampX;
    [SerializeField][Range(10, 30)] private int objectPoolCount;
    [SerializeField][Range(1, 100)] private int sparksToSpawn;
    [SerializeField] private List<Color32> listOfColors;

    private ObjectPool<RectTransformBurstAnimator> objectPool;
    [SerializeField] private List<RectTransformBurstAnimator> burstAnimators = new List<RectTransformBurstAnimator>();
    private void Start()
    {
        objectPool = new ObjectPool<RectTransformBurstAnimator>(sparkPrefab, transform, objectPoolCount);
    }

    public void SpawnBursts()
    {
        for (int x = 0; x < sparksToSpawn; x++)
        {
            SpawnBurst();
        }
    }

    private void SpawnBurst()
    {
        RectTransformBurstAnimator burstAnimator = objectPool.BorrowObject();
        Vector2 initialVelocity = Vector2.zero;
        // x falls between -range.x and range.x, while y adds 500 so sparks lean upward; range.y
        // 400 gives 100 to 900.
        initialVelocity.x = initialVelocityRange.x * GetRandomVelocity();
        initialVelocity.y = initialVelocityRange.y * GetRandomVelocity() + 500f;
        // Needs at least one color; with an empty list the index 0 is out of range.
        Color32 color = listOfColors[Random.Range(0, listOfColors.Count)];
        // Spin per frame falls between -rotationRange and rotationRange degrees.
        burstAnimator.Init(initialVelocity, gravityY, dampX, rotationRange * GetRandomVelocity(), color);
        burstAnimators.Add(burstAnimator);
        burstAnimator.gameObject.SetActive(true);
    }

    private float GetRandomVelocity()
    {
        if (Random.value > 0.5)
        {
            return Random.value;
        }
        return -Random.value;
    }

    void Update()
    {
        // Iterates backward so that removing a finished spark does not skip the one after it.
        for (int x = burstAnimators.Count - 1; 0 <= x; x--)
        {
            burstAnimators[x].ControlledUpdate();
            if (burstAnimators[x].IsFinished())
            {
                objectPool.ReturnObject(burstAnimators[x]);
                burstAnimators.Remove(burstAnimators[x]);
            }
        }
    }
}
