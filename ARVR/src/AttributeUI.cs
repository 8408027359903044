using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 属性面板：显示当前灯光的属性，子面板（如 MainLightUI）放在 Mask/Grid 下
/// </summary>
public class AttributeUI : MonoBehaviour
{
    public static AttributeUI Instance;
    public GameObject mask;//面板内容 Mask（含 Grid），未选灯光时隐藏
    public Text nameText;//灯光名称
    public GameObject lightObj;//当前灯光
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 显示该灯光的属性面板
    /// </summary>
    public void SetLight(GameObject light)
    {
        lightObj = light;
        // light must not be null. Its object name becomes the panel title.
        nameText.text = light.name;
        mask.SetActive(true);
    }
}
