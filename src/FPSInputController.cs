/*
 * Reads two input axes and a jump button, named in the inspector, and hands them to the required
 * CharacterMotor each frame, with the move direction turned into the object's facing.
 */
using System;
using UnityEngine;

[AddComponentMenu("Character/FPS Input Controller")][RequireComponent(typeof(CharacterMotor))][Serializable]
public class FPSInputController : MonoBehaviour
{
	private CharacterMotor motor;

	public string horizontal;

	public string vertical;

	public string jump;

	public string run;

    public virtual void Awake()
    {
        Debug.Log(gameObject.GetComponent("CharacterMotor"));
        motor = (CharacterMotor) gameObject.GetComponent("CharacterMotor");
    }

    public virtual void Update()
    {
        var directionVector = new Vector3(Input.GetAxis(horizontal), 0f, Input.GetAxis(vertical));
        if(directionVector != Vector3.zero)
        {
            // Rescales the input by its clamped length squared: (0.5,0,0) becomes (0.25,0,0),
            // giving finer control near the centre, while a full diagonal (1,0,1) is cut back to
            // length 1.
            var directionLength = directionVector.magnitude;
            directionVector /= directionLength;
            directionLength = Mathf.Min(1f, directionLength);
            directionLength *= directionLength;
            directionVector *= directionLength;
        }
        motor.inputMoveDirection = transform.rotation * directionVector;
        motor.inputJump = Input.GetButton(jump);
    }
}
