/*
 * Creates a light object in the scene when this object is clicked. It clones the light panel
 * template found under the Canvas and gives the clone a tag and a layer. The clone and seven of
 * its named children each get hidden "field:value" child objects for uuid, synchro and name. It
 * then adds a Light component of the type that matches the clicked object's name. Awake must run
 * before any click because it looks up the template. After creating the light, OnPointerDown
 * enables the clone's MCamera, passes the clone to AttributeUI.Instance.SetLight and hides the
 * clicked object's parent.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
// 脚本挂点:功能结构中预制的末端
public class LightOnDrag : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// Tag given to every light clone that SetLightType creates.
    /// </summary>
    const string tagString = "Light";
    /// <summary>
    /// Whatever is set in the inspector, Awake replaces this with the Canvas child named
    /// PanelLightObj, which is the template that every light is cloned from.
    /// </summary>
    public GameObject panelLightObj;//保存顶层预设体
    GameObject transformObj;//保存transform下的子物体
    public static Camera mainCamera;
    List<GameObject> lightObjList;//保存灯光添加的预设体
    GameObject canvasObj;
    GameObject prefabObj;//克隆prel预设体（预设体是在场景中）
    GameObject prefabLightObj;//克隆panelLightObj预设体（注意：区分上面的3个预设体）
    GameObject lightObj;
    Ray ray;
    RaycastHit hitInfo ;
    Vector3 mouseMove;
    GameObject gameObj;//添加的灯光物体
    /// <summary>
    /// Only the names of these members matter. SetLightType compares them as strings with the
    /// clicked object's name, so a clickable item must be named exactly Directional, Point or Spot.
    /// </summary>
    enum EnumLightName
    {
        Directional=0,
        Point=1,
        Spot=2,
    }
    public enum EnumObjLayer
    {
        /// <summary>
        /// Cast to int and used as the layer number (8) of each clone.
        /// </summary>
        transform = 8
    }
    void Awake()
    {
        // GameObject.Find only returns active objects, so the Canvas must be active when Awake
        // runs.
        canvasObj = GameObject.Find("Canvas");
        panelLightObj = canvasObj.transform.Find("PanelLightObj").gameObject;
        transformObj = GameObject.Find("transform");
        mouseMove = new Vector3(-1.1f, -1.1f, -1.1f);
    }

    /// <summary>
    /// Hides the template itself, so only the clones that SetLightType activates appear in the
    /// scene.
    /// </summary>
    void Start()
    {
        //关联场景UI“LightObj”预设体
        panelLightObj.SetActive(false);
    }

    /// <summary>
    /// 点击时按当前物体名称创建对应类型的灯光
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        // The type of light comes from this GameObject's name. A name that matches none of the
        // three still produces a clone, but that clone has no Light component.
        SetLightType(this.name);
        // SetLightType has already parented the clone through ParentObj.Instance.SetParent, so
        // this position is relative to that parent.
        prefabLightObj.transform.localPosition = new Vector3(0, 3, 0);
        //获取MCamera脚本并开启相机拖拽按键功能
        prefabLightObj.GetComponent<MCamera>().enabled = true;
        //在AttributeUI面板中更新灯光属性
        AttributeUI.Instance.SetLight(prefabLightObj);
        // Hides the clicked object's parent, and its siblings disappear along with it.
        this.transform.parent.gameObject.SetActive(false);
    }
    
     /// <summary>
     /// 新增或者替换EForge的属性值
     /// </summary>
     /// <param name="go">Go.</param>
     /// <param name="field">Field.</param>
     /// <param name="value">Value.</param>
     public static string insert_value(GameObject go, string field, string value) 
    {
        // Each field is stored as a child object named "field:value". The first child whose name
        // starts with field plus a colon is renamed, and the method returns "update". For example,
        // a child named "name:Old" with field "name" and value "Point" becomes "name:Point". The
        // colon in the prefix keeps a field such as "uuid" from matching a child named
        // "uuidx:...".
        for (int num = 0; num < go.transform.childCount; num++) 
        {
            string value2 = go.transform.GetChild(num).gameObject.name;
            if (value2.StartsWith(field + ":")) 
            {
                go.transform.GetChild(num).name = field + ":" + value;
                return "update";
            }
        }
        // When no child matches, a new inactive child is created under go with the field name, and
        // the method returns "true".
        new GameObject() { name = field + ":" + value, transform = { parent = go.transform } }.SetActive(false);
        return "true";
    }

    /// <summary>
    /// 设置灯光:编辑标识的LightEdit处理程序
    /// </summary>
    public void SetLightType(string name)
    {
        // A new list is made on every call, so lights from earlier clicks are not kept here.
        lightObjList = new List<GameObject>();

        // A clone keeps the active state of its source, and Start deactivates the template, so the
        // clone has to be activated explicitly.
        prefabLightObj = Instantiate(panelLightObj);
        prefabLightObj.SetActive(true);

        //设置光源材质
        prefabLightObj.transform.Find("DirectionalLight").GetComponent<MeshRenderer>().materials = SceneUI.Instance.material1;
        prefabLightObj.transform.Find("PointLight").GetComponent<MeshRenderer>().materials = SceneUI.Instance.material2;
        prefabLightObj.transform.Find("SpotLight").GetComponent<MeshRenderer>().materials = SceneUI.Instance.material3;
        prefabLightObj.layer = (int)EnumObjLayer.transform;
        prefabLightObj.tag = tagString;

        //设置lightInfo的UUID(eforge格式)
        LightOnDrag.insert_value(prefabLightObj, "uuid", System.Guid.NewGuid().ToString());//生成唯一的 UUID
        LightOnDrag.insert_value(prefabLightObj, "synchro", "false");//是否共享
        LightOnDrag.insert_value(prefabLightObj, "name", "灯光");

        LightOnDrag.insert_value(prefabLightObj.transform.Find("Directional").gameObject, "uuid", System.Guid.NewGuid().ToString());
        LightOnDrag.insert_value(prefabLightObj.transform.Find("Directional").gameObject, "synchro", "false");
        LightOnDrag.insert_value(prefabLightObj.transform.Find("Directional").gameObject, "name", "Directional");

        LightOnDrag.insert_value(prefabLightObj.transform.Find("Point").gameObject, "uuid", System.Guid.NewGuid().ToString());
        LightOnDrag.insert_value(prefabLightObj.transform.Find("Point").gameObject, "synchro", "false");
        LightOnDrag.insert_value(prefabLightObj.transform.Find("Point").gameObject, "name", "Point");

        LightOnDrag.insert_value(prefabLightObj.transform.Find("Spot").gameObject, "uuid", System.Guid.NewGuid().ToString());
        LightOnDrag.insert_value(prefabLightObj.transform.Find("Spot").gameObject, "synchro", "false");
        LightOnDrag.insert_value(prefabLightObj.transform.Find("Spot").gameObject, "name", "Spot");

        LightOnDrag.insert_value(prefabLightObj.transform.Find("LightObj").gameObject, "uuid", System.Guid.NewGuid().ToString());
        LightOnDrag.insert_value(prefabLightObj.transform.Find("LightObj").gameObject, "synchro", "false");
        LightOnDrag.insert_value(prefabLightObj.transform.Find("LightObj").gameObject, "name", "LightObj");

        LightOnDrag.insert_value(prefabLightObj.transform.Find("DirectionalLight").gameObject, "uuid", System.Guid.NewGuid().ToString());
        LightOnDrag.insert_value(prefabLightObj.transform.Find("DirectionalLight").gameObject, "synchro", "false");
        LightOnDrag.insert_value(prefabLightObj.transform.Find("DirectionalLight").gameObject, "name", "DirectionalLight");

        LightOnDrag.insert_value(prefabLightObj.transform.Find("PointLight").gameObject, "uuid", System.Guid.NewGuid().ToString());
        LightOnDrag.insert_value(prefabLightObj.transform.Find("PointLight").gameObject, "synchro", "false");
        LightOnDrag.insert_value(prefabLightObj.transform.Find("PointLight").gameObject, "name", "PointLight");

        LightOnDrag.insert_value(prefabLightObj.transform.Find("SpotLight").gameObject, "uuid", System.Guid.NewGuid().ToString());
        LightOnDrag.insert_value(prefabLightObj.transform.Find("SpotLight").gameObject, "synchro", "false");
        LightOnDrag.insert_value(prefabLightObj.transform.Find("SpotLight").gameObject, "name", "SpotLight");

        // LightObj is the child that receives the Light component below.
        lightObj = prefabLightObj.transform.Find("LightObj").gameObject;
        prefabLightObj.transform.localScale = Vector3.one;
        //创建灯光名称
        prefabLightObj.name = GetExml.GetAttribute("PanelLightObj");//设置实例化对象的名称
        ParentObj.Instance.SetParent(null,prefabLightObj);

        //如果点击的是Directional
        if (EnumLightName.Directional.ToString() == name)
        {
            lightObj.AddComponent<Light>().type = LightType.Directional;
            prefabLightObj.transform.Find("DirectionalLight").gameObject.SetActive(true);
        }
        //如果点击的是Point
        if (EnumLightName.Point.ToString() == name)
        {
            lightObj.AddComponent<Light>().type = LightType.Point;
            prefabLightObj.transform.Find("PointLight").gameObject.SetActive(true);
        }
        //如果点击的是Spot
        if (EnumLightName.Spot.ToString() == name)
        {
            lightObj.AddComponent<Light>().type = LightType.Spot;
            prefabLightObj.transform.Find("SpotLight").gameObject.SetActive(true);
        }
    }
}
