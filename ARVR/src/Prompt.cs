/*
 * Shows a message and hides it after the given number of seconds. StopAllCoroutines cancels a
 * pending hide from an earlier message, so the new one stays up for its full time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示信息：显示文字，数秒后隐藏
/// </summary>
public class Prompt : MonoBehaviour
{
    public static Prompt Instance;
    public Text text;

    void Awake()
    {
        Instance = this;
    }

    public void Show(string str, float time)
    {
        StopAllCoroutines();
        text.text = str;
        text.enabled = true;
        StartCoroutine(Hide(time));
    }

    IEnumerator Hide(float time)
    {
        yield return new WaitForSeconds(time);
        text.enabled = false;
    }
}
