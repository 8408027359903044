/*
 * Holds three material arrays, reachable through Instance once Awake has run.
 */
using UnityEngine;

/// <summary>
/// 场景UI：三种灯光图标（平行光、点光源、聚光灯）的材质
/// </summary>
public class SceneUI : MonoBehaviour
{
    public static SceneUI Instance;
    public Material[] material1, material2, material3;
    void Awake()
    {
        Instance = this;
    }
}
