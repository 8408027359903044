/*
 * A connection point on a component or a graph that both starts and ends line drags. Pressing a
 * node starts a line through LineManager. Entering another node during a drag validates it as the
 * end point and snaps the line to it, and exiting clears that end point. Releasing either
 * registers the line on both nodes and in MainManager, or destroys it. Whether a node belongs to a
 * component or to a graph, and to which graph, is found from its place in the hierarchy.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class Node : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler,IPointerDownHandler,IPointerUpHandler
{
    public string id;
    public NodeType nodeType;
    public NodeParentType nodeParentType;
    public Graph graph;
    public Text nameText;
    public List<Line> lines = new List<Line>();
    public NodeData data = new NodeData();
    public void InitNode()
    {
        id = MainManager.Instance.GetID();
        data.id = id;
        data.type = nodeType;
    }

    private void Start()
    {
        SetNodeParentType();
        nameText.text = data.nodeName;
    }

    /// <summary>
    /// 点击开始拖线
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        LineManager.Instance.StartLine(this);
    }
    /// <summary>
    /// 拖线结束
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerUp(PointerEventData eventData)
    {
        // Pointer up arrives at the node where the press began. node_end is set only while the
        // cursor is on a node that passed the checks in OnPointerEnter.
        if (LineManager.Instance.line.node_end == null)
        {
            Destroy(LineManager.Instance.lineGo);
        }
        else
        {
            // Registers the line both at runtime and in the saved data of each end, and enables
            // raycasts so the finished line can be clicked.
            LineManager.Instance.line.node_start.lines.Add(LineManager.Instance.line);
            LineManager.Instance.line.node_end.lines.Add(LineManager.Instance.line);
            LineManager.Instance.line.data.nodeStartID = LineManager.Instance.line.node_start.id;
            LineManager.Instance.line.data.nodeEndID = LineManager.Instance.line.node_end.id;
            LineManager.Instance.line.node_start.data.linesID.Add(LineManager.Instance.line.id);
            LineManager.Instance.line.node_end.data.linesID.Add(LineManager.Instance.line.id);
            LineManager.Instance.line.SetLineRaycast(true);
            MainManager.Instance.lineList.Add(LineManager.Instance.line);
        }
        LineManager.Instance.isLine = false;
        LineManager.Instance.line.SetLineColor(Color.white);
    }
    /// <summary>
    /// 拖线过程中，鼠标进入节点触发的内容
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!LineManager.Instance.isLine) return;
        // A second line between the same two nodes is rejected in either direction.
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i].node_start == LineManager.Instance.line.node_start && lines[i].node_end == this) return;
            if (lines[i].node_end == LineManager.Instance.line.node_start && lines[i].node_start == this) return;
        }
        // From a graph node to a component node, the component must sit inside that graph, which
        // needs the same node type, or beside the graph in its parent graph, which needs the
        // opposite type.
        if (LineManager.Instance.line.node_start.nodeParentType == NodeParentType.Graph && nodeParentType == NodeParentType.Component)
        {
            if (graph != LineManager.Instance.line.node_start.graph && graph != LineManager.Instance.line.node_start.graph.parent_graph) return;
            if (graph == LineManager.Instance.line.node_start.graph && nodeType != LineManager.Instance.line.node_start.nodeType) return;
            if (graph == LineManager.Instance.line.node_start.graph.parent_graph && nodeType == LineManager.Instance.line.node_start.nodeType) return;
        }
        if (LineManager.Instance.line.node_start.nodeParentType == NodeParentType.Component && nodeParentType == NodeParentType.Graph)
        {
            // From a component node to a graph node, the graph must be a child of the component's
            // graph, which needs opposite types, or the component's own graph, which needs the
            // same type. Anything else is rejected.
            bool isTrue = false;
            if (graph.parent_graph == LineManager.Instance.line.node_start.graph)
            {
                isTrue = true;
                if (LineManager.Instance.line.node_start.nodeType == nodeType) return;
            }
            if (graph == LineManager.Instance.line.node_start.graph)
            {
                isTrue = true;
                if (LineManager.Instance.line.node_start.nodeType != nodeType) return;
            }
            if (!isTrue) return;
        }
        if (LineManager.Instance.line.node_start.nodeParentType == NodeParentType.Graph && nodeParentType == NodeParentType.Graph)
        {
            // Between two graph nodes, a parent and child graph need the same type, while sibling
            // graphs or the same graph need opposite types. Unrelated graphs are rejected.
            bool isTrue = false;
            if (LineManager.Instance.line.node_start.graph.parent_graph == graph)
            {
                isTrue = true;
                if (LineManager.Instance.line.node_start.nodeType != nodeType) return;
            }
            if (LineManager.Instance.line.node_start.graph == graph.parent_graph)
            {
                isTrue = true;
                if (LineManager.Instance.line.node_start.nodeType != nodeType) return;
            }
            if (LineManager.Instance.line.node_start.graph.parent_graph == graph.parent_graph)
            {
                isTrue = true;
                if (LineManager.Instance.line.node_start.nodeType == nodeType) return;
            }
            if (LineManager.Instance.line.node_start.graph == graph)
            {
                isTrue = true;
                if (LineManager.Instance.line.node_start.nodeType == nodeType) return;
            }
            if (!isTrue) return;
        }
        if (LineManager.Instance.line.node_start.nodeParentType == NodeParentType.Component && nodeParentType == NodeParentType.Component)
        {
            // Between two component nodes, the types must be opposite and the graph must be the
            // same.
            if (LineManager.Instance.line.node_start.nodeType == nodeType) return;
            if (LineManager.Instance.line.node_start.transform.parent.GetComponent<G_Component>().graph != transform.parent.GetComponent<G_Component>().graph) return;
        }
        // Target accepted: green marks a valid end, and the line snaps to this node.
        LineManager.Instance.line.node_end = this;
        LineManager.Instance.line.SetLineColor(Color.green);
        LineManager.Instance.line.UpdateLine(transform.position);
    }
    /// <summary>
    /// 拖线过程中，鼠标离开节点触发的内容
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (LineManager.Instance.isLine)
        {
            LineManager.Instance.line.node_end = null;
            LineManager.Instance.line.SetLineColor(Color.white);
        }
    }
    public void SetNodeParentType()
    {
        // A node directly under a G_Component belongs to that component; otherwise a Graph three
        // levels up makes it a graph node. If neither matches, the type and graph stay unchanged.
        if (transform.parent.GetComponent<G_Component>() != null)
        {
            nodeParentType = NodeParentType.Component;
            graph = transform.parent.GetComponent<G_Component>().graph;
        }
        else if (transform.parent.parent.parent.GetComponent<Graph>() != null)
        {
            nodeParentType = NodeParentType.Graph;
            graph = transform.parent.parent.parent.GetComponent<Graph>();
        }
    }
}
