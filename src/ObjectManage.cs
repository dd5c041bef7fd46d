/*
 * Base class that pools scene objects in one queue per type index; subclasses build new objects
 * and decide when one dies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class ObjectManage<T> where T : ObjectManageItem
{
    private Queue<T>[] objectCemetery;

    protected abstract void Init();
    /// <summary>
    /// Must run before createObject; the length sets how many type indexes are valid.
    /// </summary>
    protected void initObjectCemetery(int cemeteryLength)
    {
        objectCemetery = new Queue<T>[cemeteryLength];
        for (int index = 0; index < objectCemetery.Length; index++)
        {
            objectCemetery[index] = new Queue<T>();
        }
    }
    public virtual T createObject(int typeIndex)
    {
        // Indexes at or past the length give null, and a negative index throws.
        if (typeIndex >= objectCemetery.Length)
        {
            return default(T);
        }
        T t;
        if (objectCemetery[typeIndex].Count>0)
        {
            t=objectCemetery[typeIndex].Dequeue();
        }
        else
        {
            t= onNeedCreateNewObject(typeIndex);
            // Only new objects get their type stamped here; pooled ones keep the type from when
            // they were made.
            t.itemType = typeIndex;
        }
        t.gameObject.SetActive(true);
        return t;
    }

    protected abstract T onNeedCreateNewObject(int typeIndex);
    protected void objectIntoCemetery(T t)
    {
        // Deactivates the object and queues it under its stamped type, so the next createObject
        // for that type reuses it.
        t.gameObject.SetActive(false);
        objectCemetery[t.itemType].Enqueue(t);
    }
    public abstract void doObjectDie(T t);


  
}
