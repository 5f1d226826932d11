/*
 * After StartHide, fades a UI Image and its direct children out by taking 0.7 alpha per second off
 * each of them every Update, so a fully opaque element fades in about 1.43 s. Image children are
 * deactivated when their alpha reaches 0. A child without an Image is taken to have a Text, and
 * when that Text fades out, the whole object is destroyed one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HideDiban : MonoBehaviour
{
    bool hide = false;
    // Use this for initialization
    void Start()
    {

    }

    public void StartHide()
    {
        hide = true;
    }
    Color minusColor = new Color(0, 0, 0, 0.7f);

    // Update is called once per frame
    void Update()
    {
        if (hide)
        {
            if (GetComponent<Image>().color.a > 0)
            {
                // Color subtraction works per channel, but minusColor's rgb values are 0, so only
                // alpha drops.
                GetComponent<Image>().color -= minusColor * Time.deltaTime;
            }

            foreach (Transform child in transform)
            {
                Image image = child.GetComponent<Image>();
                if (image == null)
                {
                    Text text = child.GetComponent<Text>();
                    text.color -= minusColor * Time.deltaTime;
                    Debug.Log(child.gameObject.name + ", a=" + text.color.a);
                    if (text.color.a <= 0)
                    {
                        child.gameObject.SetActive(false);
                        StartCoroutine(DoHide());
                    }
                }
                else
                {
                    image.color -= minusColor * Time.deltaTime;
                    if (image.color.a <= 0)
                    {
                        child.gameObject.SetActive(false);
                    }
                }

            }
        }
    }
    IEnumerator DoHide()
    {
        yield return new WaitForSeconds(1);
        Destroy(this.gameObject);
    }
}
