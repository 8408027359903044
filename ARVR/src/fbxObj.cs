using UnityEngine;

/// <summary>
/// 资源包模型：记录模型文件路径
/// </summary>
public class fbxObj : MonoBehaviour
{
    public string path;
}
