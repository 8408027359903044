using UnityEngine;

/// <summary>
/// 标记识别图
/// </summary>
public class IdentifyScript : MonoBehaviour
{
}
