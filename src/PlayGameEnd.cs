/*
 * Ends the level when something enters the trigger: objects with an Animation play it, others fade
 * their _TintColor alpha to zero over about three seconds, then call cubeAction.Go and, two
 * seconds later, play the mask's EndScene animation. A one-shot sound plays in both cases.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayGameEnd : MonoBehaviour
{
    public GameObject mask;
    public GoToPlayer cubeAction;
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
    /// Reached when the fade finishes; Go runs at once and EndScene follows two seconds later.
    /// </summary>
    void CallEndScene()
    {
        cubeAction.Go();
        StartCoroutine(EndLater());
    }

    IEnumerator EndLater()
    {
        yield return new WaitForSeconds(2f);
        mask.GetComponent<Animation>().Play("EndScene");
    }

    void OnTriggerEnter(Collider other)
    {
        if(GetComponent<Animation>() != null)
        {
            GetComponent<Animation>().Play();
        }
        else
        {
            StartCoroutine(Dismiss());
        }
        _audioSource.Play();
    }

    IEnumerator Dismiss()
    {
        // Alpha is kept on a 0 to 255 scale and divided by 255 for Color; losing 85 per second
        // empties it in 3 seconds, since 255 - 85 * 3 = 0.
        float alpha = 255;
        Color origin = GetComponent<Renderer>().material.GetColor("_TintColor");
        Debug.Log("origin==" + origin);
        while (true)
        {
            alpha -= Time.deltaTime * 255 / 3;
            GetComponent<Renderer>().material.SetColor("_TintColor", new Color(origin.r, origin.g, origin.b, alpha / 255));
            // The last step can leave alpha slightly below zero before the end sequence starts;
            // the loop advances once per physics step.
            if (alpha <= 0)
            {
                CallEndScene();
                break;
            }
            yield return new WaitForFixedUpdate();
        }
    }
}
