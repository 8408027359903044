/*
 * Runs the material server as a child process shared by all tests in MaterialTests, and drives the
 * AR and VR starts against it to check the catalogue, paging, downloads and failure handling.
 * MaterialServerRun reads the server root from the project's Config.xml, so the tests and the
 * start talk to the same address. Start does nothing while a process is held and otherwise waits
 * until the token endpoint answers; Stop kills the process, so one test can run with the server
 * down and a later Start launches it again. Downloads are checked through the files written into
 * the run's project folder and through ProjectUI dumps.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The material server (stubs/MaterialServer, built with the solution) as a process on the settings' port.</summary>
public class MaterialServerRun : IDisposable
{
    /// <summary>The server's root, as the settings file names it.</summary>
    public static readonly string Url = System.Xml.Linq.XDocument.Load(Path.Combine(HostRun.Root, "ARVR/Assets/StreamingAssets/Config.xml"))
        .Root.Element("game").Element("url_ip").Value;
    /// <summary>
    /// Null while no server runs; Start and Stop check it so a second launch or a second kill is
    /// skipped.
    /// </summary>
    Process process;

    public void Start()
    {
        if (process != null) return;
        // Standard output is redirected and then read asynchronously by BeginOutputReadLine, so
        // the server's output is drained as it comes instead of filling the pipe.
        ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(HostRun.Root, "stubs/MaterialServer/bin/Debug/net48/MaterialServer.exe") + "\"")
        {
            UseShellExecute = false, RedirectStandardOutput = true
        };
        process = Process.Start(info);
        process.BeginOutputReadLine();
        // Polls up to 100 times, 100 ms apart, about ten seconds in all; only a WebException
        // counts as not ready yet, and any other error escapes at once.
        for (int i = 0; i < 100; i++)
        {
            try { Token(); return; }
            catch (WebException) { System.Threading.Thread.Sleep(100); }
        }
        throw new InvalidOperationException("the material server did not answer (build ARVR.sln first)");
    }

    public void Stop()
    {
        if (process == null) return;
        process.Kill();
        process.WaitForExit();
        process = null;
    }

    public string Token()
    {
        // Pulls the word characters of the "token" JSON value out of the reply; if the pattern
        // does not match, Groups[1].Value is an empty string.
        using (WebClient client = new WebClient())
            return Regex.Match(client.DownloadString(Url + "token"), "\"token\":\"(\\w+)\"").Groups[1].Value;
    }

    /// <summary>
    /// xUnit disposes the class fixture after the last test of MaterialTests, so the server process
    /// does not outlive the run.
    /// </summary>
    public void Dispose() { Stop(); }
}

public class MaterialTests : IClassFixture<MaterialServerRun>
{
    /// <summary>
    /// A hundred frames let the start finish loading before any command.
    /// </summary>
    const string Loaded = "frames 100\n";
    /// <summary>
    /// Three frames after the click give the chair goods list time to arrive.
    /// </summary>
    const string Chairs = Loaded + "click Canvas/EnvironmentObjUI/TypeGrid/家具/椅子\nframes 3\n";
    readonly MaterialServerRun server;

    /// <summary>
    /// xUnit hands the same fixture instance to every instance of this class.
    /// </summary>
    public MaterialTests(MaterialServerRun server)
    {
        this.server = server;
    }

    [Fact]
    public void CatalogueListsTheModesCategoriesWithTheirChildCategoriesAndLabels()
    {
        server.Start();
        HostRun ar = HostRun.Run("AR", "tom", Loaded + "dump Canvas/EnvironmentObjUI/TypeGrid");
        Assert.Contains("家具 [Button] interactable=False", ar.Line("家具"));
        Assert.Contains("text=\"椅子 [木质 现代]\"", ar.Output);
        Assert.Contains("text=\"桌子 [办公]\"", ar.Output);
        Assert.Contains("text=\"台灯 [动画]\"", ar.Output);
        // The AR catalogue has no 场景 entry, while the VR one below lists 房间 and has no 家具.
        Assert.Null(ar.Line("场景"));

        HostRun vr = HostRun.Run("VR", "tom", Loaded + "dump Canvas/EnvironmentObjUI/TypeGrid");
        Assert.Contains("text=\"房间 [室内]\"", vr.Output);
        Assert.Null(vr.Line("家具"));
    }

    [Fact]
    public void PageButtonShowsItsPageIsDisabledAndFillsTheGoToField()
    {
        server.Start();
        HostRun run = HostRun.Run("AR", "tom", Chairs + "click Canvas/EnvironmentObjUI/PageGrid/2\nframes 3\ndump Canvas/EnvironmentObjUI\n"
            + "type Canvas/EnvironmentObjUI/GotoInputField \nframes 2");
        Assert.NotNull(run.Line("沙发"));
        Assert.Null(run.Line("木椅"));
        // Only the clicked page button is disabled; page 1 is clickable again.
        Assert.Contains("interactable=False", run.Line("2"));
        Assert.DoesNotContain("interactable=False", run.Line("1"));
        // The go-to field shows the page number just chosen.
        Assert.Contains("input=\"2\"", run.Line("GotoInputField"));
        // An empty go-to field is passed over.
        Assert.DoesNotContain("Exception", run.Output);
    }

    [Fact]
    public void DownloadingAGoodUnpacksItIntoModelWithItsNameAndListsIt()
    {
        server.Start();
        HostRun run = HostRun.Run("AR", "tom", Chairs + "click Canvas/EnvironmentObjUI/GoodsGrid/木椅\nframes 3\n"
            + "click Canvas/EnvironmentObjUI/TypeGrid/灯具/台灯\nframes 3\nclick Canvas/EnvironmentObjUI/GoodsGrid/台灯\nframes 3\ndump Canvas/ProjectUI");
        string model = Path.Combine(run.Project, "Model");
        Assert.True(File.Exists(Path.Combine(model, "chair/chair.obj")));
        Assert.Equal("木椅", File.ReadAllText(Path.Combine(model, "chair/Name.txt")));
        // The zip is removed once it has been unpacked.
        Assert.False(File.Exists(Path.Combine(model, "chair.zip")));
        Assert.Contains("text=\"木椅\"", run.Line("chair"));
        Assert.Contains("\"objName\":\"chair\"", File.ReadAllText(Path.Combine(run.Project, "nameData.txt")));
        // Animation "1" goes to ABModel/.
        Assert.Equal("台灯", File.ReadAllText(Path.Combine(run.Project, "ABModel/lamp/Name.txt")));
        Assert.Contains("text=\"台灯\"", run.Line("lamp"));
    }

    [Fact]
    public void TwoDownloadsClickedInOneFrameEachUnpackIntoTheFolderOfTheirAnimation()
    {
        server.Start();
        // Both clicks land before any frame passes, so the two downloads are in flight together,
        // and each must still land in its own animation's folder: Model for 沙发, ABModel for 摇椅.
        HostRun run = HostRun.Run("AR", "tom", Chairs + "click Canvas/EnvironmentObjUI/PageGrid/2\nframes 3\n"
            + "click Canvas/EnvironmentObjUI/GoodsGrid/沙发\nclick Canvas/EnvironmentObjUI/GoodsGrid/摇椅\nframes 3");
        Assert.Equal("沙发", File.ReadAllText(Path.Combine(run.Project, "Model/sofa/Name.txt")));
        Assert.Equal("摇椅", File.ReadAllText(Path.Combine(run.Project, "ABModel/rocker/Name.txt")));
    }

    [Fact]
    public void RefusedDownloadsLeaveNothingBehind()
    {
        server.Start();
        // Calls DownLoadMaterial.Load directly with the URL, the zip name, the good's name and
        // three numbers, the last of which is the animation the comments below test.
        string zip = "call DownLoadMaterial DownLoadMaterial.Load " + MaterialServerRun.Url + "goods/zip?name=chair.zip&token=";
        HostRun run = HostRun.Run("AR", "tom", Loaded
            // A zip name that leaves Model/.
            + zip + server.Token() + " ../../chair.zip 木椅 3 1 0\nframes 3\n"
            // A token the server did not issue: the download fails and is dropped.
            + zip + "bad chair.zip 木椅 3 2 0\nframes 3\n"
            // An animation that is neither "0" nor "1" drops the download; the same good loads after it.
            + zip.Replace("chair", "stool") + server.Token() + " stool.zip 圆凳 3 4 2\nframes 3\n"
            + zip.Replace("chair", "stool") + server.Token() + " stool.zip 圆凳 3 4 0\nframes 3\ndump Canvas/ProjectUI");
        // The name that climbs out of Model/ is reported, and no chair.zip appears in run.Dir.
        Assert.Contains("文件名无效！../../chair.zip", run.Output);
        Assert.False(File.Exists(Path.Combine(run.Dir, "chair.zip")));
        Assert.Contains("出错了！url = " + MaterialServerRun.Url + "goods/zip?name=chair.zip&token=bad", run.Output);
        Assert.False(Directory.Exists(Path.Combine(run.Project, "Model/chair")));
        Assert.Null(run.Line("chair"));
        Assert.Contains("text=\"圆凳\"", run.Line("stool"));
    }

    [Fact]
    public void StartKeepsRunningWithTheServerStopped()
    {
        // After Stop the fixture holds no process, so a later test's Start launches a fresh
        // server.
        server.Stop();
        HostRun run = HostRun.Run("AR", "tom", Loaded + "click Canvas/ARUI/HelpButton\nframes 3\ndump Canvas/EnvironmentObjUI/TypeGrid\ndump Canvas/ARHelpUI");
        Assert.Contains("出错了！", run.Output);
        Assert.Contains("TypeGrid [", run.Output);
        Assert.Null(run.Line("家具"));
        // The help panel still opens although the catalogue request failed.
        Assert.DoesNotContain("(inactive)", run.Line("ARHelpUI"));
        Assert.DoesNotContain("Exception", run.Output);
    }
}
