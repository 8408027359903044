/*
 * Saves and loads three LitJson text files under all_project.btn_path. arData.txt maps a type to a
 * file path, DestroyData.txt lists texture and zip files to delete on a later load, and
 * nameData.txt maps an object name to a display name. Awake publishes this component as the static
 * Instance, creates a fresh static pathDic and loads the names. Every setter rewrites its whole
 * file from the in-memory list, so each file holds only what is in memory at the time it is
 * written.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using System.IO;


public class NeedJson : MonoBehaviour
{
    private class Data
    {
        public string type;
        public string path;
    }
    private class DestroyData
    {
        public string texturepath;
        public string zippath;
        public DestroyData(string _texturepath, string _zippath)
        {
            texturepath = _texturepath;
            zippath = _zippath;
        }
        public DestroyData() { }
    }
    public class NameData
    {
        public string cnName;
        public string objName;

    }
    public static NeedJson Instance;
    GameObject parentGO;
    /// <summary>
    /// Static and shared by every instance, and replaced with an empty dictionary on each Awake.
    /// </summary>
    public static Dictionary<string, string> pathDic;
    List<NameData> nameDataList;
    List<Data> dataList;
    List<DestroyData> destroyDataList;

    private void Awake()
    {
        Instance = this;
        pathDic = new Dictionary<string, string>();
        dataList = new List<Data>();
        destroyDataList = new List<DestroyData>();
        nameDataList = new List<NameData>();
        NameDataInit();
    }

    private void Start()
    {

    }

    void UpData()
    {

    }

    /// <summary>
    /// Backslashes become forward slashes first. If any type already maps to the same path, the
    /// call does nothing. Otherwise the type is added or overwritten. Example: ("a","x\\y.png")
    /// stores "x/y.png", and a later ("b","x/y.png") is ignored.
    /// </summary>
    public void SetPathList(string _type, string _path)
    {
        _path = _path.Replace("\\", "/");

        foreach (var p in pathDic)
        {
            if (p.Value == _path)
            {
                return;
            }
        }

        if (pathDic.ContainsKey(_type))
        {
            pathDic[_type] = _path;
        }
        else
        {
            pathDic.Add(_type, _path);
        }
    }

    /// <summary>
    /// 创建文件
    /// </summary>
    public void SetJson()
    {
        dataList.Clear();

        // dataList is rebuilt from pathDic, so the file reflects the dictionary, not earlier
        // reads.
        foreach (var p in pathDic)
        {
            Data _data = new Data();
            _data.type = p.Key;
            _data.path = p.Value;
            dataList.Add(_data);
        }
        File.WriteAllText(all_project.btn_path + "arData.txt", JsonMapper.ToJson(dataList));
    }
    /// <summary>
    /// 读取文件
    /// </summary>
    public void GetJson()
    {
        dataList.Clear();
        if (File.Exists(all_project.btn_path + "arData.txt"))
        {
            string str = File.ReadAllText(all_project.btn_path + "arData.txt", System.Text.Encoding.UTF8);

            // Loaded entries are merged into pathDic through SetPathList. They are normalized,
            // entries with duplicate paths are dropped, and existing keys that do not appear in
            // the file are kept.
            dataList = JsonMapper.ToObject<List<Data>>(str);
            for (int i = 0; i < dataList.Count; i++)
            {
                Instance.SetPathList(dataList[i].type, dataList[i].path);
            }
        }
    }

    /// <summary>
    /// 销毁时创建json数据
    /// </summary>
    /// <param name="_texturepath"></param>
    /// <param name="_zippath"></param>
    public void AddDestroy(string _texturepath, string _zippath)
    {

        // The file is rewritten from the in-memory list, so it holds only the entries added since
        // the list was last loaded or cleared.
        destroyDataList.Add(new DestroyData(_texturepath, _zippath));
        File.WriteAllText(all_project.btn_path + "DestroyData.txt", JsonMapper.ToJson(destroyDataList));
    }

    public void GetDestroyData()
    {
        if (destroyDataList != null)
        {
            destroyDataList.Clear();
        }
        else
        {
            destroyDataList = new List<DestroyData>();
        }
        if (File.Exists(all_project.btn_path + "DestroyData.txt"))
        {

            string str = File.ReadAllText(all_project.btn_path + "DestroyData.txt", System.Text.Encoding.UTF8);
            Debug.Log(str);
            destroyDataList = JsonMapper.ToObject<List<DestroyData>>(str);
            for (int i = 0; i < destroyDataList.Count; i++)
            {
                // Each path is checked before deleting, so entries whose files are already gone
                // are skipped without error.
                if (File.Exists(destroyDataList[i].texturepath))
                {
                    File.Delete(destroyDataList[i].texturepath);
                }
                if (File.Exists(destroyDataList[i].zippath))
                {
                    File.Delete(destroyDataList[i].zippath);
                }
            }
            // The list file and the list are emptied after the deletions, so the same entries are
            // not processed again on the next start.
            File.Delete(all_project.btn_path + "DestroyData.txt");
            destroyDataList.Clear();
        }
    }

    public void SetName(string name, string objName)
    {
        int i = 0;
        // The key is the part of objName before its first dot. For example, "chair.fbx" becomes
        // "chair".
        string data = objName.Split('.')[0];
        for (; i < nameDataList.Count; i++)
        {
            if (nameDataList[i].objName == data)
            {

                nameDataList[i].cnName = name;
                nameDataList[i].objName = data;
                break;
            }
        }

        // i reaches Count only when the loop ends without a match, because break leaves it at the
        // matching index.
        if (i == nameDataList.Count)
        {
            NameData namedata = new NameData();
            namedata.cnName = name;
            namedata.objName = data;
            nameDataList.Add(namedata);
        }
        File.WriteAllText(all_project.btn_path + "nameData.txt", JsonMapper.ToJson(nameDataList));
    }

    public string GetName(string name)
    {
        foreach (var data in nameDataList)
        {
            // The comparison is exact, against the dot-stripped key stored by SetName. Passing
            // "chair.fbx" therefore returns an empty string.
            if (data.objName == name)
            {
                return data.cnName;
            }
        }
        return string.Empty;
    }

    public void NameDataInit()
    {
        nameDataList.Clear();
        if (File.Exists(all_project.btn_path + "nameData.txt"))
        {

            string str = File.ReadAllText(all_project.btn_path + "nameData.txt", System.Text.Encoding.UTF8);
            // The list from the file replaces the cleared list entirely. If the file is missing,
            // the list stays empty.
            nameDataList = JsonMapper.ToObject<List<NameData>>(str);
        }
    }
}
