/*
 * Works like the medium cube but over four legs. Each Action release while the player is in the
 * trigger starts the next leg. On arrival the moving parent is handed to the next holder in
 * nextParents, whose Reveal is refreshed after the previous holder's boxes are cleared.
 */
using System;
using UnityEngine;

[Serializable]
public class small_cube_on_rails : MonoBehaviour
{
	private CubeOnRails SmallCubeOnRails;

	public float speed = 1;

	public GameObject[] nextParents;

	/// <summary>
	/// The trigger callbacks swap this between Activate and a no-op, so button releases count only
	/// while the player is inside.
	/// </summary>
	private Action OnActivate = () => {};

    public virtual void Activate()
    {
        if(Input.GetButtonUp("Action") && !SmallCubeOnRails.isMoving)
        {
            SmallCubeOnRails.nextRail();
            SmallCubeOnRails.move();
        }
    }

    public virtual void Start()
    {
        Vector3[] rails = new Vector3[] {new Vector3(-3.668279f, 0f, -1.0638f), new Vector3(-2.75121f, 0f, 2.31101f), new Vector3(1.660354f, 0f, 4.670676f), new Vector3(2f, 0f, 0f)};
        SmallCubeOnRails = new CubeOnRails();
        SmallCubeOnRails.rails = rails;
        SmallCubeOnRails.speed = speed;
    }

    public virtual void Update()
    {
        if(SmallCubeOnRails.IsFinished())
        {
            return;
        }
        OnActivate();
        if(SmallCubeOnRails.isMoving)
        {
            // Each move covers a speed fraction of the gap, so the gap shrinks geometrically:
            // speed 0.1 on 5 units drops under 0.004 after 68 frames, while speed 1 lands in one
            // call.
            if(Vector3.Distance(SmallCubeOnRails.currentDestination, gameObject.transform.parent.position) <= 0.004f)
            {
                SmallCubeOnRails.isMoving = false;
                GameObject parent = transform.parent.parent.gameObject;
                Reveal parentRevealer = parent.GetComponent("Reveal") as Reveal;
                parentRevealer.boxes = null;
                // The index is 1 to 4 here, so nextParents needs five entries.
                GameObject nextParent = nextParents[SmallCubeOnRails.currentRailsIndex];
                transform.parent.parent = nextParent.transform;
                var nextRevealer = nextParent.GetComponent("Reveal") as Reveal;
                Debug.Log(typeof(Reveal));
                nextRevealer.RefreshBoxes();
            }
            else
            {
                SmallCubeOnRails.move();
            }
        }
    }

    public virtual void OnTriggerEnter(Collider collider)
    {
        SmallCubeOnRails.gameObject = gameObject;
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
