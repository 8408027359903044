using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// 分页按钮
/// </summary>
public class PageButton : MonoBehaviour
{
    public string categoryId;
    public int totalPage;
    //当前页（按钮中的值）
    public int currentPage;
    //跳转按钮中的页码
    public InputField gotoInputField;
    //保存当前环境数组分类
    public List<GameObject> totalPageObjList;

    /// <summary>
    /// 获取当前页码数
    /// </summary>
    void Start()
    {

        this.GetComponent<Button>().onClick.AddListener(() =>
        {
            GetCurrentPage(int.Parse(this.transform.Find("Text").GetComponent<Text>().text), false);
        });
    }
    /// <summary>
    /// 如果用户输入（currentPage）值正确，设置页码选项
    /// </summary>
    void Update()
    {
        // Runs every frame; a goto field that does not hold a number, such as an empty one, is
        // skipped.
        currentPage = int.Parse(this.transform.Find("Text").GetComponent<Text>().text);
        //调用时传入gotoinputfield中的值
        int page;
        if (int.TryParse(gotoInputField.text, out page))
        {
            SetCurrentPage(page, false);
        }
    }
    /// <summary>
    /// 设置当前页码
    /// </summary>
    public void SetCurrentPage(int value, bool isBo)
    {
        // Re-enables every button, then disables only the one whose page equals value. The goto
        // field is updated only when such a button exists.
        foreach (GameObject item in totalPageObjList)
        {
            item.GetComponent<Button>().interactable = true;
            if (item.GetComponent<PageButton>().currentPage == value)
            {
                item.GetComponent<Button>().interactable = false;
                gotoInputField.text = value.ToString();
            }
        }
    }
    /// <summary>
    /// 每次点击当前页码按钮时，获取参数
    /// </summary>
    //获取第几页   
    public void GetCurrentPage(int _currentPage, bool _isBo)
    {
        Debug.Log(_currentPage);
        SetCurrentPage(_currentPage, false);
        // currentPage was read from this button's own label, so the catalogue changes only when
        // that label matches the requested page.
        if (currentPage == _currentPage)
        {
            Debug.Log(_currentPage);
            EnvironmentObjUI.Instance.SetCurrentPage(this.categoryId, _currentPage, this.totalPage, true);
            EnvironmentObjUI.Instance.categoryInt = _currentPage;
        }
    }

}
