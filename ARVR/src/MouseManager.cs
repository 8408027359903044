/*
 * Reads mouse input each frame to drive the canvas. A left drag on the background draws a
 * selection rectangle, a right drag pans the view, the scroll wheel zooms, and a left click on the
 * background closes menus. A press counts only when the selected UI object's name contains
 * "NodesComponent", so presses on nodes, lines or menus do not trigger these actions.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class MouseManager : MonoBehaviour
{
    public RectTransform selectFrame;
    private bool isMouseLeftDown;
    private bool isMouseRightDown;
    private Vector3 startLeftPos;
    private float offsetX;
    private float offsetY;
    private Vector3 offsetView;
    private float scrollWheel;
    private void Update()
    {
        SelectFrameControl();
        MoveView();
        ScaleView();
        MouseMenu();
    }
    /// <summary>
    /// 框选控制
    /// </summary>
    private void SelectFrameControl()
    {
        if(Input.GetMouseButtonDown(0))
        {
            // Remembers the press point; while the button stays down, the frame is sized from it.
            if (EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.name.Contains("NodesComponent"))
            {
                isMouseLeftDown = true;
                selectFrame.GetComponent<SelectFrame>().Open();
                startLeftPos = Input.mousePosition;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            isMouseLeftDown = false;
            selectFrame.GetComponent<SelectFrame>().Close();
        }
        if (isMouseLeftDown)
        {
            offsetX = Input.mousePosition.x - startLeftPos.x;
            offsetY = Input.mousePosition.y - startLeftPos.y;
            // The frame grows from the press point toward the cursor by mirroring it with negative
            // scales. Example: a press at (200,300) with the cursor at (150,360) gives offsets -50
            // and 60, so X scale -1, Y scale -1 and size 50 by 60.
            if (offsetX < 0)
            {
                selectFrame.localScale = new Vector3(-1, selectFrame.localScale.y, 1);
            }
            else
            {
                selectFrame.localScale = new Vector3(1, selectFrame.localScale.y, 1);
            }
            if(offsetY>0)
            {
                selectFrame.localScale = new Vector3(selectFrame.localScale.x,-1, 1);
            }
            else
            {
                selectFrame.localScale = new Vector3(selectFrame.localScale.x, 1, 1);
            }
            selectFrame.sizeDelta = new Vector2(Mathf.Abs(offsetX), Mathf.Abs(offsetY));
        }
    }
    /// <summary>
    /// 视野移动
    /// </summary>
    private void MoveView()
    {
        if (Input.GetMouseButtonDown(1))
        {
            if (EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.name.Contains("NodesComponent"))
            {
                isMouseRightDown = true;
                // Storing the offset between the view and the cursor keeps the content under the
                // cursor fixed while panning.
                offsetView = ComponentContainer.Instance.transform.position - Input.mousePosition;
            }
        }
        if (Input.GetMouseButtonUp(1))
        {
            isMouseRightDown = false;
        }
        if (isMouseRightDown)
        {
            ComponentContainer.Instance.transform.position = Input.mousePosition + offsetView;
        }
    }
    /// <summary>
    /// 视野缩放
    /// </summary>
    private void ScaleView()
    {
        scrollWheel = Input.GetAxis("Mouse ScrollWheel");
        if(scrollWheel!=0)
        {
            GameObject components = ComponentContainer.Instance.transform.Find("Components").gameObject;
            GameObject graphs = ComponentContainer.Instance.transform.Find("Graphs").gameObject;
            // Components and graphs are scaled together by the scroll amount, then clamped to the
            // range 0.5 to 1 using the components' X scale. Example: a scale of 0.9 with scroll
            // 0.2 reaches 1.1 and is clamped to 1.
            components.transform.localScale += Vector3.one * scrollWheel;
            graphs.transform.localScale += Vector3.one * scrollWheel;
            if (components.transform.localScale.x<0.5f)
            {
                components.transform.localScale = Vector3.one * 0.5f;
                graphs.transform.localScale = Vector3.one * 0.5f;
            }
            else if(components.transform.localScale.x>1)
            {
                components.transform.localScale = Vector3.one;
                graphs.transform.localScale = Vector3.one;
            }
            // Zooming moves node world positions without changing their parents' local positions,
            // which Line.Update watches, so the lines are redrawn here.
            foreach (Transform item in ComponentContainer.Instance.transform.Find("Lines").transform)
            {
                item.GetComponent<Line>().UpdateLine(item.GetComponent<Line>().node_end.transform.position);
            }
        }
    }
    /// <summary>
    /// 鼠标菜单控制
    /// </summary>
    private void MouseMenu()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.name.Contains("NodesComponent"))
            {
                MainManager.Instance.CloseAllMenu();
            }
        }
    }
}
