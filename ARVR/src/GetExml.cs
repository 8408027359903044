/*
 * Reads text values from StreamingAssets/Config.xml under Config/game or Config/attribute. The
 * file is loaded again on every call.
 */
using System.Xml;
using UnityEngine;

/// <summary>
/// 读取设置文件 StreamingAssets/Config.xml：game 节点下的地址，attribute 节点下的属性
/// </summary>
public class GetExml
{
    public static string GetGame(string key)
    {
        return Get("game", key);
    }

    public static string GetAttribute(string key)
    {
        return Get("attribute", key);
    }

    static string Get(string part, string key)
    {
        XmlDocument doc = new XmlDocument();
        // With no resolver, references to external resources in the file are not fetched.
        doc.XmlResolver = null;
        doc.Load(Application.streamingAssetsPath + "/Config.xml");
        // A key that is not found gives a null node, and reading InnerText then throws
        // NullReferenceException.
        return doc.SelectSingleNode("Config/" + part + "/" + key).InnerText;
    }
}
