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
        if (other.gameObject.GetComponent<CommonPlayerControl>() != null)
        {
            isOnCube = false;
        }
    }

    /// <summary>
    /// The player entering starts a 0.3 s wait. The teleport happens only if her exit has not
    /// cleared isOnCube in the meantime. Colliders without a CommonPlayerControl are ignored.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<CommonPlayerControl>() == null)
        {
            return;
        }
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
