/*
 * Marks this variable row as the local panel's selected variable when its toggle turns on.
 */
using UnityEngine;

public class LocalVariableGo : VariableGoBase
{
    public override  void Select(bool isOn)
    {
        if (isOn)
        {
            MainManager.Instance.variableManagerPanel.selectVariableGo = this;
        }
    }
}
