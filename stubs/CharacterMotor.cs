// A stand-in for the character motor that FPSInputController drives: outside code, not rebuilt here.
// It holds the input that the controller hands it, and nothing more.
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
	public Vector3 inputMoveDirection = Vector3.zero;

	public bool inputJump = false;
}
