/*
 * Loads a per-name XML config of icon entries into three static dictionaries, creating that config
 * from a bundled template the first time. GetCreateXml decides which file to read. If the file for
 * the given name is absent, it points Initfilepath at the template under StreamingAssets, reads it
 * through ShowXml, then writes a copy holding only the requested type's subtree; otherwise it
 * reads the existing file. ShowXml walks Root/type/ui nodes, sending ui4 nodes to GetTwo and all
 * others to GetOne, and stores the results in typeDict, typeARDict or typeVRDict. Those
 * dictionaries are static, so entries from every call build up and are overwritten per key, never
 * cleared.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class CreateXml
{
    /// <summary>
    /// ShowXml reads whatever path this holds, so GetCreateXml sets it before each ShowXml call.
    /// </summary>
    private string Initfilepath;
    /// <summary>
    /// Target config path, built as the given name followed by "Create.config".
    /// </summary>
    private string filepath;
    private Dictionary<string, string> typeDic;
    /// <summary>
    /// Scratch state for GetOne and GetTwo. Each call assigns a new list, so lists returned by
    /// earlier calls are not changed by later ones.
    /// </summary>
    private List<xmlData> typeList;
    private List<xmlDataTwo> typeListTwo;
    private xmlData xmldata;
    private xmlDataTwo xmldataTWO;

    /// <summary>
    /// Maps an Iid value to the ui4 items that carried it; GetTwo writes into this dictionary and
    /// returns it.
    /// </summary>
    public static Dictionary<string, List<xmlDataTwo>> typeDict = new Dictionary<string, List<xmlDataTwo>>();
    /// <summary>
    /// Maps each non-ui4 ui node name under an "ar" type node to its parsed items; a later node
    /// with the same name replaces the earlier list.
    /// </summary>
    public static Dictionary<string, List<xmlData>> typeARDict = new Dictionary<string, List<xmlData>>();
    /// <summary>
    /// Same as typeARDict, for ui nodes under "vr" type nodes.
    /// </summary>
    public static Dictionary<string, List<xmlData>> typeVRDict = new Dictionary<string, List<xmlData>>();

    private static CreateXml instance = null;

    /// <summary>
    /// Lazily creates one shared instance on the first call and returns that same object
    /// afterwards; it takes no lock.
    /// </summary>
    public static CreateXml CreateInstance()
    {
        if (instance == null)
        {
            instance = new CreateXml();
        }
        return instance;
    }

    /// <summary>
    /// 生成配置文件
    /// </summary>
    public void GetCreateXml(string _name, string _type)
    {
        // Concatenation never yields null, so only the existence check below decides which branch
        // runs.
        filepath = _name + "Create.config";
        if (filepath != null && !File.Exists(filepath))
        {
            Initfilepath = Application.streamingAssetsPath + "/xml/Create.config";
            // The template is read first, so the dictionaries hold every type in it, both "ar" and
            // "vr", even though the copy saved below keeps only _type.
            ShowXml();
            XmlElement typeElement, itemElement, uiElement;
            XmlDocument newDoc = new XmlDocument();
            XmlElement root = newDoc.CreateElement("Root");
            XmlDocument initDoc = new XmlDocument();
            // With no resolver, external entities and DTDs that the template references are not
            // fetched.
            initDoc.XmlResolver = null;
            initDoc.Load(Initfilepath);
            XmlNodeList typeNodes = initDoc.SelectSingleNode("Root").ChildNodes;
            // Each level is iterated as XmlElement, so every child node at these four levels must
            // be an element; a comment or text node would throw an InvalidCastException. Only
            // element names and the inner text of the fourth level are copied, not attributes.
            foreach (XmlElement typeNode in typeNodes)
            {
                // Only matching type nodes are copied; if the template has none, the saved file is
                // an empty Root element. Several matching nodes are each copied.
                if (typeNode.Name == _type)
                {
                    typeElement = newDoc.CreateElement(_type);
                    foreach (XmlElement uiNode in typeNode.ChildNodes)
                    {
                        uiElement = newDoc.CreateElement(uiNode.Name);
                        foreach (XmlElement itemNode in uiNode.ChildNodes)
                        {
                            itemElement = newDoc.CreateElement(itemNode.Name);
                            foreach (XmlElement fieldNode in itemNode.ChildNodes)
                            {
                                XmlElement fieldElement = newDoc.CreateElement(fieldNode.Name);
                                fieldElement.InnerText = fieldNode.InnerText;
                                itemElement.AppendChild(fieldElement);
                            }
                            uiElement.AppendChild(itemElement);
                        }
                        typeElement.AppendChild(uiElement);
                    }
                    root.AppendChild(typeElement);
                }
            }
            newDoc.AppendChild(root);
            // Once saved, later calls with the same name take the else branch and read this file
            // instead of the template.
            newDoc.Save(filepath);
        }
        else
        {
            // The existing file is read as is, so any other type nodes it contains are loaded too.
            Initfilepath = filepath;
            ShowXml();
        }
    }

    /// <summary>
    /// 读取配置文件
    /// </summary>
    public void ShowXml()
    {
        // A missing file is silently skipped and leaves the static dictionaries unchanged.
        if (Initfilepath != null && File.Exists(Initfilepath))
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(Initfilepath);
            XmlNodeList typeNodes = doc.SelectSingleNode("Root").ChildNodes;
            // Type nodes other than "ar" and "vr" are walked, but nothing is stored for them.
            foreach (XmlElement typeNode in typeNodes)
            {
                foreach (XmlElement uiNode in typeNode.ChildNodes)
                {
                    if (typeNode.Name == "ar")
                    {
                        if (uiNode.Name == "ui4")
                        {
                            // GetTwo returns typeDict itself, so this assignment keeps the same
                            // dictionary; ui4 items from "ar" and "vr" share it, keyed by Iid.
                            typeDict = GetTwo(uiNode);
                        }
                        else
                        {
                            // The add-then-set pair makes a repeated ui name replace the earlier
                            // list rather than throw on a duplicate key.
                            if (!typeARDict.ContainsKey(uiNode.Name))
                            {
                                typeARDict.Add(uiNode.Name, null);
                            }
                            if (typeARDict.ContainsKey(uiNode.Name))
                            {
                                typeARDict[uiNode.Name] = GetOne(uiNode);
                            }
                        }
                    }
                    if (typeNode.Name == "vr")
                    {
                        if (uiNode.Name == "ui4")
                        {
                            typeDict = GetTwo(uiNode);
                        }
                        else
                        {
                            if (!typeVRDict.ContainsKey(uiNode.Name))
                            {
                                typeVRDict.Add(uiNode.Name, null);
                            }
                            if (typeVRDict.ContainsKey(uiNode.Name))
                            {
                                typeVRDict[uiNode.Name] = GetOne(uiNode);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turns each "item" child of a ui node into one xmlData, copying the eight known field
    /// elements by name. Other child names and unknown field names are skipped, and missing fields
    /// stay null. Example: an item with lid "3" and Iconname "a" gives Lid "3", Iconname "a", and
    /// null for the rest.
    /// </summary>
    public List<xmlData> GetOne(XmlElement xm)
    {
        typeList = new List<xmlData>();
        foreach (XmlElement itemNode in xm.ChildNodes)
        {
            if (itemNode.Name == "item")
            {
                xmldata = new xmlData();
                foreach (XmlElement fieldNode in itemNode.ChildNodes)
                {
                    switch (fieldNode.Name)
                    {
                        case "lid":
                            xmldata.Lid = fieldNode.InnerText;
                            break;
                        case "Iconname":
                            xmldata.Iconname = fieldNode.InnerText;
                            break;
                        case "Icontitle":
                            xmldata.Icontitle = fieldNode.InnerText;
                            break;
                        case "Iconpath":
                            xmldata.Iconpath = fieldNode.InnerText;
                            break;
                        case "Icontype":
                            xmldata.Icontype = fieldNode.InnerText;
                            break;
                        case "Iconclass":
                            xmldata.Iconclass = fieldNode.InnerText;
                            break;
                        case "Iconshow":
                            xmldata.Iconshow = fieldNode.InnerText;
                            break;
                        case "Icongroup":
                            xmldata.Icongroup = fieldNode.InnerText;
                            break;
                    }
                }
                typeList.Add(xmldata);
            }
        }
        return typeList;
    }

    /// <summary>
    /// Parses ui4 items like GetOne, but into xmlDataTwo. It then stores the whole list in the
    /// static typeDict under a single key: the text of the last Iid field seen across all items.
    /// Example: items with Iid 5 then 7 put both items under "7". It returns typeDict itself, not a
    /// new dictionary.
    /// </summary>
    public Dictionary<string, List<xmlDataTwo>> GetTwo(XmlElement xm)
    {
        string iidStr = string.Empty;
        typeListTwo = new List<xmlDataTwo>();
        foreach (XmlElement itemNode in xm.ChildNodes)
        {
            if (itemNode.Name == "item")
            {
                xmldataTWO = new xmlDataTwo();
                foreach (XmlElement fieldNode in itemNode.ChildNodes)
                {
                    switch (fieldNode.Name)
                    {
                        case "TIid":
                            xmldataTWO.TIid = fieldNode.InnerText;
                            break;
                        case "TIconname":
                            xmldataTWO.TIconname = fieldNode.InnerText;
                            break;
                        case "TIcontitle":
                            xmldataTWO.TIcontitle = fieldNode.InnerText;
                            break;
                        case "TIconpath":
                            xmldataTWO.TIconpath = fieldNode.InnerText;
                            break;
                        case "TIcontype":
                            xmldataTWO.TIcontype = fieldNode.InnerText;
                            break;
                        case "TIconclass":
                            xmldataTWO.TIconclass = fieldNode.InnerText;
                            break;
                        case "TIconshow":
                            xmldataTWO.TIconshow = fieldNode.InnerText;
                            break;
                        case "Iid":
                            iidStr = fieldNode.InnerText;
                            xmldataTWO.Iid = fieldNode.InnerText;
                            break;
                    }
                }
                typeListTwo.Add(xmldataTWO);
            }
        }
        // Add-then-set replaces any list already under that key, so two ui4 nodes ending with the
        // same Iid keep only the later one.
        if (!typeDict.ContainsKey(iidStr))
        {
            typeDict.Add(iidStr, null);
        }
        if (typeDict.ContainsKey(iidStr))
        {
            typeDict[iidStr] = typeListTwo;
        }
        return typeDict;
    }

    /// <summary>
    /// Plain holder for one non-ui4 item; each property takes the field element of the same name,
    /// with "lid" feeding Lid.
    /// </summary>
    public class xmlData
    {
        private string lid;
        private string iconname;
        private string icontitle;
        private string iconpath;
        private string icontype;
        private string iconclass;
        private string iconshow;
        private string icongroup;

        public string Lid
        {
            get { return lid; }
            set { lid = value; }
        }
        public string Iconname
        {
            get { return iconname; }
            set { iconname = value; }
        }
        public string Icontitle
        {
            get { return icontitle; }
            set { icontitle = value; }
        }
        public string Iconpath
        {
            get { return iconpath; }
            set { iconpath = value; }
        }
        public string Icontype
        {
            get { return icontype; }
            set { icontype = value; }
        }
        public string Iconclass
        {
            get { return iconclass; }
            set { iconclass = value; }
        }
        public string Iconshow
        {
            get { return iconshow; }
            set { iconshow = value; }
        }
        public string Icongroup
        {
            get { return icongroup; }
            set { icongroup = value; }
        }
    }

    /// <summary>
    /// Holder for one ui4 item; its Iid is also the key GetTwo uses in typeDict.
    /// </summary>
    public class xmlDataTwo
    {
        private string tIid;
        private string tIconname;
        private string tIcontitle;
        private string tIconpath;
        private string tIcontype;
        private string tIconclass;
        private string tIconshow;
        private string iid;

        public string TIid
        {
            get { return tIid; }
            set { tIid = value; }
        }
        public string TIconname
        {
            get { return tIconname; }
            set { tIconname = value; }
        }
        public string TIcontitle
        {
            get { return tIcontitle; }
            set { tIcontitle = value; }
        }
        public string TIconpath
        {
            get { return tIconpath; }
            set { tIconpath = value; }
        }
        public string TIcontype
        {
            get { return tIcontype; }
            set { tIcontype = value; }
        }
        public string TIconclass
        {
            get { return tIconclass; }
            set { tIconclass = value; }
        }
        public string TIconshow
        {
            get { return tIconshow; }
            set { tIconshow = value; }
        }
        public string Iid
        {
            get { return iid; }
            set { iid = value; }
        }
    }
}
