/// <summary>
/// Told by a RelatedRotateCube the angle its target has snapped to.
/// </summary>
public interface OnRotateEndListener
{
    void OnRotate(float angles);
}
