/*
 * Base component for pooled objects, holding the index of their pool queue.
 */
using UnityEngine;


public class ObjectManageItem : MonoBehaviour
{
    [HideInInspector]
    public int itemType = 0;
    public virtual void recycle() { }
}
