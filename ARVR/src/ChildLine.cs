/*
 * Passes pointer events on this child object to the Line component on its parent. Hovering brings
 * the line to the front and turns it yellow, and leaving turns it white again. A press with
 * pointer id -2, which Unity's standalone input module uses for the right mouse button, opens the
 * line menu for that Line.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ChildLine : MonoBehaviour,IPointerEnterHandler , IPointerExitHandler,  IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.pointerId == -2)
        {
            MainManager.Instance.menu_line.Open(transform.parent.GetComponent<Line>());
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // While LineManager reports isLine, hover is ignored so the line keeps whatever colour it
        // already has.
        if (LineManager.Instance.isLine)
        {
            return;
        }
        transform.parent.GetComponent<Line>().SetLineFront();
        transform.parent.GetComponent<Line>().SetLineColor(Color.yellow);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (LineManager.Instance.isLine)
        {
            return;
        }
        transform.parent.GetComponent<Line>().SetLineColor(Color.white);
    }
}
