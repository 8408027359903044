/*
 * Holds components under one transform and keeps them in componentList. SetLineActive walks that
 * list to hide or show lines. The first container to wake becomes the shared Instance that other
 * scripts use as the canvas.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 组件容器：画布（NodesComponent，含 Components、Graphs、Lines），或图纸展开时的内部区域
/// </summary>
public class ComponentContainer : MonoBehaviour
{
    /// <summary>
    /// 画布；图纸的容器不替换它
    /// </summary>
    public static ComponentContainer Instance;
    public Transform leftNodes;
    public Transform rightNodes;
    public List<G_Component> componentList = new List<G_Component>();

    void Awake()
    {
        // Later containers, such as those inside graphs, leave Instance as it is.
        if (Instance == null) Instance = this;
    }

    public void Add_Component(G_Component component)
    {
        // SetParent without a second argument keeps world position. The list does not check for
        // duplicates, so adding the same component twice lists it twice.
        component.transform.SetParent(transform);
        componentList.Add(component);
    }

    /// <summary>
    /// 显示或隐藏容器内组件节点上的连线
    /// </summary>
    public void SetLineActive(bool isActive)
    {
        // Only direct children of each listed component are checked, and only those children that
        // carry a Node.
        foreach (G_Component component in componentList)
        {
            foreach (Transform child in component.transform)
            {
                Node node = child.GetComponent<Node>();
                if (node == null) continue;
                foreach (Line line in node.lines) line.gameObject.SetActive(isActive);
            }
        }
    }
}
