/*
 * Holds references to the top and forward camera objects and has no behaviour of its own.
 */
using UnityEngine;

/// <summary>
/// 场景的两台相机：顶视相机和前视相机（灯光图标朝向当前激活的相机）
/// </summary>
public class lightCamera : MonoBehaviour
{
    public GameObject top_camera;
    public GameObject forward_camera;
}
