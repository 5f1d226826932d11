/// <summary>
/// Told by a DragCube each step it is dragged along its moveDirection.
/// </summary>
public interface DragMoveListener
{
    void OnDragMove(float distance);
}
