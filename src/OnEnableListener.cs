using UnityEngine;

public class OnEnableListener : MonoBehaviour, TriggerButtonReceiver
{
    public void OnBtnPressed(GameObject btn)
    {
        GetComponent<CommonBasicCube>().enabled = true;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Cube stays inert until a trigger button calls OnBtnPressed; a CommonBasicCube must be on
        // this object.
        GetComponent<CommonBasicCube>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
