/*
 * Icon shown for a collapsed graph, holding its name text and two node containers; SetIconHeight
 * sizes it to fit them.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 图纸关闭时的图标：名称和左右节点
/// </summary>
public class GraphIcon : MonoBehaviour
{
    public Text name_text;
    public Transform leftNodes;
    public Transform rightNodes;

    /// <summary>
    /// 高度适配节点数
    /// </summary>
    public void SetIconHeight()
    {
        RectTransform rect = GetComponent<RectTransform>();
        // The height is 30 plus 20 for each row of the taller side, so 3 left nodes and 1 right
        // node give 30 + 60 = 90.
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, 30 + 20 * Mathf.Max(leftNodes.childCount, rightNodes.childCount));
    }
}
