/// <summary>
/// 变量类型，顺序与下拉框选项一致
/// </summary>
public enum VariableType
{
    _int,
    _float,
    _string,
}
