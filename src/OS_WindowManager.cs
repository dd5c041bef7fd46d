/*
 * Creates each UI window from a prefab once, caches it by WindowID, and moves it to the front on
 * every request.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class OS_WindowManager : SingleClass<OS_WindowManager> {

    Dictionary<WindowID, GameWindow> _windowDic;
    Dictionary<WindowID, GameWindow> windowDic
    {
        get
        {
            if (_windowDic == null)
            {
                _windowDic = new Dictionary<WindowID, GameWindow>();
            }
            return _windowDic;
        }
    }

    public void createWindow <T>( WindowID gwid,System.Action<T> callBack) where T : GameWindow
    {
        if (windowDic.ContainsKey(gwid))
        {
            callBack( (T)windowDic[gwid]);
        }
        else
        {
            // The prefab name is "OS_W" plus the enum name; the root stays inactive while its T
            // component is added, initialized and parented under the window container.
            windowDic.Add(gwid, null);
            string windowStr = string.Format("OS_W{0:s}", gwid.ToString());
            GameObject root = GameObject.Instantiate(SingleClass<ResourcesManage>.Manage.loadAsset<GameObject>("Windows", windowStr));
            root.SetActive(false);
            GameWindow gw = root.AddComponent<T>();
            gw.init();
            windowDic[gwid] = gw;
            windowDic[gwid].transform.SetParent(SingleClass<OS_SceneObject>.Manage.GameWindow, false);            
            callBack((T)windowDic[gwid]);
        }
        // Index childCount makes it the last sibling, drawn above the other windows.
        windowDic[gwid].transform.SetSiblingIndex(SingleClass<OS_SceneObject>.Manage.GameWindow.childCount);
    }

}
