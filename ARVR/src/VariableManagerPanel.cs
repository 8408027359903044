/*
 * Lists one graph's local variables as toggle rows and lets the user add, edit or remove them.
 * `Open` stores the graph and rebuilds one row per entry in `graph.data.variableList`. Each row
 * holds the same data object as that list, so edits through `SetVariablePanel` change the graph's
 * data directly. `Cancel` drops the graph and the selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VariableManagerPanel : MonoBehaviour
{
    public GameObject variablePrefab;
    public Transform variableContainer;
    public Graph graph;
    public List<LocalVariableGo> varGoList;
    public LocalVariableGo selectVariableGo;

    /// <summary>
    /// 打开变量面板
    /// </summary>
    /// <param name="graph"></param>
    public void Open(Graph graph)
    {
        this.graph = graph;
        this.gameObject.SetActive(true);
        // Starts a new row list and destroys the old row objects, which vanish at the end of the
        // frame.
        varGoList = new List<LocalVariableGo>();
        //清除预制体物体
        for (int i = 0; i < variableContainer.childCount; i++)
        {
            Destroy(variableContainer.GetChild(i).gameObject);
        }
        foreach (VariableData data in graph.data.variableList)
        {
            InstanceVarGo(data);
        }
    }

    /// <summary>
    /// 添加变量
    /// </summary>
    public void AddVariable()
    {
        // Refuses once the graph holds 21 variables, so at most 21 are allowed.
        if (graph.data.variableList.Count >= 21)
        {
            Prompt.Instance.Show("变量数量已达到上限！",2.5f);
            return;
        }
        LocalVariableGo local = InstanceVarGo();
        // The new data is added to the graph before the editor opens, so it stays even if the
        // editor is cancelled.
        graph.data.variableList.Add(local.variableData);
        selectVariableGo = local;
        MainManager.Instance.setVariablePanel.Open(local);
        local.GetComponent<Toggle>().isOn = true;
    }

    /// <summary>
    /// 删除变量
    /// </summary>
    public void RemoveVariable()
    {
        if (selectVariableGo == null)
        {
            Prompt.Instance.Show("请选择需要删除的变量",2.5f);
            return;
        }
        // Removes the data from the graph and deletes its row, then clears the selection.
        graph.data.variableList.Remove(selectVariableGo.variableData);
        varGoList.Remove(selectVariableGo);
        Destroy(selectVariableGo.gameObject);
        selectVariableGo = null;
    }

    /// <summary>
    /// 设置变量
    /// </summary>
    public void SetVariable()
    {
        if (selectVariableGo == null)
        {
            Prompt.Instance.Show("请选择需要设置的变量",2.5f);
            return;
        }
        // The editor writes straight into the selected row's `variableData`.
        MainManager.Instance.setVariablePanel.Open(selectVariableGo);
    }

    /// <summary>
    /// 取消操作
    /// </summary>
    public void Cancel()
    {
        this.gameObject.SetActive(false);
        graph = null;
        selectVariableGo = null;
    }

    /// <summary>
    /// 实例化变量预制体
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    private LocalVariableGo InstanceVarGo(VariableData data = null)
    {
        GameObject go = Instantiate(variablePrefab);
        go.transform.SetParent(variableContainer);
        // Sharing the container's `ToggleGroup` keeps at most one row switched on.
        go.GetComponent<Toggle>().group = variableContainer.GetComponent<ToggleGroup>();

        LocalVariableGo varGo = go.GetComponent<LocalVariableGo>();
        // With data, the row shows that existing variable. Without data, `InitData` creates a new
        // default variable with a fresh ID.
        if (data != null)
        {
            varGo.variableData = data;
            varGo.UpdateNameLabel();
        }
        else
        {
            varGo.InitData();
        }
        varGoList.Add(varGo);
        return varGo;
     }
}
