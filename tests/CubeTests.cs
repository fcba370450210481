/*
 * Xunit checks of the three rails scripts and the input controller, run on the stub engine. Each
 * test builds areas, a body and a cube as the example does, calls Start and the trigger methods by
 * hand, and steps frames through Frames, which sets the held buttons before each Update. Release
 * holds Action for one frame and drops it the next, which is the frame on which Input.GetButtonUp
 * reports it. The assertions read the body, the cube's parent, which is what moves, and the areas'
 * Reveal boxes.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, since Input is static: xunit runs the tests of a class one at a time.
public class CubeTests
{
	/// <summary>
	/// Xunit makes a new instance for each test, so each test gets its own Player collider.
	/// </summary>
	private readonly Collider player = PlayerCollider("Player");

	private static Collider PlayerCollider(string tag) => new GameObject(tag) { tag = tag }.AddComponent<Collider>();

	private static GameObject[] Areas(int count) => Enumerable.Range(0, count).Select(i =>
	{
		var area = new GameObject("Area" + i);
		area.AddComponent<Reveal>();
		return area;
	}).ToArray();

	// The body stands in the first area, and the cube is the body's child, as in the example's scene.
	private static T CubeIn<T>(GameObject area) where T : Component, new()
	{
		var body = new GameObject("Body");
		body.transform.parent = area.transform;
		var cube = new GameObject("Cube");
		cube.transform.parent = body.transform;
		return cube.AddComponent<T>();
	}

	/// <summary>
	/// Every frame passes the same held set, so with none given, a button held by the previous call
	/// is released on the first frame.
	/// </summary>
	private static void Frames(Action update, int count, params string[] held)
	{
		for(int i = 0; i < count; i++)
		{
			Input.NextFrame(held);
			update();
		}
	}

	private static void Release(Action update)
	{
		Frames(update, 1, "Action");
		Frames(update, 1);
	}

	/// <summary>
	/// The default of 1e-4 absorbs float rounding in the leg vectors.
	/// </summary>
	private static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-4f) => Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"{actual} is not {expected}");

	[Fact]
	public void BigCubeMovesOneLegPerReleaseThenFinishes()
	{
		var cube = CubeIn<big_cube_on_rails>(Areas(1)[0]);
		cube.Start();
		cube.OnTriggerEnter(player);
		Release(cube.Update);
		Near(new Vector3(5.4849796f, 0f, 0f), cube.transform.parent.position);
		Release(cube.Update);
		// With the body put back at zero, a third release must leave it there, so the route is
		// expected to be over after two releases.
		cube.transform.parent.position = Vector3.zero;
		Release(cube.Update);
		Assert.Equal(Vector3.zero, cube.transform.parent.position);
	}

	[Fact]
	public void ActionDoesNothingOutsideTheTriggerOrForOtherColliders()
	{
		var cube = CubeIn<big_cube_on_rails>(Areas(1)[0]);
		cube.Start();
		// Three cases must all leave the body at zero: a release before any entry, one after an
		// Untagged collider entered, and one after the Player entered and left.
		Release(cube.Update);
		cube.OnTriggerEnter(PlayerCollider("Untagged"));
		Release(cube.Update);
		cube.OnTriggerEnter(player);
		cube.OnTriggerExit(player);
		Release(cube.Update);
		Assert.Equal(Vector3.zero, cube.transform.parent.position);
	}

	[Fact]
	public void SlowerCubeClosesInOverFramesAndStopsWithinTolerance()
	{
		var cube = CubeIn<big_cube_on_rails>(Areas(1)[0]);
		cube.speed = 0.5f;
		cube.Start();
		cube.OnTriggerEnter(player);
		Release(cube.Update);
		var destination = new Vector3(5.4849796f, 0f, 0f);
		var gap = Vector3.Distance(destination, cube.transform.parent.position);
		// At half speed the release frame starts the slide but doesn't finish it.
		Assert.InRange(gap, 0.1f, 5f);
		Frames(cube.Update, 1);
		// Each later frame halves the remaining gap, so a gap of 2 becomes 1.
		Assert.Equal(gap * 0.5f, Vector3.Distance(destination, cube.transform.parent.position), 4);
		// A release while the body still slides neither finishes the route nor stops it short.
		Release(cube.Update);
		Frames(cube.Update, 20);
		var stopped = cube.transform.parent.position;
		// Halving for 22 more frames would leave under 1.2e-6 even from a gap of 5 (5 × 0.5^22),
		// so this range expects the body to stop while still slightly short.
		Assert.InRange(Vector3.Distance(destination, stopped), 0.0001f, 0.004f);
		Frames(cube.Update, 5);
		Assert.Equal(stopped, cube.transform.parent.position);
	}

	[Fact]
	public void MediumAndSmallCubesMoveIntoTheNextAreaAfterEachLeg()
	{
		var areas = Areas(3);
		var medium = CubeIn<medium_cube_on_rails>(areas[0]);
		medium.nextParents = areas;
		// The medium cube crosses two legs into areas 1 and 2, and the small cube crosses four
		// legs over five areas.
		AssertAreaChanges(medium.Start, medium.OnTriggerEnter, medium.Update, medium.transform.parent, areas,
			new Vector3(1.710354f, 0f, 3.270676f), new Vector3(5f, 0f, 0f));
		areas = Areas(5);
		var small = CubeIn<small_cube_on_rails>(areas[0]);
		small.nextParents = areas;
		AssertAreaChanges(small.Start, small.OnTriggerEnter, small.Update, small.transform.parent, areas,
			new Vector3(-3.668279f, 0f, -1.0638f), new Vector3(-2.75121f, 0f, 2.31101f), new Vector3(1.660354f, 0f, 4.670676f), new Vector3(2f, 0f, 0f));
	}

	[Fact]
	public void ReleaseWhileSlidingSkipsNoLegOrArea()
	{
		var areas = Areas(3);
		var medium = CubeIn<medium_cube_on_rails>(areas[0]);
		var small = CubeIn<small_cube_on_rails>(areas[0]);
		medium.nextParents = small.nextParents = areas;
		medium.speed = small.speed = 0.5f;
		// Medium and small get the same steps: one release, a second release while still sliding
		// at half speed, then 20 frames to settle.
		foreach(var (start, enter, update) in new (Action, Action<Collider>, Action)[] { (medium.Start, medium.OnTriggerEnter, medium.Update), (small.Start, small.OnTriggerEnter, small.Update) })
		{
			start();
			enter(player);
			Release(update);
			Release(update);
			Frames(update, 20);
		}
		// The 0.004 matches the stopping gap allowed above, and only the first leg must have been
		// taken.
		Near(new Vector3(1.710354f, 0f, 3.270676f), medium.transform.parent.position, 0.004f);
		Near(new Vector3(-3.668279f, 0f, -1.0638f), small.transform.parent.position, 0.004f);
		Assert.Same(areas[1].transform, medium.transform.parent.parent);
		Assert.Same(areas[1].transform, small.transform.parent.parent);
	}

	/// <summary>
	/// Legs are relative, so the expected position accumulates. After each release the body must
	/// sit under areas[leg], the area it left must hold null boxes, and the new area must list only
	/// the body.
	/// </summary>
	private void AssertAreaChanges(Action start, Action<Collider> enter, Action update, Transform body, GameObject[] areas, params Vector3[] legs)
	{
		start();
		enter(player);
		var expected = body.position;
		for(int leg = 1; leg <= legs.Length; leg++)
		{
			Release(update);
			expected += legs[leg - 1];
			Near(expected, body.position);
			Assert.Same(areas[leg].transform, body.parent);
			// Null means that area's Reveal was never refreshed, not that it was refreshed as
			// empty.
			Assert.Null(((Reveal)areas[leg - 1].GetComponent("Reveal")).boxes);
			Assert.Equal(new[] { body.gameObject }, ((Reveal)areas[leg].GetComponent("Reveal")).boxes);
		}
	}

	[Fact]
	public void InputControllerHandsTheMotorAClampedSquaredWorldDirection()
	{
		var body = new GameObject("Player");
		var motor = body.AddComponent<CharacterMotor>();
		var controller = body.AddComponent<FPSInputController>();
		controller.horizontal = "Horizontal";
		controller.vertical = "Vertical";
		controller.jump = "Jump";
		controller.Awake();
		void Frame(float horizontal, float vertical, params string[] held)
		{
			Input.axes["Horizontal"] = horizontal;
			Input.axes["Vertical"] = vertical;
			Frames(controller.Update, 1, held);
		}
		Frame(1f, 1f, "Jump");
		// Input (1, 1) has length √2, and the motor gets it scaled to length 1.
		Near(new Vector3(0.70710677f, 0f, 0.70710677f), motor.inputMoveDirection);
		Assert.True(motor.inputJump);
		Frame(0f, 0.5f);
		// Input (0, 0.5) comes out as 0.25, the input scaled by its own length.
		Near(new Vector3(0f, 0f, 0.25f), motor.inputMoveDirection);
		Assert.False(motor.inputJump);
		// This is 90° about y: for v = (0, 0, 1), t = (1, 0, 0) and q × t = (0, 0, -1), so forward
		// turns into (1, 0, 0).
		body.transform.rotation = new Quaternion(0f, (float)Math.Sqrt(0.5), 0f, (float)Math.Sqrt(0.5));
		Frame(0f, 1f);
		Near(new Vector3(1f, 0f, 0f), motor.inputMoveDirection);
	}
}
