/*
 * When anything enters the trigger, plays this object's default animation and a one-shot sound
 * from an AudioSource added in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnLightTower : MonoBehaviour
{
    public GameObject mask;
    private AudioSource _audioSource;

    // Start is called before the first frame update
    void Start()
    {
        _audioSource = gameObject.AddComponent<AudioSource>();
        AudioClip audioClip = Resources.Load<AudioClip>("audios/空灵粒子音效");
        _audioSource.loop = false;
        _audioSource.clip = audioClip;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Waits one second, then plays EndScene on the mask's Animation component.
    /// </summary>
    IEnumerator OnLightUp()
    {
        yield return new WaitForSeconds(1f);
        mask.GetComponent<Animation>().Play("EndScene");
    }

    void OnTriggerEnter(Collider other)
    {
        // Play with no clip name runs the Animation component's default clip; this happens on
        // every trigger entry.
        GetComponent<Animation>().Play();
        _audioSource.Play();
    }
}
