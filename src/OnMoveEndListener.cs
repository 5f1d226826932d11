using UnityEngine;

/// <summary>
/// Told by a SimpleMoveAction when its move has ended.
/// </summary>
public interface OnMoveEndListener
{
    void OnEnd(GameObject moveObj);
}
