using UnityEngine;

/// <summary>
/// 场景物体的父物体
/// </summary>
public class ParentObj : MonoBehaviour
{
    public static ParentObj Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 把 child 放到 parent 下（parent 为 null 时放到 ParentObj 下），并在层级面板中列出
    /// </summary>
    public void SetParent(GameObject parent, GameObject child)
    {
        child.transform.SetParent(parent == null ? transform : parent.transform);
        HierarchyUI.Instance.AddObj(child);
    }
}
