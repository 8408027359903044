/*
 * Runs the built start program under mono through HostRun and checks what it prints and the files
 * it writes. Each run gets a fresh temp working directory and, unless a project path is passed
 * back in, a fresh copy of the example project. A run is given a mode (AR, or VR once), a user
 * name and a command script fed on standard input. Each script begins with Open, and HostRun.Run
 * appends quit. Tests that check a reopening pass the first run's Project to later runs, so those
 * runs read the files the earlier run saved.
 */
using System.IO;
using Xunit;

/// <summary>The AR scene through the start: scene files, recognition image, export/help panels, palette, NeedJson.</summary>
public class ARTests
{
    /// <summary>
    /// Every script here starts with this line, so all runs share the same start before their own
    /// steps. Run appends quit, while the direct Mono calls below add "quit\n" themselves.
    /// </summary>
    const string Open = "frames 100\n";

    /// <summary>
    /// Files land either in the run's working directory (Dir), which is where the per-user
    /// Create.config is checked, or in its Project copy.
    /// </summary>
    static string Read(string dir, string file)
    {
        return File.ReadAllText(Path.Combine(dir, file));
    }

    [Fact]
    public void OpeningASceneWritesTheUsersMenuFileFromItsPart()
    {
        // The config file is named from the user argument plus "Create.config", so tom gives
        // tomCreate.config. It is looked for in Dir, not in the project.
        HostRun ar = HostRun.Run("AR", "tom", Open);
        string config = Read(ar.Dir, "tomCreate.config");
        Assert.Contains("<ar>", config);
        Assert.Contains("<ui4>", config);
        Assert.DoesNotContain("<vr>", config);
        Assert.Contains("<Identify>", Read(ar.Project, "AR.xml"));
        Assert.Contains("Scene: UI", ar.Output);

        // A second user in VR mode gets its own file, annCreate.config, with the vr part.
        HostRun vr = HostRun.Run("VR", "ann", Open + "dump ParentObj");
        Assert.Contains("<vr>", Read(vr.Dir, "annCreate.config"));
        // Only the AR scene makes the recognition image and its XML.
        Assert.DoesNotContain("识别图", vr.Output);
        Assert.False(File.Exists(Path.Combine(vr.Project, "AR.xml")));

        // A built player ships StreamingAssets but not the script folder.
        string player = HostRun.NewDir(), project = Path.Combine(player, "project");
        // Run always starts the exe in Bin under the repo tree. Here the exe and its assemblies
        // are copied into a bare temp folder with only StreamingAssets beside them, and started
        // there with player as the working directory.
        HostRun.CopyProgram(player);
        HostRun.CopyDir(Path.Combine(HostRun.Root, "ARVR/Assets/StreamingAssets"), Path.Combine(player, "Assets/StreamingAssets"));
        HostRun.CopyDir(Path.Combine(HostRun.Root, "ARVR/Example"), project);
        HostRun.Mono(Path.Combine(player, "591ARVR_Start.exe"), "AR tom \"" + project + "\"", player, Open + "quit\n");
        Assert.Contains("<ui4>", Read(player, "tomCreate.config"));
    }

    [Fact]
    public void AnExistingUserMenuFileIsKeptAsItIs()
    {
        string dir = HostRun.NewDir(), project = Path.Combine(dir, "project");
        HostRun.CopyDir(Path.Combine(HostRun.Root, "ARVR/Example"), project);
        // The file is written before the start and holds only one ar/ui1 item. The project path
        // below also ends in a slash. Assert.Equal compares the whole text, so any rewrite fails,
        // even an equivalent one.
        string mine = "<Root><ar><ui1><item><lid>7</lid></item></ui1></ar></Root>";
        File.WriteAllText(Path.Combine(dir, "tomCreate.config"), mine);
        string output = HostRun.Mono(Path.Combine(HostRun.Bin, "591ARVR_Start.exe"), "AR tom \"" + project + "/\"", dir, Open + "quit\n");
        Assert.Contains("Scene: UI", output);
        Assert.Equal(mine, Read(dir, "tomCreate.config"));
    }

