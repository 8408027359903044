/*
 * Drives the node-graph canvas of the AR start with command scripts built from shared fragments:
 * placing blocks from the palette, wiring ports, box selection, merging into groups, variables,
 * panning, zoom, and saving and loading. Every script goes through Run, which fails the test on
 * any exception in the output, and the dumps it collects are compared in order. Save writes
 * data.txt in the project, which the tests read line by line, and a second run on the same project
 * checks what loading rebuilds. Project writes a hand-made data.txt into a fresh copy of the
 * example project to test loading alone.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The node-graph canvas through the start's own scene.</summary>
public class NodeCanvasTests
{
    /// <summary>
    /// An index is appended after the #: Pal + "2" places block A and Pal + "1" places block B, as
    /// the Blocks summary shows.
    /// </summary>
    const string Pal = "Canvas/TopFrameUI/Mask/Grid/prefabBut(Clone)#";
    const string A = "Canvas/NodesComponent/Components/Component_Model(Clone)";
    /// <summary>
    /// A is the first Component_Model(Clone) under Components and B the one reached with #1.
    /// </summary>
    const string B = A + "#1";
    const string G = "Canvas/NodesComponent/Graphs/Graph(Clone)";
    const string Lines = "Canvas/NodesComponent/Lines";
    /// <summary>
    /// Colours as the dump prints them: Green marks a wire end over an allowed port, White a
    /// resting wire end or an unselected block.
    /// </summary>
    const string Green = "RGBA(0.000, 1.000, 0.000, 1.000)", White = "RGBA(1.000, 1.000, 1.000, 1.000)";

    /// <summary>Blocks A (示例模型, near 400 300) and B (识别图, near 1200 300); B gets the input 显示 from the add-node menu.</summary>
    const string Blocks = "frames 100\nmouse 400 300\ndown " + Pal + "2\nup " + Pal + "2\nmouse 1200 300\ndown " + Pal + "1\nup " + Pal + "1\nframes 1\n"
        + "down " + B + " 1\nclick Canvas/Menu_Component/Add\nframes 1\nclick Canvas/Menu_Add/Grid/AddButton(Clone)\nframes 1\n";
    /// <summary>A's first output wired to B's input.</summary>
    const string AB = "down " + A + "/RightNode(Clone)\nenter " + B + "/LeftNode(Clone)\nup " + A + "/RightNode(Clone)\nframes 1\n";
    /// <summary>A box-selected (left drag on the canvas around it), merged into a group.</summary>
    const string Select = "down Canvas/NodesComponent\nmouse 300 400\npress 0\nframes 1\nmouse 500 200\nframes 1\nrelease 0\nframes 1\n";
    /// <summary>
    /// Box-selects A, opens A's block menu with a down on A followed by 1, and merges the selection
    /// into the group reached at G.
    /// </summary>
    const string Merge = Select + "down " + A + " 1\nclick Canvas/Menu_Component/Merge\nframes 1\n";

    static string Wire(string from, string to)
    {
        // Presses on from, lets the pointer enter to and releases on from, then waits a frame, the
        // same steps as AB.
        return "down " + from + "\nenter " + to + "\nup " + from + "\nframes 1\n";
    }

    static HostRun Run(string commands, string project = null)
    {
        HostRun run = HostRun.Run("AR", "tom", commands, project);
        Assert.DoesNotContain("Exception", run.Output);
        return run;
    }

    static int Count(string text, string part)
    {
        // Counts matches by splitting: n matches give n + 1 pieces, so "aXbX" split on "X" gives
        // three pieces and a count of 2.
        return text.Split(new[] { part }, StringSplitOptions.None).Length - 1;
    }

    /// <summary>A fresh copy of the example project holding data.txt.</summary>
    static string Project(string data)
    {
        // Each call gets a new directory, so tests that load hand-written data never share a
        // project.
        string project = Path.Combine(HostRun.NewDir(), "project");
        HostRun.CopyDir(Path.Combine(HostRun.Root, "ARVR/Example"), project);
        File.WriteAllText(Path.Combine(project, "data.txt"), data);
        return project;
    }

    static string[] Data(HostRun run)
    {
        // The asserts read index 0 as blocks, 1 as wires, 2 as groups, 3 as public variables, 4
        // and 5 as the canvas offset and 6 as the ID counter.
        return File.ReadAllLines(Path.Combine(run.Project, "data.txt"));
    }

    [Fact]
    public void DraggingAPaletteEntryPlacesABlockWithItsPorts()
    {
        HostRun run = Run("frames 100\nmouse 400 300\ndown " + Pal + "2\ndrag " + Pal + "2\nup " + Pal + "2\nframes 1\ndump " + A);
        string block = run.Dumps()[0];
        Assert.Contains("text=\"模型:示例模型\"", block);
        // The example model block comes with three output ports.
        Assert.Equal(3, Count(block, "RightNode(Clone) [Node]"));
        Assert.Contains("text=\"点击\"", block);
        Assert.Contains("size=(150.0, 90.0)", block);
        // Once the block is placed, no stray "New Game Object" shows in the later output.
        Assert.DoesNotContain("New Game Object", run.Output.Substring(run.Output.IndexOf("> frames 1")));
    }

    [Fact]
    public void DraggingFromAPortDrawsAWireThatTurnsGreenOnAnAllowedPortAndStays()
    {
        HostRun run = Run(Blocks + "mouse 800 500\ndown " + A + "/RightNode(Clone)\nframes 1\ndump " + Lines + "\nenter " + B + "/LeftNode(Clone)\ndump " + Lines
            + "\nup " + A + "/RightNode(Clone)\nframes 1\ndump " + Lines + "\nenter " + Lines + "/Line(Clone)/Middle\ndump " + Lines
            + "\n" + Wire(A + "/RightNode(Clone)#1", "Canvas") + "dump " + Lines);
        string[] d = run.Dumps();
        // While the drag is held over empty canvas, the loose wire end is white and sits at the
        // pointer, (800, 500).
        Assert.Contains("Right [Image ChildLine] color=" + White + " pos=(800.0, 500.0, 0.0)", d[0]);
        Assert.Contains(Green, d[1]);
        Assert.Equal(1, Count(d[2], "Line(Clone) [Line]"));
        Assert.DoesNotContain("pos=(800.0, 500.0", d[2]);
        // Entering the middle of the finished wire turns three of its parts to Unity's
        // Color.yellow.
        Assert.Equal(3, Count(d[3], "RGBA(1.000, 0.922, 0.016, 1.000)"));
        // Releasing a drag from A's second output over bare canvas adds no wire, so only the first
        // one stays.
        Assert.Equal(1, Count(d[4], "Line(Clone) [Line]"));
    }

    [Fact]
    public void WireMenuDeleteRemovesTheWireFromPortsAndLists()
    {
        HostRun run = Run(Blocks + AB + "down " + Lines + "/Line(Clone)/Left 1\ndump Canvas/Menu_Line\nclick Canvas/Menu_Line/Delete\nframes 1\ndump " + Lines
            + "\nclick Canvas/TopFrameUI/Save");
        string[] d = run.Dumps();
        // The wire menu opened by the down on the wire's left end is active.
        Assert.DoesNotContain("(inactive)", d[0]);
        Assert.DoesNotContain("Line(Clone)", d[1]);
        // After the save the wire list is empty and no block keeps a wire ID.
        Assert.Equal("[]", Data(run)[1]);
        Assert.DoesNotContain("\"linesID\":[\"", Data(run)[0]);
    }

    [Fact]
    public void BlockMenuAddsNestedNodesGrowingTheBlockAndDeletesIt()
    {
        string add = "down " + A + " 1\nclick Canvas/Menu_Component/Add\nframes 1\nclick Canvas/Menu_Add/Grid/AddPanel(Clone)/AddButton(Clone)\n";
        // With the canvas zoomed out one step, four ports are added to A; then B's output is wired
        // into A and A is deleted through its menu.
        HostRun run = Run(Blocks + "scroll -1\nframes 1\n" + add + add + add + add + "frames 1\ndump " + A + "\n" + Wire(B + "/RightNode(Clone)", A + "/LeftNode(Clone)")
            + "down " + A + " 1\nclick Canvas/Menu_Component/Delete\nframes 1\ndump Canvas/NodesComponent\nclick Canvas/TopFrameUI/Save");
        string[] d = run.Dumps();
        Assert.Equal(4, Count(d[0], "LeftNode(Clone) [Node]"));
        // With four added ports the block is 110 high instead of 90, and the lowest port sits at y
        // = -95.
        Assert.Contains("LeftNode(Clone) [Node] pos=(15.0, -95.0, 0.0)", d[0]);
        Assert.Contains("text=\"播放\"", d[0]);
        Assert.Contains("size=(150.0, 110.0)", d[0]);
        // Added on the zoomed-out canvas, the ports keep their own scale.
        Assert.DoesNotContain("Node(Clone) [Node] pos=(15.0, -95.0, 0.0) scale", d[0]);
        Assert.Equal(1, Count(d[1], "Component_Model(Clone)"));
        Assert.Contains("text=\"显示\"", d[1]);
        // Deleting A also drops B's wire into it and its ID from the saved blocks.
        Assert.DoesNotContain("Line(Clone)", d[1]);
        Assert.DoesNotContain("\"linesID\":[\"", Data(run)[0]);
    }

    [Fact]
    public void GroupMenuAddsPortsAndDeletesTheGroupKeepingOrDroppingItsContents()
    {
        HostRun run = Run(Blocks + AB + Merge + "dump " + G + "\nscroll -1\nframes 1\ndown " + G + " 1\nclick Canvas/Menu_Graph/AddInput\ndown " + G + " 1\nclick Canvas/Menu_Graph/AddOutput\nframes 1\n"
            + "down " + G + " 1\nclick Canvas/Menu_Graph/Variable\ndump Canvas/VariableManagerPanel\ndump " + G + "/Container\nscroll 2\nframes 1\n"
            + "down " + G + " 1\nclick Canvas/Menu_Graph/DeleteKeep\nframes 1\ndump Canvas/NodesComponent\n"
            + Merge + "down " + G + " 1\nclick Canvas/Menu_Graph/Delete\nframes 1\ndump Canvas/NodesComponent");
        string[] d = run.Dumps();
        Assert.Contains("text=\"模型:示例模型\"", d[0]);
        // The merged group wraps A in a container 170 by 110 at the group's origin.
        Assert.Contains("Container [ComponentContainer] pos=(0.0, 0.0, 0.0) size=(170.0, 110.0)", d[0]);
        Assert.DoesNotContain("(inactive)", d[1].Split('\n')[0]);
        Assert.Contains("LeftNodes [] pos=(0.0, 0.0, 0.0)\n    LeftNode(Clone) [Node]", d[2]);
        Assert.Contains("text=\"输入\"", d[2]);
        Assert.Contains("text=\"输出\"", d[2]);
        Assert.DoesNotContain("scale", d[2]);
        // DeleteKeep removes the group but puts A back on the canvas, giving two blocks; Delete
        // removes the group with A inside, leaving B alone.
        Assert.DoesNotContain("Graph(Clone)", d[3]);
        Assert.Equal(2, Count(d[3], "Component_Model(Clone)"));
        Assert.DoesNotContain("Graph(Clone)", d[4]);
        Assert.Equal(1, Count(d[4], "Component_Model(Clone)"));
        Assert.DoesNotContain("示例模型", d[4]);
    }

    [Fact]
    public void MergingABlockDropsTheWiresOfItsAddedPortsToBlocksOutside()
    {
        string selectB = "down Canvas/NodesComponent\nmouse 1100 400\npress 0\nframes 1\nmouse 1300 200\nframes 1\nrelease 0\nframes 1\n";
        // Selecting and merging only B cuts the wire from A into B, which would otherwise cross
        // the group's edge.
        HostRun run = Run(Blocks + AB + selectB + "down " + B + " 1\nclick Canvas/Menu_Component/Merge\nframes 1\ndump Canvas/NodesComponent");
        Assert.Contains("Graph(Clone)", run.Dumps()[0]);
        Assert.DoesNotContain("Line(Clone)", run.Dumps()[0]);
    }

    [Fact]
    public void GroupVariablesAreAddedSetAndRemoved()
    {
        const string P = "Canvas/VariableManagerPanel", S = "Canvas/SetVariablePanel";
        HostRun run = Run(Blocks + Merge + "down " + G + " 1\nclick Canvas/Menu_Graph/Variable\nclick " + P + "/Add\ndump " + S
            + "\ntype " + S + "/Name speed\nchoose " + S + "/Type 2\ndump " + S + "/Value\ntype " + S + "/Value fast\nclick " + S + "/Confirm\n"
            + "click " + P + "/Add\nclick " + S + "/Cancel\nclick " + P + "/Remove\nframes 1\ndump " + P + "/Content\nclick Canvas/TopFrameUI/Save");
        string[] d = run.Dumps();
        Assert.Contains("input=\"Untitled\"", d[0]);
        Assert.Contains("input=\"0\"", d[0]);
        // Choosing type 2 empties the value field before "fast" is typed.
        Assert.Contains("input=\"\"", d[1]);
        // Cancel adds nothing, so only speed remains after the Remove.
        Assert.Equal(1, Count(d[2], "LocalVariable(Clone)"));
        Assert.Contains("text=\"speed\"", d[2]);
        Assert.Contains("\"variableList\":[{\"id\":", Data(run)[2]);
        // The saved group line carries the variable with a generated id, its name, type 2 and the
        // value "fast".
        Assert.Contains("\"name\":\"speed\",\"type\":2,\"value\":\"fast\"}]", Data(run)[2]);
    }

    [Fact]
    public void VariableRulesRefuseWithAPrompt()
    {
        const string P = "Canvas/VariableManagerPanel", S = "Canvas/SetVariablePanel";
        string open = "down " + G + " 1\nclick Canvas/Menu_Graph/Variable\n";
        // An empty name is refused with a prompt while the set panel stays open; Remove with
        // nothing chosen prompts too; after 21 Add clicks the limit prompt shows, and 130 frames
        // later its text dumps as Text(off).
        HostRun run = Run(Blocks + Merge + open + "click " + P + "/Add\ntype " + S + "/Name \nclick " + S + "/Confirm\ndump Canvas/Prompt\ndump " + S
            + "\nclick " + S + "/Cancel\nclick " + P + "/Cancel\n" + open + "click " + P + "/Remove\ndump Canvas/Prompt\n"
            + string.Concat(Enumerable.Repeat("click " + P + "/Add\n", 21)) + "dump Canvas/Prompt\nframes 130\ndump Canvas/Prompt\ndump " + P + "/Content");
        string[] d = run.Dumps();
        Assert.Contains("text=\"变量名和变量值不能为空\"", d[0]);
        Assert.DoesNotContain("(inactive)", d[1].Split('\n')[0]);
        Assert.Contains("text=\"请选择需要删除的变量\"", d[2]);
        Assert.Contains("text=\"变量数量已达到上限！\"", d[3]);
        Assert.Contains("Text(off)", d[4]);
        // The list holds 21 entries after the limit prompt.
        Assert.Equal(21, Count(d[5], "LocalVariable(Clone)"));
    }

    [Fact]
    public void PublicVariablesAreSavedWithTheCanvasAndListedOnLoad()
    {
        const string P = "Canvas/PublicVariableManagerPanel", S = "Canvas/SetVariablePanel";
        HostRun run = Run("frames 100\nclick Canvas/TopFrameUI/PublicVariable\nclick " + P + "/Add\ntype " + S + "/Name count\ntype " + S + "/Value 7\nclick " + S
            + "/Confirm\nclick " + P + "/Add\nclick " + P + "/Remove\nclick Canvas/TopFrameUI/Save");
        // Add followed by Remove with nothing chosen leaves only count: a digit id, type 0 and the
        // value 7.
        Assert.Matches("^\\[\\{\"id\":\"\\d+\",\"name\":\"count\",\"type\":0,\"value\":\"7\"\\}\\]$", Data(run)[3]);
        // The second run on the same project lists the saved variable at start, without a Load
        // click.
        HostRun again = Run("frames 100\ndump " + P + "/Content", run.Project);
        Assert.Equal(1, Count(again.Dumps()[0], "PublicVariable(Clone)"));
        Assert.Contains("text=\"count\"", again.Dumps()[0]);
    }

    [Fact]
    public void LeftDragSelectsTheBlocksInsideRightDragPansAndTheWheelZooms()
    {
        // The right drag from (20, 30) to (70, 10) moves the canvas by (50, -20); the wheel then
        // takes the scale to 0.7, to 0.5, and back to a dump with no scale line.
        HostRun run = Run(Blocks + AB + Select + "dump Canvas/NodesComponent/Components\nmouse 20 30\ndown Canvas/NodesComponent\npress 1\nframes 1\nmouse 70 10\nframes 1\nrelease 1\n"
            + "scroll -0.3\nframes 1\ndump Canvas/NodesComponent\nscroll -1\nframes 1\ndump Canvas/NodesComponent/Graphs\nscroll 2\nframes 1\ndump Canvas/NodesComponent/Graphs\n"
            + "down " + B + " 1\nclick Canvas/Menu_Component/DeleteSelected\nframes 1\ndump Canvas/NodesComponent");
        string[] d = run.Dumps();
        // A, inside the box, is dumped cyan as selected, while B stays white.
        Assert.Contains("G_Component] color=RGBA(0.000, 1.000, 1.000, 1.000)", d[0]);
        Assert.Equal(1, Count(d[0], "G_Component] color=" + White));
        Assert.Contains("NodesComponent [ComponentContainer] pos=(50.0, -20.0, 0.0)", d[1]);
        Assert.Contains("Components [] pos=(0.0, 0.0, 0.0) scale=(0.7, 0.7, 0.7)", d[1]);
        Assert.Contains("scale=(0.5, 0.5, 0.5)", d[2]);
        Assert.DoesNotContain("scale", d[3]);
        // DeleteSelected opened from B's menu removes the selected A, not B, and A's wire with it.
        Assert.DoesNotContain("示例模型", d[4]);
        Assert.Contains("识别图", d[4]);
        Assert.DoesNotContain("Line(Clone)", d[4]);
    }

    [Fact]
    public void SaveWritesSevenLinesAndLoadRebuildsTheCanvas()
    {
        // After the merge B is the only block on the canvas; its output is wired to its own input.
        HostRun run = Run(Blocks + Merge + Wire(A + "/RightNode(Clone)", A + "/LeftNode(Clone)") + "click Canvas/TopFrameUI/Save\nframes 1\ndump Canvas/Prompt\n"
            // An edit after the save, then Load in the same run.
            + "mouse 800 300\ndown " + Pal + "1\nup " + Pal + "1\nframes 1\nclick Canvas/TopFrameUI/Load\nframes 2\ndump Canvas/NodesComponent\ndump Canvas/Prompt");
        string[] data = Data(run);
        // Seven lines are written: blocks, wires, groups, public variables, the two canvas offsets
        // and the ID counter.
        Assert.Equal(7, data.Length);
        string[] saved = run.Dumps();
        Assert.Contains("text=\"保存成功！\"", saved[0]);
        // A fresh run on the saved project loads at start; its canvas dump must equal the one Load
        // gave in the first run, after the post-save edit was thrown away.
        HostRun again = Run("frames 100\ndump Canvas/NodesComponent\ndump Canvas/Prompt\ncall Canvas/Manager MainManager.GetID", run.Project);
        string[] d = again.Dumps();
        Assert.Equal(d[0], saved[1]);
        Assert.Contains("text=\"加载成功！\"", saved[2]);
        Assert.Contains("Graph(Clone) [Graph]", d[0]);
        Assert.Contains("Container [ComponentContainer] pos=(0.0, 0.0, 0.0) size=(170.0, 110.0)", d[0]);
        Assert.Contains("          Text [Text] text=\"模型:示例模型\"", d[0]);
        Assert.Contains("text=\"显示\"", d[0]);
        Assert.Equal(1, Count(d[0], "Line(Clone) [Line]"));
        Assert.Contains("text=\"加载成功！\"", d[1]);
        // The counter goes on from the saved one (each restored wire's Awake also draws an ID).
        Assert.True(int.Parse(Regex.Match(again.Output, "=> (\\d+)").Groups[1].Value) > int.Parse(data[6]));
    }

    [Fact]
    public void LoadNestsGroupsAndHidesTheWiresOfAClosedGroup()
    {
        // Group 29 holds group 30, which is closed (isOpen 0) and holds block 10; wire 40 joins
        // block output 11 to the inner group's right port 31; 12 and -7 are the canvas offset and
        // 99 the counter.
        string project = Project(string.Join("\n", new[] {
            "[{\"id\":\"10\",\"name\":\"a\",\"type\":1,\"graphID\":\"30\",\"x\":5,\"y\":-6,\"rightNodeList\":[{\"id\":\"11\",\"type\":1,\"nodeName\":\"out\",\"linesID\":[\"40\"]}]}]",
            "[{\"id\":\"40\",\"nodeStartID\":\"11\",\"nodeEndID\":\"31\"}]",
            "[{\"id\":\"29\",\"name\":\"outer\",\"child_graph\":[\"30\"],\"x\":100,\"y\":400,\"width\":300,\"height\":200,\"isOpen\":1,"
            + "\"leftNodeList\":[{\"id\":\"32\",\"type\":0,\"nodeName\":\"l\"}]},"
            + "{\"id\":\"30\",\"name\":\"inner\",\"parent_graph\":\"29\",\"componentList\":[\"10\"],\"x\":20,\"y\":-30,\"width\":200,\"height\":100,\"isOpen\":0,"
            + "\"rightNodeList\":[{\"id\":\"31\",\"type\":1,\"nodeName\":\"r\",\"linesID\":[\"40\"]}]}]",
            "[]", "12", "-7", "99" }));
        string[] d = Run("frames 100\ndump Canvas/NodesComponent\nscroll -1\nframes 1\nclick Canvas/TopFrameUI/Load\nframes 2\ndump " + G + "/Container/LeftNodes", project).Dumps();
        // Skips to the second Graph(Clone) in the dump, the inner group nested in the outer one.
        string inner = d[0].Substring(d[0].IndexOf("Graph(Clone)", d[0].IndexOf("Graph(Clone)") + 1));
        Assert.Contains("NodesComponent [ComponentContainer] pos=(12.0, -7.0, 0.0)", d[0]);
        Assert.Contains("Graph(Clone) [Graph] pos=(20.0, -30.0, 0.0)", inner);
        Assert.Contains("Icon [GraphIcon] pos=(0.0, 0.0, 0.0) size=(0.0, 50.0)", inner);
        Assert.Contains("text=\"inner\"", inner);
        // The closed group's container is inactive, and the wire into it is dumped inactive too.
        Assert.Contains("Container [ComponentContainer] (inactive) pos=(0.0, 0.0, 0.0) size=(200.0, 100.0)", inner);
        Assert.Contains("Component_Model(Clone) [Image G_Component] color=" + White + " pos=(5.0, -6.0, 0.0)", inner);
        Assert.Contains("Line(Clone) [Line] (inactive)", d[0]);
        // Loaded on the zoomed-out canvas, the group's ports keep their own scale.
        Assert.Contains("LeftNode(Clone) [Node]", d[1]);
        Assert.DoesNotContain("scale", d[1]);
    }

    [Fact]
    public void LoadOfAShortOrMissingFileLeavesTheCanvasWithAWarning()
    {
        // The three-line file is too short: the load at start and the Load click each log a
        // warning, and the block placed before the click stays.
        HostRun again = Run("frames 100\nmouse 400 300\ndown " + Pal + "2\nup " + Pal + "2\nclick Canvas/TopFrameUI/Load\nframes 2\ndump Canvas/NodesComponent/Components",
            Project("[]\r\n[]\r\n[]"));
        Assert.Equal(2, Count(again.Output, "Warning: 文件读取失败："));
        Assert.Contains("示例模型", again.Dumps()[0]);
        // Started without a project argument, the run warns that the data file could not be found.
        Assert.Contains("Warning: 文件读取失败：Could not find file", Run("frames 100").Output);
    }

    [Fact]
    public void WireRulesRefuseSameTypeRepeatedAndCrossGroupPorts()
    {
        string gl = G + "/Container/LeftNodes/LeftNode(Clone)", gr = G + "/Container/RightNodes/RightNode(Clone)", a = G + "/Container/Component_Model(Clone)/RightNode(Clone)";
        // After the merge, path A names B, the only block left on the canvas, and a names A inside
        // the group; neither A to B directly nor A to the group's input makes a wire, while A to
        // the group's output and that output on to B make two.
        HostRun run = Run(Blocks + "down " + A + "/RightNode(Clone)\nenter " + A + "/RightNode(Clone)#1\ndump " + Lines + "\nup " + A + "/RightNode(Clone)\nframes 1\n"
            + AB + AB + "dump " + Lines + "\n" + Merge + "down " + G + " 1\nclick Canvas/Menu_Graph/AddInput\ndown " + G + " 1\nclick Canvas/Menu_Graph/AddOutput\n"
            + Wire(a, A + "/LeftNode(Clone)") + Wire(a, gl) + "dump " + Lines + "\n" + Wire(a, gr) + Wire(gr, A + "/LeftNode(Clone)") + "dump " + Lines);
        string[] d = run.Dumps();
        // A drag from A's output over another output never turns green.
        Assert.DoesNotContain(Green, d[0]);
        // Wiring A to B twice leaves a single wire.
        Assert.Equal(1, Count(d[1], "Line(Clone) [Line]"));
        Assert.Equal(0, Count(d[2], "Line(Clone) [Line]"));
        Assert.Equal(2, Count(d[3], "Line(Clone) [Line]"));
    }
}
