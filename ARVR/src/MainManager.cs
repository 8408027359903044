/*
 * Scene registry holding menu references, containers, node prefabs and the runtime lists of
 * components, lines and graphs. It hands out ids from a single counter and builds nodes from
 * prefabs, optionally adopting saved node data.
 */
using UnityEngine;
using System.Collections.Generic;
public class MainManager : MonoBehaviour
{
    private static MainManager _instance;
    public Menu_Line menu_line;
    public Menu_Component menu_component;
    public Menu_Graph menu_graph;
    public Menu_Add menu_add;
    public VariableManagerPanel variableManagerPanel;
    public PublicVariableManagerPanel publicVariableManagerPanel;
    public SetVariablePanel setVariablePanel;
    public Transform components;
    public Transform lines;
    public Transform graphs;
    public GameObject leftNodePrefab;
    public GameObject rightNodePrefab;
    public List<G_Component> componentList = new List<G_Component>();
    public List<Line> lineList = new List<Line>();
    public List<Graph> graphList = new List<Graph>();
    /// <summary>
    /// Id counter; GetID pre-increments it, so with the default value the first id returned is
    /// "1000001".
    /// </summary>
    public int maxID = 1000000;
    public static MainManager Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = GameObject.Find("Manager").GetComponent<MainManager>();
            }
            return _instance;
        }
    }
    public void CloseAllMenu()
    {
        // Called at the start of the menus' Open methods so that only one context menu stays
        // visible.
        menu_line.Close();
        menu_component.Close();
        menu_graph.Close();
        menu_add.Close();
    }
    public string GetID()
    {
        return (++maxID).ToString();
        
    }
    public Node CreateNode(NodeType type,Transform parent,Vector2 pos,NodeData data = null)
    {
        Node node = null;
        if (type == NodeType.Left) node = Instantiate(leftNodePrefab).GetComponent<Node>();
        else node = Instantiate(rightNodePrefab).GetComponent<Node>();
        // With saved data the node reuses its id and data object; without it the node keeps an
        // empty id until InitNode assigns one.
        if(data != null)
        {
            node.id = data.id;
            node.data = data;
        }
        node.transform.SetParent(parent);
        node.transform.GetComponent<RectTransform>().anchoredPosition = pos;
        node.transform.localScale = Vector3.one;
        // Created nodes are forced to 10 by 10 whatever the prefab size is.
        node.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(10, 10);
        return node;
    }
}
