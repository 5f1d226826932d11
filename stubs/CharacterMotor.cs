// Stand-in for the Standard Assets CharacterMotor that FPSInputController requires: no physics, it
// only moves its transform along inputMoveDirection each frame.
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
    public Vector3 inputMoveDirection = Vector3.zero;
    public bool inputJump = false;

    void Update()
    {
        transform.position += inputMoveDirection * Time.deltaTime;
    }
}
