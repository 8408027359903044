/*
 * Builds and restores a node-graph canvas held in shared lists and transforms on
 * `MainManager.Instance`. Adding an object spawns a button, model or audio component prefab whose
 * node lists come from JSON and get fresh IDs. `Save` writes components, lines, graphs, public
 * variables, the canvas offset and the ID counter as seven text lines. The `Loading` coroutine
 * parses the file, clears the canvas, waits one frame and recreates graphs, components and lines.
 * It then links parent graphs, nodes, lines and graph membership by ID through dictionaries, and
 * finally hides lines that lead into closed graphs.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TopFrame : MonoBehaviour
{
    /// <summary>
    /// Set in `Awake`. `TopFrameUI.Awake` calls `Load` through this reference.
    /// </summary>
    public static TopFrame Instance;

    /// <summary>
    /// 预制体
    /// </summary>
    public GameObject component_button, component_model, component_audio, graphPrefab;

    /// <summary>
    /// 图纸字典
    /// </summary>
    Dictionary<string, Graph> graphDict;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 添加按键状态
    /// </summary>
    public void AddButton(GameObject _obj, string _leftNodeJson, string _rightNodeJson)
    {
        // Both node JSON strings are parsed and given new IDs before the component is built.
        AddComponent(component_button, _obj, Json2NodeData(_leftNodeJson), Json2NodeData(_rightNodeJson));
    }

    /// <summary>
    /// 添加模型状态
    /// </summary>
    public void AddModel(GameObject _obj, string _leftNodeJson, string _rightNodeJson)
    {
        AddComponent(component_model, _obj, Json2NodeData(_leftNodeJson), Json2NodeData(_rightNodeJson));
    }

    /// <summary>
    /// 添加音视频状态
    /// </summary>
    public void AddAudio(GameObject _obj, string _leftNodeJson, string _rightNodeJson)
    {
        AddComponent(component_audio, _obj, Json2NodeData(_leftNodeJson), Json2NodeData(_rightNodeJson));
    }

    /// <summary>
    /// 将json转换为节点数据列表，并分配新的ID
    /// </summary>
    List<NodeData> Json2NodeData(string nodeJson)
    {
        // Returns null for an empty string. Otherwise it returns the parsed list with each node's
        // ID replaced by a new one from `MainManager`, so components added from the same JSON
        // never share node IDs.
        List<NodeData> nodeDataList = null;
        if (nodeJson != string.Empty)
        {
            nodeDataList = JsonMapper.ToObject<List<NodeData>>(nodeJson);
            foreach (NodeData nodeData in nodeDataList)
            {
                nodeData.id = MainManager.Instance.GetID();
            }
        }
        return nodeDataList;
    }

    /// <summary>
    /// 打开公共变量面板
    /// </summary>
    public void OnPublicVariableButton()
    {
        MainManager.Instance.publicVariableManagerPanel.Open();
    }

    /// <summary>
    /// 添加组件
    /// </summary>
    void AddComponent(GameObject prefab, GameObject _obj, List<NodeData> leftNodeDataList, List<NodeData> rightNodeDataList)
    {
        //初始化预制体
        GameObject component_go = Instantiate(prefab);
        //将初始化对象设置在画布的组件子物体下
        component_go.transform.SetParent(MainManager.Instance.components);
        // Starts at the mouse position plus a random integer offset in -50..49 per axis. For
        // example, mouse (400,300) with offset (12,-7) gives (412,293), so repeated adds at one
        // spot don't land exactly on top of each other.
        component_go.transform.position = Input.mousePosition;
        component_go.transform.position += new Vector3(UnityEngine.Random.Range(-50, 50), UnityEngine.Random.Range(-50, 50));
        //缩放设置为1
        component_go.transform.localScale = Vector3.one;

        // `Init` builds the nodes first, then the label and data name are set from the source
        // object.
        G_Component g_Component = component_go.GetComponent<G_Component>();

        //初始化
        g_Component.Init(leftNodeDataList, rightNodeDataList);
        Text text = component_go.transform.Find("Text").GetComponent<Text>();
        // The label becomes the prefab's text, then ":", then the object's name.
        text.text = text.text + ":" + _obj.name;
        component_go.GetComponent<G_Component>().data.name = _obj.name;
        StartScript.TextSize(component_go.transform.Find("Text").GetComponent<Text>(), 136.0f);
        foreach (Transform child in _obj.transform)
        {
            // A child whose name contains "uuid:" supplies `graphObjID` with that marker removed.
            // If several children match, the last one wins.
            if (child.gameObject.name.IndexOf("uuid:") >= 0)
            {
                component_go.GetComponent<G_Component>().data.graphObjID = child.gameObject.name.Replace("uuid:", string.Empty);
            }
        }
        //将组件添加到组件列表中
        MainManager.Instance.componentList.Add(g_Component);
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public void Save()
    {
        // Collects the `data` object of every component, line and graph. The saved file therefore
        // holds exactly the contents of the three `MainManager` lists.
        List<ComponentData> componentDataList = new List<ComponentData>();
        List<LineData> lineDataList = new List<LineData>();
        List<GraphData> graphDataList = new List<GraphData>();

        // 将画布中所有组件信息添加到组件数据中
        foreach (G_Component item in MainManager.Instance.componentList)
        {
            componentDataList.Add(item.data);
        }

        // 将画布中所有线的信息添加到连线数据中
        foreach (Line item in MainManager.Instance.lineList)
        {
            lineDataList.Add(item.data);
        }

        // 将画布中所有图纸的信息添加到图纸数据中
        foreach (Graph item in MainManager.Instance.graphList)
        {
            graphDataList.Add(item.data);
        }

        //将相关数据分别转化为json格式
        string json_componentDateList = JsonMapper.ToJson(componentDataList);
        string json_lineDataList = JsonMapper.ToJson(lineDataList);
        string json_graphDataList = JsonMapper.ToJson(graphDataList);
        string json_variableDataList = JsonMapper.ToJson(MainManager.Instance.publicVariableManagerPanel.dataList);

        string _x, _y, json;
        // The offset of the components' parent is stored so the canvas reopens at the same pan
        // position.
        _x = MainManager.Instance.components.parent.localPosition.x.ToString();
        _y = MainManager.Instance.components.parent.localPosition.y.ToString();
        // The line order is fixed: components, lines, graphs, public variables, x, y, maxID.
        // `Loading` reads the lines by index, so each JSON block must stay on a single line and
        // this order must match it.
        json = json_componentDateList + "\r\n"
             + json_lineDataList + "\r\n"
             + json_graphDataList + "\r\n"
             + json_variableDataList + "\r\n"
             + _x + "\r\n"
             + _y + "\r\n"
             + MainManager.Instance.maxID.ToString();
        //写入指定的文件
        File.WriteAllText(all_project.btn_path + "data.txt", json);
        //提示保存成功
        Prompt.Instance.Show("保存成功！", 2.5f);
    }

    /// <summary>
    /// 加载数据
    /// </summary>
    public void Load()
    {
        // Loading runs as a coroutine because it has to wait one frame after clearing the canvas.
        StartCoroutine(Loading());
    }

    /// <summary>
    /// 读取文件并恢复画布内容
    /// </summary>
    IEnumerator Loading()
    {
        //将文件中所有行转化为字符串数组
        string[] jsonInfo = null;
        List<ComponentData> componentDataList = null;
        List<LineData> lineDataList = null;
        List<GraphData> graphDataList = null;

        //异常处理：读取data.txt文件
        try
        {
            jsonInfo = File.ReadAllLines(all_project.btn_path + "data.txt");
            componentDataList = JsonMapper.ToObject<List<ComponentData>>(jsonInfo[0]);
            lineDataList = JsonMapper.ToObject<List<LineData>>(jsonInfo[1]);
            graphDataList = JsonMapper.ToObject<List<GraphData>>(jsonInfo[2]);
            MainManager.Instance.maxID = Int32.Parse(jsonInfo[6]);
        }
        catch (Exception e)
        {
            Debug.LogWarning("文件读取失败：" + e.Message);
            yield break;
        }

        // `Destroy` takes effect at the end of the frame. Waiting one frame makes sure the old
        // lines and components are gone before the loops below count the children of `lines` and
        // `components`.
        ClearAll();
        yield return 0;

        //初始化  图纸 及子物体节点
        graphDict = new Dictionary<string, Graph>();
        // Graphs are rebuilt first, then components, then lines. Lines only receive their data
        // here and are wired to nodes once every node exists.
        for (int i = 0; i < graphDataList.Count; i++)
        {
            RestoreGraph(graphDataList[i]);
        }

        //初始化 区域中子物体节点
        for (int i = 0; i < componentDataList.Count; i++)
        {
            RestoreComponent(componentDataList[i]);
        }

        //初始化 连线
        for (int i = 0; i < lineDataList.Count; i++)
        {
            RestoreLine(lineDataList[i]);
        }

        //给图纸设置父图纸
        for (int i = 0; i < MainManager.Instance.graphList.Count; i++)
        {
            // `data.parent_graph` holds the parent's ID, found by comparing against every graph's
            // ID. The child is moved under the parent's `Container` so it follows that graph.
            if (MainManager.Instance.graphList[i].data.parent_graph != null)
            {
                for (int j = 0; j < MainManager.Instance.graphList.Count; j++)
                {
                    if (MainManager.Instance.graphList[j].id == MainManager.Instance.graphList[i].data.parent_graph)//当前图纸的父图纸id == 其他图纸id
                    {
                        MainManager.Instance.graphList[i].parent_graph = MainManager.Instance.graphList[j];//给当前图纸添加父图纸，即是给其赋值。
                        MainManager.Instance.graphList[j].child_graph.Add(MainManager.Instance.graphList[i]);//将当前图纸添加到子图纸的集合
                        MainManager.Instance.graphList[i].transform.SetParent(MainManager.Instance.graphList[j].Container.transform);//将当前图纸的父物体设置为所赋值的父图纸的区域
                    }
                }
            }
        }

        //对各个图纸的大小和位置设置
        for (int i = 0; i < MainManager.Instance.graphList.Count; i++)
        {
            // Size and position are applied after reparenting, because `localPosition` is relative
            // to whichever parent the graph ended up under.
            Graph graph = MainManager.Instance.graphList[i];
            graph.Container.GetComponent<RectTransform>().sizeDelta = new Vector2(graph.data.width, graph.data.height);
            graph.transform.localPosition = new Vector3(graph.data.x, graph.data.y);
            graph.transform.localScale = Vector3.one;
        }

        //收集所有图纸和组件的节点
        Dictionary<string, Node> nodeDict = new Dictionary<string, Node>();

        // Every graph and component node goes into one ID map. `Dictionary.Add` throws on a
        // repeated ID, which would end the coroutine, so node IDs must be unique across all graphs
        // and components.
        for (int i = 0; i < MainManager.Instance.graphList.Count; i++)
        {
            foreach (Node leftNode in MainManager.Instance.graphList[i].leftNodes)
            {
                nodeDict.Add(leftNode.id, leftNode);
            }

            foreach (Node rightNode in MainManager.Instance.graphList[i].rightNodes)
            {
                nodeDict.Add(rightNode.id, rightNode);
            }
        }

        // Walks the children of `components` rather than `componentList`. It runs before any
        // component is moved into a graph container below, while all of them are still children of
        // `components`.
        for (int i = 0; i < MainManager.Instance.components.childCount; i++)
        {
            G_Component g_Component = MainManager.Instance.components.GetChild(i).GetComponent<G_Component>();

            for (int j = 0; j < g_Component.leftNodeList.Count; j++)
            {
                nodeDict.Add(g_Component.leftNodeList[j].id, g_Component.leftNodeList[j]);
            }
            for (int j = 0; j < g_Component.rightNodeList.Count; j++)
            {
                nodeDict.Add(g_Component.rightNodeList[j].id, g_Component.rightNodeList[j]);
            }
        }

        //节点处理
        for (int i = 0; i < MainManager.Instance.lines.childCount; i++)
        {
            // Resolves the saved start and end IDs to nodes. An ID not found in the map throws
            // `KeyNotFoundException`. The line is then registered on both of its nodes.
            Line line = MainManager.Instance.lines.GetChild(i).GetComponent<Line>();
            line.node_start = nodeDict[line.data.nodeStartID];
            line.node_end = nodeDict[line.data.nodeEndID];
            line.node_start.lines.Add(line);
            line.node_end.lines.Add(line);
        }

        for (int i = 0; i < MainManager.Instance.componentList.Count; i++)
        {
            G_Component g_Component = MainManager.Instance.componentList[i];
            // A component with a `graphID` is moved into that graph's container and registered
            // there. The ID must be a key in `graphDict`.
            if (g_Component.data.graphID != null)
            {
                Graph graph = graphDict[g_Component.data.graphID];
                g_Component.transform.SetParent(graph.Container.transform);
                g_Component.graph = graph;
                graph.Container.componentList.Add(g_Component);
            }

            // Position is set last, so it is relative to the component's final parent.
            g_Component.transform.localPosition = new Vector3(g_Component.data.x, g_Component.data.y);
        }

        //如果图纸是关闭状态，那么区域容器下的连线也进行关闭
        foreach (Graph temp in MainManager.Instance.graphList)
        {
            // `isOpen` 0 means closed. A closed graph's container lines are switched off.
            if (temp.isOpen == 0)
            {
                temp.Container.SetLineActive(false);
            }
        }

        for (int i = 0; i < MainManager.Instance.lines.childCount; i++)
        {
            Line line = MainManager.Instance.lines.GetChild(i).GetComponent<Line>();
            // Two rules hide a line. Rule one: both ends sit on closed graphs whose parent graphs
            // differ. Rule two: both ends sit on closed graphs that share the same non-null
            // parent, and that parent is also closed. For example, a line between two closed
            // top-level graphs (both parents null) matches neither rule and stays visible.
            if (line.node_start.nodeParentType == NodeParentType.Graph && line.node_end.nodeParentType == NodeParentType.Graph
                && line.node_start.graph.isOpen == 0 && line.node_end.graph.isOpen == 0
                && line.node_start.graph.parent_graph != line.node_end.graph.parent_graph)
            {
                line.gameObject.SetActive(false);
            }
            else if (line.node_start.nodeParentType == NodeParentType.Graph && line.node_end.nodeParentType == NodeParentType.Graph && line.node_start.graph.isOpen == 0 &&
                     line.node_end.graph.isOpen == 0 && line.node_start.graph.parent_graph != null && line.node_end.graph.parent_graph != null &&
                     line.node_start.graph.parent_graph == line.node_end.graph.parent_graph && line.node_start.graph.parent_graph != null && line.node_end.graph.parent_graph != null &&
                     line.node_start.graph.parent_graph.isOpen == 0 && line.node_end.graph.parent_graph.isOpen == 0)
            {
                line.gameObject.SetActive(false);
            }
        }
        // Public variables are restored after the canvas, and the panel's rows are rebuilt from
        // the new list.
        MainManager.Instance.publicVariableManagerPanel.dataList = JsonMapper.ToObject<List<VariableData>>(jsonInfo[3]);
        MainManager.Instance.publicVariableManagerPanel.LoadPublicVariableDataList();

        MainManager.Instance.components.parent.localPosition = new Vector3(float.Parse(jsonInfo[4]), float.Parse(jsonInfo[5]));
        MainManager.Instance.CloseAllMenu();

        // Starts with an empty selection, because the previously selected objects were destroyed.
        SelectFrame.Instance.selectGameObjectList = new List<GameObject>();

        Prompt.Instance.Show("加载成功！", 2.5f);
    }

    /// <summary>
    /// 恢复组件
    /// </summary>
    void RestoreComponent(ComponentData componentData)
    {
        GameObject prefab = null;
        // The saved component type picks which of the three prefabs to instantiate.
        switch (componentData.type)
        {
            case ComponentType.Button:
                prefab = Instantiate(component_button);
                break;
            case ComponentType.Audio:
                prefab = Instantiate(component_audio);
                break;
            case ComponentType.Model:
                prefab = Instantiate(component_model);
                break;
        }
        prefab.transform.SetParent(MainManager.Instance.components);
        prefab.transform.localScale = Vector3.one;

        G_Component gComponent = prefab.GetComponent<G_Component>();
        gComponent.data = componentData;
        gComponent.id = componentData.id;
        Text text = prefab.transform.Find("Text").GetComponent<Text>();
        text.text = text.text + ":" + gComponent.data.name;
        StartScript.TextSize(prefab.transform.Find("Text").GetComponent<Text>(), 136.0f);
        //恢复左节点信息
        for (int i = 0; i < componentData.leftNodeList.Count; i++)
        {
            // Nodes stack downward. Left nodes sit at x 15 and right nodes at x -15, with y = -35
            // - 20*i: i=0 gives -35 and i=2 gives -75.
            Node node = MainManager.Instance.CreateNode(NodeType.Left, gComponent.transform
                , new Vector2(15, i * -20 - 35), componentData.leftNodeList[i]);
            gComponent.leftNodeList.Add(node);
        }

        //恢复右节点信息
        for (int i = 0; i < componentData.rightNodeList.Count; i++)
        {
            Node node = MainManager.Instance.CreateNode(NodeType.Right, gComponent.transform
                , new Vector2(-15, i * -20 - 35), componentData.rightNodeList[i]);
            gComponent.rightNodeList.Add(node);
        }

        // Copies each saved node ID back onto its node, so saved line endpoint IDs resolve in the
        // node map built during loading.
        for (int i = 0; i < gComponent.leftNodeList.Count; i++)
        {
            gComponent.leftNodeList[i].id = componentData.leftNodeList[i].id;
        }

        for (int i = 0; i < gComponent.rightNodeList.Count; i++)
        {
            gComponent.rightNodeList[i].id = componentData.rightNodeList[i].id;
        }

        // Sizing runs after all nodes are added, so it can account for every one of them.
        gComponent.AutoSize();

        MainManager.Instance.componentList.Add(gComponent);
    }

    /// <summary>
    /// 恢复连线
    /// </summary>
    void RestoreLine(LineData lineData)
    {
        // The line is placed under `MainManager.lines` with its data only. `Loading` attaches its
        // nodes later.
        GameObject prefab = Instantiate(LineManager.Instance.linePrefab);
        prefab.transform.SetParent(MainManager.Instance.lines);

        Line line = prefab.GetComponent<Line>();
        line.data = lineData;
        line.id = lineData.id;

        line.SetLineRaycast(true);

        MainManager.Instance.lineList.Add(line);
    }

    /// <summary>
    /// 恢复图纸
    /// </summary>
    void RestoreGraph(GraphData graphData)
    {
        GameObject prefab = Instantiate(graphPrefab);
        prefab.transform.SetParent(MainManager.Instance.graphs);
        prefab.transform.localScale = Vector3.one;

        Graph graph = prefab.GetComponent<Graph>();
        graph.data = graphData;
        graph.id = graphData.id;
        // `isOpen` is copied before `SetContainerOpen` so the graph opens in the saved state.
        graph.isOpen = graph.data.isOpen;
        graph.SetContainerOpen();

        graph.icon.name_text.text = graphData.name;
        //恢复左节点信息
        for (int i = 0; i < graphData.leftNodeList.Count; i++)
        {
            GameObject nodeIns = Instantiate(MainManager.Instance.leftNodePrefab);

            Node node = nodeIns.GetComponent<Node>();
            node.id = graphData.leftNodeList[i].id;
            node.data = graphData.leftNodeList[i];
            graph.leftNodes.Add(node);

            // Nodes of an open graph go on its container and nodes of a closed graph go on its
            // icon, matching whichever view the graph shows.
            if (graphData.isOpen == 1)
            {
                nodeIns.transform.SetParent(graph.Container.leftNodes);
            }
            else
            {
                nodeIns.transform.SetParent(graph.icon.leftNodes);
            }

            node.transform.localScale = Vector3.one;
            node.SetNodeParentType();
        }

        //恢复右节点信息
        for (int i = 0; i < graphData.rightNodeList.Count; i++)
        {
            GameObject nodeIns = Instantiate(MainManager.Instance.rightNodePrefab);
            Node node = nodeIns.GetComponent<Node>();
            node.id = graphData.rightNodeList[i].id;
            node.data = graphData.rightNodeList[i];
            graph.rightNodes.Add(node);

            if (graphData.isOpen == 1)
            {
                nodeIns.transform.SetParent(graph.Container.rightNodes);
            }
            else
            {
                nodeIns.transform.SetParent(graph.icon.rightNodes);
            }

            node.transform.localScale = Vector3.one;
            node.SetNodeParentType();
        }

        graph.transform.localScale = Vector3.one;
        MainManager.Instance.graphList.Add(graph);
        // `graphDict.Add` throws if two saved graphs share an ID.
        graphDict.Add(graphData.id, graph);
        graph.icon.SetIconHeight();
    }

    /// <summary>
    /// 清空画布
    /// </summary>
    void ClearAll()
    {
        // Destroys every line, component and graph object, then replaces the three lists with new
        // empty ones. The objects themselves disappear only at the end of the frame.
        for (int i = 0; i < MainManager.Instance.lines.childCount; i++)
        {
            Destroy(MainManager.Instance.lines.GetChild(i).gameObject);
        }

        for (int i = 0; i < MainManager.Instance.components.childCount; i++)
        {
            Destroy(MainManager.Instance.components.GetChild(i).gameObject);
        }

        for (int i = 0; i < MainManager.Instance.graphs.childCount; i++)
        {
            Destroy(MainManager.Instance.graphs.GetChild(i).gameObject);
        }

        MainManager.Instance.lineList = new List<Line>();
        MainManager.Instance.componentList = new List<G_Component>();
        MainManager.Instance.graphList = new List<Graph>();
    }
}
