/// <summary>
/// 组件类型
/// </summary>
public enum ComponentType
{
    Button,
    Model,
    Audio,
}