    [Fact]
    public void OpeningARMakesTheRecognitionImageAndSampleModelAndSavesThem()
    {
        HostRun run = HostRun.Run("AR", "tom", Open + "dump ParentObj");
        Assert.Contains("识别图 [MeshRenderer BoxCollider IdentifyScript]", run.Output);
        Assert.Contains("texture=\"光环4\"", run.Line("识别图"));
        Assert.Contains("name:识别图 [] (inactive)", run.Output);
        // 36 characters of hex digits and hyphens is the length of a hyphenated Guid; the trailing
        // space stops a longer run from matching.
        Assert.Matches("uuid:[0-9a-f-]{36} ", run.Output);
        Assert.StartsWith("示例模型 [OBJ MeshRenderer]", run.Line("示例模型"));
        Assert.Contains("model:IdentifyCube.obj", run.Output);
        Assert.Contains("\"path\":\"Model/IdentifyCube/IdentifyCube.obj\"", Read(run.Project, "arData.txt"));
        // The XML path uses a backslash, while arData.txt above stores the model path with forward
        // slashes.
        Assert.Contains("<IdentifyTexture_path>Texture\\光环4.jpg</IdentifyTexture_path>", Read(run.Project, "AR.xml"));
        Assert.DoesNotContain("Exception", run.Output);
    }

