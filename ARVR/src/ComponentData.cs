/*
 * Saved state of one component: its id, type, graph links, position and the data of its ports.
 * graphID is cleared to null when the component lies directly on the canvas.
 */
using System.Collections.Generic;

/// <summary>
/// 组件数据；x、y 为组件在父容器中的本地坐标
/// </summary>
public class ComponentData
{
    public string id;
    public string name;
    public ComponentType type;
    /// <summary>
    /// Graph.DeleteButKeepContents sets this to the parent graph's id, or to null when there is
    /// none.
    /// </summary>
    public string graphID;
    public string graphObjID;
    public float x;
    public float y;
    public List<NodeData> leftNodeList = new List<NodeData>();
    public List<NodeData> rightNodeList = new List<NodeData>();
}
