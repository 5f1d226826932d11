/*
 * Draws an on-screen frame-rate label that a Start coroutine refreshes about every 0.6 seconds, or
 * shows Pause while time scale is not 1.
 */
using UnityEngine;
using System.Collections;
public class Fps : MonoBehaviour 
{
    public Color textColor = Color.white; //设定颜色
    string label = "";
    GUIStyle style = new GUIStyle();
    float count;
   
    IEnumerator Start()
     {
         style.normal.textColor = textColor; //设置字体颜色
         GUI.depth = 2; //设置同个类中GUI的深度[0,]
         while (true)
             {
                 if (Time.timeScale == 1)
                     {
                         yield return new WaitForSeconds(0.1f);
                         // The figure comes from one frame's deltaTime after the wait, e.g. 0.0167
                         // s gives 60, so it is a snapshot, not an average.
                         count = ( 1 / Time.deltaTime);
                         label = "FPS :" + Mathf.Round(count);
                     }
                 else
                     {
                         label = "Pause";
                     }
                 yield return new WaitForSeconds(0.5f);
             }
     } 
     
     void OnGUI()
     {
         // Draws the latest label on every GUI pass in a fixed 100 by 25 rect near the top-left.
         GUI.Label(new Rect(5,10,100,25), label , style);
     }
}
