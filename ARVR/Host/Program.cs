using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part for this project. It builds the prefab assets and the two scenes
/// the scripts expect, then runs the player on standard input.
/// Arguments: AR|VR, the user's name, the project folder.
/// </summary>
static class Program
{
    static void Main(string[] args)
    {
        // Started by a Windows-style path (ToolUpdate), Mono takes the wrong base folder: look beside the exe.
        string dir = Path.GetDirectoryName(typeof(Program).Assembly.Location.Replace('\\', '/'));
        AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
        {
            string file = Path.Combine(dir, new AssemblyName(e.Name).Name + ".dll");
            return File.Exists(file) ? Assembly.LoadFrom(file) : null;
        };
        Init(dir, args);
    }

    static void Init(string dir, string[] args)
    {
        // Set before any script's class is touched, as the engine does.
        Application.dataPath = FindAssets(dir);
        Start(args);
    }

    static void Start(string[] args)
    {
        string value = args.Length > 0 ? args[0] : "AR";
        string name = args.Length > 1 ? args[1] : "user";
        all_project.btn_path = Path.GetFullPath(args.Length > 2 ? args[2] : Path.Combine(Application.dataPath, "../Example")).Replace('\\', '/').TrimEnd('/') + "/";
        Console.WriteLine("591ARVR_Start " + value + " " + name + " " + all_project.btn_path);

        Player.AddAssets(() =>
        {
            GameObject login = Player.Asset("LoginUI");
            login.AddComponent<LoginUI>();
            UIScene.Child(login, "FilledImage");
            UIScene.Child(login.transform.Find("FilledImage").gameObject, "Image").AddComponent<Image>();
            UIScene.Child(login, "Text").AddComponent<Text>();
            Player.AddBundleAsset(login);
            Player.AddBundleAsset(new Texture2D(10, 10) { name = "loginBack" });
            UIScene.Assets();
        });
        Player.AddScene("Start", () =>
        {
            new GameObject("Canvas");
            GameObject loader = new GameObject("GetAssetBundle");
            loader.AddComponent<GetAssetBundle>();
            UnityEngine.Object.DontDestroyOnLoad(loader);
            UIScene.Child(new GameObject("Container"), "Cube").AddComponent<MeshRenderer>().enabled = false;
        });
        Player.AddScene("UI", UIScene.Build);
        Player.LoadScene("Start");

        // Once loading has finished: the scene chooser's step, which this part of the program does not hold.
        bool chosen = false;
        Player.OnFrame += () =>
        {
            if (chosen || !GetAssetBundle.Instance.isBo) return;
            chosen = true;
            LoginUI.loginUI.gameObject.SetActive(true);
            LoginUI.loginUI.SetScene(value, name);
        };
        Player.Run(Console.In);
    }

    /// <summary>ARVR/Assets, found upwards from the exe.</summary>
    static string FindAssets(string dir)
    {
        for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
        {
            if (Directory.Exists(Path.Combine(d.FullName, "Assets/StreamingAssets"))) return Path.Combine(d.FullName, "Assets");
            if (Directory.Exists(Path.Combine(d.FullName, "ARVR/Assets/StreamingAssets"))) return Path.Combine(d.FullName, "ARVR/Assets");
        }
        throw new DirectoryNotFoundException("ARVR/Assets");
    }
}
