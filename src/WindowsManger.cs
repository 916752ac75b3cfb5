/*
 * Shows and hides UI windows by name and caches each instantiated window object in a dictionary so
 * later calls reuse it. Init must run first, because new windows are parented under the UI main
 * camera's object. Show reactivates a cached window or instantiates a new one through the resource
 * manager, then calls OnShow. Hide calls OnHide before deactivating the window.
 */
using System.Collections.Generic;
using UnityEngine;

//窗口管理器
public class WindowsManger : SingleInstance<WindowsManger>, Life
{
    private GameObject parent;                //所有窗口作为该对象的子节点
    private Dictionary<string, GameObject> dicWindow = new Dictionary<string, GameObject>();        //存放已打开的窗口

    public void Init()
    {
        parent = UICamera.mainCamera.gameObject;
    }
    //显示窗口
    public void Show(string name)
    {
        //存在该窗口且未被销毁
        if (dicWindow.ContainsKey(name) && dicWindow[name] != null)
        {
            // A cached window is reactivated and shown again, as a new one is below.
            dicWindow[name].SetActive(true);
            BaseWindow shown = dicWindow[name].GetComponent<BaseWindow>();
            if (shown != null) shown.OnShow();
            return;
        }
        //生成新窗口
        GameObject obj = ResourceManager.Instance.InstanceObj(name);
        // A failed instantiation is not cached, so the next Show tries again.
        if (obj == null)
        {
            Debug.LogError(string.Format("创建{0}窗口失败！", name));
            return;
        }
        obj.SetActive(true);
        obj.transform.parent = parent.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        BaseWindow win = obj.GetComponent<BaseWindow>();
        if (win != null) win.OnShow();
        //加入缓存
        dicWindow[name] = obj;
    }
    //隐藏窗口
    public void Hide(string name)
    {
        // Entries whose object was destroyed are skipped, and unknown names do nothing.
        if (dicWindow.ContainsKey(name) && dicWindow[name] != null)
        {
            var win = dicWindow[name].GetComponent<BaseWindow>();
            if (win != null)win.OnHide();
            dicWindow[name].SetActive(false);

        }
    }

    public void HideAll()
    {
        foreach (var item in dicWindow)
        {
            if (item.Value != null)
            {
                Hide(item.Key);
            }
        }
    }

    public void Tick(float interval)
    {

    }
}
