/*
 * Sets up the AR identify scene: a marker plane carrying the identify image and an optional sample
 * model, and keeps the shared identify record in UICreateXml in step with them. Awake picks up any
 * stored record and adds a light, and Start fixes the project root. Init then either reads the
 * stored record through GetIdentify or falls back to defaults in InitValue; both start SetTexture
 * to load the image asynchronously. Scene objects carry their metadata as inactive children named
 * "field:value", which SetIdentify reads back before writing the record, the NeedJson paths and
 * the XML. Init must run after Start, since both of its branches build URLs from the root.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ARCameraInit : MonoBehaviour
{
    /// <summary>
    /// createObj1 is the prefab cloned for the marker plane; textureObj and Obj hold the marker and
    /// the model whose placement SetIdentify writes into the record.
    /// </summary>
    public GameObject createObj1, createObj2, Obj, textureObj;
    /// <summary>
    /// pathStr is kept relative to the project root, such as Texture\name.jpg, and nameStr is its
    /// file name; objPath is absolute after InitValue or GetIdentify and relative once ARExportUI
    /// sets it, and SetIdentify strips the root either way.
    /// </summary>
    public string pathStr, nameStr, objPath, objUUID, textureUUID, photographTexturePath, cameraTexturePath, returnTexturePath, restorationTexturePath;
    /// <summary>
    /// imageNameUUID is regenerated by each Init; when imageUUID equals it, SetIdentify copies the
    /// image to a file named after it.
    /// </summary>
    public string imageName, imageNameUUID, imageUUID;
    /// <summary>
    /// The vector (-0.01, -0.01, -0.01) marks "no stored value" for Init.
    /// </summary>
    public Vector3 objPos, objRot, objScale;
    public static ARCameraInit Instance;
    public UICreateXml.IdentifyData _identifyData;
    private GameObject parentGO;
    private Texture2D textObj2D;
    /// <summary>
    /// Project root with backslashes, set in Start and then prefixed to or stripped from relative
    /// texture paths.
    /// </summary>
    private string path;

    void Awake()
    {
        parentGO = gameObject;
        Instance = GetComponent<ARCameraInit>();
        // With a stored record present, Init later takes the GetIdentify branch instead of the
        // defaults.
        if (UICreateXml.CreateInstance()._identifyData != null)
        {
            _identifyData = UICreateXml.CreateInstance()._identifyData;
        }
        photographTexturePath = "Resources/Texture/AR/photographTexture.png";
        cameraTexturePath = "Resources/Texture/AR/cameraTexture.png";
        returnTexturePath = "Resources/Texture/AR/returnTexture.png";
        restorationTexturePath = "Resources/Texture/AR/restorationTexture.png";

        //创建自定义灯光
        GameObject NewGameObject = new GameObject();
        // A directional light lights by rotation alone, so the 100-degree tilt about x matters and
        // the position does not.
        NewGameObject.name = "NewLight";
        Light NewLight = NewGameObject.AddComponent<Light>();
        NewLight.type = LightType.Directional;
        NewGameObject.transform.localEulerAngles = new Vector3(100, 0, 0);
        NewGameObject.transform.localPosition = new Vector3(0, 8, 0);
    }

    void InitValue()
    {
        path = path.Replace("/", "\\");
        pathStr = "Texture\\光环4.jpg";
        url = "file://" + path.Replace("/", "\\") + pathStr;
        nameStr = "光环4.jpg";
        objPath = all_project.btn_path + "Model/IdentifyCube/IdentifyCube.obj";
        // The sentinel vectors tell Init to keep the sample model's own rotation and scale.
        objPos = new Vector3(-0.01f, -0.01f, -0.01f);
        objRot = new Vector3(-0.01f, -0.01f, -0.01f);
        objScale = new Vector3(-0.01f, -0.01f, -0.01f);
        NeedJson.Instance.SetPathList("Texture", pathStr);
        NeedJson.Instance.SetPathList("Model", "Model/IdentifyCube/IdentifyCube.obj");
        // Loading finishes later, so textObj2D may still be unset when Init applies it to a new
        // marker; SetTexture then assigns the texture to the marker itself.
        StartCoroutine(SetTexture());
    }

    void Start()
    {
        path = all_project.btn_path.Replace("/", "\\");
    }

    public void Init(bool createImage)
    {
        // A GUID string with a number from 0 to 9999 appended, e.g. the 36-character GUID followed
        // by "42".
        imageNameUUID = (System.Guid.NewGuid() + Random.Range(0, 10000).ToString());
        //如果有图片拿图片
        if (_identifyData != null)
        {
            GetIdentify();
        }
        else
        {
            InitValue();
        }
        //是否创建新的识别图
        if (createImage)
        {
            GameObject textureGoImage = Instantiate(createObj1);
            textureGoImage.name = "识别图";
            textureGoImage.layer = (int)LightOnDrag.EnumObjLayer.transform;
            textureGoImage.tag = "Obj";
            // Metadata is stored as inactive child objects that SetIdentify and ARExportUI parse
            // back by their prefix.
            SetObj(textureGoImage, "model", "Plane.obj");
            SetObj(textureGoImage, "needsave", "true");
            SetObj(textureGoImage, "uuid", System.Guid.NewGuid().ToString());
            SetObj(textureGoImage, "synchro", "false");
            SetObj(textureGoImage, "name", "识别图");
            ParentObj.Instance.SetParent(GameObject.Find("ParentObj"), textureGoImage);
            textureGoImage.GetComponent<MeshRenderer>().enabled = true;
            if (textureGoImage.GetComponent<BoxCollider>())
            {
                textureGoImage.GetComponent<BoxCollider>().enabled = true;
            }
            if (textureGoImage.GetComponent<MeshCollider>())
            {
                textureGoImage.GetComponent<MeshCollider>().enabled = true;
            }
            if (this.textObj2D != null)
            {
                // Only a texture from an earlier finished SetTexture is available here; a load
                // still running assigns its texture to the marker when done.
                textureGoImage.GetComponent<MeshRenderer>().materials[0].mainTexture = this.textObj2D;
                textureGoImage.GetComponent<MeshRenderer>().materials[0].mainTexture.name = "光环4.jpg_textured";
            }
            textureGoImage.transform.position = Vector3.zero;
            textureGoImage.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
            textureGoImage.transform.localEulerAngles = Vector3.zero;
            textureGoImage.AddComponent<IdentifyScript>();
            textureObj = textureGoImage;

            // The sample model is taken over only when the root has no nameData.txt, and it must
            // exist under ParentObjcopy, since Find would otherwise return null.
            if (!System.IO.File.Exists(all_project.btn_path + "nameData.txt"))
            {
                //创建识别物体
                GameObject objGameObject = GameObject.Find("ParentObjcopy/IdentifyCube.obj");
                objGameObject.name = "示例模型";
                objGameObject.layer = (int)LightOnDrag.EnumObjLayer.transform;
                objGameObject.tag = "Obj";
                SetObj(objGameObject, "model", "IdentifyCube.obj");
                SetObj(objGameObject, "needsave", "true");
                SetObj(objGameObject, "uuid", "示例模型");
                SetObj(objGameObject, "synchro", "false");
                SetObj(objGameObject, "name", "示例模型");
                ParentObj.Instance.SetParent(GameObject.Find("ParentObj"), objGameObject);
                if (objGameObject.GetComponent<MeshRenderer>())
                {
                    objGameObject.GetComponent<MeshRenderer>().enabled = true;
                }
                if (objGameObject.GetComponent<BoxCollider>())
                {
                    objGameObject.GetComponent<BoxCollider>().enabled = true;
                }
                if (objGameObject.GetComponent<MeshCollider>())
                {
                    objGameObject.GetComponent<MeshCollider>().enabled = true;
                }
                // Stored rotation and scale are applied unless they hold the sentinel; the
                // position is set to the origin below in either case.
                if (objPos != new Vector3(-0.01f, -0.01f, -0.01f))
                {
                    objGameObject.transform.localPosition = objPos;
                }
                if (objRot != new Vector3(-0.01f, -0.01f, -0.01f))
                {
                    objGameObject.transform.localEulerAngles = objRot;
                }
                if (objScale != new Vector3(-0.01f, -0.01f, -0.01f))
                {
                    objGameObject.transform.localScale = objScale;
                }
                objGameObject.transform.localPosition = Vector3.zero;
                Obj = objGameObject;
            }
            
            //把图片显示在识别图上
            if (Instance != null)
            {
                // Writes the new marker and model into the record, the JSON and the XML.
                Instance.SetIdentify();
            }
        }
    }

    /// <summary>
    /// Gathers the marker's texture path and uuid and the model's path, transform, name and uuid
    /// into the identify record, then saves NeedJson and updates the XML; a missing marker is
    /// looked up by its scene path, and without a stored record a new one is started.
    /// </summary>
    public void SetIdentify()
    {
        if (textureObj == null)
        {
            textureObj = GameObject.Find("ParentObj/识别图");
        }
        if (UICreateXml.CreateInstance()._identifyData != null)
        {
            _identifyData = UICreateXml.CreateInstance()._identifyData;
        }
        else {
            _identifyData = new UICreateXml.IdentifyData();
        }
        if (textureObj != null)
        {
            // Strips the file URL prefix so pathStr is root-relative; a path that is already
            // relative is left unchanged.
            pathStr = pathStr.Replace("file://" + path.Replace("/", "\\"), string.Empty);
            nameStr = pathStr.Replace("Texture\\", string.Empty);
            _identifyData.IdentifyTexture_name = nameStr;
            _identifyData.IdentifyTexture_path = pathStr;
            NeedJson.Instance.SetPathList("Texture", pathStr);
            ARUI.Instance.identifyStr = "file://" + path.Replace("/", "\\") + pathStr;
            foreach (Transform item in textureObj.transform)
            {
                // Picks up the value of the uuid child written by SetObj.
                if (item.name.IndexOf("uuid:") >= 0)
                {
                    textureUUID = item.name.Replace("uuid:", string.Empty);
                    _identifyData.IdentifyTexture_uuid = textureUUID;
                }
            }
        }
        if (Obj != null)
        {
            // Stored relative to the root; a path that is already relative passes through
            // unchanged.
            _identifyData.IdentifyObj_path = objPath.Replace(all_project.btn_path, string.Empty);
            NeedJson.Instance.SetPathList("Model", objPath.Replace(all_project.btn_path, string.Empty));
            _identifyData.IdentifyObj_Pos = Obj.transform.localPosition;
            _identifyData.IdentifyObj_Rot = Obj.transform.localEulerAngles;
            _identifyData.IdentifyObj_Scale = Obj.transform.localScale;
            foreach (Transform item in Obj.transform)
            {
                if (item.name.IndexOf("name:") >= 0)
                {
                    _identifyData.IdentifyObj_name = item.name.Replace("name:",string.Empty);
                }
                else if (item.name.IndexOf("uuid:") >= 0)
                {
                    _identifyData.IdentifyObj_uuid = item.name.Replace("uuid:", string.Empty);
                }
            }
        }
        // True after ARExportUI sets both ids to the same value; the image is then copied under
        // the id with its extension kept, so Texture\a.jpg gives \Texture\<id>.jpg, and the copy
        // is registered as the Texture path.
        if (imageUUID == imageNameUUID)
        {
            string[] nameStrs = pathStr.Split('.');
            imageName = @"\Texture\" + imageNameUUID + @"." + nameStrs[nameStrs.Length - 1];

            // An existing copy is removed first so that the new copy replaces it.
            if (System.IO.File.Exists(all_project.btn_path + imageName))
            {
                System.IO.File.Delete(all_project.btn_path + imageName);
            }
            StartScript.SetByte(all_project.btn_path + pathStr, all_project.btn_path + imageName);
            NeedJson.Instance.SetPathList("Texture", imageName);
        }
        // Replaces any uuid read from the marker's child with the current image id.
        _identifyData.IdentifyTexture_uuid = imageNameUUID;
        NeedJson.Instance.SetJson();
        UICreateXml.CreateInstance()._identifyData = _identifyData;
        UICreateXml.CreateInstance().UpdateXml(null,null,false);
    }

    /// <summary>
    /// Loads the stored record's texture and model fields, where empty strings keep the current
    /// values; position, rotation and scale are always copied. Needs path from Start.
    /// </summary>
    public void GetIdentify()
    {
        if (_identifyData.IdentifyTexture_name != string.Empty)
        {
            nameStr = _identifyData.IdentifyTexture_name;
        }
        if (_identifyData.IdentifyTexture_path != string.Empty)
        {
            // Stored paths may use forward slashes; they are converted to the backslash form that
            // url and its later splitting use.
            pathStr = _identifyData.IdentifyTexture_path.Replace(@"/", @"\");
            url = "file://" + path.Replace("/", "\\") + pathStr;
            NeedJson.Instance.SetPathList("Texture", _identifyData.IdentifyTexture_path);
        }
        else if (url == null)
        {
            // Nothing stored and nothing loaded yet: the default image that InitValue uses.
            pathStr = "Texture\\光环4.jpg";
            url = "file://" + path.Replace("/", "\\") + pathStr;
        }
        ARUI.Instance.identifyStr = url;
        if (_identifyData.IdentifyObj_path != string.Empty)
        {
            objPath = all_project.btn_path + _identifyData.IdentifyObj_path;
            NeedJson.Instance.SetPathList("Model", _identifyData.IdentifyObj_path);
        }
        // Copied unconditionally; Init applies rotation and scale only when they differ from the
        // sentinel.
        objPos = _identifyData.IdentifyObj_Pos;
        objRot = _identifyData.IdentifyObj_Rot;
        objScale = _identifyData.IdentifyObj_Scale;
        NeedJson.Instance.GetJson();
        StartCoroutine(SetTexture());
    }

    /// <summary>
    /// Adds an inactive child named field:value, e.g. "uuid:abc"; because it is inactive, it
    /// neither renders nor collides.
    /// </summary>
    private void SetObj(GameObject obj,string field,string value) {
        GameObject uuidGo = new GameObject();
        uuidGo.name = field + ":" + value;
        uuidGo.transform.SetParent(obj.transform);
        uuidGo.SetActive(false);
    }

    string url;
    Texture2D txt2d;
    /// <summary>
    /// Loads the image at url into a texture, shows it on the marker and derives pathStr and
    /// nameStr back from url; on a load error it only prints the message.
    /// </summary>
    IEnumerator SetTexture()
    {
        string[] strS = url.Split('\\');
        // The file name is the part after the last backslash and is set before loading, so it
        // holds even if the load fails.
        nameStr = strS[strS.Length - 1];
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            // LoadImageIntoTexture resizes the texture to the decoded image.
            txt2d = new Texture2D(4, 4, TextureFormat.DXT1, false);
            www.LoadImageIntoTexture(txt2d);
            textObj2D = txt2d;
            // Expects the marker at ParentObj/识别图 by the time loading finishes.
            GameObject.Find("ParentObj/识别图").GetComponent<MeshRenderer>().materials[0].mainTexture = textObj2D;
            GameObject.Find("ParentObj/识别图").GetComponent<MeshRenderer>().materials[0].mainTexture.name = textObj2D.name;
            pathStr = url.Replace("file://" + path.Replace("/", "\\"), string.Empty);
            nameStr = pathStr.Replace("Texture\\",string.Empty);
        }
        else
        {
            print(www.error);
        }
    }
	// Update is called once per frame
	void Update ()
    {
	    
	}
}
