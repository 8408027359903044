/*
 * Builds the node-graph editor of the "UI" scene. NodeCanvasAssets creates the prefab assets for
 * lines, ports, component blocks, graphs, variable rows and menu buttons, and keeps them in static
 * fields. BuildNodeCanvas then creates the Manager object with its four managers and hands those
 * prefabs and the canvas's Components, Graphs and Lines containers to them. It also creates every
 * menu and panel, connects their buttons to manager methods, and leaves most of them inactive. The
 * small Nc helpers at the end build a named child with its components and return it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The node-graph canvas of the scene "UI": Manager, NodesComponent, the menus, the variable
/// panels, the selection frame, the prompt and the palette (TopFrameUI), and their prefab assets.
/// </summary>
static partial class UIScene
{
    /// <summary>
    /// These fields are filled by NodeCanvasAssets and read by BuildNodeCanvas. They must be set
    /// before the build runs, or the managers receive null prefabs.
    /// </summary>
    static GameObject ncLine, ncLeft, ncRight, ncButton, ncModel, ncAudio, ncGraph, ncLocalVar, ncPublicVar, ncAddBut, ncAddPanel;

    static partial void NodeCanvasAssets()
    {
        // A line prefab made of three Image segments. Each segment has a ChildLine and its
        // RectTransform is stored on the Line.
        ncLine = Player.Asset("Line");
        Line line = ncLine.AddComponent<Line>();
        line.left = NcLinePart(ncLine, "Left");
        line.middle = NcLinePart(ncLine, "Middle");
        line.right = NcLinePart(ncLine, "Right");

        // Port prefabs that differ only in nodeType; MainManager gets them as leftNodePrefab and
        // rightNodePrefab.
        ncLeft = NcPort("LeftNode", NodeType.Left);
        ncRight = NcPort("RightNode", NodeType.Right);

        // Block prefabs for the three ComponentType values, each with its own type and label text.
        ncButton = NcBlock("Component_Button", ComponentType.Button, "按钮");
        ncModel = NcBlock("Component_Model", ComponentType.Model, "模型");
        ncAudio = NcBlock("Component_Audio", ComponentType.Audio, "音频");

        // Ports sit three levels under the Graph: Graph/Container/LeftNodes/port, Graph/Icon/LeftNodes/port.
        ncGraph = Player.Asset("Graph");
        Graph graph = ncGraph.AddComponent<Graph>();
        GameObject icon = Child(ncGraph, "Icon");
        graph.icon = icon.AddComponent<GraphIcon>();
        graph.icon.name_text = NcText(icon, "Text", "");
        graph.icon.leftNodes = Child(icon, "LeftNodes").transform;
        graph.icon.rightNodes = Child(icon, "RightNodes").transform;
        // The icon starts inactive and the Container stays active, which matches Graph.isOpen
        // starting at 1, the open state.
        icon.SetActive(false);
        GameObject container = Child(ncGraph, "Container");
        graph.Container = container.AddComponent<ComponentContainer>();
        graph.Container.leftNodes = Child(container, "LeftNodes").transform;
        graph.Container.rightNodes = Child(container, "RightNodes").transform;

        // Both variable rows are built by NcVariable. They differ only in the script type on the
        // row.
        ncLocalVar = NcVariable<LocalVariableGo>("LocalVariable");
        ncPublicVar = NcVariable<PublicVariableGo>("PublicVariable");

        ncAddBut = Player.Asset("AddButton");
        ncAddBut.AddComponent<Button>();
        NcText(ncAddBut, "Text", "");
        ncAddPanel = Player.Asset("AddPanel");
    }

    /// <summary>
    /// Awake of these scripts runs after Build returns, in creation order. Manager is therefore
    /// created before TopFrameUI, as the existing note further down requires.
    /// </summary>
    static partial void BuildNodeCanvas(GameObject canvas)
    {
        GameObject nodes = Child(canvas, "NodesComponent");
        nodes.AddComponent<ComponentContainer>();
        Transform components = Child(nodes, "Components").transform;
        Transform graphs = Child(nodes, "Graphs").transform;
        Transform lines = Child(nodes, "Lines").transform;

        // All four managers live on a single object. MainManager gets the three content containers
        // of NodesComponent, and LineManager puts new lines into the same Lines container.
        GameObject manager = Child(canvas, "Manager");
        MainManager main = manager.AddComponent<MainManager>();
        LineManager lineManager = manager.AddComponent<LineManager>();
        MouseManager mouse = manager.AddComponent<MouseManager>();
        TopFrame top = manager.AddComponent<TopFrame>();
        main.components = components;
        main.graphs = graphs;
        main.lines = lines;
        main.leftNodePrefab = ncLeft;
        main.rightNodePrefab = ncRight;
        lineManager.linePrefab = ncLine;
        lineManager.lineContainer = lines;
        top.component_button = ncButton;
        top.component_model = ncModel;
        top.component_audio = ncAudio;
        top.graphPrefab = ncGraph;

        GameObject go = Child(canvas, "Menu_Line");
        main.menu_line = go.AddComponent<Menu_Line>();
        NcBut(go, "Delete", main.menu_line.DeleteLine);
        go.SetActive(false);

        go = Child(canvas, "Menu_Add");
        main.menu_add = go.AddComponent<Menu_Add>();
        main.menu_add.butObj = ncAddBut;
        main.menu_add.butImageObj = ncAddPanel;
        main.menu_add.gridObj = Child(go, "Grid");
        go.SetActive(false);

        go = Child(canvas, "Menu_Component");
        // backObj is the Add menu's object, so Menu_Add has to be created before this menu.
        Menu_Component mc = main.menu_component = go.AddComponent<Menu_Component>();
        mc.backObj = main.menu_add.gameObject;
        mc.graph_Prefab = ncGraph;
        mc.button_add = NcBut(go, "Add", mc.AddComponent);
        mc.button_delect = NcBut(go, "Delete", mc.DeleteComponent);
        mc.button_deleteAllSel = NcBut(go, "DeleteSelected", mc.DeleteSelectComponent);
        mc.button_mergeComponent = NcBut(go, "Merge", mc.MergeComponent);
        // Of the four menu buttons, only Add, DeleteSelected and Merge get a CanvasGroup; the
        // Delete button gets none.
        mc.button_add.AddComponent<CanvasGroup>();
        mc.button_deleteAllSel.AddComponent<CanvasGroup>();
        mc.button_mergeComponent.AddComponent<CanvasGroup>();
        go.SetActive(false);

        go = Child(canvas, "Menu_Graph");
        Menu_Graph mg = main.menu_graph = go.AddComponent<Menu_Graph>();
        // Lambdas are used so that the fixed port labels are passed to AddInputNode and
        // AddOutputNode.
        NcBut(go, "AddInput", () => mg.AddInputNode("输入"));
        NcBut(go, "AddOutput", () => mg.AddOutputNode("输出"));
        NcBut(go, "Delete", mg.Delete);
        NcBut(go, "DeleteKeep", mg.DeleteButKeepContents);
        NcBut(go, "Variable", mg.VariableManager);
        go.SetActive(false);

        go = Child(canvas, "VariableManagerPanel");
        VariableManagerPanel vp = main.variableManagerPanel = go.AddComponent<VariableManagerPanel>();
        vp.variablePrefab = ncLocalVar;
        vp.variableContainer = Child(go, "Content").transform;
        // A ToggleGroup on the content object lets the variable rows placed under it act as one
        // group.
        vp.variableContainer.gameObject.AddComponent<ToggleGroup>();
        NcBut(go, "Add", vp.AddVariable);
        NcBut(go, "Remove", vp.RemoveVariable);
        NcBut(go, "Set", vp.SetVariable);
        NcBut(go, "Cancel", vp.Cancel);
        go.SetActive(false);

        go = Child(canvas, "PublicVariableManagerPanel");
        PublicVariableManagerPanel pp = main.publicVariableManagerPanel = go.AddComponent<PublicVariableManagerPanel>();
        pp.variablePrefab = ncPublicVar;
        pp.container = Child(go, "Content").transform;
        pp.container.gameObject.AddComponent<ToggleGroup>();
        NcBut(go, "Add", pp.OnAddVariableButton);
        NcBut(go, "Remove", pp.OnRemoveVariableButton);
        NcBut(go, "Set", pp.OnSetVariableButton);
        NcBut(go, "Cancel", pp.OnCancelButton);
        go.SetActive(false);

        go = Child(canvas, "SetVariablePanel");
        SetVariablePanel sp = main.setVariablePanel = go.AddComponent<SetVariablePanel>();
        sp.input_name = Child(go, "Name").AddComponent<InputField>();
        sp.input_value = Child(go, "Value").AddComponent<InputField>();
        sp.dropdown_type = Child(go, "Type").AddComponent<Dropdown>();
        // Dropdown indices follow this order: 0 is _int, 1 is _float and 2 is _string.
        // VayTypeChange receives that index.
        foreach (string option in new[] { "_int", "_float", "_string" }) sp.dropdown_type.options.Add(new Dropdown.OptionData(option));
        sp.dropdown_type.onValueChanged.AddListener(sp.VayTypeChange);
        NcBut(go, "Confirm", sp.OnConfirmButton);
        NcBut(go, "Cancel", sp.OnCancelButton);
        go.SetActive(false);

        go = Child(canvas, "SelectFrame");
        go.AddComponent<Image>();
        go.AddComponent<SelectFrame>();
        // Adding the Image turns the Transform into a RectTransform, so this lookup finds one.
        mouse.selectFrame = go.GetComponent<RectTransform>();

        go = Child(canvas, "Prompt");
        // Prompt.text receives the Text added in the same expression, and that Text starts
        // disabled.
        go.AddComponent<Prompt>().text = go.AddComponent<Text>();
        go.GetComponent<Text>().enabled = false;

        // After Manager: TopFrameUI.Awake loads the canvas through TopFrame.Instance.
        go = Child(canvas, "TopFrameUI");
        NcBut(go, "Save", top.Save);
        NcBut(go, "Load", top.Load);
        NcBut(go, "PublicVariable", top.OnPublicVariableButton);
        // A template button under Mask/Grid: a null action adds no listener, and the object is
        // hidden.
        GameObject prefabBut = NcBut(Child(Child(go, "Mask"), "Grid"), "prefabBut", null);
        prefabBut.SetActive(false);
        go.AddComponent<TopFrameUI>();
    }

    /// <summary>
    /// Adds a Text on a new child and sets its string. An empty string gives a label that the
    /// scripts fill in later.
    /// </summary>
    static Text NcText(GameObject parent, string name, string text)
    {
        Text t = Child(parent, name).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A Button with a child Text of its name, its click calling action.</summary>
    static GameObject NcBut(GameObject parent, string name, UnityAction action)
    {
        // The button's child label shows name itself, the same string used for the object.
        GameObject go = Child(parent, name);
        Button button = go.AddComponent<Button>();
        NcText(go, "Text", name);
        if (action != null) button.onClick.AddListener(action);
        return go;
    }

    /// <summary>
    /// The Image is added before the RectTransform is read, because adding the Image is what
    /// creates the RectTransform.
    /// </summary>
    static RectTransform NcLinePart(GameObject line, string name)
    {
        GameObject go = Child(line, name);
        go.AddComponent<Image>();
        go.AddComponent<ChildLine>();
        return go.GetComponent<RectTransform>();
    }

    /// <summary>
    /// The port's label starts empty and is stored in nameText so that the port's script can set
    /// it.
    /// </summary>
    static GameObject NcPort(string name, NodeType type)
    {
        GameObject go = Player.Asset(name);
        Node node = go.AddComponent<Node>();
        node.nodeType = type;
        node.nameText = NcText(go, "Text", "");
        return go;
    }

    /// <summary>
    /// The 150 by 80 size is only a starting size: G_Component.AutoSize later resets the height
    /// from the node count.
    /// </summary>
    static GameObject NcBlock(string name, ComponentType type, string label)
    {
        GameObject go = Player.Asset(name);
        go.AddComponent<Image>();
        go.AddComponent<G_Component>().type = type;
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 80);
        NcText(go, "Text", label);
        return go;
    }

    /// <summary>
    /// Each toggle change calls Select on the row with the new bool. T must derive from
    /// VariableGoBase, which supplies nameLabel and Select.
    /// </summary>
    static GameObject NcVariable<T>(string name) where T : VariableGoBase
    {
        GameObject go = Player.Asset(name);
        Toggle toggle = go.AddComponent<Toggle>();
        T item = go.AddComponent<T>();
        item.nameLabel = NcText(go, "Label", "");
        toggle.onValueChanged.AddListener(item.Select);
        return go;
    }
}
