/*
 * Runs the stage-select screen. On entry it fades a white mask out over 3 s and unlocks stages
 * from PlayerPrefs pass flags. On a stage click it plays a sound, fades the mask back to white
 * over 2 s and then loads the chosen scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class HomeAction : MonoBehaviour
{
	public GameObject mask;

	public GameObject stage2;
	public GameObject stage3;

	public SpriteRenderer number2;
	public SpriteRenderer number3;

	public GameObject tipWords;

	private AudioSource _audioSource;

	// Use this for initialization
	void Start()
	{
		if (mask != null)
		{
			mask.SetActive(true);
			StartCoroutine(gradientEnter());
		}

		// GetInt returns 0 for a missing key, so each stage stays locked until a level has stored
		// 1 under its flag.
		if(PlayerPrefs.GetInt("number1Pass") == 1)
		{
			number2.color = Color.white;
			stage2.SetActive(true);
		}
		if (PlayerPrefs.GetInt("number2Pass") == 1)
		{
			number3.color = Color.white;
			stage3.SetActive(true);
		}
		if (PlayerPrefs.GetInt("number3Pass") == 1)
		{
			tipWords.SetActive(true);
		}

		_audioSource = this.gameObject.AddComponent<AudioSource>();
		AudioClip clip = Resources.Load<AudioClip>("audios/Icon点击");
		_audioSource.loop = false;
		_audioSource.clip = clip;
	}

	IEnumerator gradientEnter()
	{
		float t = 0f;
		do
		{
			t += Time.deltaTime;
			// Lerp clamps t, so t/3 past 1 holds at clear. The do-while always runs at least one
			// step.
			Color color = Color.Lerp(Color.white, Color.clear, t / 3);
			mask.GetComponent<Image>().color = color;
			yield return new WaitForFixedUpdate();
		} while (t < 3f);
		mask.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void OnClickStage(string stageName)
	{
		_audioSource.Play();
		StartCoroutine(gradientLeave(stageName));
	}

    /// <summary>
    /// Uses mask without a null check, so mask must be assigned for a stage click, even though
    /// Start tolerates a null mask.
    /// </summary>
    IEnumerator gradientLeave(string sceneName)
    {
		mask.SetActive(true);
		float t = 0f;
		do
		{
			t += Time.deltaTime;
			Color color = Color.Lerp(Color.clear,Color.white,t / 2);
			mask.GetComponent<Image>().color = color;
			yield return new WaitForFixedUpdate();
		} while (t < 2f);
        SceneManager.LoadScene(sceneName);
	}
}
