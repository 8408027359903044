/*
 * Runs the loading screen that is shown while the "UI" scene loads. Awake hides it by scaling it
 * to zero and starts a coroutine that waits for Container/Cube to exist. SetScene scales the
 * screen back up, starts the asynchronous scene load and builds XML for the AR or VR choice. While
 * the load runs, SetProgress updates the fill image, the percent text and the cube's colour. It
 * relies on the cube that SetInit found.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/*-----------------------------------
 * 功能:示讯2.0-登录界面
-------------------------------------*/
public class LoginUI : MonoBehaviour
{
    public GameObject go;
    public static LoginUI loginUI;
    GameObject parentGO;
    GameObject canvas;
    /// <summary>
    /// Static, so the last scene type passed to SetScene ("AR" or "VR") stays readable after the
    /// new scene loads.
    /// </summary>
    public static string value;
    Text loginText;
    Image filledImage;
    AsyncOperation async;
    float time;

    void Awake()
    {
        parentGO = this.gameObject;
        loginUI = parentGO.GetComponent<LoginUI>();
        canvas = GameObject.Find("Canvas");
        filledImage = parentGO.transform.Find("FilledImage/Image").GetComponent<Image>();
        loginText = parentGO.transform.Find("Text").GetComponent<Text>();
        StartCoroutine(SetInit());
        // Zero scale hides the screen but keeps the object active, so the coroutines keep running.
        parentGO.transform.localScale = Vector3.zero;

    }
    IEnumerator SetInit()
    {
        yield return 1;

        // Yielding any ordinary value waits one frame, so this checks for the cube once per frame
        // until it appears.
        while (GameObject.Find("Container/Cube") == null)
        {
            yield return 1;
        }
        go = GameObject.Find("Container/Cube");
        go.GetComponent<MeshRenderer>().enabled = true;
    }

    void Start()
    {

    }

    void FixedUpdate()
    {
    }

    IEnumerator loadScene()
    {
        async = SceneManager.LoadSceneAsync("UI");
        // Async load progress is checked once per frame until the load finishes. A value of 0.9
        // fills the bar to 90%, selects the third colour and shows "90%".
        while (!async.isDone)
        {
            SetProgress(async.progress);
            yield return 1;
        }
    }
    /// <summary>
    /// 设置进度条的值（tips1）
    /// </summary>
    /// <param name="_progressFloat">Progress text.</param>
    public void SetProgress(float _progressFloat)
    {
        filledImage.fillAmount = _progressFloat;
        // Progress of 0.25 selects the first colour, and 0.5 selects the second. Above 0.9 no
        // branch runs, so the cube keeps its previous colour.
        if (filledImage.fillAmount <= 0.3f)
        {
            go.GetComponent<MeshRenderer>().materials[0].color = new Color(77.0f / 255, 201 / 255.0f, 231 / 255.0f);
        }
        else if (filledImage.fillAmount <= 0.6f)
        {
            go.GetComponent<MeshRenderer>().materials[0].color = new Color(73 / 255.0f, 130 / 255.0f, 209 / 255.0f);
        }
        else if (filledImage.fillAmount <= 0.9f)
        {
            go.GetComponent<MeshRenderer>().materials[0].color = new Color(27 / 255.0f, 161 / 255.0f, 209 / 255.0f);
        }
        // The int cast truncates the value, so a fill of 0.456 shows "45%".
        loginText.text = (int)(filledImage.fillAmount * 100) + "%";
    }
    /// <summary>
    /// 设置进度条的值（tips2）
    /// </summary>
    /// <param name="_progressFloat">Progress text.</param>

    public void SetData(float _progressFloat)
    {
        SetProgress(_progressFloat);
    }
    ///<summary>
    ///根据所选场景返回AR\VR的场景文件
    ///<para>value 跳转场景类型，name场景名称</para>
    ///</summary>
    public void SetScene(string _value, string _name)
    {
        parentGO.transform.localScale = Vector3.one;
        // The load begins asynchronously, while the XML calls below finish within this same frame.
        // Any value other than "AR" or "VR" only loads the scene.
        StartCoroutine(loadScene());
        value = _value;
        if (_value == "AR")
        {
            CreateXml.CreateInstance().GetCreateXml(_name, "ar");
            //保存拆解xml
            UICreateXml.CreateInstance().createXml();     
        }
        if (_value == "VR")
        {
            CreateXml.CreateInstance().GetCreateXml(_name, "vr");
        }
    }

}
