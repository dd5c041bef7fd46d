/*
 * Re-exposes a GameObject's trigger-enter and trigger-stay callbacks as UnityEvents carrying the
 * other collider, so other code can add listeners without subclassing. Each event is created on
 * first access by its property, and the Unity message handlers invoke it through that property.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnColliderTriggerEnter : UnityEvent<Collider>
{
}

public class OnColliderTriggerStay : UnityEvent<Collider>
{
}

public class ColliderEvent : MonoBehaviour
{
    OnColliderTriggerEnter _onColliderTriggerEnter;
    public OnColliderTriggerEnter onColliderTriggerEnter
    {
        get
        {
            if (_onColliderTriggerEnter == null)
            {
                _onColliderTriggerEnter = new OnColliderTriggerEnter();
            }
            return _onColliderTriggerEnter;
        }
    }

    OnColliderTriggerStay _onColliderTriggerStay;
    public OnColliderTriggerStay onColliderTriggerStay
    {
        get
        {
            if (_onColliderTriggerStay == null)
            { 
                _onColliderTriggerStay = new OnColliderTriggerStay();
            }
            return _onColliderTriggerStay;
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        // Going through the property creates the event on first use, and an Invoke with no
        // listeners added does nothing.
        if (onColliderTriggerEnter != null)
        {
            onColliderTriggerEnter.Invoke(collider);
        }
    }

    void OnTriggerStay(Collider collider)
    {
        if (onColliderTriggerStay != null)
        {
            onColliderTriggerStay.Invoke(collider);
        } 
    }
}
