/*
 * Gives each subclass T one lazily created instance, added as a component on a shared AllManage
 * object, which is created and kept across scene loads when it is not found.
 */
using UnityEngine;

public abstract class BaseManage<T> : MonoBehaviour where T:BaseManage<T>
{
    private static T _manage;
    public static T Manage
    {
        get
        {
            if (_manage == null)
            {
                GameObject manageContainer = GameObject.Find("AllManage");
                if (manageContainer == null)
                {
                    manageContainer = new GameObject();
                    manageContainer.name = "AllManage";
                    DontDestroyOnLoad(manageContainer);		//它自身及它的下级，都不会被场景卸载时卸载
                }

                _manage = manageContainer.AddComponent<T>();
            }
            return _manage;
        }
    }

    private void OnDestroy()
    {
        // Clearing the cache lets the next Manage access add a fresh component.
        _manage = null;
    }
}
