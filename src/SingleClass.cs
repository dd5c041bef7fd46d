/*
 * Lazily creates one shared instance of T on the first read of Manage, with one instance per
 * closed type T.
 */
using UnityEngine;

public abstract class SingleClass<T> where T : class, new()
{
    private static T _manage;
    public static T Manage
    {
        get
        {
            if (_manage == null)
            {
                _manage = new T();
            }
            return _manage;
        }
    }

}
