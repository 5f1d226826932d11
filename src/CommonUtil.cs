/*
 * Compares floats and vectors with a 0.1 margin per axis, and holds a shared 0.55 upward offset.
 */
using UnityEngine;

class CommonUtil {
    public static Vector3 upDelta = new Vector3(0, 0.55f, 0);

     public static bool IsFloatEquals(float f1, float f2)
    {
        if (Mathf.Abs(f1 - f2) <= 0.1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Ignores y, so (1, 5, 2) and (1.05, 0, 2.08) match.
    /// </summary>
    public static bool IsXZEquals(Vector3 v1, Vector3 v2)
    {
        if (IsFloatEquals(v1.x, v2.x) && IsFloatEquals(v1.z, v2.z))
        {
            return true;
        }
        return false;
    }

    public static bool IsVectorEquals(Vector3 v1, Vector3 v2)
    {
        if (IsFloatEquals(v1.x, v2.x) && IsFloatEquals(v1.y, v2.y) && IsFloatEquals(v1.z, v2.z))
        {
            return true;
        }
        return false;
    }
}
