/*
 * Routes keyed events to any number of typed callbacks through the one shared instance from
 * SingleClass. Every AddListener overload passes its callback to the Delegate version, which
 * chains callbacks per key into one multicast delegate. RemoveListener unchains them and drops the
 * key once its chain is empty. Dispatch copies the chain for a key and calls each callback in
 * turn, after casting it back to the Action type that matches the given arguments. Listeners must
 * therefore be added and dispatched with the same generic arguments, and a failing callback is
 * logged while the rest still run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDispatcher : SingleClass<EventDispatcher>
{
    /// <summary>
    /// Created on first use by the property below, so callers never see a null dictionary.
    /// </summary>
    private Dictionary<EventKey, Delegate> _listeners;
    private Dictionary<EventKey, Delegate> listeners
    {
        get
        {
            if (_listeners == null)
            {
                _listeners = new Dictionary<EventKey, Delegate>();
            }
            return _listeners;
        }
    }

    public void AddListener<T1, T2, T3, T4>(EventKey evt, Action<T1, T2, T3, T4> callback)
    {
        AddListener(evt, (Delegate)callback);
    }
    public void AddListener<T1, T2, T3>(EventKey evt, Action<T1, T2, T3> callback)
    {
        AddListener(evt, (Delegate)callback);
    }
    public void AddListener<T1, T2>(EventKey evt, Action<T1, T2> callback)
    {
        AddListener(evt, (Delegate)callback);
    }
    public void AddListener<T>(EventKey evt, Action<T> callback)
    {
        AddListener(evt, (Delegate)callback);
    }
    public void AddListener(EventKey evt, Action callback)
    {
        AddListener(evt, (Delegate)callback);
    }
    public void AddListener(EventKey evt, Delegate callback)
    {
        Delegate d;
        // Delegate.Combine needs matching delegate types, so adding an Action<int> and an Action
        // under one key throws ArgumentException. Adding the same callback twice makes it run
        // twice per dispatch.
        if (listeners.TryGetValue(evt, out d))
        {
            listeners[evt] = Delegate.Combine(d, callback);
        }
        else
        {
            listeners[evt] = callback;
        }
    }


    public void RemoveListener<T1, T2, T3, T4>(EventKey evt, Action<T1, T2, T3, T4> callback)
    {
        RemoveListener(evt, (Delegate)callback);
    }
    public void RemoveListener<T1, T2, T3>(EventKey evt, Action<T1, T2, T3> callback)
    {
        RemoveListener(evt, (Delegate)callback);
    }
    public void RemoveListener<T1, T2>(EventKey evt, Action<T1, T2> callback)
    {
        RemoveListener(evt, (Delegate)callback);
    }
    public void RemoveListener<T>(EventKey evt, Action<T> callback)
    {
        RemoveListener(evt, (Delegate)callback);
    }
    public void RemoveListener(EventKey evt, Action callback)
    {
        RemoveListener(evt, (Delegate)callback);
    }
    private void RemoveListener(EventKey evt, Delegate callback)
    {
        Delegate d;
        if (listeners.TryGetValue(evt, out d))
        {
            // Delegate.Remove takes out the last matching entry; a callback that was never added
            // leaves the chain unchanged.
            d = Delegate.Remove(d, callback);
            // A null result means the last callback is gone, so the key is dropped and GetMethods
            // returns null for it.
            if (d == null)
            {
                listeners.Remove(evt);
            }
            else
            {
                listeners[evt] = d;
            }
        }

    }
    public void Dispatch<T1, T2, T3, T4>(EventKey evt, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
    {
        // Works on a copy of the chain, so listeners added or removed by a callback do not change
        // this loop.
        Delegate[] dels = GetMethods(evt);
        if (dels != null)
        {
            foreach (Delegate del in dels)
            {
                try
                {
                    // A callback of another Action type fails this cast. For example,
                    // Dispatch<int> on a key holding Action<string> logs an InvalidCastException
                    // and moves on to the next callback.
                    Action<T1, T2, T3, T4> msg = (Action<T1, T2, T3, T4>)del;
                    msg(arg1, arg2, arg3, arg4);
                }
                catch (Exception e)
                {
                    LogError(e);
                }

            }
        }
    }
    public void Dispatch<T1, T2, T3>(EventKey evt, T1 arg1, T2 arg2, T3 arg3)
    {
        Delegate[] dels = GetMethods(evt);
        if (dels != null)
        {
            foreach (Delegate del in dels)
            {
                try
                {
                    Action<T1, T2, T3> msg = (Action<T1, T2, T3>)del;
                    msg(arg1, arg2, arg3);
                }
                catch (Exception e)
                {
                    LogError(e);
                }

            }
        }
    }
    public void Dispatch<T1, T2>(EventKey evt, T1 arg1, T2 arg2)
    {
        Delegate[] dels = GetMethods(evt);
        if (dels != null)
        {
            foreach (Delegate del in dels)
            {
                try
                {
                    Action<T1, T2> msg = (Action<T1, T2>)del;
                    msg(arg1, arg2);
                }
                catch (Exception e)
                {
                    LogError(e);
                }

            }
        }
    }
    public void Dispatch<T>(EventKey evt, T arg)
    {
        Delegate[] dels = GetMethods(evt);
        if (dels != null)
        {
            foreach (Delegate del in dels)
            {
                try
                {
                    Action<T> msg = (Action<T>)del;
                    msg(arg);
                }
                catch (Exception e)
                {
                    LogError(e);
                }

            }
        }
    }
    public void Dispatch(EventKey evt)
    {
        Delegate[] dels = GetMethods(evt);
        if (dels != null)
        {
            foreach (Delegate del in dels)
            {
                try
                {
                    Action msg = (Action)del;
                    msg();
                }
                catch (Exception e)
                {
                    LogError(e);

                }

            }
        }
    }
    private Delegate[] GetMethods(EventKey evt)
    {
        Delegate d;
        if (listeners.TryGetValue(evt, out d))
        {
            return d.GetInvocationList();
        }
        return null;
    }

    private void LogError(Exception e)
    {
        Debug.LogError(e);
    }
}
