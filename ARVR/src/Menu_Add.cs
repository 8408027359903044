/*
 * Builds a nested button menu from addData.txt and adds named input nodes to a G_Component. Start
 * fills addDataList with random entries from SetData, but GetReadJson then replaces the list with
 * the file contents and builds the buttons from it. GetData creates one button per entry. An entry
 * with children also gets a container that its button shows and hides, while a leaf button calls
 * AddInputNode with its label. Open must set the component before a leaf is clicked, because
 * AddInputNode uses it and then calls Close, which clears it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class Menu_Add : MonoBehaviour
{
    public G_Component component;
    public GameObject butObj;
    public GameObject butImageObj;
    public GameObject gridObj;
    /// <summary>
    /// One menu entry, whose addDataList holds its children or is null for a leaf. LitJson maps the
    /// file's fields onto these public names.
    /// </summary>
    public class AddData
    {
        public string name;
        public string volue;
        public List<AddData> addDataList;
    }
    public List<AddData> addDataList = new List<AddData>();
    void Start ()
    {
        addDataList = SetData(addDataList, 20);
        GetReadJson();
    }
    void Update ()
    {
      
    }
    public void Open(G_Component component)
    {
        gameObject.SetActive(true);
        this.component = component;
    }
    public void Close()
    {
        gameObject.SetActive(false);
        component = null;
    }
    //读取数据
    public void GetReadJson()
    {
        string json = File.ReadAllText(all_project.btn_path + "addData.txt", Encoding.UTF8);
        addDataList = JsonMapper.ToObject<List<AddData>>(json);
        GetData(addDataList, gridObj);
        gridObj.SetActive(true);
    }
    //保存数据
    public void SetWriteJson()
    {
        // Writes the list in the same JSON form that GetReadJson reads back.
        string json = JsonMapper.ToJson(addDataList);
        File.WriteAllText(all_project.btn_path + "addData.txt", json, Encoding.UTF8);
    }
    //取数据
    public void GetData(List<AddData> _addDataList, GameObject _gridObj)
    {
        foreach (AddData addData in _addDataList)
        {
            GameObject addObj = Instantiate(butObj);
            addObj.transform.SetParent(_gridObj.transform);
            addObj.SetActive(true);
            addObj.transform.Find("Text").GetComponent<Text>().text = addData.name;
            if (addData.addDataList != null)
            {
                GameObject imageObj = Instantiate(butImageObj);
                imageObj.transform.SetParent(_gridObj.transform);
                imageObj.SetActive(true);
                // Recursion puts the child buttons inside the container, so nesting in the data
                // becomes nesting in the UI.
                GetData(addData.addDataList, imageObj);
                addObj.GetComponent<Button>().onClick.AddListener(() => { imageObj.SetActive(!imageObj.activeSelf); });
            }
            else
            {
                // The handler reads the label text at click time rather than when the button is
                // built.
                addObj.GetComponent<Button>().onClick.AddListener(() => { AddInputNode(addObj.transform.Find("Text").GetComponent<Text>().text); });
            }
        }
    }
    //设置数据
    public List<AddData> SetData(List<AddData> _addData, int count)
    {
        // Produces count-1 entries named "1" to "count-1". An entry gets children only when i
        // equals a random draw from 0 to count-1. The children count is random from 0 to 14, so at
        // most 13 children, and a count of 0 or 1 gives an empty list.
        for (int i = 1; i < count; i++)
        {
            AddData addData = new AddData();
            addData.name = i.ToString();
            addData.volue = "那么么密码锁的";
            if (i == UnityEngine.Random.Range(0, count))
            {
                addData.addDataList = new List<AddData>();
                SetData(addData.addDataList, UnityEngine.Random.Range(0, 15));
              
            }
           
            _addData.Add(addData);
        }
        return _addData;
    }
   
    public void AddInputNode(string nodeName)
    {
        GameObject lastLeftObj = null;
        GameObject nodeObj = Instantiate(MainManager.Instance.leftNodePrefab);

        // The last child whose name contains "Left", in hierarchy order, decides where the new
        // node goes.
        foreach (Transform child in component.transform)
        {
            if (child.name.Contains("Left"))
            {
                lastLeftObj = child.gameObject;
            }
        }
        nodeObj.transform.SetParent(component.transform);
        nodeObj.transform.localScale = Vector3.one;
        if (lastLeftObj != null)
        {
            // Each new node sits 20 units below the previous one. For example a last node at y -55
            // puts the new one at -75.
            nodeObj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(15, lastLeftObj.GetComponent<RectTransform>().anchoredPosition3D.y - 20, 0);
        }
        else
        {
            nodeObj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(15, -35, 0);
        }
        // The component grows so the node stays at least 15 units above its bottom edge. With a
        // height of 80 and a node at -75, 65 is less than 75, so the height becomes 90.
        if (component.GetComponent<RectTransform>().sizeDelta.y - 15 < -nodeObj.GetComponent<RectTransform>().anchoredPosition3D.y)
        {
            component.GetComponent<RectTransform>().sizeDelta = new Vector2(component.GetComponent<RectTransform>().sizeDelta.x, -nodeObj.GetComponent<RectTransform>().anchoredPosition3D.y + 15);
        }
        nodeObj.GetComponent<RectTransform>().sizeDelta = new Vector2(10, 10);
        nodeObj.GetComponent<Node>().SetNodeParentType();
        // The node is recorded in both the component's data list and its live Node list, so the
        // two stay in step.
        component.data.leftNodeList.Add(nodeObj.GetComponent<Node>().data);
        component.leftNodeList.Add(nodeObj.GetComponent<Node>());
        nodeObj.GetComponent<Node>().data.nodeName = nodeName;
        nodeObj.GetComponent<Node>().InitNode();
         Close();

    }
}
