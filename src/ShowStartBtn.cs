/*
 * Fades the btn Image in from transparent to opaque over about one second when ShowBtn is called.
 * The image keeps its RGB, and the button is activated before the fade starts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ShowStartBtn : MonoBehaviour {
    public GameObject btn;
	// Use this for initialization
	void Start () {
	}

    // Update is called once per frame
    void Update()
    {
    }

    public void ShowBtn()
    {
        StartCoroutine(SlowShow());
    }

    IEnumerator SlowShow()
    {
        Image img = btn.GetComponent<Image>();
        // Alpha is set to zero before SetActive, so the button does not appear at its old opacity
        // when it is activated.
        Color startColor = new Color(img.color.r, img.color.g, img.color.b, 0);
        img.color = startColor;
        Color endColor = new Color(img.color.r, img.color.g, img.color.b, 1);

        float time = 0;
        btn.SetActive(true);
        while (true)
        {
            time += Time.deltaTime ;          
            Color now = Color.Lerp(startColor, endColor, time);
            img.color = now;

            if (time>=1)
            {
                break;
            }

            yield return new WaitForFixedUpdate();
        }
    }
}
