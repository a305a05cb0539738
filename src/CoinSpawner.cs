/*
 * Plays a coin burst whenever the hunt controller raises its withdraw-reward event. It borrows
 * coinsToSpawn coins from a pool and scatters them. It then sends them to their destination one at
 * a time, spaced so the release spans the gold text's update delay. Arrived coins go back to the
 * pool, and Update idles once none are left.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinSpawner : MonoBehaviour
{
    [SerializeField] private GoldTextUpdater goldTextUpdater;
    [SerializeField] private CoinAnim coinPrefab;
    [SerializeField] private int coinsToSpawn;

    private ObjectPool<CoinAnim> objectPool;

    [Header("Debug")]
    [SerializeField] private float step;
    [SerializeField] private float duration;
    [SerializeField] private float currentDelay;
    [SerializeField] private bool isActive;
    [SerializeField] private List<CoinAnim> activeCoins = new List<CoinAnim>();
    [SerializeField] private List<CoinAnim> waitingCoins = new List<CoinAnim>();
    
    private void Start()
    {
        duration = goldTextUpdater.UpdateDelay;
        // Release spacing: with an update delay of 1.5 s and 10 coins, one coin is sent every 0.15
        // s.
        step = duration / coinsToSpawn;
        // Starting at a full step makes the first coin leave on the first active frame.
        currentDelay = step;
        objectPool = new ObjectPool<CoinAnim>(coinPrefab, transform, coinsToSpawn);
    }

    private void OnEnable()
    {
        HuntController.OnWithdrawReward += SpawnCoins;
    }

    private void OnDisable()
    {
        HuntController.OnWithdrawReward -= SpawnCoins;
    }

    private void SpawnCoins()
    {
        isActive = true;
        for (int x = 0; x < coinsToSpawn; x++)
        {
            var coinAnim = objectPool.BorrowObject();
            coinAnim.Init();
            activeCoins.Add(coinAnim);
            waitingCoins.Add(coinAnim);
        }
    }

    void Update()
    {
        if (!isActive)
        {
            return;
        }
        foreach (CoinAnim coinAnim in activeCoins)
        {
            coinAnim.ControlledUpdate();
        }
        currentDelay += Time.deltaTime;
        if (currentDelay >= step)
        {
            if (0 < waitingCoins.Count)
            {
                int randomIndex = Random.Range(0, waitingCoins.Count);
                waitingCoins[randomIndex].MoveToFinal();
                // Each coin is removed once it is sent, so every coin is told to move exactly
                // once.
                waitingCoins.Remove(waitingCoins[randomIndex]);
                currentDelay = 0;
            }
        }
        // Iterates backward so that removing an arrived coin does not skip the one after it.
        for (int x = activeCoins.Count - 1; 0 <= x; x--)
        {
            if (activeCoins[x].IsInFinalDestination())
            {
                objectPool.ReturnObject(activeCoins[x]);
                activeCoins.Remove(activeCoins[x]);
            }
        }
        if (activeCoins.Count < 1)
        {
            isActive = false;
        }
    }
}
