/*
 * Moves the parent of the assigned gameObject along a list of offset legs. nextRail sets each
 * destination relative to where the parent stands now, and each move call closes a speed fraction
 * of the remaining gap, so gameObject must be set before either call.
 */
using System;
using UnityEngine;

[Serializable]
public class CubeOnRails
{
	public Vector3[] rails;

	public Vector3 lastStartPoint;

	public Vector3 currentRail;

	public Vector3 currentDestination;

	public int currentRailsIndex = 0;

	public float speed = 0.005f;

	public GameObject gameObject;

	public bool isMoving = false;

	private bool isFinished = false;

    public virtual void nextRail()
    {
        if(isFinished )
        {
            return;
        }
        if(currentRailsIndex >= rails.Length)
        {
            isFinished = true;
        }
        else
        {
            currentRail = rails[currentRailsIndex++];
            lastStartPoint = gameObject.transform.parent.position;
            currentDestination = lastStartPoint + currentRail;
        }
    }

    public virtual bool IsFinished()
    {
        return isFinished;
    }

    public virtual void move()
    {
        isMoving = true;
        Vector3 direction = currentDestination - gameObject.transform.parent.position;
        // Speed 0.005 on a 10-unit gap moves 0.05 on the first call, then less on each call as the
        // gap closes.
        gameObject.transform.parent.position = gameObject.transform.parent.position + direction*speed;
    }
}
