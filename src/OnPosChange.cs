using UnityEngine;

public class OnPosChange : MonoBehaviour, OnMoveEndListener, TriggerButtonReceiver
{
    public SimpleMoveAction moveObj;

    public void OnBtnPressed(GameObject btn)
    {
        // Passes itself so moveObj can report back through OnEnd.
        moveObj.CallStartMove(this);
    }

    public void OnEnd(GameObject moveObj)
    {
        // Requires a DragCube on this object; runs when moveObj reports the move ended.
        GetComponent<DragCube>().ResetInitPos();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
