/*
 * Checks the start's loading screen and its update tool. One test runs the AR start for a few
 * frames and reads the progress bar and the opened scene; the other builds a program folder with a
 * newer start and version file under Temp, runs ToolUpdate.exe under mono, and checks that they
 * replaced the old ones and that the start was launched.
 */
using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartUpLoadingStepsTheBarThenOpensTheChosenScene()
    {
        // Four frames catch the bar at 50%; eighty more reach the UI scene, where GetTexture hands
        // back the loginBack texture.
        HostRun run = HostRun.Run("AR", "tom", "frames 4\ndump Canvas/LoginUI\ndump Container\nframes 80\ncall GetAssetBundle GetAssetBundle.GetTexture loginBack");
        string bar = run.Output.Substring(run.Output.IndexOf("> dump Canvas/LoginUI"));
        Assert.Contains("Text [Text] text=\"50%\"", bar);
        // Above 0.3 and up to 0.6 the cube takes the second colour.
        Assert.Contains("Cube [MeshRenderer] material=RGBA(0.286, 0.510, 0.820, 1.000)", bar);
        Assert.Contains("Scene: UI", run.Output);
        Assert.Contains("=> loginBack (Texture2D)", run.Output);
        Assert.DoesNotContain("Exception", run.Output);
    }

    [Fact]
    public void ToolUpdateReplacesTheStartFromTempAndStartsIt()
    {
        string dir = HostRun.NewDir();
        HostRun.CopyProgram(dir);
        HostRun.CopyDir(Path.Combine(HostRun.Root, "ARVR/Assets"), Path.Combine(dir, "Assets"));
        Directory.CreateDirectory(Path.Combine(dir, "Temp"));
        File.Move(Path.Combine(dir, "591ARVR_Start.exe"), Path.Combine(dir, "Temp/591ARVR_Start.exe"));
        // A text stub stands for the old start, so the replacement can be told apart from it.
        File.WriteAllText(Path.Combine(dir, "591ARVR_Start.exe"), "old");
        File.WriteAllText(Path.Combine(dir, "ToolVersion.conf"), "1.0");
        File.WriteAllText(Path.Combine(dir, "Temp/ToolVersion.conf"), "2.0");

        string output = HostRun.Mono(Path.Combine(dir, "ToolUpdate.exe"), "", dir, "");

        Assert.Equal("2.0", File.ReadAllText(Path.Combine(dir, "ToolVersion.conf")));
        Assert.NotEqual("old", File.ReadAllText(Path.Combine(dir, "591ARVR_Start.exe")));
        // Both copies in Temp are moved away, not left behind.
        Assert.False(File.Exists(Path.Combine(dir, "Temp/591ARVR_Start.exe")));
        Assert.False(File.Exists(Path.Combine(dir, "Temp/ToolVersion.conf")));
        Assert.Contains("591ARVR_Start AR user", output);

        // With no copy in Temp the start already there is started again.
        Assert.Contains("591ARVR_Start AR user", HostRun.Mono(Path.Combine(dir, "ToolUpdate.exe"), "", dir, ""));
    }
}
