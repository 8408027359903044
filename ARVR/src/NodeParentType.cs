/// <summary>
/// 节点所在的父物体：组件或图纸
/// </summary>
public enum NodeParentType
{
    Component,
    Graph,
}
