/*
 * Lights a crystal when something enters its trigger by playing the rise animation, tinting it
 * cyan and playing a one-shot sound; the public FloatAnim plays a float animation and then fades
 * the scene out through the mask.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnEnergy : MonoBehaviour
{
    public GameObject mask;
    int color;
    bool start;
    private float moveSpeed = 1f;
    private AudioSource _audioSource;

    // Start is called before the first frame update
    void Start()
    {
        // Start adds this object's own AudioSource and loads the clip from Resources by path;
        // OnTriggerEnter depends on this having run.
        _audioSource = gameObject.AddComponent<AudioSource>();
        AudioClip audioClip = Resources.Load<AudioClip>("audios/空灵粒子音效");
        _audioSource.loop = false;
        _audioSource.clip = audioClip;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void FloatAnim()
    {
        GetComponent<Animation>().Play("CrystalFloat");
        StartCoroutine(HideLater());
    }

    IEnumerator HideLater()
    {
        // Waits 1.5 seconds after the float animation starts before playing the mask's EndScene
        // clip.
        yield return new WaitForSeconds(1.5f);
        mask.GetComponent<Animation>().Play("EndScene");
    }

    void OnTriggerEnter(Collider other)
    {
        start = true;
        GetComponent<Animation>().Play("CrystalUp");
        // Renderer.material gives this object its own material instance, so other objects sharing
        // the material keep their color.
        GetComponent<Renderer>().material.SetColor("_Color", new Color(0, 0.8941176f, 1f));
        _audioSource.Play();
    }
}
