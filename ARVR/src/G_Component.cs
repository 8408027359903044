/*
 * A block on the node canvas. Init takes an id from MainManager, builds the left and right ports
 * from NodeData lists through MainManager.CreateNode, and then sizes the block to the longer
 * column. Update copies the local position into data every frame. Delete removes the lines on its
 * ports and takes the block out of MainManager, its graph and the selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 画布上的一个组件：左侧输入节点、右侧输出节点；右键打开组件菜单
/// </summary>
public class G_Component : MonoBehaviour, IPointerDownHandler
{
    public string id;
    public ComponentType type;
    /// <summary>
    /// Saved state; Graph and MainManager read it along with the id.
    /// </summary>
    public ComponentData data = new ComponentData();
    public Graph graph;
    public List<Node> leftNodeList = new List<Node>();
    public List<Node> rightNodeList = new List<Node>();

    /// <summary>
    /// data.x/y 跟随本地坐标，保存时即为当前位置
    /// </summary>
    void Update()
    {
        // Because this runs every frame, data always holds the position from the last frame when
        // it is saved.
        data.x = transform.localPosition.x;
        data.y = transform.localPosition.y;
    }

    /// <summary>
    /// 分配ID并按节点数据生成左右节点（任一列表可为 null）
    /// </summary>
    public void Init(List<NodeData> left, List<NodeData> right)
    {
        // Init must run only once: calling it again takes a new id and adds a second set of ports.
        id = MainManager.Instance.GetID();
        data.id = id;
        data.type = type;
        // The given lists are stored by reference, not copied.
        if (left != null) data.leftNodeList = left;
        if (right != null) data.rightNodeList = right;
        for (int i = 0; i < data.leftNodeList.Count; i++)
        {
            // Left ports sit at x 15 and right ports at x -15; y starts at -35 and steps by -20,
            // so port 2 sits at -75.
            leftNodeList.Add(MainManager.Instance.CreateNode(NodeType.Left, transform, new Vector2(15, i * -20 - 35), data.leftNodeList[i]));
        }
        for (int i = 0; i < data.rightNodeList.Count; i++)
        {
            rightNodeList.Add(MainManager.Instance.CreateNode(NodeType.Right, transform, new Vector2(-15, i * -20 - 35), data.rightNodeList[i]));
        }
        AutoSize();
    }

    /// <summary>
    /// 高度适配节点：最下方节点距底边 15
    /// </summary>
    public void AutoSize()
    {
        RectTransform rect = GetComponent<RectTransform>();
        // The height is 30 plus 20 per port in the longer column: 3 left ports and 1 right port
        // give 90.
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, 30 + 20 * Mathf.Max(leftNodeList.Count, rightNodeList.Count));
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // In Unity's standard input module, -2 is the right mouse button; other buttons do nothing
        // here.
        if (eventData.pointerId == -2)
        {
            MainManager.Instance.menu_component.Open(this);
        }
    }

    /// <summary>
    /// 删除组件及其节点上的连线，并从管理列表、所在图纸和框选列表中移除
    /// </summary>
    public void Delete()
    {
        // For each child that has a Node, the first line is deleted again and again until the
        // node's line list is empty.
        foreach (Transform child in transform)
        {
            Node node = child.GetComponent<Node>();
            while (node != null && node.lines.Count > 0) node.lines[0].Delete();
        }
        // The block is also removed from the graph's Container list and from the graph data's id
        // list, so no stale id is saved.
        MainManager.Instance.componentList.Remove(this);
        if (graph != null)
        {
            graph.Container.componentList.Remove(this);
            graph.data.componentList.Remove(id);
        }
        // Destroy takes effect at the end of the frame.
        SelectFrame.Instance.selectGameObjectList.Remove(gameObject);
        Destroy(gameObject);
    }
}
