/*
 * A group on the node canvas that can be open (its Container of components and child graphs is
 * shown) or closed (its icon is shown). It keeps parent and child links both as objects and as ids
 * in data, and both forms change together. DeleteAll removes the contents recursively.
 * DeleteButKeepContents moves them up to the parent graph, or to the canvas when there is none.
 * Both deletions end in Remove.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 图纸（组）：展开时显示 Container（内部组件与子图纸），关闭时显示 icon；右键打开图纸菜单
/// </summary>
public class Graph : MonoBehaviour, IPointerDownHandler
{
    public string id;
    public GraphData data = new GraphData();
    /// <summary>
    /// 1 shows the Container and 0 shows the icon. Any other value hides both.
    /// </summary>
    public int isOpen = 1;
    public Graph parent_graph;
    public List<Graph> child_graph = new List<Graph>();
    public List<Node> leftNodes = new List<Node>();
    public List<Node> rightNodes = new List<Node>();
    public GraphIcon icon;
    public ComponentContainer Container;

    /// <summary>
    /// Like G_Component, the local position is copied into data every frame so that saving stores
    /// the current place.
    /// </summary>
    void Update()
    {
        data.x = transform.localPosition.x;
        data.y = transform.localPosition.y;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.pointerId == -2)
        {
            MainManager.Instance.menu_graph.Open(this);
        }
    }

    /// <summary>
    /// 按 isOpen 显示展开视图或关闭视图
    /// </summary>
    public void SetContainerOpen()
    {
        Container.gameObject.SetActive(isOpen == 1);
        icon.gameObject.SetActive(isOpen == 0);
    }

    /// <summary>
    /// 删除图纸及其全部内容
    /// </summary>
    public void DeleteAll()
    {
        // ToArray takes a copy because the deletions remove entries from these same lists while
        // the loop runs.
        foreach (Graph child in child_graph.ToArray()) child.DeleteAll();
        foreach (G_Component component in Container.componentList.ToArray()) component.Delete();
        Remove();
    }

    /// <summary>
    /// 删除图纸，内容移到父图纸或画布
    /// </summary>
    public void DeleteButKeepContents()
    {
        // Components go up one level. Without a parent graph they move under
        // MainManager.components and are added to no container list.
        foreach (G_Component component in Container.componentList)
        {
            component.graph = parent_graph;
            component.data.graphID = null;
            if (parent_graph == null)
            {
                // SetParent without a second argument keeps each component's world position.
                component.transform.SetParent(MainManager.Instance.components);
            }
            else
            {
                parent_graph.Container.Add_Component(component);
                parent_graph.data.componentList.Add(component.id);
                component.data.graphID = parent_graph.id;
            }
            foreach (Transform child in component.transform)
            {
                // The nodes' graph is updated as well, so that their lines belong to the new
                // owner.
                if (child.GetComponent<Node>() != null) child.GetComponent<Node>().graph = parent_graph;
            }
        }
        foreach (Graph child in child_graph)
        {
            child.parent_graph = parent_graph;
            // The parent id is cleared first and set again only when a parent graph exists.
            child.data.parent_graph = null;
            if (parent_graph == null)
            {
                child.transform.SetParent(MainManager.Instance.graphs);
            }
            else
            {
                child.transform.SetParent(parent_graph.Container.transform);
                child.data.parent_graph = parent_graph.id;
                parent_graph.child_graph.Add(child);
                parent_graph.data.child_graph.Add(child.id);
            }
        }
        // Remove runs after all contents have moved, so destroying this object does not destroy
        // them.
        Remove();
    }

    /// <summary>
    /// 删除自身节点上的连线，从管理列表和父图纸中移除并销毁
    /// </summary>
    void Remove()
    {
        // Only the graph's own ports are handled here; lines on the ports of its components are
        // left to those components.
        foreach (Node node in leftNodes) while (node.lines.Count > 0) node.lines[0].Delete();
        foreach (Node node in rightNodes) while (node.lines.Count > 0) node.lines[0].Delete();
        MainManager.Instance.graphList.Remove(this);
        if (parent_graph != null)
        {
            parent_graph.child_graph.Remove(this);
            parent_graph.data.child_graph.Remove(id);
        }
        Destroy(gameObject);
    }
}
