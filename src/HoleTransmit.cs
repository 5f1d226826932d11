using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HoleTransmit : MonoBehaviour
{
    public GameObject targetCube;
    public GameObject targetOutCube;

    private bool isOnCube = false;
    private CommonPlayerControl player;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerExit(Collider other)
    {
        isOnCube = false;
    }

    /// <summary>
    /// Any entering collider starts a 0.3 s wait. The teleport happens only if no exit has cleared
    /// isOnCube in the meantime.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // Taken from whatever entered, so the entering object is expected to have a
        // CommonPlayerControl.
        player = other.gameObject.GetComponent<CommonPlayerControl>();
        isOnCube = true;
        StartCoroutine(TransmitLater());
    }

    IEnumerator TransmitLater()
    {
        yield return new WaitForSeconds(0.3f);
        if (isOnCube)
        {
            player.TransmitTo(targetCube, targetOutCube);
        }
    }
}
