using UnityEngine;

/// <summary>
/// The scene "UI" as the start builds it: each area of the program adds the objects its scripts
/// look up (UIScene.*.cs), and registers the prefab assets they load or instantiate.
/// </summary>
static partial class UIScene
{
    /// <summary>Prefab assets, registered once before the start scene loads.</summary>
    public static void Assets()
    {
        ARAssets();
        LightAssets();
        MaterialAssets();
        NodeCanvasAssets();
    }

    /// <summary>Builds the scene's objects; their Awake runs after this returns, in creation order.</summary>
    public static void Build()
    {
        GameObject canvas = new GameObject("Canvas");
        BuildAR(canvas);
        BuildLights(canvas);
        BuildMaterials(canvas);
        BuildNodeCanvas(canvas);
    }

    /// <summary>A new object under parent.</summary>
    public static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static partial void ARAssets();
    static partial void LightAssets();
    static partial void MaterialAssets();
    static partial void NodeCanvasAssets();
    static partial void BuildAR(GameObject canvas);
    static partial void BuildLights(GameObject canvas);
    static partial void BuildMaterials(GameObject canvas);
    static partial void BuildNodeCanvas(GameObject canvas);
}
