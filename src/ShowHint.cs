using UnityEngine;

/// <summary>
/// Turns on the assigned hint when anything enters this trigger; it is never turned off here.
/// </summary>
public class ShowHint : MonoBehaviour
{
    public GameObject hint;    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


    private void OnTriggerEnter(Collider other)
    {
        hint.SetActive(true);
    }
}
