// The engine's part and no more: builds the scene as the editor would hold it, calls Awake and Start as Unity
// would, then runs one frame for each line of standard input and prints what the frame left.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Each area gets a Reveal, and the last line printed for each frame reads its boxes back by type
// name.
var areas = new GameObject[5];
for(int i = 0; i < areas.Length; i++)
{
	areas[i] = new GameObject("Area" + i);
	areas[i].AddComponent<Reveal>();
}
var bodies = new[] { new GameObject("BigBody"), new GameObject("MediumBody"), new GameObject("SmallBody") };
// Parents the body under the first area and puts a cube under the body, named from it ("BigBody"
// gives "BigCube"). The caller puts the rails script on the returned cube, so the body is that
// cube's parent.
GameObject CubeOn(GameObject body)
{
	body.transform.parent = areas[0].transform;
	var cube = new GameObject(body.name.Replace("Body", "Cube"));
	cube.transform.parent = body.transform;
	return cube;
}
var big = CubeOn(bodies[0]).AddComponent<big_cube_on_rails>();
var medium = CubeOn(bodies[1]).AddComponent<medium_cube_on_rails>();
// The range copies areas 0 to 2 for the medium cube, the small cube gets all five, and the big
// cube gets none.
medium.nextParents = areas[..3];
var small = CubeOn(bodies[2]).AddComponent<small_cube_on_rails>();
small.nextParents = areas;
if(args.Length > 0)
{
	// Invariant parsing reads "0.5" the same in every locale, and a non-number throws before any
	// frame runs.
	big.speed = medium.speed = small.speed = float.Parse(args[0], CultureInfo.InvariantCulture);
}

var player = new GameObject("Player") { tag = "Player" };
var motor = player.AddComponent<CharacterMotor>();
var controller = player.AddComponent<FPSInputController>();
controller.horizontal = "Horizontal";
controller.vertical = "Vertical";
controller.jump = "Jump";
controller.run = "Run";
var collider = player.AddComponent<Collider>();
// The word after enter or leave picks the cube, and an unknown name throws KeyNotFoundException.
var enter = new Dictionary<string, Action<Collider>> { ["big"] = big.OnTriggerEnter, ["medium"] = medium.OnTriggerEnter, ["small"] = small.OnTriggerEnter };
var leave = new Dictionary<string, Action<Collider>> { ["big"] = big.OnTriggerExit, ["medium"] = medium.OnTriggerExit, ["small"] = small.OnTriggerExit };

controller.Awake();
big.Start();
medium.Start();
small.Start();

string line;
for(int frame = 1; (line = Console.ReadLine()) != null; frame++)
{
	// "Vertical=1 Action enter small" sets an axis, holds Action and calls the small cube's
	// OnTriggerEnter before this frame's updates.
	var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	var held = new List<string>();
	// Cleared every frame, so an axis missing from a line reads 0.
	Input.axes.Clear();
	for(int i = 0; i < words.Length; i++)
	{
		var axis = words[i].Split('=');
		// A trailing enter or leave with no name after it falls to the else and is held as a
		// button.
		if((words[i] == "enter" || words[i] == "leave") && i + 1 < words.Length)
		{
			(words[i] == "enter" ? enter : leave)[words[++i]](collider);
		}
		else if(axis.Length == 2)
		{
			Input.axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
		}
		else
		{
			held.Add(words[i]);
		}
	}
	// A button on the previous line but not on this one counts as released during this frame's
	// updates.
	Input.NextFrame(held);
	controller.Update();
	big.Update();
	medium.Update();
	small.Update();

	Console.WriteLine($"frame {frame}: move {motor.inputMoveDirection} jump {motor.inputJump}");
	Console.WriteLine("  " + string.Join("; ", bodies.Select(b => $"{b.name} {b.transform.position} in {b.transform.parent.name}")));
	// "none" covers a Reveal whose boxes was never filled.
	Console.WriteLine("  " + string.Join("; ", areas.Select(a => $"{a.name}: " + (a.GetComponent("Reveal") is Reveal { boxes: GameObject[] boxes } ? string.Join(" ", boxes.Select(b => b.name)) : "none"))));
}
