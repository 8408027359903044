/*
 * Closes the AR help panel from either close button by calling the static nzq.ARHelp_op with
 * "inactive" through test_global, and opens a help page in the system browser from but.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;

public class ARHelpUI : MonoBehaviour
{
    public static ARHelpUI Instance;
    GameObject parentGO;
    Button closeButton1, closeButton2;
    /// <summary>
    /// Assigned in the Inspector, since Awake does not look it up.
    /// </summary>
    public Button but;
    string url;
    void Awake()
    {
        parentGO = gameObject;
        Instance = GetComponent<ARHelpUI>();
        closeButton1 = parentGO.transform.Find("CloseButton1").GetComponent<Button>();
        closeButton2 = parentGO.transform.Find("CloseButton2").GetComponent<Button>();
        url = "http://forum.example/forum-2-1.html";
    }

    // Use this for initialization
    void Start()
    {
        closeButton1.onClick.AddListener(delegate() {
            OnClose();
        });
        closeButton2.onClick.AddListener(delegate () {
            OnClose();
        });
        but.onClick.AddListener(delegate () {
            Application.OpenURL(url);
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnClose() {
        test_global.InvokeStatic("nzq.ARHelp_op", "inactive", null);
    }
}
