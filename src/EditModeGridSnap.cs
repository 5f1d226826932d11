/*
 * In the editor, while not playing, rounds the object's local position to the nearest multiple of
 * snapValue on each enabled axis every update.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditModeGridSnap : MonoBehaviour
{
    public float snapValue = .5f;
    bool snapX = true;
    bool snapY = true;
    bool snapZ = true;

    void Update()
    {
        if (!Application.isPlaying)
        {
            // Multiplying by the reciprocal, rounding, then dividing snaps to multiples of
            // snapValue; e.g. 0.5 gives snap 2, so x 1.3 becomes round(2.6) = 3, then 1.5.
            // snapValue must be nonzero.
            float snap = 1.0f / snapValue;

            float posx;

            if (snapX)
                posx = Mathf.Round(transform.localPosition.x * snap) / snap;
            else
                posx = transform.localPosition.x;

            float posy;
            if (snapY)
                posy = Mathf.Round(transform.localPosition.y * snap) / snap;
            else
                posy = transform.localPosition.y;

            float posz;
            if (snapZ)
                posz = Mathf.Round(transform.localPosition.z * snap) / snap;
            else
                posz = transform.localPosition.z;


            transform.localPosition = new Vector3(posx, posy, posz);
        }
    }
}
