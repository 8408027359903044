/*
 * Registers the AR prefab assets and then builds the AR objects of the "UI" scene. ARAssets keeps
 * the recognition-image prefab in arIdentifyImage, and BuildAR later hands that prefab to
 * ARCameraInit, so the assets step must run before the build step. BuildAR wires the export and
 * help panels into ARUI, which opens them from its two buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The AR area of the scene "UI": the recognition image and sample model, NeedJson, the AR panel
/// with its export and help panels, the file progress bar and the hierarchy's category headers.
/// </summary>
static partial class UIScene
{
    /// <summary>
    /// Set by ARAssets and read by BuildAR; it stays null if BuildAR runs first.
    /// </summary>
    static GameObject arIdentifyImage;

    /// <summary>
    /// Three components are added to the prefab assets here: an Image on ar_publish, and a
    /// MeshRenderer with one new Material plus a BoxCollider on the recognition image.
    /// </summary>
    static partial void ARAssets()
    {
        GameObject publish = Player.Asset("ar_publish");
        publish.AddComponent<Image>();
        Player.AddBundleAsset(publish);
        // The recognition image that ARCameraInit.Init instantiates.
        arIdentifyImage = Player.Asset("IdentifyImage");
        arIdentifyImage.AddComponent<MeshRenderer>().materials = new Material[] { new Material() };
        arIdentifyImage.AddComponent<BoxCollider>();
    }

    /// <summary>
    /// Each object is created directly, or as a child of canvas through Child, and gets the script
    /// that looks it up. Awake on these scripts runs only after Build returns.
    /// </summary>
    static partial void BuildAR(GameObject canvas)
    {
        new GameObject("NeedJson").AddComponent<NeedJson>();
        new GameObject("ARCamera").AddComponent<ARCameraInit>().createObj1 = arIdentifyImage;
        new GameObject("ParentObj").AddComponent<ParentObj>();
        GameObject cube = Child(new GameObject("ParentObjcopy"), "IdentifyCube.obj");
        // btn_path always ends in "/", so the model path joins without a doubled or missing
        // separator.
        cube.AddComponent<OBJ>().objPath = all_project.btn_path + "Model/IdentifyCube/IdentifyCube.obj";
        cube.AddComponent<MeshRenderer>().enabled = false;

        GameObject export = Child(canvas, "ARExportUI");
        Child(export, "CloseButton").AddComponent<Button>();
        Child(export, "Release").AddComponent<Button>();
        Child(export, "cancel").AddComponent<Button>();
        Child(export, "BackImage").AddComponent<Image>();
        Dropdown action = Child(export, "ActionDropdown").AddComponent<Dropdown>();
        // The option order matters: index 1, the second entry, is the value the listener below
        // maps to the click section.
        action.AddOptions(new List<string> { "识别显示", "点击交互" });
        Child(export, "ObjectDropdown").AddComponent<Dropdown>();
        GameObject click = Child(export, "ClickBack");
        Child(click, "SoundDropdown").AddComponent<Dropdown>();
        Child(click, "ClickActionDropdown").AddComponent<Dropdown>().AddOptions(new List<string> { "播放动画", "无动画" });
        Child(click, "ClickObjectDropdown").AddComponent<Dropdown>();
        for (int i = 1; i <= 3; i++)
        {
            Child(click, "ClickAnimationText" + i).AddComponent<Text>().text = "动画" + i;
            Child(click, "ClickAnimationDropdown" + i).AddComponent<Dropdown>();
        }
        export.AddComponent<DG.Tweening.DOTweenAnimation>();
        ARExportUI exportUI = export.AddComponent<ARExportUI>();
        // The click section (ClickBack) shows for the second action.
        action.onValueChanged.AddListener(v => exportUI.Get(v == 1));
        // The panel is hidden and scaled to zero. ARUI.OpenExport turns it on and sets its scale
        // back to one.
        export.transform.localScale = Vector3.zero;
        export.SetActive(false);

        GameObject help = Child(canvas, "ARHelpUI");
        Child(help, "CloseButton1").AddComponent<Button>();
        Child(help, "CloseButton2").AddComponent<Button>();
        // The forum button is created and assigned to ARHelpUI.but in a single expression.
        help.AddComponent<ARHelpUI>().but = Child(help, "ForumButton").AddComponent<Button>();
        help.SetActive(false);

        GameObject arObj = Child(canvas, "ARUI");
        ARUI arui = arObj.AddComponent<ARUI>();
        arui.exportPanel = export;
        arui.helpPanel = help;
        Child(arObj, "ExportButton").AddComponent<Button>().onClick.AddListener(arui.OpenExport);
        Child(arObj, "HelpButton").AddComponent<Button>().onClick.AddListener(arui.OpenHelp);

        GameObject bar = Child(canvas, "ProgressBarUI_file");
        Child(Child(bar, "BackImage"), "BackSlider").AddComponent<Slider>();
        bar.AddComponent<ProgressBarUI_fileUI>();

        GameObject hierarchy = Child(canvas, "HierarchyUI");
        // Each header is a Text child whose object name and shown text are the same string, seven
        // in all.
        foreach (string name in new[] { "物体", "图片", "字体", "视频", "音频", "AR模板", "天气" })
        {
            Child(hierarchy, name).AddComponent<Text>().text = name;
        }
        hierarchy.AddComponent<HierarchyUI>();
    }
}
