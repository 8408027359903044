using UnityEngine;
using System.Collections;
using UnityEngine.UI;
/*--------------------------
 * (取文件)进度条UI-读取文件UI
 * 知识点:进度条的值会随再增大
-------------------------*/
public class ProgressBarUI_fileUI : MonoBehaviour
{
    public static ProgressBarUI_fileUI Instance;
    GameObject parentGO;
    Slider backSlider;
    void Awake()
    {
        parentGO = this.gameObject;
        Instance = this.GetComponent<ProgressBarUI_fileUI>();
        backSlider = parentGO.transform.Find("BackImage/BackSlider").GetComponent<Slider>();
    }
    void Start()
    {
    }
    /// <summary>
    /// 启动进度条方法
    /// </summary>
    /// <param name="sum">Sum.</param>
    public void SetSlider(float sum)
    {
        StartCoroutine(GetSlider(sum));
    }
    /// <summary>
    /// 当backSlider的值不超过sum时，等待0.1秒后增加进度条的值
    /// </summary>
    IEnumerator GetSlider(float sum)
    {
        // Compares the 0..1 slider scaled to percent against sum, so sum is expected as a
        // percentage. A step of 0.1 is added every 0.1 seconds until the bar passes sum or is full.
        while (backSlider.value * 100 <= sum && backSlider.value < backSlider.maxValue)
        {
            yield return new WaitForSeconds(0.1f);
            backSlider.value += 0.1f;
        }
    }
    void Update()
    {
    }
}
