/*
 * Singleton that keeps the project's AR.xml in step with one IdentifyData. createXml loads the
 * file, or writes an empty Root when it is absent, and fills _identifyData by reflection. Each
 * child of Root/Identify is matched by element name to a public field. UpdateXml rebuilds the
 * whole document from the fields of _identifyData and overwrites the file. Vector3 fields are
 * stored as "x,y,z" text, and every other field as a string.
 */
using System.IO;
using System.Reflection;
using System.Xml;
using UnityEngine;

/// <summary>
/// AR工程的场景XML（工程文件夹下的 AR.xml）：保存与读取识别图数据
/// </summary>
public class UICreateXml
{
    private static UICreateXml instance = null;
    /// <summary>识别图数据；工程还没有识别图数据时为 null</summary>
    public IdentifyData _identifyData;

    public static UICreateXml CreateInstance()
    {
        if (instance == null)
        {
            instance = new UICreateXml();
        }
        return instance;
    }

    /// <summary>
    /// 读取工程的XML（没有时新建），有 Identify 节点时填入 _identifyData
    /// </summary>
    public void createXml()
    {
        // The data is cleared first, so a file without an Identify node leaves it null instead of
        // keeping the previous project's data.
        _identifyData = null;
        if (!File.Exists(all_project.btn_path + "AR.xml"))
        {
            // With _identifyData null, this saves a file holding only an empty Root.
            UpdateXml(null, null, false);
            return;
        }
        XmlDocument doc = new XmlDocument();
        // With no resolver set, external references in the file are not fetched while loading.
        doc.XmlResolver = null;
        doc.Load(all_project.btn_path + "AR.xml");
        XmlNode node = doc.SelectSingleNode("Root/Identify");
        if (node == null)
        {
            return;
        }
        _identifyData = new IdentifyData();
        foreach (XmlElement item in node.ChildNodes)
        {
            // Each element name must equal a public field name of IdentifyData; the order of the
            // elements does not matter.
            FieldInfo field = typeof(IdentifyData).GetField(item.Name);
            if (field.FieldType == typeof(Vector3))
            {
                string[] v = item.InnerText.Split(',');
                // The text must hold three comma-separated numbers, in the form UpdateXml writes.
                field.SetValue(_identifyData, new Vector3(float.Parse(v[0]), float.Parse(v[1]), float.Parse(v[2])));
            }
            else
            {
                field.SetValue(_identifyData, item.InnerText);
            }
        }
    }

    /// <summary>
    /// 把 _identifyData 写回工程的XML（三个参数在这里不用，调用方传 null, null, false）
    /// </summary>
    public void UpdateXml(string _name, string _value, bool _isBo)
    {
        XmlDocument doc = new XmlDocument();
        XmlElement root = doc.CreateElement("Root");
        doc.AppendChild(root);
        // With no data, only the empty Root is written, which is the same file createXml creates
        // for a new project.
        if (_identifyData != null)
        {
            XmlElement identify = doc.CreateElement("Identify");
            foreach (FieldInfo field in typeof(IdentifyData).GetFields())
            {
                XmlElement item = doc.CreateElement(field.Name);
                object value = field.GetValue(_identifyData);
                if (value is Vector3)
                {
                    Vector3 v = (Vector3)value;
                    item.InnerText = v.x + "," + v.y + "," + v.z;
                }
                else
                {
                    item.InnerText = (string)value;
                }
                identify.AppendChild(item);
            }
            root.AppendChild(identify);
        }
        doc.Save(all_project.btn_path + "AR.xml");
    }

    /// <summary>
    /// 识别图与识别模型的数据
    /// </summary>
    public class IdentifyData
    {
        public string IdentifyTexture_name = string.Empty;
        public string IdentifyTexture_path = string.Empty;
        public string IdentifyTexture_uuid = string.Empty;
        public string IdentifyObj_path = string.Empty;
        public string IdentifyObj_name = string.Empty;
        public string IdentifyObj_uuid = string.Empty;
        public Vector3 IdentifyObj_Pos;
        public Vector3 IdentifyObj_Rot;
        public Vector3 IdentifyObj_Scale;
    }
}
