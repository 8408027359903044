/*
 * Drives the AR export panel: choosing which scene object becomes the identify model and laying
 * out the optional click-action section. Awake caches child controls, fills the object list from
 * ParentObj through ParentObj_ParentObjEvent and collapses the click section; Start wires up the
 * buttons and dropdowns. Each object choice writes the object and its relative model path into
 * ARCameraInit.Instance, sets its image ids and calls SetIdentify, so ARCameraInit and NeedJson
 * must already exist. Closing, cancelling and releasing play the panel's tween backwards, and
 * release also triggers a static operation through test_global.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using System.Collections.Generic;
using System;
/// <summary>
/// AR导出页面
/// </summary>
public class ARExportUI : MonoBehaviour
{
    public static ARExportUI Instance;
    /// <summary>
    /// Layouts as {release x, release y, cancel x, cancel y, background width, background height};
    /// flo is the compact layout and flow the one with the click section shown.
    /// </summary>
    public float[] flo, flow;
    GameObject parentGO, clickBackObj, backImageObj;
    Button closeButton, release, cancel;
    Dropdown actionDropdown, objectDropdown, soundDropdown,
        clickActionDropdown, clickObjectDropdown, clickAnimationDropdown1, clickAnimationDropdown2, clickAnimationDropdown3;
    /// <summary>
    /// Maps each display name to its scene object, with "空" mapped to null; objNameList holds the
    /// same keys in dropdown order, so a dropdown index selects a key.
    /// </summary>
    Dictionary<string, GameObject> objDic = new Dictionary<string, GameObject>();
    List<string> objNameList = new List<string>();
    /// <summary>
    /// Each animation label paired with its dropdown, so both are shown or hidden together.
    /// </summary>
    Dictionary<Text, Dropdown> texDic = new Dictionary<Text, Dropdown>();
    /// <summary>
    /// Duplicate-name counter, reset for each object.
    /// </summary>
    int sum;

    void Awake()
    {
        parentGO = gameObject;
        Instance = GetComponent<ARExportUI>();
        flo = new float[] { 134.9f, -55.5f, 216.3f, -55.5f, 484f, 201f };
        flow = new float[] { 134.9f, -292.6f, 216.3f, -292.6f, 484f, 439f };
        closeButton = parentGO.transform.Find("CloseButton").GetComponent<Button>();
        release = parentGO.transform.Find("Release").GetComponent<Button>();
        cancel = parentGO.transform.Find("cancel").GetComponent<Button>();
        actionDropdown = parentGO.transform.Find("ActionDropdown").GetComponent<Dropdown>();
        objectDropdown = parentGO.transform.Find("ObjectDropdown").GetComponent<Dropdown>();
        soundDropdown = parentGO.transform.Find("ClickBack/SoundDropdown").GetComponent<Dropdown>();
        clickBackObj = parentGO.transform.Find("ClickBack").gameObject;
        backImageObj = parentGO.transform.Find("BackImage").gameObject;
        clickActionDropdown = parentGO.transform.Find("ClickBack/ClickActionDropdown").GetComponent<Dropdown>();
        clickObjectDropdown = parentGO.transform.Find("ClickBack/ClickObjectDropdown").GetComponent<Dropdown>();
        texDic.Add(parentGO.transform.Find("ClickBack/ClickAnimationText1").GetComponent<Text>(), parentGO.transform.Find("ClickBack/ClickAnimationDropdown1").GetComponent<Dropdown>());
        texDic.Add(parentGO.transform.Find("ClickBack/ClickAnimationText2").GetComponent<Text>(), parentGO.transform.Find("ClickBack/ClickAnimationDropdown2").GetComponent<Dropdown>());
        texDic.Add(parentGO.transform.Find("ClickBack/ClickAnimationText3").GetComponent<Text>(), parentGO.transform.Find("ClickBack/ClickAnimationDropdown3").GetComponent<Dropdown>());
        ParentObj_ParentObjEvent();
        Get(false);
    }

    /// <summary>
    /// Rebuilds the object list from ParentObj's children tagged Obj, skipping the marker, then
    /// keeps the dropdown selection and pushes it into ARCameraInit.
    /// </summary>
    public void ParentObj_ParentObjEvent()
    {
        objDic.Clear();
        objNameList.Clear();
        objDic.Add("空", null);
        objNameList.Add("空");
        foreach (Transform ParentObjTran in GameObject.Find("ParentObj").transform) {
            if (ParentObjTran.name != "识别图" && ParentObjTran.gameObject.tag == "Obj") {
                foreach (Transform objTran in ParentObjTran.transform) {
                    // Only the first name: child of an object is used; the break below ends the
                    // scan.
                    if (objTran.name.IndexOf("name:") >= 0) {
                        sum = 0;
                        string key = objTran.name.Replace("name:", string.Empty);
                        if (key == string.Empty)
                        {
                            // An empty name falls back to the object's own name.
                            key = ParentObjTran.name;
                        }
                        // Duplicates get a suffix counting from 1: with Cube and Cube1 already
                        // present, a third Cube becomes Cube2.
                        while (objDic.ContainsKey(key))
                        {
                            if (objTran.name.Replace("name:", string.Empty) == string.Empty)
                            {
                                key = ParentObjTran.name + (++sum);
                            }
                            else {
                                key = objTran.name.Replace("name:", string.Empty) + (++sum);
                            }
                        }
                        // For a key such as model.obj, the name NeedJson returns for model is
                        // shown instead, when that name is non-empty.
                        if (key.Split('.').Length > 1 && key.Split('.')[1].ToLower() == "obj" && NeedJson.Instance.GetName(key.Split('.')[0]) != string.Empty)
                        {
                            print(key.Split('.')[1].ToLower());
                            objDic.Add(NeedJson.Instance.GetName(key.Split('.')[0]), ParentObjTran.gameObject);
                            objNameList.Add(NeedJson.Instance.GetName(key.Split('.')[0]));
                        }
                        else
                        {
                            objDic.Add(key, ParentObjTran.gameObject);
                            objNameList.Add(key);
                        }
                        break;
                    }
                }
            }
        }
        objectDropdown.ClearOptions();
        objectDropdown.AddOptions(objNameList);
        if (objectDropdown.options.Count > 0) {
            // The current value is clamped to the new option list; onValueChanged is raised only
            // when that changes it.
            objectDropdown.value = Mathf.Clamp(objectDropdown.value, 0, objectDropdown.options.Count - 1);
            // Index 0 is the null entry, which clears the model.
            ARCameraInit.Instance.Obj = objDic[objNameList[objectDropdown.value]];
            if (objDic[objNameList[objectDropdown.value]] != null && null != objDic[objNameList[objectDropdown.value]].GetComponent<OBJ>())
            {
                // The root is stripped in both backslash and forward-slash form, so
                // C:/proj/Model/a.obj under root C:/proj/ ends up as Model/a.obj.
                ARCameraInit.Instance.objPath = objDic[objNameList[objectDropdown.value]].GetComponent<OBJ>().objPath.Replace(all_project.btn_path.Replace("/", "\\"), string.Empty);
                ARCameraInit.Instance.objPath = ARCameraInit.Instance.objPath.Replace(all_project.btn_path.Replace("\\", "/"), string.Empty);
                NeedJson.Instance.SetPathList("Model", ARCameraInit.Instance.objPath);
            }
            else
            {
                ARCameraInit.Instance.objPath = "Model/IdentifyCube/IdentifyCube.obj";
            }
            // Both ids share a new value, so SetIdentify copies the image under it.
            ARCameraInit.Instance.imageUUID = ARCameraInit.Instance.imageNameUUID = (System.Guid.NewGuid() + UnityEngine.Random.Range(0, 10000).ToString());
            ARCameraInit.Instance.SetIdentify();
        }
    }

    /// <summary>
    /// true shows the click section with the taller layout, e.g. a 484 by 439 background and
    /// release at (134.9, -292.6); false gives 484 by 201 with release at (134.9, -55.5).
    /// </summary>
    public void Get(bool showClick)
    {
        if (showClick)
        {
            backImageObj.GetComponent<RectTransform>().sizeDelta = new Vector2(flow[4], flow[5]);
            release.GetComponent<RectTransform>().anchoredPosition = new Vector2(flow[0], flow[1]);
            cancel.GetComponent<RectTransform>().anchoredPosition = new Vector2(flow[2], flow[3]);
        }
        else
        {
            backImageObj.GetComponent<RectTransform>().sizeDelta = new Vector2(flo[4], flo[5]);
            release.GetComponent<RectTransform>().anchoredPosition = new Vector2(flo[0], flo[1]);
            cancel.GetComponent<RectTransform>().anchoredPosition = new Vector2(flo[2], flo[3]);
        }
        clickBackObj.SetActive(showClick);
    }
    void Start()
    {
        closeButton.onClick.AddListener(delegate ()
        {
            parentGO.GetComponent<DG.Tweening.DOTweenAnimation>().DOPlayBackwards();
        });
        release.onClick.AddListener(delegate ()
        {
            parentGO.GetComponent<DG.Tweening.DOTweenAnimation>().DOPlayBackwards();
            // Activates the post operation by class and method name through reflection.
            test_global.InvokeStatic("nzq.ar_post_op", "active", null);
        });
        cancel.onClick.AddListener(delegate ()
        {
            parentGO.GetComponent<DG.Tweening.DOTweenAnimation>().DOPlayBackwards();
        });

        //clickAction下拉列表监听
        clickActionDropdown.onValueChanged.AddListener((int var) => {
            // Option 0 shows the three animation rows and option 1 hides them; any other index
            // changes nothing.
            if (var == 0) {
                foreach (KeyValuePair<Text, Dropdown> textObj in texDic)
                {
                    textObj.Key.gameObject.SetActive(true);
                    textObj.Value.gameObject.SetActive(true);
                }
            }
            else if (var == 1) {
                foreach (KeyValuePair<Text, Dropdown> textObj in texDic)
                {
                    textObj.Key.gameObject.SetActive(false);
                    textObj.Value.gameObject.SetActive(false);
                }
            }
        });
        
        objectDropdown.onValueChanged.AddListener((int var) => {
            // Index 0, the empty entry, is ignored, so the previous model stays set.
            if (var > 0) {
                ARCameraInit.Instance.Obj = objDic[objNameList[var]];
                if (null != objDic[objNameList[var]].GetComponent<OBJ>())
                {
                    ARCameraInit.Instance.objPath = objDic[objNameList[var]].GetComponent<OBJ>().objPath.Replace(all_project.btn_path.Replace("/", "\\"), string.Empty);
                    ARCameraInit.Instance.objPath = ARCameraInit.Instance.objPath.Replace(all_project.btn_path.Replace("\\", "/"), string.Empty);
                    NeedJson.Instance.SetPathList("Model", ARCameraInit.Instance.objPath);
                }
                else if (null != objDic[objNameList[var]].GetComponent<fbxObj>())
                {
                    ARCameraInit.Instance.objPath = objDic[objNameList[var]].GetComponent<fbxObj>().path.Replace(all_project.btn_path.Replace("/", "\\"), string.Empty);
                    ARCameraInit.Instance.objPath = ARCameraInit.Instance.objPath.Replace(all_project.btn_path.Replace("\\", "/"), string.Empty);
                    NeedJson.Instance.SetPathList("ABModel", ARCameraInit.Instance.objPath);
                }
                else
                {
                    ARCameraInit.Instance.objPath = "Model/IdentifyCube/IdentifyCube.obj";
                }
                // Reuses the current image id rather than a new one, so SetIdentify copies the
                // image again under the same name, deleting the earlier copy first.
                ARCameraInit.Instance.imageUUID = ARCameraInit.Instance.imageNameUUID;
                ARCameraInit.Instance.SetIdentify();
            }
        });
        if (objectDropdown.options.Count > 0)
        {
            // Selects the first real object; the listener above handles it when this changes the
            // value.
            objectDropdown.value = 1;
        }
    }

	// Update is called once per frame
	void Update ()
    {
	
	}
}
