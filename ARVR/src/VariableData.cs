/// <summary>
/// 变量数据；value 为 0 或字符串
/// </summary>
public class VariableData
{
    public string id;
    public string name;
    public VariableType type;
    public object value;
}
