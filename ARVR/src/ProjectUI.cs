/*
 * Project panel that rebuilds its model list from disk. Start calls GetModel, which clears the
 * grid and scans the Model/ and ABModel/ folders under all_project.btn_path. Each subfolder
 * holding a Name.txt becomes one list item, named after the folder and showing the file's text.
 * Every other file in that subfolder is registered with NeedJson under the same display name.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 工程面板：列出工程的模型（btn_path 下 Model/ 和 ABModel/ 里带 Name.txt 的文件夹）
/// </summary>
public class ProjectUI : MonoBehaviour
{
    public static ProjectUI Instance;
    /// <summary>模型列表的父物体</summary>
    public Transform grid;
    /// <summary>列表项预制体（Text）</summary>
    public GameObject item;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GetModel();
    }

    /// <summary>
    /// 重新读取工程的模型：每个模型文件记下 Name.txt 里的显示名（NeedJson.SetName），并列在面板里
    /// </summary>
    public void GetModel()
    {
        foreach (Transform child in grid)
        {
            // Destroy only takes effect at the end of the frame, so the old items are still
            // children of grid while the new ones are added.
            Destroy(child.gameObject);
        }
        foreach (string folder in new string[] { "Model/", "ABModel/" })
        {
            // A missing folder is skipped, so a project with neither folder gets an empty list.
            if (!Directory.Exists(all_project.btn_path + folder))
            {
                continue;
            }
            foreach (string dir in Directory.GetDirectories(all_project.btn_path + folder))
            {
                string nameFile = Path.Combine(dir, "Name.txt");
                if (!File.Exists(nameFile))
                {
                    continue;
                }
                string displayName = File.ReadAllText(nameFile);
                foreach (string file in Directory.GetFiles(dir))
                {
                    if (Path.GetFileName(file) != "Name.txt")
                    {
                        NeedJson.Instance.SetName(displayName, Path.GetFileName(file));
                    }
                }
                GameObject go = Instantiate(item);
                go.name = Path.GetFileName(dir);
                go.transform.SetParent(grid, false);
                go.GetComponent<Text>().text = displayName;
            }
        }
    }
}
