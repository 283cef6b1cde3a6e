/*
 * Pool of game objects made from every GameObject prefab loaded from a Resources path, each new
 * object being a random pick among them. Released objects are parked at z -10000 and stay active.
 * An empty pool grows by one object per claim.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[System.Serializable]
public sealed class GameObjectsStack : GenericStack<GameObject>
{
    List<GameObject> objectsToSpawn = new List<GameObject>();
    Vector3 defaultPosition = new Vector3(0, 0, -10000);

    public GameObjectsStack(string pathWithAssets)
    {
        objectsToSpawn = new List<GameObject>(Resources.LoadAll<GameObject>(pathWithAssets));
    }

    public override void InitializePool(int size)
    {
        // Replaces any existing stack, so objects pooled earlier are no longer tracked here.
        objectPool = new Stack<GameObject>();
        for (int i = 0; i < size; ++i)
            objectPool.Push(CreateObject());
    }

    public override void ReleaseObject(GameObject obj)
    {
        obj.transform.position = defaultPosition;
        base.ReleaseObject(obj);
    }

    protected override void ExtendPool()
    {
        Debug.Log("Extending pool..");
        objectPool.Push(CreateObject());
    }

    GameObject CreateObject()
    {
        return Object.Instantiate(objectsToSpawn[Random.Range(0, objectsToSpawn.Count)]) as GameObject;
    }
}
