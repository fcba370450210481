using System;
using UnityEngine;

[Serializable]
public class big_cube_on_rails : MonoBehaviour
{
	private CubeOnRails BigCubeOnRails;

	public float speed = 1;

	private Action OnActivate = () => {};

    /// <summary>
    /// Runs only while the player is inside the trigger. GetButtonUp is true on the release frame
    /// alone, so each press advances exactly one leg; a release while the cube still slides is ignored.
    /// </summary>
    public virtual void Activate()
    {
        if(Input.GetButtonUp("Action") && !BigCubeOnRails.isMoving)
        {
            BigCubeOnRails.nextRail();
            BigCubeOnRails.move();
        }
    }

    public virtual void Start()
    {
        // Each entry is an offset from where the parent stands when that leg starts, not a world
        // position.
        Vector3[] rails = new Vector3[] {new Vector3(5.4849796f, 0f, 0f)};
        BigCubeOnRails = new CubeOnRails();
        BigCubeOnRails.rails = rails;
        // With speed 1 the first move() covers the whole remaining gap in one call.
        BigCubeOnRails.speed = speed;
    }

    public virtual void Update()
    {
        // A finished cube stops listening to input as well as moving.
        if(BigCubeOnRails.IsFinished())
        {
            return;
        }
        OnActivate();
        if(BigCubeOnRails.isMoving)
        {
            // The parent is what moves, so arrival is measured on it; 0.004 is the stop tolerance.
            if(Vector3.Distance(BigCubeOnRails.currentDestination, gameObject.transform.parent.position) <= 0.004f)
            {
                BigCubeOnRails.isMoving = false;
            }
            else
            {
                BigCubeOnRails.move();
            }
        }
    }

    public virtual void OnTriggerEnter(Collider collider)
    {
        // nextRail and move read this, so it must be set before Activate can run.
        BigCubeOnRails.gameObject = gameObject;
        if(collider.tag == "Player")
        {
            OnActivate = Activate;
        }
    }

    public virtual void OnTriggerExit(Collider collider)
    {
        if(collider.tag == "Player")
        {
            OnActivate = () => {};
        }
    }
}
