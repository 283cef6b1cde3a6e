/*
 * Base for stack-backed object pools: subclasses build the stack and the objects, ClaimObject pops
 * one after calling ExtendPool if the stack is empty, and ReleaseObject pushes it back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public abstract class GenericStack<T>
{
    public Stack<T> objectPool;

    public abstract void InitializePool(int size);

    public T ClaimObject()
    {
        if (objectPool.Count <= 0)
            ExtendPool();
        return objectPool.Pop();
    }

    protected abstract void ExtendPool();

    public virtual void ReleaseObject(T obj)
    {
        // Contains scans the whole stack, and releasing an object that is already pooled throws
        // instead of pushing a duplicate.
        if (!objectPool.Contains(obj))
            objectPool.Push(obj);
        else
            throw new Exception(string.Format("[ERROR] : You are trying to put on the stack object that already is on the stack! ({1}[{0}])", obj.GetHashCode(), obj.ToString()));
    }

    public virtual void ClearPool()
    {
        objectPool.Clear();
    }
}
