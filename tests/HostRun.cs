using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the built start under mono on a fresh copy of the example project, feeding player commands.</summary>
public class HostRun
{
    public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
    public static readonly string Root = Up(Bin);
    public string Output, Project, Dir;

    static string Up(string dir)
    {
        while (!File.Exists(Path.Combine(dir, "ARVR.sln"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        return dir;
    }

    public static string NewDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "arvr-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static void CopyDir(string from, string to)
    {
        foreach (string d in Directory.GetDirectories(from, "*", SearchOption.AllDirectories)) Directory.CreateDirectory(d.Replace(from, to));
        Directory.CreateDirectory(to);
        foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories)) File.Copy(f, f.Replace(from, to), true);
    }

    /// <summary>Copies the built start, ToolUpdate and their assemblies into dir.</summary>
    public static void CopyProgram(string dir)
    {
        foreach (string f in Directory.GetFiles(Bin))
            if (f.EndsWith(".dll") || f.EndsWith(".exe")) File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
    }

    /// <summary>Runs exe under mono with MONO_IOMAP=all in dir; returns stdout and stderr.</summary>
    public static string Mono(string exe, string args, string dir, string input)
    {
        ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + args)
        {
            WorkingDirectory = dir, UseShellExecute = false,
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
        };
        info.EnvironmentVariables["MONO_IOMAP"] = "all";
        using (Process p = Process.Start(info))
        {
            var error = p.StandardError.ReadToEndAsync();
            p.StandardInput.Write(input);
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit(120000);
            return output + error.Result;
        }
    }

    public static HostRun Run(string mode, string user, string commands, string project = null)
    {
        HostRun run = new HostRun { Dir = NewDir() };
        run.Project = project ?? Path.Combine(run.Dir, "project");
        if (project == null) CopyDir(Path.Combine(Root, "ARVR/Example"), run.Project);
        run.Output = Mono(Path.Combine(Bin, "591ARVR_Start.exe"), mode + " " + user + " \"" + run.Project + "\"", run.Dir, commands + "\nquit\n");
        return run;
    }

    /// <summary>The text each dump printed, in order.</summary>
    public string[] Dumps()
    {
        return Output.Split(new[] { "> dump " }, StringSplitOptions.None).Skip(1)
            .Select(s => s.Split(new[] { "\n> " }, 2, StringSplitOptions.None)[0]).ToArray();
    }

    /// <summary>The dump line of the object at the end of path (its name followed by " [").</summary>
    public string Line(string name)
    {
        return Output.Split('\n').Select(l => l.Trim()).LastOrDefault(l => l.StartsWith(name + " ["));
    }
}
