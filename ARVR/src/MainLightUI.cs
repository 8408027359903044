using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主灯光面板：由 MCamera 从 MainLightUI 预设体创建，绑定灯光后放入属性面板的 Mask/Grid
/// </summary>
public class MainLightUI : MonoBehaviour
{
    public static MainLightUI Instance;
    public Text nameText;//灯光名称
    public GameObject lightObj;//绑定的灯光
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 绑定灯光，并把面板移到 Canvas/AttributeUI/Mask/Grid 下（MCamera 据此只创建一次）
    /// </summary>
    public void SetOBJ(GameObject obj)
    {
        lightObj = obj;
        nameText.text = obj.name;
        transform.SetParent(GameObject.Find("Canvas").transform.Find("AttributeUI/Mask/Grid"), false);
    }
}
