/*
 * Forwards clicks to bindCube and deactivates every object entering the trigger except the one
 * with the matching name. That object is deactivated only when the PlayerPrefs int "isFromMishi"
 * is 0, which is also its default when the key is absent. In that case the mask animation plays
 * and End runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DoorTrigger : MonoBehaviour
{
    public BasicCube bindCube;
    public GameObject endMask;
    public GameObject rotateCube;
    // Use this for initialization
    void Start()
    {

    }

    void OnMouseUpAsButton()
    {
        bindCube.GoToCurrentCube();
    }
	// Update is called once per frame
	void Update ()
    {
       
	}

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("有人进到们了");
        if (!other.name.Equals("公主"))
        {
            other.gameObject.SetActive(false);
        }

        if (other.name.Equals("公主")&&PlayerPrefs.GetInt("isFromMishi")==0)
        {
             other.gameObject.SetActive(false);
            endMask.GetComponent<Animation>().Play();

            StartCoroutine(End());
        }
       
    }
    IEnumerator End() {
        // The angles are saved before the 1.5 s wait; the scene loads afterwards.
        PlayerPrefs.SetFloat("AngleX", rotateCube.transform.rotation.eulerAngles.x);
        PlayerPrefs.SetFloat("AngleY", rotateCube.transform.rotation.eulerAngles.y);
        PlayerPrefs.SetFloat("AngleZ", rotateCube.transform.rotation.eulerAngles.z);
        yield return new WaitForSeconds(1.5f);
        UnityEngine.SceneManagement.SceneManager.LoadScene("mitu Q1-1");
    }
}
