/*
 * Downloads zipped model archives over HTTP with BestHTTP, unpacks them on a thread-pool thread,
 * and tells ProjectUI when each is ready. Load registers a LoadInfo keyed by category and product
 * id and tags the request with both ids; the progress and completion callbacks find that entry
 * from the tag. Completion hands the bytes to UnZipMethod, which writes and extracts the zip under
 * all_project.btn_path and marks the entry completed. Update, on the main thread, then calls
 * ProjectUI.Instance.GetModel once per entry and removes the entry a second later. A failure at
 * any step removes the entry instead.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using BestHTTP;
using System.Collections.Generic;
using System.Threading;

public class DownLoadMaterial : MonoBehaviour
{
    public static DownLoadMaterial Instance;
    /// <summary>
    /// Guards additions to and removals from m_loadList, since RemoveLoadInfo can also run on the
    /// worker thread.
    /// </summary>
    protected object m_Locker = new object();
    /// <summary>
    /// Moves from none to ziping when the download finishes, and to completed when extraction
    /// succeeds.
    /// </summary>
    public enum eZipStatus
    {
        none,
        ziping,
        completed
    }
    public class LoadInfo
    {
        public string szProductId;
        public string szCategoryId;
        public eZipStatus eStatus;
        /// <summary>
        /// Set on the first successful completion; later completion and progress callbacks for the
        /// same entry are ignored.
        /// </summary>
        public bool bLoadCompleted;
        public float fProgress;
        public string szZipName;
        public string szProductName;
        /// <summary>
        /// Marks that Update has already called GetModel for this entry, so it fires only once.
        /// </summary>
        public bool bGetModel;
        public string szAnimation;
        public LoadInfo(string categoryId, string productId, string zipName, string productName)
        {
            szCategoryId = categoryId;
            szProductId = productId;
            szZipName = zipName;
            szProductName = productName;
            fProgress = 0f;
            eStatus = eZipStatus.none;
            bLoadCompleted = false;
            bGetModel = false;
        }
    }
    private class UnZipArgs
    {
        public LoadInfo loadInfo;
        public byte[] bytes;
        public UnZipArgs(LoadInfo info, byte[] fileBytes)
        {
            this.loadInfo = info;
            this.bytes = fileBytes;
        }
    }
    /// <summary>
    /// Holds at most one entry per category and product pair; see AddLoadInfo.
    /// </summary>
    private List<LoadInfo> m_loadList = new List<LoadInfo>();
    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < m_loadList.Count; i++)
        {
            if (m_loadList[i].eStatus == eZipStatus.completed && !m_loadList[i].bGetModel)
            {
                // GetModel takes no argument, so it learns only that some entry finished.
                ProjectUI.Instance.GetModel();
                m_loadList[i].bGetModel = true;
                StartCoroutine(CleanUnusedata(m_loadList[i].szCategoryId, m_loadList[i].szProductId));

            }
        }
    }

    IEnumerator CleanUnusedata(string categoryId, string productId)
    {
        // Until removal, bGetModel keeps Update from calling GetModel again for this entry.
        yield return new WaitForSeconds(1.0f);
        RemoveLoadInfo(categoryId, productId);
    }

    public void Load(string model_path, string file_name, string productName, string categoryId, string productId, string _animation)
    {

        HTTPRequest req = new HTTPRequest(new Uri(model_path), OnLoadCompleted);
        req.OnProgress = OnLoadProgress;
        req.IsCookiesEnabled = false;
        // The tag is "categoryId|productId", for example "12|345", and GetIdByTag splits it back;
        // ids must not contain '|'.
        req.Tag = GetRequestTag(categoryId, productId);

        // If an entry already exists for this pair, it is kept and only its szAnimation is
        // overwritten, yet a second request still goes out; whichever completes first is used.
        AddLoadInfo(categoryId, productId, file_name, productName);
        // "0" targets Model/ and "1" targets ABModel/.
        GetLoadInfo(categoryId, productId).szAnimation = _animation;
        req.Send();

    }
    void OnLoadProgress(HTTPRequest request, int loaded, int length)
    {
        string tag = request.Tag as string;
        string[] parm = GetIdByTag(tag);
        LoadInfo info = GetLoadInfo(parm[0], parm[1]);
        if (info == null)
        {
            return;
        }
        if (info.bLoadCompleted) { return; }
        // Fraction of bytes received: 512 of 2048 gives 0.25.
        info.fProgress = (loaded * 1.0f / length);
    }
    void OnLoadCompleted(HTTPRequest request, HTTPResponse response)
    {
        string tag = request.Tag as string;
        string[] parm = GetIdByTag(tag);
        if (response == null || !response.IsSuccess)
        {
            Debug.Log("出错了！" + "url = " + request.Uri.AbsoluteUri);
            RemoveLoadInfo(parm[0], parm[1]);
            return;
        }
        LoadInfo info = GetLoadInfo(parm[0], parm[1]);
        if (info == null || info.bLoadCompleted){return;}
 
        info.bLoadCompleted = true;
        info.eStatus = eZipStatus.ziping;
        // Extraction runs off the main thread, and only the status field tells Update that it is
        // done.
        ThreadPool.QueueUserWorkItem(new WaitCallback(UnZipMethod), new UnZipArgs(info, response.Data));
    }
    void UnZipMethod(object data)
    {
        UnZipArgs args = data as UnZipArgs;
        string btnPath = string.Empty;
        string strPath = string.Empty;
        if (args.loadInfo.szAnimation == "0")
        {
            btnPath = all_project.btn_path + "Model/" + args.loadInfo.szZipName;
            strPath = all_project.btn_path + "Model/";
        }
        else if (args.loadInfo.szAnimation == "1")
        {
            btnPath = all_project.btn_path + "ABModel/" + args.loadInfo.szZipName;
            strPath = all_project.btn_path + "ABModel/";
        }
        // Rejects zip names that would resolve outside the target folder, such as one containing
        // ../, checking both the zip path and its Name.txt path.
        if (strPath != string.Empty &&
            (!IsInsideFolder(btnPath, strPath) ||
             !IsInsideFolder(strPath + args.loadInfo.szZipName.Replace(".zip", string.Empty) + "/Name.txt", strPath)))
        {
            Debug.Log("文件名无效！" + args.loadInfo.szZipName);
            RemoveLoadInfo(args.loadInfo.szCategoryId, args.loadInfo.szProductId);
            return;
        }
        // A failed write or unzip (or an animation that is neither "0" nor "1", which leaves the
        // path empty) drops the entry like a failed download.
        try
        {
            File.WriteAllBytes(btnPath, args.bytes);
            UnZipClass zip = new UnZipClass();
            zip.UnZipDirectory(btnPath, strPath);
            Debug.Log("解压完成了！" + btnPath);
            File.Delete(btnPath);

            // btnPath is this same path and was just deleted. Name.txt goes in the folder named
            // after the zip without .zip, which must exist after extraction or the write throws
            // into the catch.
            if (!File.Exists(strPath + args.loadInfo.szZipName))
            {
                File.WriteAllText(strPath + args.loadInfo.szZipName.Replace(".zip", string.Empty) + "/Name.txt", args.loadInfo.szProductName);
            }
            args.loadInfo.eStatus = eZipStatus.completed;
        }
        catch (Exception e)
        {
            Debug.Log("出错了！" + e.Message);
            RemoveLoadInfo(args.loadInfo.szCategoryId, args.loadInfo.szProductId);
        }
    }

    private static bool IsInsideFolder(string path, string folder)
    {
        // GetFullPath resolves .. segments, and the added trailing separator stops /a/Model from
        // matching /a/ModelX/file. The comparison ignores case.
        string root = Path.GetFullPath(folder);
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            root += Path.DirectorySeparatorChar;
        }
        return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

    private string[] GetIdByTag(string tag)
    {
        return tag.Split('|');
    }

    private string GetRequestTag(string categoryId, string productId)
    {
        return categoryId + "|" + productId;
    }

    private bool IsExistLoadInfo(string categoryId, string productId)
    {
        bool bExist = false;
        for (int i = 0; i < m_loadList.Count; i++)
        {
            LoadInfo item = m_loadList[i];
            if (item.szCategoryId == categoryId && item.szProductId == productId)
            {
                bExist = true;
                break;
            }
        }
        return bExist;
    }

    public LoadInfo GetLoadInfo(string categoryId, string productId)
    {
        LoadInfo info = null;
        for (int i = 0; i < m_loadList.Count; i++)
        {
            LoadInfo item = m_loadList[i];
            if (item.szCategoryId == categoryId && item.szProductId == productId)
            {
                info = item;
                break;
            }
        }
        return info;
    }

    /// <summary>
    /// Skips duplicates so each pair has one entry; the existence check runs before the lock is
    /// taken.
    /// </summary>
    private void AddLoadInfo(string categoryId, string productId, string zipName, string productName)
    {
        if (IsExistLoadInfo(categoryId, productId))
        {
            return;
        }
        lock (m_Locker)
        {
            m_loadList.Add(new LoadInfo(categoryId, productId, zipName, productName));
        }
    }

    /// <summary>
    /// Removes the first entry for the pair. A missing pair does nothing, so removal after both a
    /// failure and the cleanup timer has no further effect.
    /// </summary>
    public void RemoveLoadInfo(string categoryId, string productId)
    {
        if (!IsExistLoadInfo(categoryId, productId))
        {
            return;
        }
        lock (m_Locker)
        {
            int removeIndex = -1;
            for (int i = 0; i < m_loadList.Count; i++)
            {
                LoadInfo item = m_loadList[i];
                if (item.szCategoryId == categoryId && item.szProductId == productId)
                {
                    removeIndex = i;
                    break;
                }
            }
            if ((removeIndex >= 0) && (removeIndex <= (m_loadList.Count - 1)))
            {
                m_loadList.RemoveAt(removeIndex);
            }
        }
    }
}
