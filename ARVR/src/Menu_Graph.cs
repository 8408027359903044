/*
 * Context menu for a graph, opened at the cursor. It adds input or output nodes to the graph,
 * deletes the graph with or without its contents, or opens its variable manager.
 */
using UnityEngine;
public class Menu_Graph : MonoBehaviour
{
    
    public Graph graph;

    public void Open(Graph graph)
    {
        MainManager.Instance.CloseAllMenu();
        this.graph = graph;
        gameObject.SetActive(true);
        transform.position = Input.mousePosition;
    }
    public void Close()
    {
        gameObject.SetActive(false);
        graph = null;
    }
    public void AddInputNode(string nodeName)
    {
        GameObject node = Instantiate(MainManager.Instance.leftNodePrefab);
        // An open graph shows its nodes on its container and a closed one shows them on its icon,
        // so the node goes wherever the graph is currently displayed.
        if(graph.isOpen==1)
        {
            node.transform.SetParent(graph.Container.leftNodes);
        }
        else
        {
            node.transform.SetParent(graph.icon.leftNodes);
        }
        node.transform.localScale = Vector3.one;
        // This must follow SetParent, since the parent type and graph are read from the node's
        // ancestors.
        node.GetComponent<Node>().SetNodeParentType();
        graph.leftNodes.Add(node.GetComponent<Node>());
        graph.data.leftNodeList.Add(node.GetComponent<Node>().data);
        node.GetComponent<Node>().data.nodeName = nodeName;
        // The name is set before InitNode, and Start later copies data.nodeName into the label.
        // InitNode gives the node a fresh id and its type after its data is already in the graph's
        // list.
        node.GetComponent<Node>().InitNode();
        // The icon height is recomputed because its node count changed.
        graph.icon.SetIconHeight();
        Close();
    }
    public void AddOutputNode(string nodeName)
    {
        GameObject node = Instantiate(MainManager.Instance.rightNodePrefab);
        if (graph.isOpen == 1)
        {
            node.transform.SetParent(graph.Container.rightNodes);
        }
        else
        {
            node.transform.SetParent(graph.icon.rightNodes);
        }
        node.transform.localScale = Vector3.one;
        node.GetComponent<Node>().SetNodeParentType();
        graph.rightNodes.Add(node.GetComponent<Node>());
        graph.data.rightNodeList.Add(node.GetComponent<Node>().data);
        node.GetComponent<Node>().data.nodeName = nodeName;
        node.GetComponent<Node>().InitNode();
        graph.icon.SetIconHeight();
        Close();
    }
    public void Delete()
    {
        graph.DeleteAll();
        Close();
    }
    public void DeleteButKeepContents()
    {
        graph.DeleteButKeepContents();
        Close();
    }
    public void VariableManager()
    {
        MainManager.Instance.variableManagerPanel.Open(graph);
        Close();
    }
}
