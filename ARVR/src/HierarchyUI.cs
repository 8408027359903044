/*
 * Hierarchy panel that keeps one category for each direct child of its own transform and files
 * scene objects into those categories. Awake builds an OnObj for each child. AddObj picks a
 * category name from the file extensions of the object's "model:" children. It then adds the
 * object to every category whose title object has that name, and refreshes the top frame through
 * TopFrameUI.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 层级面板：按类别（子物体 物体、图片、字体、视频、音频、AR模板、天气）列出 ParentObj 下的物体
/// </summary>
public class HierarchyUI : MonoBehaviour
{
    public static HierarchyUI Instance;
    public List<OnObj> onObjList = new List<OnObj>();

    void Awake()
    {
        Instance = this;
        foreach (Transform item in transform)
        {
            OnObj onObj = new OnObj();
            onObj.PareObj = item.gameObject;
            onObjList.Add(onObj);
        }
    }

    /// <summary>
    /// 按 "model:" 子物体的扩展名把物体放进类别，然后刷新物体栏
    /// </summary>
    public void AddObj(GameObject go)
    {
        // This is the default when no "model:" child has a listed extension; if several match, the
        // last one in child order decides.
        string type = "物体";
        foreach (Transform item in go.transform)
        {
            if (item.name.StartsWith("model:"))
            {
                // GetExtension keeps the dot, and ToLower lets ".PNG" match ".png".
                switch (System.IO.Path.GetExtension(item.name).ToLower())
                {
                    case ".jpg":
                    case ".png":
                        type = "图片";
                        break;
                    case ".ttf":
                        type = "字体";
                        break;
                    case ".mp4":
                        type = "视频";
                        break;
                    case ".mp3":
                    case ".wav":
                        type = "音频";
                        break;
                }
            }
        }
        foreach (OnObj onObj in onObjList)
        {
            // The Contains check keeps an object from being listed twice when AddObj runs again
            // for it; if no title object has the chosen name, the object goes nowhere.
            if (onObj.PareObj.name == type && !onObj.ButObjList.Contains(go))
            {
                onObj.ButObjList.Add(go);
            }
        }
        TopFrameUI.Instance.Init();
    }

    /// <summary>
    /// 一个类别：标题物体与其中的场景物体
    /// </summary>
    public class OnObj
    {
        public GameObject PareObj;
        public List<GameObject> ButObjList = new List<GameObject>();
    }
}
