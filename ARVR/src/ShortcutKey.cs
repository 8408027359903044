using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Has no members beyond an empty constructor.
/// </summary>
public class ShortcutKey {
    // Use this for initialization  
    public ShortcutKey() {
    }
}
