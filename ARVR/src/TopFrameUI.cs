/*
 * Builds a scrolling palette of buttons from `HierarchyUI.Instance.onObjList`. Each parent object
 * name other than "天气" gets one non-interactable header button, followed by one draggable
 * `NodesOnDrag` button per child object. The child buttons are inserted right after their header.
 * `typeDic` remembers what each group already holds, so calling `Init` again adds only objects not
 * yet listed. `Awake` also starts loading the saved canvas.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TopFrameUI : MonoBehaviour
{

    public static TopFrameUI Instance;
    private GameObject parentGO;
    private GameObject grid;

    /// <summary>
    /// Parent name mapped to a list whose first element is the header button and whose remaining
    /// elements are the source objects already turned into buttons.
    /// </summary>
    private Dictionary<string, List<GameObject>> typeDic = new Dictionary<string, List<GameObject>>();

    private Button prefabBut;

    /// <summary>
    /// Drag type chosen per group. As a field, it keeps its previous value when a parent name
    /// matches no case.
    /// </summary>
    private NodesOnDrag.Type type;

    /// <summary>
    /// 在时间启动前执行，用于初始化
    /// </summary>
    void Awake()
    {
        Instance = this;
        parentGO = this.gameObject;
        // The palette needs the children "Mask/Grid" and "Mask/Grid/prefabBut". `prefabBut` is
        // cloned for every header and button.
        grid = parentGO.transform.Find("Mask/Grid").gameObject;
        prefabBut = parentGO.transform.Find("Mask/Grid/prefabBut").GetComponent<Button>();
        // Relies on `TopFrame.Instance` already being set by `TopFrame.Awake`.
        TopFrame.Instance.Load();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init()
    {
        foreach (HierarchyUI.OnObj item in HierarchyUI.Instance.onObjList)
        {
            if (item.PareObj.name != "天气")
            {

                // The header is created only the first time a parent name is seen, and it becomes
                // element 0 of that group's list.
                if (!typeDic.ContainsKey(item.PareObj.name))
                {
                    GameObject typeObj = GameObject.Instantiate(prefabBut.gameObject);
                    typeObj.transform.Find("Text").GetComponent<Text>().text = item.PareObj.name;
                    typeObj.transform.SetParent(grid.transform);
                    typeObj.GetComponent<Button>().interactable = false;

                    typeObj.SetActive(true);

                    typeDic.Add(item.PareObj.name, new List<GameObject>() { typeObj });
                }

                var typeObjList = typeDic[item.PareObj.name];

                foreach (GameObject go in item.ButObjList)
                {
                    // `Contains` checks the source object, not a button, so each object gets a
                    // single button across repeated `Init` calls.
                    if (!typeObjList.Contains(go))
                    {
                        GameObject butObj = GameObject.Instantiate(prefabBut.gameObject);
                        butObj.transform.SetParent(grid.transform);
                        butObj.transform.Find("Text").GetComponent<Text>().text = go.name;
                        butObj.GetComponent<Button>().interactable = true;
                        // The parent name picks the drag type: "物体", "图片" and "字体" map to Model,
                        // "视频" and "音频" map to Audio, and "AR模板" maps to Button.
                        switch (item.PareObj.name)
                        {
                            case "物体":
                            case "图片":
                            case "字体":
                                type = NodesOnDrag.Type.Model;
                                break;
                            case "视频":
                            case "音频":
                                type = NodesOnDrag.Type.Audio;
                                break;
                            case "AR模板":
                                type = NodesOnDrag.Type.Button;
                                break;
                        }
                        butObj.AddComponent<NodesOnDrag>();
                        butObj.GetComponent<NodesOnDrag>().GO = go;
                        butObj.GetComponent<NodesOnDrag>().type = type;
                        butObj.SetActive(true);
                        // Inserts the button right after the header and the group's existing
                        // buttons. With the header at sibling index 3 and a list count of 1, the
                        // first button goes to 4 and the next to 5.
                        butObj.transform.SetSiblingIndex(typeObjList[0].transform.GetSiblingIndex() + typeObjList.Count);
                        typeObjList.Add(go);
                    }
                }

                typeDic[item.PareObj.name] = typeObjList;
            }
        }
        // Moves this panel to the last sibling index under "Canvas", so it draws on top of the
        // other children.
        this.transform.SetSiblingIndex(GameObject.Find("Canvas").transform.childCount);
    }
}
