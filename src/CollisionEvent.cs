/*
 * Forwards physical collisions the same way as the trigger relay: the OnCollisionEnter and
 * OnCollisionStay messages are passed on as UnityEvents carrying the Collision. Each event is
 * created lazily by its property, so listeners can be added before or after the first contact.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A concrete non-generic subclass marked Serializable is the form of UnityEvent that Unity's
/// serializer can store.
/// </summary>
[System.Serializable]
public class OnColliderCollisionEnter:UnityEvent<Collision>
{
}

[System.Serializable]
public class OnColliderCollisionStay : UnityEvent<Collision>
{
}

public class CollisionEvent : MonoBehaviour {

    OnColliderCollisionEnter _onColliderCollisionEnter;
    public OnColliderCollisionEnter onColliderCollisionEnter
    {
        get
        {
            if (_onColliderCollisionEnter == null) 
            {
                _onColliderCollisionEnter = new OnColliderCollisionEnter();
            }
            return _onColliderCollisionEnter;
        }
    }

    OnColliderCollisionStay _onColliderCollisionStay;
    public OnColliderCollisionStay onColliderCollisionStay
    {
        get
        {
            if (_onColliderCollisionStay == null) 
            {
                _onColliderCollisionStay = new OnColliderCollisionStay();
            }
            return _onColliderCollisionStay;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (onColliderCollisionEnter != null)
        {
            onColliderCollisionEnter.Invoke(collision);
        }
    }

    /// <summary>
    /// Unity sends this once per physics step for as long as contact lasts, so listeners here run
    /// repeatedly.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {
        if (onColliderCollisionStay != null) 
        {
            onColliderCollisionStay.Invoke(collision);
        }
    }
}
