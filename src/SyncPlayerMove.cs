/*
 * Carries objects with this trigger by making any collider that enters it a child of this
 * transform. On exit, the object is detached only when its parent's name matches this object's
 * name.
 */
using UnityEngine;

public class SyncPlayerMove : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerStay(Collider other)
     {
    }
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("触发器进入了=="+other.name);
            other.transform.SetParent(this.transform);
    }

    private void OnTriggerExit(Collider other)
    {
        Debug.Log("触发器离开了==" + other.name);
        if (other.transform.parent.name.Equals(this.gameObject.name))
        {
            other.transform.SetParent(null);
        }
            
    }
}
