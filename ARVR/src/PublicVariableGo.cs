/*
 * Marks this variable row as the public panel's selected variable when its toggle turns on.
 */
using UnityEngine;

public class PublicVariableGo : VariableGoBase
{
    public override void Select(bool isOn)
    {
        if (isOn)
        {
            MainManager.Instance.publicVariableManagerPanel.selectVariableGo = this;
        }
    }
}
