using EasyButtons;
using UnityEngine;

/// <summary>
/// Each [Button] method shows as an inspector button. The mode argument picks when it can be
/// clicked.
/// </summary>
public class ButtonsExample : MonoBehaviour
{
    // this button works always
    [Button(ButtonMode.AlwaysEnabled)]
    public void SayMyName()
    {
        // Logs the GameObject's name, not the class name.
        Debug.Log(name);
    }

    // this button works only in Editor, disabled in play mode
    [Button(ButtonMode.DisabledInPlayMode)]
    public void SayHelloEditor()
    {
        Debug.Log("Hello from edit mode");
    }

    // this button works only in Play Mode, disabled in edit mode
    [Button(ButtonMode.EnabledInPlayMode)]
    public void SayHelloInRuntime()
    {
        Debug.Log("Hello from play mode");
    }
}
