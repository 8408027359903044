/*
 * Draws one connection between two nodes as three UI image pieces forming an elbow: a horizontal
 * piece at the start node, a horizontal piece at the end point and a vertical piece between them.
 * Update polls the nodes' parent positions and redraws only when one moved, or on every frame
 * while no end node is set, so the line follows the mouse. Delete undoes the registrations that
 * Node.OnPointerUp made.
 */
using UnityEngine;
using UnityEngine.UI;

public class Line : MonoBehaviour
{
    public string id;
    public Node node_start;
    public Node node_end;
    public RectTransform left;
    public RectTransform middle;
    public RectTransform right;
    /// <summary>
    /// Last seen local positions of each node's parent; a change means the owning component or
    /// graph moved.
    /// </summary>
    private Vector3 v3_start;
    private Vector3 v3_end;
    public LineData data = new LineData();
    private bool isChange;
    private float lineSize = 3;
    private void Awake()
    {
        id = MainManager.Instance.GetID();
        data.id = id;
    }
    private void Update()
    {
        // Cleared each frame and set below only when something needs redrawing.
        isChange = false;
        if (node_start != null && v3_start != node_start.transform.parent.localPosition)
        {
            isChange = true;
            v3_start = node_start.transform.parent.localPosition;
        }
        if (node_end != null && v3_end != node_end.transform.parent.localPosition)
        {
            isChange = true;
            v3_end = node_end.transform.parent.localPosition;
        }
        else if (node_end == null)
        {
            isChange = true;
        }
        if (!isChange) return;
        if (node_end == null) UpdateLine(Input.mousePosition);
        else UpdateLine(node_end.transform.position);
    }
    /// <summary>
    /// 刷新连线
    /// </summary>
    /// <param name="endPos">结束点坐标（世界坐标）</param>
    public void UpdateLine(Vector3 endPos)
    {
        // The horizontal gap keeps its sign to pick a direction, and the vertical gap needs only
        // its length. Example: start (100,50) and end (160,90) give x 60 and y 40, so both side
        // pieces are 30 by 3 and the middle is 3 by 40, centered at (130,70).
        float x = endPos.x - node_start.transform.position.x;
        float y = Mathf.Abs(endPos.y - node_start.transform.position.y);
        if (x >= 0)
        {
            right.localScale = left.localScale = Vector3.one;
        }
        else
        {
            // A negative X scale mirrors both horizontal pieces so they extend left when the end
            // lies left of the start.
            right.localScale = left.localScale = new Vector3(-1, 1, 1);
        }
        left.transform.position = node_start.transform.position;
        
        right.transform.position = endPos;
        right.sizeDelta = left.sizeDelta = new Vector2(Mathf.Abs(x / 2), lineSize);
        middle.transform.position = (left.transform.position + right.transform.position) / 2;
        middle.sizeDelta = new Vector2(lineSize, y);
    }

    /// <summary>
    /// 设置线的颜色
    /// </summary>
    public void SetLineColor(Color color)
    {
        left.GetComponent<Image>().color = color;
        middle.GetComponent<Image>().color = color;
        right.GetComponent<Image>().color = color;
    }
    /// <summary>
    /// 允许射线感应
    /// </summary>
    /// <param name="isTrue"></param>
    public void SetLineRaycast(bool isTrue)
    {
        left.GetComponent<Image>().raycastTarget = isTrue;
        middle.GetComponent<Image>().raycastTarget = isTrue;
        right.GetComponent<Image>().raycastTarget = isTrue;
    }

    public void SetLineFront()
    {
        // Detaching first makes the line rejoin the container as its last child, which draws on
        // top of the other lines.
        transform.SetParent(null);
        transform.SetParent(LineManager.Instance.lineContainer);
    }

    public void Delete()
    {
        // Removes each reference Node.OnPointerUp added: both node lists, both nodes' saved id
        // lists and the global line list.
        node_start.lines.Remove(this);
        node_end.lines.Remove(this);
        node_start.data.linesID.Remove(id);
        node_end.data.linesID.Remove(id);
        MainManager.Instance.lineList.Remove(this);
        Destroy(gameObject);
    }
}
