/*
 * Context menu for a single line; it closes other menus, appears at the cursor and can delete the
 * line it was opened for.
 */
using UnityEngine;
public class Menu_Line : MonoBehaviour
{
    public Line line;

    public void Open(Line line)
    {
        MainManager.Instance.CloseAllMenu();
        gameObject.SetActive(true);
        transform.position = Input.mousePosition;
        this.line = line;
    }
    public void Close()
    {
        gameObject.SetActive(false);
        line = null;
    }
    public void DeleteLine()
    {
        line.Delete();
        Close();
    }
}
