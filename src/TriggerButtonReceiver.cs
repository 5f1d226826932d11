using UnityEngine;

/// <summary>
/// Told by a button (TriggerButtonAction, LoopTriggerButton) when it has been pressed or released.
/// </summary>
public interface TriggerButtonReceiver
{
    void OnBtnPressed(GameObject btn);
}
