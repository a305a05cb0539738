/*
 * A generic pool of instantiated copies of one MonoBehaviour prefab. The constructor creates
 * defaultPoolCount copies, each parked inactive under parent. BorrowObject lends the first free
 * copy or grows the pool by one, and ReturnObject finds the entry holding that instance and parks
 * it again.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool<T> where T : MonoBehaviour
{
    private T prefab;
    private Transform parent;
    private List<PooledObject<T>> pooledObjects = new List<PooledObject<T>>();

    public ObjectPool(T prefab, Transform parent, int defaultPoolCount)
    {
        this.prefab = prefab;
        this.parent = parent;
        for (int i = 0; i < defaultPoolCount; i++)
        {
            CreateNewPooledObject();
        }
    }

    public T BorrowObject()
    {
        foreach (var pooledObject in pooledObjects)
        {
            if (!pooledObject.IsBorrowed)
            {
                // Borrowing only sets the flag, and the instance is still inactive under parent,
                // so the caller has to activate and position it.
                return pooledObject.Borrow();
            }
        }

        return CreateNewPooledObject().Borrow();
    }

    public void ReturnObject(T instancedObject)
    {
        // An instance not made by this pool matches no entry, so Find returns null and the Return
        // call throws.
        var pooledObject = pooledObjects.Find(obj => obj.IsCorrectObject(instancedObject));
        pooledObject.Return();
    }

    private PooledObject<T> CreateNewPooledObject()
    {
        var pooledObject = new PooledObject<T>(prefab, parent);
        pooledObjects.Add(pooledObject);
        return pooledObject;
    }
}

public class PooledObject<T> where T : MonoBehaviour
{
    private T instancedObject;
    private Transform parent;
    private bool isBorrowed;

    public PooledObject(T prefab, Transform parent)
    {
        instancedObject = Object.Instantiate(prefab);
        this.parent = parent;
        ClearObject();
    }

    public bool IsBorrowed
    {
        get { return isBorrowed; }
        private set { isBorrowed = value; }
    }

    public void Return()
    {
        ClearObject();
    }

    public T Borrow()
    {
        IsBorrowed = true;
        return instancedObject;
    }

    public bool IsCorrectObject(T objectToTest)
    {
        return objectToTest == instancedObject;
    }

    /// <summary>
    /// This is used both at creation and on return, so new and returned instances end up in the
    /// same parked state.
    /// </summary>
    private void ClearObject()
    {
        instancedObject.transform.SetParent(parent);
        instancedObject.gameObject.SetActive(false);
        IsBorrowed = false;
    }
}
