/*
 * Lets a player standing in this trigger press Action to slide the parent object along two fixed
 * legs, one leg per release of the button. Update steps the motion each frame. Once the parent is
 * within 0.004 units of the destination, it is moved under the next entry of nextParents, the old
 * holder's Reveal boxes are cleared and the new holder's are refreshed.
 */
using System;
using UnityEngine;

[Serializable]
public class medium_cube_on_rails : MonoBehaviour
{
	private CubeOnRails MediumCubeOnRails;

	public float speed = 1;

	public GameObject[] nextParents;

	private Action OnActivate = () => {};

    public virtual void Activate()
    {
        if(Input.GetButtonUp("Action") && !MediumCubeOnRails.isMoving)
        {
            MediumCubeOnRails.nextRail();
            MediumCubeOnRails.move();
        }
    }

    public virtual void Start()
    {
        Vector3[] rails = new Vector3[] {new Vector3(1.710354f, 0f, 3.270676f), new Vector3(5f, 0f, 0f)};
        MediumCubeOnRails = new CubeOnRails();
        MediumCubeOnRails.rails = rails;
        MediumCubeOnRails.speed = speed;
    }

    public virtual void Update()
    {
        if(MediumCubeOnRails.IsFinished())
        {
            return;
        }
        OnActivate();
        if(MediumCubeOnRails.isMoving)
        {
            if(Vector3.Distance(MediumCubeOnRails.currentDestination, gameObject.transform.parent.position) <= 0.004f)
            {
                MediumCubeOnRails.isMoving = false;
                GameObject parent = transform.parent.parent.gameObject;
                Reveal parentRevealer = parent.GetComponent("Reveal") as Reveal;
                parentRevealer.boxes = null;
                // nextRail has already advanced the index, so arrivals read entries 1 and 2:
                // nextParents needs at least three items, and entry 0 is not read here.
                GameObject nextParent = nextParents[MediumCubeOnRails.currentRailsIndex];
                transform.parent.parent = nextParent.transform;
                var nextRevealer = nextParent.GetComponent("Reveal") as Reveal;
                Debug.Log(typeof(Reveal));
                nextRevealer.RefreshBoxes();
            }
            else
            {
                MediumCubeOnRails.move();
            }
        }
    }

    public virtual void OnTriggerEnter(Collider collider)
    {
        // Set for any collider, not only the player, because nextRail and move both read this
        // object's parent.
        MediumCubeOnRails.gameObject = gameObject;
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
