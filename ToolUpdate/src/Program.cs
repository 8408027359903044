/*
 * Swaps in a launcher executable staged under Temp and restarts it. Matching running instances are
 * killed and awaited first so the file is not in use, then the staged executable and its version
 * config replace the working copies and leave Temp.
 */
using System;
using System.Diagnostics;

namespace ToolUpdate
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Process[] process = Process.GetProcessesByName("591ARVR_Start");
            Process _process = null;
            if (process != null)
            {
                foreach(Process p in process)
                {
                    // Only processes running the launcher from the current directory are killed;
                    // same-named processes elsewhere keep running.
                    if (p.MainModule.FileName == Environment.CurrentDirectory + "\\591ARVR_Start.exe")
                    {
                        _process = p;
                        p.Kill();
                        p.WaitForExit();
                    }
                }
            }
            // Polls the last matched process until it reports exit; after WaitForExit this
            // normally ends at once.
            while (_process != null)
            {
                if(_process.HasExited)
                {
                    _process = null;
                    break;
                }
            }
            if (System.IO.File.Exists(Environment.CurrentDirectory + "\\Temp\\591ARVR_Start.exe"))
            {
                System.IO.File.Copy(Environment.CurrentDirectory + "\\Temp\\591ARVR_Start.exe", Environment.CurrentDirectory + "\\591ARVR_Start.exe",true);
                System.IO.File.Delete(Environment.CurrentDirectory + "\\Temp\\591ARVR_Start.exe");
                // The staged config is copied without its own existence check, so it is expected
                // next to the staged executable.
                System.IO.File.Copy(Environment.CurrentDirectory + "\\Temp\\ToolVersion.conf", Environment.CurrentDirectory + "\\ToolVersion.conf",true);
                System.IO.File.Delete(Environment.CurrentDirectory + "\\Temp\\ToolVersion.conf");
            }
            if (System.IO.File.Exists(Environment.CurrentDirectory + "\\591ARVR_Start.exe"))
            {
                // Runs whether or not an update was applied, so the launcher restarts each time.
                Process.Start(Environment.CurrentDirectory + "\\591ARVR_Start.exe");
            }
            Environment.Exit(0);
        }
    }
}
