/// <summary>
/// 连线数据：两端节点的ID
/// </summary>
public class LineData
{
    public string id;
    public string nodeStartID;
    public string nodeEndID;
}
