/*
 * Box-selection frame on the UI. Open puts an empty frame at the mouse. Close hides the frame,
 * clears the earlier selection, then selects each component in MainManager.Instance.componentList
 * whose position lies inside the frame and tints it cyan. CancelAllSelect turns the selected
 * components white again and empties the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 框选框：按下时在鼠标处显示，松开时隐藏并选中框内的组件（组件变色标记）
/// </summary>
public class SelectFrame : MonoBehaviour
{
    public static SelectFrame Instance;
    public List<GameObject> selectGameObjectList = new List<GameObject>();

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    public void Open()
    {
        transform.position = Input.mousePosition;
        GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 框从按下点向右下延伸，localScale 为负时反向（见 MouseManager）
    /// </summary>
    public void Close()
    {
        // This return keeps a Close without a matching Open from wiping the current selection.
        if (!gameObject.activeSelf) return;
        gameObject.SetActive(false);
        CancelAllSelect();
        RectTransform rect = GetComponent<RectTransform>();
        Vector3 a = rect.position;
        // b is the far corner, and a negative scale flips its direction: a = (200, 300), size
        // (100, 50) and scale (-1, 1) give b = (100, 250). The Min/Max test below works either
        // way.
        Vector3 b = a + new Vector3(rect.sizeDelta.x * rect.localScale.x, -rect.sizeDelta.y * rect.localScale.y);
        foreach (G_Component component in MainManager.Instance.componentList)
        {
            Vector3 p = component.transform.position;
            if (p.x >= Mathf.Min(a.x, b.x) && p.x <= Mathf.Max(a.x, b.x) && p.y >= Mathf.Min(a.y, b.y) && p.y <= Mathf.Max(a.y, b.y))
            {
                selectGameObjectList.Add(component.gameObject);
                component.GetComponent<Image>().color = Color.cyan;
            }
        }
    }

    public void CancelAllSelect()
    {
        foreach (GameObject go in selectGameObjectList) go.GetComponent<Image>().color = Color.white;
        selectGameObjectList.Clear();
    }
}
