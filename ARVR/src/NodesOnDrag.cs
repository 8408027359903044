/*
 * Lets a palette item be dragged and turns the drop into a node. Pressing creates a placeholder
 * image under NodesComponent, and dragging moves it with the pointer. Releasing destroys the
 * placeholder and passes GO to TopFrame.Instance together with two JSON array strings. Entries in
 * the first array have type 0 and entries in the second have type 1. The Type field decides which
 * fixed lists are sent, and Model also builds entries from GO's Animator parameters.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/* ---------------------------
 * 功能:脚本挂载节点拖拽生成组件
 * 拖拽生成节点组件
---------------------------*/
public class NodesOnDrag : MonoBehaviour,IPointerDownHandler,IDragHandler,IPointerUpHandler
{
    Ray ray;
    RaycastHit hitInfo ;
    public enum Type
    {
        Button,
        Model,
        Audio,
    }
    public Type type;
    public GameObject GO;
    Texture2D _texture;
    GameObject prefabObj;
    GameObject prefab;
    void Awake()
    {
        // NodesComponent must be active when Awake runs, because GameObject.Find skips inactive
        // objects.
        prefab = GameObject.Find("NodesComponent");
        // A 100 by 100 texture that every placeholder sprite is built from.
        _texture = new Texture2D(100, 100);
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnDrag(PointerEventData eventData)
    {
        // The pointer's screen pixels are written straight into the world position. These match
        // when the parent canvas is in Screen Space Overlay mode.
        prefabObj.transform.position = Input.mousePosition;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // "New Game Object" is the default name that new GameObject() receives. If a placeholder
        // with that name already exists, this press destroys it instead of creating a second one.
        if (null == prefab.transform.Find("New Game Object"))
        {
            prefabObj = new GameObject();
            prefabObj.AddComponent<Image>();
            prefabObj.GetComponent<Image>().sprite = Sprite.Create(_texture, new Rect(0, 0, _texture.width, _texture.height), Vector2.zero);
            prefabObj.transform.SetParent(prefab.transform);
            // Copies this item's local position, but here it is read relative to NodesComponent.
            prefabObj.transform.localPosition = this.transform.localPosition;
            prefabObj.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        }
        else
        {
            Destroy(prefab.transform.Find("New Game Object").gameObject);
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        // Destroy takes effect at the end of the frame, after the node has been added below.
        Destroy(prefabObj);
        switch (type)
        {
            case Type.Button:
                string FromNode = string.Empty;
                // A button sends an empty first string and two fixed type 1 entries.
                string ToNode = "[{\"type\":1,\"nodeName\":\"点击\"},{\"type\":1,\"nodeName\":\"放开\"}]";
                TopFrame.Instance.AddButton(GO, FromNode, ToNode);
                break;
            case Type.Model:
                FromNode = string.Empty;
                ToNode = "[";
                // Each Animator parameter adds one type 0 entry to the first array and one "结束"
                // entry to the second. For example, the parameters Run and Jump give [{type 0
                // Run},{type 0 Jump}] and two "结束" entries before the three fixed ones. Without an
                // Animator, or without parameters, the first string stays empty.
                if (null != GO.GetComponent<Animator>())
                {
                    foreach (AnimatorControllerParameter param in GO.GetComponent<Animator>().parameters)
                    {
                        if (FromNode == string.Empty)
                        {
                            FromNode = "[";
                        }
                        else
                        {
                            FromNode += ",";
                        }
                        FromNode += "{\"type\":0,\"nodeName\":\"" + param.name + "\"}";
                        ToNode += "{\"type\":1,\"nodeName\":\"结束\"}" + ",";
                    }
                }
                if (FromNode != string.Empty)
                {
                    FromNode += "]";
                }
                ToNode += "{\"type\":1,\"nodeName\":\"点击\"},{\"type\":1,\"nodeName\":\"放开\"},{\"type\":1,\"nodeName\":\"触发\"}]";
                TopFrame.Instance.AddModel(GO, FromNode, ToNode);
                break;
            case Type.Audio:
                // Audio always sends three type 0 entries paired with three type 1 "结束" entries.
                FromNode = "[{\"type\":0,\"nodeName\":\"音乐1\"},{\"type\":0,\"nodeName\":\"音乐2\"},{\"type\":0,\"nodeName\":\"音乐3\"}]";
                ToNode = "[{\"type\":1,\"nodeName\":\"结束\"},{\"type\":1,\"nodeName\":\"结束\"},{\"type\":1,\"nodeName\":\"结束\"}]";
                TopFrame.Instance.AddAudio(GO, FromNode, ToNode);
                break;
        }
    }
}
