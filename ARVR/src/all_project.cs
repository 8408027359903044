/// <summary>
/// 全局工程信息：打开的工程文件夹与素材服务器地址
/// </summary>
public class all_project
{
    /// <summary>打开的工程文件夹，以 / 结尾（由启动程序设置）</summary>
    public static string btn_path;
    /// <summary>素材服务器的根地址，来自设置文件</summary>
    public static string url_ip = GetExml.GetGame("url_ip");
}
