/*
 * Loads the startup asset bundles from StreamingAssets and then serves instantiated prefabs and
 * textures from them. Awake starts GetTable, which shows the LoginUI prefab under "Canvas" and
 * reads PrefabsTable.txt and TextureTable.txt. For each listed entry it starts GetABIE or
 * GetTexture, hides the login UI and then sets isBo. Bundles are cached in static dictionaries
 * keyed by lowercased bundle name, so a bundle already cached is not added again. GetName,
 * GetObjName and GetTexture read those caches and can only return what the loading coroutines have
 * already stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GetAssetBundle : MonoBehaviour
{
    /// <summary>
    /// During loading this holds the LoginUI instance, which the coroutines read to report
    /// progress. GetName and GetObjName overwrite it with the object they create.
    /// </summary>
    private GameObject uiObj;
    private GameObject uiObj2;
    /// <summary>
    /// Set to true at the end of GetTable, after a fixed delay. The GetABIE and GetTexture
    /// coroutines it starts are not waited on one by one.
    /// </summary>
    public bool isBo;
    /// <summary>
    /// Holds the bundle loaded from logintexture_asset.unity3d.
    /// </summary>
    public static AssetBundle assetObj;
    public static GetAssetBundle Instance;
    private string[] assetBundleStr = new string[] { };
    /// <summary>
    /// Maps an asset name, as written in PrefabsTable.txt, to the object loaded from its bundle. A
    /// repeated name replaces the earlier object.
    /// </summary>
    public Dictionary<string, UnityEngine.Object> assetBundleObjDic = new Dictionary<string, UnityEngine.Object>();
    /// <summary>
    /// Maps a lowercased bundle name to its loaded bundle. Being static, it is shared by every
    /// instance and outlives this component.
    /// </summary>
    public  static Dictionary<string, AssetBundle> assetBundleDic = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Maps a texture name from TextureTable.txt to the loaded Texture2D.
    /// </summary>
    public  static Dictionary<string, Texture2D> assetBundleTextureDic = new Dictionary<string, Texture2D>();
    public static Dictionary<string, GameObject> objDic= new Dictionary<string, GameObject>();
    private void Awake()
    {
        StartCoroutine(GetTable());
        GetAssetBundle.Instance = GetComponent<GetAssetBundle>();
    }
    public GameObject GetName(string name)
    {
        uiObj = InstantiateAsset(name, true);
        return uiObj;
    }
    private GameObject InstantiateAsset(string name, bool underCanvas)
    {
        // Indexing the dictionary throws KeyNotFoundException for a name GetABIE has not stored
        // yet.
        GameObject temp = (GameObject)Instantiate(assetBundleObjDic[name]);
        temp.name = name;

        if (underCanvas)
        {
            // Only when underCanvas is true is the object parented under the object named "Canvas".
            temp.transform.parent = GameObject.Find("Canvas").transform;

        }
        return temp;
    }
    public GameObject GetObjName(string name)
    {
        uiObj = InstantiateAsset(name, false);

        // Only these three names release a bundle, and only if one is cached under the lowercased
        // name.
        if (name == "ParentObjcopy" || name == "Transform" || name == "Camera")
        {
            string temp = name.ToLower();
            if (assetBundleDic.ContainsKey(temp))
            {
                // Unload(false) keeps objects already loaded from the bundle but frees the bundle
                // itself, so its entry goes too.
                assetBundleDic[temp].Unload(false);
                assetBundleDic.Remove(temp);
            }

        }
        return uiObj;
    }
    public Texture2D GetTexture(string name)
    {
        if (assetBundleTextureDic.ContainsKey(name))
        {
            return assetBundleTextureDic[name];
        }
        else
        {
            // A missing name does not fail: it returns a new blank 10x10 texture, and that texture
            // is not cached.
            return new Texture2D(10, 10);
        }

    }
    private void Update()
    {
    }
  
    IEnumerator GetTable()
  {
        WWW www4 = new WWW("file://" + Application.streamingAssetsPath + "/logintexture_asset.unity3d");
        yield return www4;
        assetObj = www4.assetBundle;

        WWW w3 = new WWW("file://" + Application.streamingAssetsPath + "/loginui_prefab.unity3d");
        yield return w3;
        uiObj = (GameObject)Instantiate(w3.assetBundle.LoadAsset("LoginUI"));
        uiObj.name = "LoginUI";
        uiObj.transform.parent = GameObject.Find("Canvas").transform;
        uiObj.transform.localPosition = Vector3.zero;
        uiObj.transform.localScale = Vector3.one;
        yield return uiObj;
        // Cases leave out the first and last entries. For example "Header\r\nA\r\nB\r\n" becomes
        // "Header A B ", which splits to ["Header","A","B",""], so only A and B are loaded. The
        // file is split on spaces, so each prefab name must contain no space.
        while (null == uiObj.GetComponent<LoginUI>())//判断网络请求下来的登录UIPrefab, 他上面的loginUI脚本申请了没有，没申请 wait 等待
        {

            // Yielding 1 simply waits one frame, the same as yielding null.
            yield return 1;
        }
        www4.Dispose();
        w3.Dispose();
        WWW www = new WWW("file://" + Application.streamingAssetsPath + "/TableText/PrefabsTable.txt");
        while (!www.isDone)
        {
            uiObj.GetComponent<LoginUI>().SetProgress(www.progress);
            yield return 1;
        }
 
        string strtext = www.text.Replace("\r\n", " ");
        assetBundleStr = strtext.Split(' ');
        yield return assetBundleStr;
        // Each load is started as its own coroutine, one frame apart, so several bundles can be
        // downloading at once.
        for (int i = 1; i < assetBundleStr.Length - 1; i++)
        {
            StartCoroutine(GetABIE(assetBundleStr[i]));
            yield return 1;
        }
        yield return new WaitForSeconds(0.2f);
        www.Dispose();
 
        WWW www2 = new WWW("file://" + Application.streamingAssetsPath + "/TableText/TextureTable.txt");
        while (!www2.isDone)
        {
            uiObj.GetComponent<LoginUI>().SetData(www2.progress);
            yield return 1;
        }
        // Each line of TextureTable.txt is expected to be "bundleFile", then three spaces, then
        // "textureName". As with the prefab table, the first and last entries are skipped.
        strtext = www2.text.Replace("\r\n", ";");
        assetBundleStr = strtext.Split(';');

        yield return assetBundleStr;
        string[] str = new string[] { };
        for (int i = 1; i < assetBundleStr.Length - 1; i++)
        {
          
            // A line without the three-space separator yields a single element, and then str[1]
            // throws IndexOutOfRangeException.
            str = assetBundleStr[i].Split(new string[] {"   "}, StringSplitOptions.None);
            StartCoroutine(GetTexture(str[0], str[1]));
            yield return 1;
        }
     
      

        yield return new WaitForSeconds(0.5f);
        yield return 1;
        // Hiding the login UI here ends the progress display, which is why isBo is set only after
        // it.
        uiObj.SetActive(false);
        isBo = true;
        www2.Dispose();
    }
    //加载ui预制了 不会重复加载相同预制体
    IEnumerator GetABIE(string name)
    {

        // Maps the asset name to the bundle that holds it. Any name not listed is its own bundle
        // name. For example "ColorUI" maps to "Color" and is read from color_prefab.unity3d, while
        // "Foo_asset" is read from foo_asset.unity3d.
        string _name = null;
        switch (name)
        {
            case "HelpUI":
            case "ARHelpUI":
                _name = "HelpPrefabs";
                break;
            case "ar_publish":
            case "EditObj_Image":
            case "EditObj_Text":
                _name = "VRPrefabs";
                break;
            case "Terrain":
            case "weather":
            case "transform":
            case "ForwardCamera":
            case "AnimatorObj":
            case "xzplan":
            case "xyplan":
            case "yzplan":
                _name = "UIPrefabs";
                break;
            case "Manager":
                _name = "PublicAttribute";
                break;
            case "ProgressBarUI":
            case "ProgressBarUI_ar":
            case "ProgressBarUI_obj":
            case "ProgressBarUI_file":
            case "ProgressBarUI_xml_loader":
                _name = "ProgressBar";
                break;
            case "ColorWindow":
            case "ColorUI":
                _name = "Color";
                break;
            case "AttributeUI":
            case "Rotate":
            case "Zoom":
            case "Move":
                _name = "Attribute";
                break;
            case "Galaxy_star":
                _name = "Particles";
                break;
         
            case "NodesComponent":
                _name = "Prefabs";
                break;
            default:
                _name = name;
                break;
        }
        WWW www;
        if (_name.Contains("_asset"))
        {
            yield return null;
            www = new WWW("file://" + Application.streamingAssetsPath + "/" + _name.ToLower() + ".unity3d");
        }
        else
        {
            www = new WWW("file://" + Application.streamingAssetsPath + "/" + _name.ToLower() + "_prefab.unity3d");
        }
        while (!www.isDone)
        {
            uiObj.GetComponent<LoginUI>().SetData(www.progress);
            yield return 1;
        }
        // The first bundle stored under a key is kept. A later download of the same bundle is not
        // added, and the asset is loaded from the cached one.
        if (!assetBundleDic.ContainsKey(_name.ToLower()))
        {
            assetBundleDic.Add(_name.ToLower(), www.assetBundle);
        }
        if (assetBundleObjDic.ContainsKey(name))
        {
            assetBundleObjDic[name] = assetBundleDic[_name.ToLower()].LoadAsset(name);
        }
        else
        {
            assetBundleObjDic.Add(name, assetBundleDic[_name.ToLower()].LoadAsset(name));
        }
        www.Dispose();
        yield return null;
    }
    IEnumerator GetTexture(string fileName, string textureName)
   {
       
        // The bundle file name is just the lowercased first column plus ".unity3d", with no
        // "_prefab" suffix.
        WWW www = new WWW("file://" + Application.streamingAssetsPath + "/" + fileName.ToLower() + ".unity3d");
        while (!www.isDone)
        {
            uiObj.GetComponent<LoginUI>().SetData(www.progress);
            yield return 1;
        }
        if (!assetBundleDic.ContainsKey(fileName.ToLower()))
        {
            assetBundleDic.Add(fileName.ToLower(), www.assetBundle);
        }
        if (assetBundleTextureDic.ContainsKey(textureName))
        {
            // LoadAsset returns Object, so a non-texture asset with this name makes the cast throw
            // InvalidCastException.
            assetBundleTextureDic[textureName] =(Texture2D) assetBundleDic[fileName.ToLower()].LoadAsset(textureName);
        }
        else
        {
            assetBundleTextureDic.Add(textureName,(Texture2D) assetBundleDic[fileName.ToLower()].LoadAsset(textureName));
        }
        www.Dispose();
        yield return null;
    }
}
