using UnityEngine;

/// <summary>
/// The end point of the CommonPlayerControl levels; bindTarget is where the chapter-end ball flies.
/// </summary>
public class CommonEndPoint : MonoBehaviour
{
    public GameObject bindTarget;
}
