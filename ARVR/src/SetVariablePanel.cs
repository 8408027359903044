/*
 * Edits one variable's name, type and value through input fields. `Open` copies the row's
 * `variableData` into the fields. `OnConfirmButton` writes the fields back into that same object
 * and refreshes the row label. Both `Close` and cancel drop the reference without writing anything
 * back.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetVariablePanel : MonoBehaviour
{
    /// <summary>
    /// Row being edited. Used on confirm to refresh its label.
    /// </summary>
    public VariableGoBase variableGo;
    /// <summary>
    /// Same object as the row's `variableData`, so confirming changes the row data in place.
    /// </summary>
    VariableData data;
    public InputField input_name;
    public InputField input_value;
    public Dropdown dropdown_type;
    
    public void Open(VariableGoBase variableGo)
    {
        this.variableGo = variableGo;
        data = variableGo.variableData;

        input_name.text = data.name;
        // Sets the value field's content type before the text is filled in, so the field matches
        // the stored type.
        SetInputValueContent(data.type);
        dropdown_type.value = (int)data.type;
        input_value.text = data.value.ToString();

        this.gameObject.SetActive(true);
    }

    public void Close()
    {
        data = null;
        this.gameObject.SetActive(false);
    }

    public void VayTypeChange(int value)
    {
        // Changing the type empties the value, so a value typed for the old type is not kept.
        input_value.text = string.Empty;
        SetInputValueContent((VariableType)value);
    }

    /// <summary>
    /// `_int` allows integers, `_float` allows decimals and `_string` allows any text. Other types
    /// leave the content type unchanged.
    /// </summary>
    void SetInputValueContent(VariableType type)
    {
        switch (type)
        {
            case VariableType._int:
                input_value.contentType = InputField.ContentType.IntegerNumber;
                break;
            case VariableType._float:
                input_value.contentType = InputField.ContentType.DecimalNumber;
                break;
            case VariableType._string:
                input_value.contentType = InputField.ContentType.Standard;
                break;
        }
    }

    public void OnConfirmButton()
    {
        // An empty name or value cancels the confirm and keeps the panel open.
        if (input_name.text == string.Empty || input_value.text == string.Empty)
        {
            Prompt.Instance.Show("变量名和变量值不能为空",2.5f);
            return;
        }
        data.name = input_name.text;
        data.type = (VariableType)dropdown_type.value;
        // Stores the field text as the value, whatever type is selected.
        data.value = input_value.text;
        variableGo.UpdateNameLabel();
        Close();
    }

    public void OnCancelButton()
    {
        Close();
    }
}
