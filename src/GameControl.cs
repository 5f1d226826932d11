/*
 * Handles a level's start and end. At start it shows a mask and an optional intro panel, and
 * StartGame fades the intro out and plays a click sound. ShowEndMask plays the mask's "EndScene"
 * animation. OnSceneEnd records progress in PlayerPrefs and then loads the next scene. The audio
 * source is created in Start, so StartGame relies on Start having run.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class GameControl : MonoBehaviour
{
    private AudioSource _audioSource;
    // Use this for initialization
    public GameObject mask;
    public GameObject intruduce;
    void Start()
    {
        mask.SetActive(true);
        if (intruduce != null)
        {
            intruduce.SetActive(true);
        }
        _audioSource = this.gameObject.AddComponent<AudioSource>();
        AudioClip clip = Resources.Load<AudioClip>("audios/Icon点击");
        _audioSource.loop = false;
        _audioSource.clip = clip;
    }

    public void StartGame()
    {
        if (intruduce != null)
        {
            intruduce.GetComponent<HideDiban>().StartHide();
            _audioSource.Play();
        }
    }

    public void ShowEndMask()
    {
        mask.GetComponent<Animation>().Play("EndScene");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnSceneEnd()
    {
        // Clearing either of two named scenes sets a pass flag that HomeAction reads to unlock a
        // stage. One named scene continues straight on to another, and every other scene loads the
        // scene in the else branch.
        string name = SceneManager.GetActiveScene().name;
        if (name.Equals("mitu Q4.1"))
        {
            PlayerPrefs.SetInt("number2Pass", 1);
            PlayerPrefs.Save();
        }
        else if (name.Equals("mitu Q6.1"))
        {
            PlayerPrefs.SetInt("number3Pass", 1);
            PlayerPrefs.Save();
        }

        if (SceneManager.GetActiveScene().name.Equals("mitu Q5.1"))
        {
            SceneManager.LoadScene("mitu Q6.1");
        }
        else
        {
            SceneManager.LoadScene("mitu Q00");
        }
    }
}
