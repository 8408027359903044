/*
 * Context menu for a component, opened at the cursor. It acts on the one component it was opened
 * for (add, delete) or on the current box selection held by SelectFrame (delete all, merge).
 * Merging moves the selected components into a new graph sized to their bounding box and deletes
 * lines that cross the selection boundary. The new graph is nested inside the components' common
 * graph when they have one.
 */
using UnityEngine;
using System.Collections.Generic;
public class Menu_Component : MonoBehaviour
{
    public G_Component component;
    public GameObject backObj;
    public GameObject button_add;
    public GameObject button_delect;
    public GameObject button_deleteAllSel;
    public GameObject button_mergeComponent;
    public GameObject graph_Prefab;

    public void Open(G_Component component)
    {
        MainManager.Instance.CloseAllMenu();
        gameObject.SetActive(true);
        transform.position = Input.mousePosition;
        this.component = component;
        // With a selection, the group actions are enabled; with none, the single add action is
        // enabled and the group actions are dimmed.
        if (SelectFrame.Instance.selectGameObjectList.Count>0)
        {
            SetButtonActive(button_deleteAllSel.GetComponent<CanvasGroup>(), true);
            SetButtonActive(button_mergeComponent.GetComponent<CanvasGroup>(), true);
        }
        else
        {
            SetButtonActive(button_add.GetComponent<CanvasGroup>(), true);
            SetButtonActive(button_deleteAllSel.GetComponent<CanvasGroup>(), false);
            SetButtonActive(button_mergeComponent.GetComponent<CanvasGroup>(), false);
        }
    }
    public void Close()
    {
        gameObject.SetActive(false);
        component = null;
    }
    /// <summary>
    /// A disabled button stays visible at 30 percent opacity and stops catching clicks because its
    /// group no longer blocks raycasts.
    /// </summary>
    private void SetButtonActive(CanvasGroup group,bool isActive)
    {
        if(isActive)
        {
            group.alpha = 1;
            group.blocksRaycasts = true;
        }
        else
        {
            group.alpha = 0.3f;
            group.blocksRaycasts = false;
        }
    }
    /// <summary>
    /// 添加节点
    /// </summary>
    public void AddComponent()
    {
        // Add receives the target component before this menu closes, because Close clears the
        // component field.
        backObj.GetComponent<Menu_Add>().Open(component);
        Close();
    }
    /// <summary>
    /// 删除节点组件
    /// </summary>
    public void DeleteComponent()
    {
        component.Delete();
        Close();
    }
    public void DeleteSelectComponent()
    {
        // The first entry is deleted each time, so the loop ends only as G_Component.Delete takes
        // its object out of selectGameObjectList.
        while (SelectFrame.Instance.selectGameObjectList.Count > 0)
        {
            SelectFrame.Instance.selectGameObjectList[0].GetComponent<G_Component>().Delete();
        }
        SelectFrame.Instance.selectGameObjectList = new List<GameObject>();
        Close();
    }
    public void MergeComponent()
    {
        Close();
        // The selected components must share one graph, or all have none; otherwise the merge
        // stops silently after the menu has closed.
        Graph lastGraph = SelectFrame.Instance.selectGameObjectList[0].GetComponent<G_Component>().graph;
        foreach (var item in SelectFrame.Instance.selectGameObjectList)
        {
            if (item.GetComponent<G_Component>().graph != lastGraph) return;
        }
        List<Node> nodeList = new List<Node>();
        for (int i = 0; i < SelectFrame.Instance.selectGameObjectList.Count; i++)
        {
            G_Component component = SelectFrame.Instance.selectGameObjectList[i].GetComponent<G_Component>();
            for (int j = 0; j < component.leftNodeList.Count; j++)
            {
                nodeList.Add(component.leftNodeList[j]);
            }
            for (int j = 0; j < component.rightNodeList.Count; j++)
            {
                nodeList.Add(component.rightNodeList[j]);
            }
        }
        List<Line> lineList = new List<Line>();
        for (int i = 0; i < nodeList.Count; i++)
        {
            for (int j = 0; j < nodeList[i].lines.Count; j++)
            {
                // Keeps only lines with an endpoint outside the selection, and lines wholly inside
                // stay intact. A crossing line has only one endpoint among these nodes, so it is
                // listed once.
                if (!(nodeList.Contains(nodeList[i].lines[j].node_start) && nodeList.Contains(nodeList[i].lines[j].node_end)))
                {
                    lineList.Add(nodeList[i].lines[j]);
                }
            }
        }
        // Lines are deleted from a separate list because Delete edits the nodes' line lists that
        // were scanned above.
        for (int i = 0; i < lineList.Count; i++)
        {
            lineList[i].Delete();
        }

        GameObject graphGo = Instantiate(graph_Prefab);
        Graph graph = graphGo.GetComponent<Graph>();
        MainManager.Instance.graphList.Add(graph);
        graph.id = MainManager.Instance.GetID();
        graph.data.id = graph.id;
        graph.data.name = "Graph " + graph.id;
        graph.icon.name_text.text = graph.data.name;
        // Components with no graph produce a top-level graph; otherwise the new graph becomes a
        // child of their graph, and they leave that graph's lists.
        if (lastGraph == null)
        {
            graphGo.transform.SetParent(MainManager.Instance.graphs);
        }
        else
        {
            graphGo.transform.SetParent(lastGraph.Container.transform);
            graph.parent_graph = lastGraph;
            graph.data.parent_graph = lastGraph.id;
            graph.parent_graph.child_graph.Add(graph);
            graph.parent_graph.data.child_graph.Add(graph.id);
            for (int i = 0; i < SelectFrame.Instance.selectGameObjectList.Count; i++)
            {
                lastGraph.Container.componentList.Remove(SelectFrame.Instance.selectGameObjectList[i].GetComponent<G_Component>());
                lastGraph.data.componentList.Remove(SelectFrame.Instance.selectGameObjectList[i].GetComponent<G_Component>().id);
            }
        }
        float minX;
        float maxX;
        float minY;
        float maxY;
        // The bounding box treats anchoredPosition as each component's top center: x spans half
        // the width on either side, and y spans down by the full height. Example: a component at
        // (100,-50) sized 80 by 60 covers x 60 to 140 and y -110 to -50.
        RectTransform rectTransform = SelectFrame.Instance.selectGameObjectList[0].GetComponent<RectTransform>();
        minX = rectTransform.anchoredPosition.x - rectTransform.sizeDelta.x / 2;
        maxX = rectTransform.anchoredPosition.x + rectTransform.sizeDelta.x / 2;
        minY = rectTransform.anchoredPosition.y -rectTransform.sizeDelta.y;
        maxY = rectTransform.anchoredPosition.y;
        for (int i = 0; i < SelectFrame.Instance.selectGameObjectList.Count; i++)
        {
            RectTransform rect = SelectFrame.Instance.selectGameObjectList[i].GetComponent<RectTransform>();
            if (rect.anchoredPosition.x - rect.sizeDelta.x / 2 < minX) minX = rect.anchoredPosition.x - rect.sizeDelta.x / 2;
            if (rect.anchoredPosition.x + rect.sizeDelta.x / 2 > maxX) maxX = rect.anchoredPosition.x + rect.sizeDelta.x / 2;
            if (rect.anchoredPosition.y - rect.sizeDelta.y < minY) minY = rect.anchoredPosition.y - rect.sizeDelta.y;
            if (rect.anchoredPosition.y > maxY) maxY = rect.anchoredPosition.y;
        }
        // Adds a 10 unit margin on every side: the graph's top-left sits 10 left and 10 up of the
        // box, and the container is 20 wider and taller. For the example box this gives position
        // (50,-40) and size 100 by 80.
        graphGo.GetComponent<RectTransform>().anchoredPosition = new Vector3(minX-10,maxY+10);
        graph.Container.GetComponent<RectTransform>().sizeDelta = new Vector2(Mathf.Abs(maxX - minX)+20, Mathf.Abs(minY - maxY)+20);
        for (int i = 0; i < SelectFrame.Instance.selectGameObjectList.Count; i++)
        {
            G_Component component = SelectFrame.Instance.selectGameObjectList[i].GetComponent<G_Component>();
            graph.Container.Add_Component(component);
            graph.data.componentList.Add(component.id);
            component.graph = graph;
            component.data.graphID = graph.id;
        }
        graph.data.x = graphGo.transform.localPosition.x;
        graph.data.y = graphGo.transform.localPosition.y;
        graph.data.width = graph.Container.GetComponent<RectTransform>().sizeDelta.x;
        graph.data.height = graph.Container.GetComponent<RectTransform>().sizeDelta.y;
        // Nodes of the merged components now point to the new graph, which Node.OnPointerEnter
        // uses to decide which connections are valid.
        foreach (var item in nodeList)
        {
            item.graph = graph;
        }
        SelectFrame.Instance.CancelAllSelect();
    }
}
