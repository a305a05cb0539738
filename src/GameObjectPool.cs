/*
 * Keeps a list of inactive instances of one prefab, all parented under this object, and lends them
 * out by setting a flag. Start fills the pool to poolSize. A borrow takes the first unflagged
 * entry or, when none is free, creates and lends a new one, so the pool only grows. Returned
 * objects are deactivated and parented back here.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Basic pool
/// </summary>
public class GameObjectPool : MonoBehaviour
{
    [SerializeField]
    private GameObject goPrefab;
    [SerializeField]
    private int poolSize = 15;

    public int objectsBorrowed;

    private List<PoolObject> listOfPoolObjects = new List<PoolObject>();

    private void Start()
    {
        CreateBasicPool();
    }

    private void CreateBasicPool()
    {
        for (int i = 0; i < poolSize; i++)
        {
            CreateNewPooledObject();
        }
    }

    private PoolObject CreateNewPooledObject()
    {
        GameObject instance = Instantiate(goPrefab);
        PoolObject poolInstance = new PoolObject(instance, transform);
        listOfPoolObjects.Add(poolInstance);

        instance.transform.SetParent(transform);
        instance.SetActive(false);
        return poolInstance;
    }

    public GameObject TryBorrowDisabledObject()
    {
        // The search is linear, and borrowed objects are handed out still inactive, so the caller
        // has to activate them.
        foreach (PoolObject poolObject in listOfPoolObjects)
        {
            if (poolObject.isActive)
                continue;

            return BorrowObject(poolObject);
        }

        Debug.LogWarning("All pooled objects are in use! " + goPrefab.name + " Creating a new one");
        return BorrowNewObject();
    }

    private GameObject BorrowNewObject()
    {
        PoolObject poolObject = CreateNewPooledObject();
        return BorrowObject(poolObject);
    }

    private GameObject BorrowObject(PoolObject poolObject)
    {
        poolObject.isActive = true;
        return poolObject.connectedObject;
    }

    public void ReturnObject(GameObject borrowedGameObject)
    {
        // The object must have come from this pool; otherwise Find gives null and the Return call
        // throws.
        PoolObject poolObject = listOfPoolObjects.Find(o => o.connectedObject == borrowedGameObject);
        poolObject.Return();
    }
}

public class PoolObject
{
    /// <summary>
    /// Marks the entry as lent out; this is separate from the GameObject's own active state.
    /// </summary>
    public bool isActive;
    public GameObject connectedObject;

    private Transform parentTransform;

    public PoolObject(GameObject connectedObject, Transform parentTransform)
    {
        this.connectedObject = connectedObject;
        this.parentTransform = parentTransform;
    }

    public void Return()
    {
        connectedObject.SetActive(false);
        connectedObject.transform.SetParent(parentTransform);
        isActive = false;
    }
}
