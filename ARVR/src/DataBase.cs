/*
 * Fetches an auth token and a category tree from HTTP endpoints, fills typeStrDic with label lists
 * per category, then asks EnvironmentObjUI to initialise. Start builds endpoint URLs from
 * all_project.url_ip and GetExml keys and starts SetToken, which starts SetCategories on success.
 * SetCategories calls SetGoodsTypes with the AR or VR root code to get an id range and parent id,
 * then posts that range. For each child category it runs SetGoodsLable, which repeats the same
 * range lookup one level down. These coroutines share strInit, strList and the static startInt and
 * endInt, so they must run one after another, which the nested yields ensure.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class DataBase : MonoBehaviour
{
    public static DataBase Instance;
    /// <summary>
    /// Category name to its child categories and their label names, filled by SetCategories.
    /// </summary>
    public Dictionary<string, List<LableContent>> typeStrDic;

    private List<LableContent> strList;

    public float loadPro;

    public static string url;//环境的地址

    public Dictionary<string, List<DataTest>> parentDict = new Dictionary<string, List<DataTest>>();

    private string dataUrl = string.Empty;
    private string downUrl = string.Empty;
    private string goodUrl = string.Empty;

    /// <summary>
    /// Range bounds set by SetGoodsTypes. They are static, so every DataBase shares them, and each
    /// nested lookup overwrites them.
    /// </summary>
    private static int startInt;
    private static int endInt;
    /// <summary>
    /// Category id from the latest successful SetGoodsTypes; a failed lookup leaves the previous
    /// value.
    /// </summary>
    private int parentId;
    private List<DataTest> dataList = new List<DataTest>();

    public string token;
    private string strInit;
    private Texture2D texture;
    private DataTest dataTest;

    public delegate void DataEventHandler(string name);
    public static event DataEventHandler DataObjEvent;
    void Awake()
    {
        // Instance is set here, so other scripts can use it only after this Awake has run.
        Instance = GetComponent<DataBase>();
        typeStrDic = new Dictionary<string, List<LableContent>>();
    }
    void Start()
    {
        url = all_project.url_ip;

        // The token is appended to these URLs at request time, so requests can only start after
        // SetToken has stored it.
        dataUrl = url + GetExml.GetGame("url_goods_lables");
        downUrl = url + GetExml.GetGame("url_goods_types");
        goodUrl = all_project.url_ip + GetExml.GetGame("url_goods_category");
        StartCoroutine(SetToken());
    }
    void Update()
    {

    }
    /// <summary>
    /// Raises DataObjEvent with the given name, or logs when nothing has subscribed.
    /// </summary>
    public void OnNumChanged(string name)
    {
        if (DataObjEvent != null)
        {
            DataObjEvent(name);
        }
        else
        {
            Debug.Log("没有");
        }
    }

    /// <summary>
    /// 获取token
    /// </summary>
    private IEnumerator SetToken()
    {
        // The token endpoint is built from the url_root config key, not from the url_ip used for
        // the other requests.
        WWW www = new WWW(GetExml.GetGame("url_root") + GetExml.GetGame("tokenUrl"));
        yield return www;
        string tokenStr = string.Empty;
        if (www.error == null)
        {
            // Only a body containing "response" is kept. Any other body leaves tokenStr empty,
            // parsing fails, and SetCategories is never started.
            if (www.text.IndexOf("response") >= 0)
            {
                tokenStr = www.text;
            }
        }
        else
        {
            // On a failed request a fresh attempt is started at once, with no delay. This run goes
            // on with an empty tokenStr, so parsing throws into the catch below, and only the new
            // attempt can reach SetCategories.
            StopCoroutine(SetToken());
            StartCoroutine(SetToken());
            yield return null;
        }
        try
        {
            // Expects a body shaped like {"response":{"content":{"token":...}}}; a missing level
            // throws and is caught below, leaving token unset.
            JsonData jd = LitJson.JsonMapper.ToObject(tokenStr);
            JsonData jsd = jd["response"];
            JsonData jsda = jsd["content"];
            token = jsda["token"].ToString();
            StartCoroutine(SetCategories());
        }
        catch
        {
            Debug.Log("出错了！");
        }
    }

    /// <summary>
    /// 下载
    /// </summary>
    private IEnumerator SetCategories()
    {
        strInit = string.Empty;
        // If LoginUI.value is neither "AR" nor "VR", no range lookup runs, and the previous static
        // range and parentId are used.
        if (LoginUI.value == "AR")
        {
            yield return StartCoroutine(SetGoodsTypes("ar_node"));
        }
        else if (LoginUI.value == "VR")
        {
            yield return StartCoroutine(SetGoodsTypes("vr_node"));
        }
        // Copied now because each SetGoodsLable call below runs SetGoodsTypes again and overwrites
        // parentId with the child's id.
        int oneParentId = parentId;
        // This only waits one frame and does not end the coroutine, so the request below still
        // goes out, then with start 1 and end -1.
        if (startInt == 0 && endInt == 0)
        {
            yield return 1;
        }
        WWWForm wwwform = new WWWForm();
        // Bounds are sent one step inside the range: start 10 and end 20 post start 11 and end 19.
        wwwform.AddField("start", startInt + 1);
        wwwform.AddField("end", endInt - 1);
        WWW www = new WWW(dataUrl + token, wwwform);

        while (!www.isDone)
        {
            yield return 1;
        }
        if (www.error == null)
        {
            strInit = www.text;
            Debug.Log(strInit);
            JsonData jsonData = LitJson.JsonMapper.ToObject(strInit);
            JsonData dataJD = jsonData["data"];

            for (int i = 0; i < dataJD.Count; i++)
            {
                // Only direct children of the root category are kept.
                if (int.Parse(dataJD[i]["parentId"].ToString()) == oneParentId)
                {
                    // SetGoodsLable assigns strList again before filling it, so the list stored
                    // below is the one it built.
                    strList = new List<LableContent>();
                    yield return StartCoroutine(SetGoodsLable(dataJD[i]["categoryCode"].ToString(), int.Parse(dataJD[i]["categoryId"].ToString())));
                    // Category names are keys, so a repeated name replaces the earlier label list.
                    if (!typeStrDic.ContainsKey(dataJD[i]["categoryName"].ToString()))
                    {
                        typeStrDic.Add(dataJD[i]["categoryName"].ToString(), strList);
                    }
                    else
                    {
                        typeStrDic[dataJD[i]["categoryName"].ToString()] = strList;
                    }
                }
            }

            if (null != EnvironmentObjUI.Instance)
            {
                Debug.Log(1);
                EnvironmentObjUI.Instance.Init();
            }
            
            yield return strInit;
        }
        else if (www.error != null)
        {
            // A failed list request restarts the whole method at once, including the range lookup,
            // with no delay.
            StartCoroutine(SetCategories());
        }
    }

    /// <summary>
    /// 获取标签
    /// </summary>
    private IEnumerator SetGoodsLable(string _code, int _parentId)
    {
        // Shares the strInit and strList fields with SetCategories, so two runs must not overlap or
        // their lists would mix.
        strInit = string.Empty;
        strList = new List<LableContent>();
        yield return StartCoroutine(SetGoodsTypes(_code));
        if (startInt == 0 && endInt == 0)
        {
            yield return 1;
        }
        WWWForm wwwform = new WWWForm();
        wwwform.AddField("start", startInt + 1);
        wwwform.AddField("end", endInt - 1);
        WWW www = new WWW(dataUrl + token, wwwform);

        while (!www.isDone)
        {
            yield return 1;
        }
        Debug.Log(www.text);
        strInit = www.text;

        // A failed request leaves this category's list empty.
        if (www.error != null)
        {
            yield break;
        }
        JsonData jsonData = LitJson.JsonMapper.ToObject(strInit);
        JsonData dataJD = jsonData["data"];
        for (int i = 0; i < dataJD.Count; i++)
        {
            // Keeps entries whose parentId equals the child category id passed in, making one
            // LableContent per entry with its label names.
            if (int.Parse(dataJD[i]["parentId"].ToString()) == _parentId)
            {
                LableContent lablec = new LableContent();
                JsonData lableJD = dataJD[i]["lables"];
                lablec.CategoryName = dataJD[i]["categoryName"].ToString();

                List<string> lableStrList = new List<string>();
                lablec.CategoryId = dataJD[i]["categoryId"].ToString();
                for (int j = 0; j < lableJD.Count; j++)
                {
                    lableStrList.Add(lableJD[j]["labelName"].ToString());
                }
                lablec.LableList = lableStrList;

                strList.Add(lablec);
            }
        }
        yield return strInit;
    }

    /// <summary>
    /// 获取需求参数
    /// </summary>
    private IEnumerator SetGoodsTypes(string _code)
    {
        // Posts the category code and reads data.start, data.end and data.categoryId into shared
        // fields; callers read them right after yielding on this coroutine.
        WWWForm wwwform = new WWWForm();
        wwwform.AddField("code", _code);
        WWW www = new WWW(downUrl + token, wwwform);

        while (!www.isDone)
        {
            yield return 1;
        }
        if (www.error == null)
        {
            strInit = www.text;
            JsonData jsonData = LitJson.JsonMapper.ToObject(strInit);
            JsonData dataJD = jsonData["data"];
            startInt = int.Parse(dataJD["start"].ToString());
            endInt = int.Parse(dataJD["end"].ToString());
            parentId = int.Parse(dataJD["categoryId"].ToString());

            yield return null;
        }
        else
        {
            // On failure the range is zeroed, which callers test for, but parentId keeps its old
            // value.
            startInt = 0;
            endInt = 0;
        }
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    public void GetData(string nowName)
    {

    }
    /// <summary>
    /// 使用byte[]获取文件
    /// </summary>
    private byte[] SetByte(string _path)
    {
        // Returns the file's bytes. FileMode.Open throws if the file does not exist, and the using
        // block disposes the stream.
        byte[] fBytes = null;
        using (FileStream fs = new FileStream(_path, FileMode.Open))
        {
            string lastStr = string.Empty;
            string strName = string.Empty;
            foreach (char c in fs.Name)
            {
                if (c != '\\')
                {
                    lastStr = lastStr + c;
                }
                else
                {
                    strName = lastStr;
                    lastStr = null;
                }
            }
            fBytes = new byte[fs.Length];
            fs.Read(fBytes, 0, fBytes.Length);
            fs.Close();
            return fBytes;
        }
    }
    public static string UnicodeToGB(string text)
    {
        System.Text.RegularExpressions.MatchCollection mc = System.Text.RegularExpressions.Regex.Matches(text, @"(\\u([\w]{4}))");
        if (mc != null && mc.Count > 0)
        {
            foreach (System.Text.RegularExpressions.Match ma in mc)
            {
                string v = ma.Value;
                string word = v.Substring(2);
                byte[] codes = new byte[2];

                int code0 = Convert.ToInt32(word.Substring(0, 2), 16);
                int code1 = Convert.ToInt32(word.Substring(2), 16);

                codes[0] = (byte)code1;
                codes[1] = (byte)code0;
                // Replace swaps every copy of this escape at once, so a repeated escape later in
                // the match list finds nothing left to replace.
                text = text.Replace(v, System.Text.Encoding.Unicode.GetString(codes));
            }
        }
        return text;
    }
    /// <summary>
    /// One child category with its id and label names; LableList starts as an empty list rather
    /// than null.
    /// </summary>
    public class LableContent
    {
        private string categoryName;
        private string categoryId;
        private List<string> lableList = new List<string>();

        public List<string> LableList
        {
            get { return lableList; }
            set { lableList = value; }
        }
        public string CategoryName
        {
            get { return categoryName; }
            set { categoryName = value; }
        }
        public string CategoryId
        {
            get { return categoryId; }
            set { categoryId = value; }
        }
    }
}
