using UnityEngine;

public class StageOnClickListener : MonoBehaviour
{
    public HomeAction home;
    public string stageName;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    /// <summary>
    /// Fires only when the mouse is released over the same collider it was pressed on.
    /// </summary>
    private void OnMouseUpAsButton()
    {
        home.OnClickStage(stageName);
    }
}
