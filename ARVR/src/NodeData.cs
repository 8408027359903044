using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Holds a node's id, NodeType, display name (default "Node") and a list of line IDs.
/// </summary>
public class NodeData
{
    public string id;
    public NodeType type;
    public string nodeName = "Node";
    public List<string> linesID = new List<string>();
}
