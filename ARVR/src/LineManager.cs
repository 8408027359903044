/*
 * Starts the drag of a new connection: StartLine spawns a line under lineContainer tied to the
 * pressed node. The fields line, lineGo and isLine are the shared drag state that Node's pointer
 * handlers read and then finish.
 */
using UnityEngine;
public class LineManager : MonoBehaviour
{
    private static LineManager _instance;
    public GameObject linePrefab;
    public GameObject lineGo;              //实例化的线预设体
    public Line line;                  //实例化的线
    public Transform lineContainer;
    public bool isLine;

    public static LineManager Instance
    {
        get
        {
            // Found once through the scene object named "Manager" and then cached.
            if(_instance == null)
            {
                _instance = GameObject.Find("Manager").GetComponent<LineManager>();
            }
            return _instance;
        }
    }
    /// <summary>
    /// 开始拖线
    /// </summary>
    /// <param name="node">节点</param>
    public void StartLine(Node node)
    {
        isLine = true;
        lineGo = Instantiate(linePrefab);
        lineGo.transform.SetParent(lineContainer);
        lineGo.transform.localScale = Vector3.one;
        lineGo.transform.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        line = lineGo.GetComponent<Line>();
        line.node_start = node;
        line.UpdateLine(Input.mousePosition);
    }
}
