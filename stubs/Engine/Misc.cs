// Engine stand-in (not Unity): application, time, input, logging, assets, rendering parts, WWW and scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        /// <summary>Set by the start: the project's Assets folder.</summary>
        public static string dataPath { get; set; }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        /// <summary>
        /// This only logs the address, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// A fixed 0.02 here, while Unity gives the real time of the last frame.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        public static int frameCount { get; internal set; }
    }

    /// <summary>Mouse state fed by the player; a press, release or scroll counts on the next frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly List<KeyValuePair<int, bool>> presses = new List<KeyValuePair<int, bool>>();
        internal static float scrollNext;
        static float scroll;

        internal static void Press(int button, bool isDown) { presses.Add(new KeyValuePair<int, bool>(button, isDown)); }
        internal static void NextFrame()
        {
            Array.Clear(down, 0, 3);
            Array.Clear(up, 0, 3);
            foreach (KeyValuePair<int, bool> p in presses)
            {
                if (p.Value && !held[p.Key]) down[p.Key] = true;
                if (!p.Value && held[p.Key]) up[p.Key] = true;
                held[p.Key] = p.Value;
            }
            presses.Clear();
            scroll = scrollNext;
            scrollNext = 0;
        }
        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }
        /// <summary>
        /// Only the scroll-wheel axis has a value here; other names give 0, where Unity reads
        /// defined axes and throws for undefined ones.
        /// </summary>
        public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scroll : 0; }
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
    public enum LightType { Spot, Directional, Point, Area }
    public enum TextureFormat { RGBA32 = 4, DXT1 = 10 }

    public class Texture : Object
    {
        public int width, height;
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// The format and mipmap arguments are ignored.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
    }
    public class Sprite : Object
    {
        public Texture2D texture;
        /// <summary>
        /// rect and pivot are ignored; only the texture is kept.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
    }
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
    }
    public class Mesh : Object { }

    public class Renderer : Behaviour
    {
        /// <summary>
        /// A plain shared field, while Unity's materials property hands out instanced copies.
        /// </summary>
        public Material[] materials = { new Material() };
    }
    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { public Mesh mesh; }
    public class Collider : Behaviour { }
    public class BoxCollider : Collider { }
    public class MeshCollider : Collider { }
    public class Light : Behaviour { public LightType type = LightType.Point; }
    public class Camera : Behaviour { }
    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
    }
    public class AnimatorControllerParameter { public string name; }
    public class Animator : Behaviour
    {
        public AnimatorControllerParameter[] parameters = new AnimatorControllerParameter[0];
    }

    public struct Ray { }
    public struct RaycastHit { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int startFrame = Time.frameCount;
        public bool isDone { get; internal set; }
        public float progress { get { return isDone ? 1 : Math.Min(0.9f, (Time.frameCount - startFrame) * 0.45f); } }
    }

    public class AssetBundle : Object
    {
        /// <summary>The prefab asset registered under that name (the bundle files are blank placeholders).</summary>
        public Object LoadAsset(string name) { return Player.BundleAsset(name); }
        /// <summary>
        /// Does nothing, while Unity frees the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class WWWForm
    {
        internal readonly List<string> fields = new List<string>();
        public void AddField(string fieldName, string value) { fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    /// <summary>
    /// A file:// read (done on the frame after the request) or an HTTP GET/POST (done when the answer
    /// has come; the player waits for it before the next frame).
    /// </summary>
    public class WWW : IDisposable
    {
        readonly int startFrame = Time.frameCount;
        readonly Task task;
        byte[] data;
        string fail;
        public string url { get; private set; }

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url.StartsWith("file://"))
            {
                string path = url.Substring(7);
                if (File.Exists(path)) data = File.ReadAllBytes(path);
                else fail = "Couldn't open file " + path;
                return;
            }
            task = Task.Run(() => Fetch(form));
            Player.Network(task);
        }

        void Fetch(WWWForm form)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    if (form == null) data = client.DownloadData(url);
                    else
                    {
                        client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                        data = client.UploadData(url, "POST", Encoding.UTF8.GetBytes(string.Join("&", form.fields.ToArray())));
                    }
                }
            }
            catch (WebException e)
            {
                HttpWebResponse response = e.Response as HttpWebResponse;
                fail = response != null ? (int)response.StatusCode + " " + response.StatusDescription : e.Message;
            }
        }

        public bool isDone { get { return task != null ? task.IsCompleted : Time.frameCount > startFrame; } }
        /// <summary>
        /// A fixed 0.5 until done, where Unity reports real progress.
        /// </summary>
        public float progress { get { return isDone ? 1 : 0.5f; } }
        public string error { get { return isDone ? fail : null; } }
        public byte[] bytes { get { return isDone ? data ?? new byte[0] : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public AssetBundle assetBundle { get { return isDone && fail == null && task == null ? new AssetBundle { name = Path.GetFileName(url) } : null; } }
        /// <summary>The image's content is not decoded: the texture only takes the file's name.</summary>
        public void LoadImageIntoTexture(Texture2D tex) { tex.name = Path.GetFileNameWithoutExtension(url.Replace('\\', '/')); }
        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Player.LoadSceneAsync(sceneName); }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>The scripts import this namespace but call nothing in it.</summary>
    internal static class NetworkingNamespace { }
}
