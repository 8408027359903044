/*
 * Opens the AR panel's two sub-panels when its buttons are pressed. When the login value is "AR",
 * it also asks ARCameraInit to create the recognition image one frame after Start.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// AR场景面板：打开AR场景时生成识别图，按钮打开导出面板与帮助面板
/// </summary>
public class ARUI : MonoBehaviour
{
    public static ARUI Instance;
    /// <summary>识别图的地址</summary>
    public string identifyStr;
    public GameObject exportPanel, helpPanel;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // For any other value no recognition image is created.
        if (LoginUI.value == "AR")
        {
            StartCoroutine(InitIdentify());
        }
    }

    /// <summary>
    /// 等一帧，ARCameraInit 的 Start 已运行后再生成识别图
    /// </summary>
    IEnumerator InitIdentify()
    {
        // Yielding null resumes on the next frame, after every Start of the current frame has run.
        yield return null;
        ARCameraInit.Instance.Init(true);
    }

    /// <summary>
    /// 打开导出面板
    /// </summary>
    public void OpenExport()
    {
        exportPanel.SetActive(true);
        exportPanel.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 打开帮助面板
    /// </summary>
    public void OpenHelp()
    {
        helpPanel.SetActive(true);
    }
}
