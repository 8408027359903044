/*
 * Holds one graph's saved state as public fields: position and size, parent and child graph ids,
 * component ids, left and right node lists, and variables. Every list starts out empty, and isOpen
 * starts at 1.
 */
using System.Collections.Generic;

/// <summary>
/// 图纸数据；isOpen 1 为展开，0 为关闭
/// </summary>
public class GraphData
{
    public string id;
    public string name;
    public string parent_graph;
    public List<string> child_graph = new List<string>();
    public List<string> componentList = new List<string>();
    public float x;
    public float y;
    public float width;
    public float height;
    public int isOpen = 1;
    public List<NodeData> leftNodeList = new List<NodeData>();
    public List<NodeData> rightNodeList = new List<NodeData>();
    public List<VariableData> variableList = new List<VariableData>();
}
