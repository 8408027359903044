/*
 * Lists the public variables as toggle rows in one toggle group and lets the user add, edit or
 * remove them. `dataList` is the list that `TopFrame` saves and loads. Each row's `variableData`
 * is the same object that sits in `dataList`, so edits made through `SetVariablePanel` reach the
 * saved list. `LoadPublicVariableDataList` rebuilds every row from `dataList` after it is
 * replaced.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PublicVariableManagerPanel : MonoBehaviour
{
    public GameObject variablePrefab;
    public Transform container;
    public PublicVariableGo selectVariableGo;
    public List<VariableData> dataList = new List<VariableData>();

    /// <summary>
    /// Row components currently shown. They are kept so the next rebuild can destroy them.
    /// </summary>
    List<PublicVariableGo> publicVariableGoList = new List<PublicVariableGo>();
    
    public void Open()
    {
        this.gameObject.SetActive(true);
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 加载公共变量控制面板数据
    /// </summary>
    public void LoadPublicVariableDataList()
    {
        // Clears the selection first, because the selected row is about to be destroyed.
        selectVariableGo = null;

        //Destroy之前创建的预制体
        for (int i = 0; i < publicVariableGoList.Count; i++)
        {
            Destroy(publicVariableGoList[i].gameObject);
        }

        //创建新的预制体
        publicVariableGoList = new List<PublicVariableGo>();
        // Each row gets its `variableData` from `dataList`, so rows and saved data share the same
        // objects.
        foreach (VariableData data in dataList)
        {
            GameObject prefab = Instantiate(variablePrefab);
            prefab.transform.SetParent(container);
            // Sharing the container's `ToggleGroup` keeps at most one row switched on.
            prefab.GetComponent<Toggle>().group = container.GetComponent<ToggleGroup>();
            prefab.GetComponent<PublicVariableGo>().variableData = data;
            prefab.GetComponent<PublicVariableGo>().UpdateNameLabel();
            //将实例化的预制体存储到集合
            publicVariableGoList.Add(prefab.GetComponent<PublicVariableGo>());
        }
    }

    /// <summary>
    /// 创建新实例的变量
    /// </summary>
    public void OnAddVariableButton()
    {
        // The new row's data is already in `dataList` before the editor opens, so it stays even if
        // the user cancels the editor.
        PublicVariableGo publicVariableGo = InstantiateVariableGo();
        MainManager.Instance.setVariablePanel.Open(publicVariableGo);
        publicVariableGo.GetComponent<Toggle>().isOn = true;
    }

    /// <summary>
    /// 删除变量
    /// </summary>
    public void OnRemoveVariableButton()
    {
        if (selectVariableGo == null)
        {
            Prompt.Instance.Show("请选择需要删除的变量",2.5f);
            return;
        }
        // Removes the data, the row entry and the row object, so that `Save` no longer writes the
        // variable.
        dataList.Remove(selectVariableGo.variableData);
        publicVariableGoList.Remove(selectVariableGo);
        Destroy(selectVariableGo.gameObject);
        selectVariableGo = null;
    }

    /// <summary>
    /// 设置变量
    /// </summary>
    public void OnSetVariableButton()
    {
        if (selectVariableGo == null)
        {
            Prompt.Instance.Show("请选择需要设置的变量", 2.5f);
            return;
        }
        // The editor writes straight into the selected row's `variableData`.
        MainManager.Instance.setVariablePanel.Open(selectVariableGo);
    }

    /// <summary>
    /// 取消按钮
    /// </summary>
    public void OnCancelButton()
    {
        Close();
    }

    /// <summary>
    /// 实例化变量面板预制体
    /// </summary>
    /// <returns></returns>
    PublicVariableGo InstantiateVariableGo()
    {
        GameObject prefab = Instantiate(variablePrefab);
        prefab.transform.SetParent(container);
        prefab.GetComponent<Toggle>().group = container.GetComponent<ToggleGroup>();
        // `InitData` assigns a fresh ID and default values, then the data is appended to
        // `dataList`.
        var publicVariableGo = prefab.GetComponent<PublicVariableGo>();
        publicVariableGo.InitData();
        publicVariableGoList.Add(publicVariableGo);
        dataList.Add(publicVariableGo.variableData);
        return publicVariableGo;
    }
}
