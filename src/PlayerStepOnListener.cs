/*
 * While something stays in this trigger, disables the linked drag and rotate cubes, and re-enables
 * them when it leaves; either link may be left empty.
 */
using UnityEngine;

public class PlayerStepOnListener : MonoBehaviour
{
    public DragCube dragObject;
    public RelatedRotateCube rotateObject;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// OnTriggerStay runs every physics step while a collider remains inside, so the disabled state
    /// is set again each step.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if(dragObject != null)
        {
            dragObject.SetDisabled(true);
        }
        if(rotateObject != null)
        {
            rotateObject.SetDisabled(true);
        }
    }

    /// <summary>
    /// Any collider leaving re-enables both, even if another is still inside; that one's next Stay
    /// disables them again.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (dragObject != null)
        {
            dragObject.SetDisabled(false);
        }
        if (rotateObject != null)
        {
            rotateObject.SetDisabled(false);
        }
    }
}
