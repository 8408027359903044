/*
 * Fills the material catalogue panel from DataBase.typeStrDic. Pressing a sub-category calls
 * SetCurrentPage, which posts the category and page to the server and waits for the reply. From
 * that reply it rebuilds the goods buttons, whose clicks call DownLoadMaterial.Load, and one
 * PageButton per page. All page buttons share totalPageObjList and the go-to field, and the field
 * is set to the page just loaded.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 素材目录：列出 DataBase 取到的分类（子分类带标签），点子分类按页显示服务器上的素材，点素材即下载
/// </summary>
public class EnvironmentObjUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so a second panel would replace it.
    /// </summary>
    public static EnvironmentObjUI Instance;
    /// <summary>分类按钮的父物体</summary>
    public Transform typeGrid;
    /// <summary>素材按钮的父物体</summary>
    public Transform goodsGrid;
    /// <summary>页码按钮的父物体</summary>
    public Transform pageGrid;
    /// <summary>按钮预制体（Button，子物体 Text），分类和素材共用</summary>
    public GameObject itemButton;
    /// <summary>页码按钮预制体（Button、PageButton，子物体 Text）</summary>
    public GameObject pageButton;
    /// <summary>跳转页码的输入框</summary>
    public InputField gotoInputField;
    /// <summary>当前分类的页码按钮</summary>
    public List<GameObject> totalPageObjList = new List<GameObject>();
    /// <summary>当前页</summary>
    public int categoryInt;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 列出分类：每个分类一个不可点的按钮，其下是它的子分类（名字和标签），点子分类显示第一页
    /// </summary>
    public void Init()
    {
        // Old buttons are destroyed only at the end of the frame, so they still count as children
        // until then.
        Clear(typeGrid);
        // The category order follows the dictionary's enumeration order.
        foreach (KeyValuePair<string, List<DataBase.LableContent>> type in DataBase.Instance.typeStrDic)
        {
            GameObject typeObj = NewButton(itemButton, typeGrid, type.Key, type.Key);
            // Category headers are not interactive; only their sub-category children respond to
            // clicks.
            typeObj.GetComponent<Button>().interactable = false;
            foreach (DataBase.LableContent lable in type.Value)
            {
                // A fresh local in each loop pass means each listener keeps its own id.
                string id = lable.CategoryId;
                // For example, a name "A" with labels "x" and "y" shows "A [x y]".
                GameObject child = NewButton(itemButton, typeObj.transform, lable.CategoryName, lable.CategoryName + " [" + string.Join(" ", lable.LableList.ToArray()) + "]");
                // Every sub-category opens at page 1; the last two arguments have no effect on the
                // result.
                child.GetComponent<Button>().onClick.AddListener(() => SetCurrentPage(id, 1, 0, true));
            }
        }
    }

    /// <summary>
    /// 从服务器取分类 categoryId 的第 page 页素材并显示；页码按钮按服务器给的总页数重建
    /// （totalPage、isBo 是调用方已知的总页数和标志，不影响结果）
    /// </summary>
    public void SetCurrentPage(string categoryId, int page, int totalPage, bool isBo)
    {
        // categoryInt changes at once, before the request finishes or fails.
        categoryInt = page;
        StartCoroutine(GetPage(categoryId, page));
    }

    private IEnumerator GetPage(string categoryId, int page)
    {
        WWWForm form = new WWWForm();
        form.AddField("categoryId", categoryId);
        form.AddField("page", page);
        // The request URL is the server address, then the configured goods path, then the token.
        WWW www = new WWW(all_project.url_ip + GetExml.GetGame("url_goods_category") + DataBase.Instance.token, form);
        yield return www;
        // On an error the grids keep their current contents and the go-to field keeps its value.
        if (www.error != null)
        {
            Debug.Log("出错了！" + www.error);
            yield break;
        }
        // Missing keys or a non-JSON reply throw here, and the coroutine stops before anything is
        // cleared.
        JsonData data = JsonMapper.ToObject(www.text)["data"];
        JsonData goods = data["goods"];
        Clear(goodsGrid);
        for (int i = 0; i < goods.Count; i++)
        {
            string url = goods[i]["zipUrl"].ToString();
            string zipName = goods[i]["zipName"].ToString();
            string productName = goods[i]["productName"].ToString();
            string productId = goods[i]["productId"].ToString();
            string animation = goods[i]["animation"].ToString();
            GameObject good = NewButton(itemButton, goodsGrid, productName, productName);
            // Each listener captures the locals of its own loop pass.
            good.GetComponent<Button>().onClick.AddListener(() => DownLoadMaterial.Instance.Load(url, zipName, productName, categoryId, productId, animation));
        }
        Clear(pageGrid);
        totalPageObjList.Clear();
        // A non-integer totalPage throws. A total of 0 creates no page buttons and leaves the list
        // empty.
        int total = int.Parse(data["totalPage"].ToString());
        for (int i = 1; i <= total; i++)
        {
            GameObject pageObj = NewButton(pageButton, pageGrid, i.ToString(), i.ToString());
            PageButton pb = pageObj.GetComponent<PageButton>();
            pb.categoryId = categoryId;
            pb.totalPage = total;
            pb.gotoInputField = gotoInputField;
            // Every page button gets the same list instance, not a copy.
            pb.totalPageObjList = totalPageObjList;
            totalPageObjList.Add(pageObj);
        }
        // PageButton 每帧按这里的页码禁用对应按钮
        gotoInputField.text = page.ToString();
    }

    private GameObject NewButton(GameObject prefab, Transform parent, string name, string text)
    {
        // The prefab must have a child named "Text" holding a Text component, or the lookup
        // further down throws.
        GameObject go = Instantiate(prefab);
        go.name = name;
        go.transform.SetParent(parent, false);
        go.transform.Find("Text").GetComponent<Text>().text = text;
        return go;
    }

    private void Clear(Transform parent)
    {
        foreach (Transform child in parent)
        {
            Destroy(child.gameObject);
        }
    }
}