    [Fact]
    public void ReopeningRestoresTheRecognitionDataFromTheXml()
    {
        HostRun first = HostRun.Run("AR", "tom", Open);
        string xml = Path.Combine(first.Project, "AR.xml");
        // Each Replace only matches the exact default text the first run wrote. If that text
        // differs, the file is left unchanged, and the later check for scale 2 and yaw 90 fails.
        File.WriteAllText(xml, File.ReadAllText(xml).Replace("<IdentifyObj_Rot>0,0,0", "<IdentifyObj_Rot>0,90,0")
            .Replace("<IdentifyObj_Scale>1,1,1", "<IdentifyObj_Scale>2,2,2"));

        // Twice, so what the first reopening saved is read back again.
        HostRun.Run("AR", "tom", Open, first.Project);
        HostRun again = HostRun.Run("AR", "tom", Open + "dump ParentObj", first.Project);
        // Line takes the last line starting with "示例模型 [", so this reads the dump of the last
        // reopening only.
        Assert.Contains("scale=(2.0, 2.0, 2.0) euler=(0.0, 90.0, 0.0)", again.Line("示例模型"));
        Assert.Contains("<IdentifyObj_path>Model/IdentifyCube/IdentifyCube.obj</IdentifyObj_path>", File.ReadAllText(xml));
        Assert.Contains("\"path\":\"Model/IdentifyCube/IdentifyCube.obj\"", Read(first.Project, "arData.txt"));

        // No texture path stored: the default image is loaded.
        File.WriteAllText(xml, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(xml), "<IdentifyTexture_path>[^<]*", "<IdentifyTexture_path>"));
        HostRun empty = HostRun.Run("AR", "tom", Open + "dump ParentObj", first.Project);
        Assert.Contains("texture=\"光环4\"", empty.Line("识别图"));
        Assert.DoesNotContain("Exception", empty.Output);
    }

    [Fact]
    public void ExportPanelListsObjectsTogglesRowsAndReleases()
    {
        // The script chooses option 1 in ActionDropdown, then sets ClickActionDropdown to 1 and
        // back to 0, dumping ClickAnimationText2 after each change. It then releases, and finally
        // reopens the panel and cancels.
        HostRun run = HostRun.Run("AR", "tom", Open + "click Canvas/ARUI/ExportButton\nframes 2\ndump Canvas/ARExportUI\n" +
            "choose Canvas/ARExportUI/ActionDropdown 1\nchoose Canvas/ARExportUI/ClickBack/ClickActionDropdown 1\nframes 1\n" +
            "dump Canvas/ARExportUI/ClickBack/ClickAnimationText2\nchoose Canvas/ARExportUI/ClickBack/ClickActionDropdown 0\n" +
            "frames 1\ndump Canvas/ARExportUI/ClickBack/ClickAnimationText2\nclick Canvas/ARExportUI/Release\nframes 2\n" +
            "dump Canvas/ARExportUI\ndump Canvas/ar_publish\nclick Canvas/ARUI/ExportButton\nclick Canvas/ARExportUI/cancel\n" +
            "frames 1\ndump Canvas/ARExportUI");
        Assert.Contains("ARExportUI [DOTweenAnimation ARExportUI] pos=(0.0, 0.0, 0.0)\n", run.Output);
        // Index 0 is the empty entry 空, so value=1 selects the second option, the sample model.
        Assert.Contains("ObjectDropdown [Dropdown] value=1 options=[空|示例模型]", run.Output);
        Assert.Contains("ClickAnimationText2 [Text] (inactive)", run.Output);
        // Line scans the whole output and keeps the last match, including lines nested in the
        // later dumps of the whole panel.
        Assert.Contains("ClickAnimationText2 [Text] text=", run.Line("ClickAnimationText2"));
        Assert.Contains("ar_publish [Image]", run.Output);
        // A zero scale after cancel matches what the DOTweenAnimation stub's DOPlayBackwards sets.
        Assert.Contains("scale=(0.0, 0.0, 0.0)", run.Line("ARExportUI"));
        // Choosing the model copied the recognition image under the new uuid.
        Assert.Equal(2, Directory.GetFiles(Path.Combine(run.Project, "Texture")).Length);
        // This texture path starts with a slash, unlike the model path stored in the same file.
        Assert.Contains("\"Texture\",\"path\":\"/Texture/", Read(run.Project, "arData.txt"));
    }

    [Fact]
    public void HelpPanelOpensTheForumAndBothButtonsClose()
    {
        HostRun run = HostRun.Run("AR", "tom", Open + "click Canvas/ARUI/HelpButton\nframes 1\nclick Canvas/ARHelpUI/ForumButton\n" +
            "click Canvas/ARHelpUI/CloseButton1\nframes 1\ndump Canvas/ARHelpUI\nclick Canvas/ARUI/HelpButton\nframes 1\n" +
            "dump Canvas/ARHelpUI\nclick Canvas/ARHelpUI/CloseButton2\nframes 1\ndump Canvas/ARHelpUI");
        Assert.Contains("OpenURL: http://forum.example/forum-2-1.html", run.Output);
        string[] dumps = run.Dumps();
        // Dumps splits the output at each "> dump ". Index 0 is the state after CloseButton1, 1 is
        // after reopening (shown by pos instead of inactive), and 2 is after CloseButton2.
        Assert.StartsWith("Canvas/ARHelpUI\nARHelpUI [ARHelpUI] (inactive)", dumps[0]);
        Assert.StartsWith("Canvas/ARHelpUI\nARHelpUI [ARHelpUI] pos", dumps[1]);
        Assert.StartsWith("Canvas/ARHelpUI\nARHelpUI [ARHelpUI] (inactive)", dumps[2]);
    }

    [Fact]
    public void PaletteListsEachSceneObjectOnceUnderItsCategory()
    {
        HostRun run = HostRun.Run("AR", "tom", Open + "dump Canvas/TopFrameUI/Mask/Grid");
        // Cutting the output at the grid's dump keeps earlier lines with the same texts from
        // matching.
        string grid = run.Output.Substring(run.Output.IndexOf("> dump Canvas/TopFrameUI"));
        // The category heading is a non-interactable button whose text is 物体. The draggable
        // entries below it carry NodesOnDrag.
        Assert.Contains("prefabBut(Clone) [Button] interactable=False pos=(0.0, 0.0, 0.0)\n    Text [Text] text=\"物体\"", grid);
        Assert.Contains("[Button NodesOnDrag] pos=(0.0, 0.0, 0.0)\n    Text [Text] text=\"识别图\"", grid);
        // Assert.Single on the regex matches requires exactly one entry for the model, so a
        // duplicate listing fails.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(grid, "text=\"示例模型\""));
        Assert.Contains("text=\"AR模板\"", grid);
        Assert.DoesNotContain("天气", grid);
    }

    [Fact]
    public void NeedJsonRecordsDisplayNames()
    {
        // GetName is called with the bare name chair, while SetName was given chair.obj.
        HostRun run = HostRun.Run("AR", "tom", Open + "call NeedJson NeedJson.SetName 椅子 chair.obj\ncall NeedJson NeedJson.GetName chair");
        Assert.Contains("=> 椅子", run.Output);
        Assert.Equal("[{\"cnName\":\"\\u6905\\u5B50\",\"objName\":\"chair\"}]", Read(run.Project, "nameData.txt"));
    }

    [Fact]
    public void GetDestroyDataDeletesTheQueuedFilesAndTheQueue()
    {
        // The project path ends in "/" so file paths below can be built by plain concatenation.
        string dir = HostRun.NewDir(), project = Path.Combine(dir, "p") + "/";
        HostRun.CopyDir(Path.Combine(HostRun.Root, "ARVR/Example"), project);
        string zip = project + "old.zip", image = project + "Texture/光环4.jpg";
        File.WriteAllText(zip, "z");
        // The second entry names a missing png with the same zip. That missing file is expected to
        // appear in the output, while the zip and the existing image are deleted.
        HostRun run = HostRun.Run("AR", "tom", Open + "call NeedJson NeedJson.AddDestroy " + image + " " + zip +
            "\ncall NeedJson NeedJson.AddDestroy " + project + "missing.png " + zip + "\ncall NeedJson NeedJson.GetDestroyData", project);
        Assert.Contains("missing.png", run.Output);
        Assert.False(File.Exists(zip));
        Assert.False(File.Exists(image));
        Assert.False(File.Exists(project + "DestroyData.txt"));

        // What is queued after GetDestroyData in the same run is queued alone.
        HostRun.Run("AR", "tom", Open + "call NeedJson NeedJson.AddDestroy " + image + " " + zip +
            "\ncall NeedJson NeedJson.GetDestroyData\ncall NeedJson NeedJson.AddDestroy " + project + "new.png " + project + "new.zip", project);
        // This second run reuses the project. It queues old.zip again, empties the queue with
        // GetDestroyData, then queues only new.png and new.zip.
        Assert.DoesNotContain("old.zip", Read(project, "DestroyData.txt"));
        Assert.Contains("new.zip", Read(project, "DestroyData.txt"));
        Assert.DoesNotContain("Exception", run.Output);
    }

    [Fact]
    public void FileProgressBarStepsEveryTenthOfASecondWhileNotAboveThePercentage()
    {
        HostRun run = HostRun.Run("AR", "tom", Open + "call Canvas/ProgressBarUI_file ProgressBarUI_fileUI.SetSlider 50\nframes 4\n" +
            "dump Canvas/ProgressBarUI_file/BackImage/BackSlider\nframes 2\ndump Canvas/ProgressBarUI_file/BackImage/BackSlider\nframes 40\n" +
            "dump Canvas/ProgressBarUI_file/BackImage/BackSlider\n" +
            "call Canvas/ProgressBarUI_file ProgressBarUI_fileUI.SetSlider 5\nframes 20\ndump Canvas/ProgressBarUI_file/BackImage/BackSlider");
        string[] dumps = run.Dumps();
        // Dumps come in order: 4 frames after SetSlider 50, then 6, then 46, then 20 frames after
        // SetSlider 5. The trailing space keeps "value=0 " from matching 0.1.
        Assert.Contains("value=0 ", dumps[0]);
        Assert.Contains("value=0.1 ", dumps[1]);
        // 50 % is reached, so one more step is taken.
        Assert.Contains("value=0.6 ", dumps[2]);
        // Lowering the percentage to 5 leaves the value at 0.6 rather than moving it back.
        Assert.Contains("value=0.6 ", dumps[3]);
    }

    [Fact]
    public void UnicodeToGBTurnsEscapesIntoCharacters()
    {
        HostRun run = HostRun.Run("AR", "tom", Open + "call DataBase DataBase.UnicodeToGB \\u4e2d\\u6587abc");
        Assert.Contains("=> 中文abc", run.Output);
    }
}
