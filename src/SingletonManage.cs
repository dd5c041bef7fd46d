using UnityEngine;

public abstract class SingletonManage<T> : MonoBehaviour where T : SingletonManage<T>
{
    private static T _interface;
    public static T Interface
    {
        get
        {
            return _interface;
        }
    }
    /// <summary>
    /// Interface is null before Awake and after the current instance's OnDestroy; the latest Awake
    /// wins.
    /// </summary>
    protected void Awake()
    {
        _interface = this as T;
    }
    protected void OnDestroy()
    {
        if (_interface == this)
        {
            _interface = null;
        }
    }
}
