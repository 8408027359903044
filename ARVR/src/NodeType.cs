/// <summary>
/// 节点类型：输入（左）或输出（右）
/// </summary>
public enum NodeType
{
    Left = 0,
    Right = 1,
}
