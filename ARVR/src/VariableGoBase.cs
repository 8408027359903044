/*
 * Base for variable rows: holds a variable's data, shows its name on a label, and leaves selection
 * to each panel's subclass.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class VariableGoBase : MonoBehaviour
{
    public Text nameLabel;
    public VariableData variableData = new VariableData();

    /// <summary>
    /// Gives a new variable a fresh ID and defaults, the name "Untitled" with type `_int` and value
    /// 0, and shows the name.
    /// </summary>
    public void InitData()
    {
        variableData.id = MainManager.Instance.GetID();
        variableData.name = "Untitled";
        variableData.type = VariableType._int;
        variableData.value = 0;
        UpdateNameLabel();
    }

    public void UpdateNameLabel()
    {
        nameLabel.text = variableData.name;
    }

    public abstract void Select(bool isOn);
}
