// A plain stand-in for the Unity engine, which does not run here and is not rebuilt: only the members that
// the game's scripts call, plus what a host needs to build a scene and set a frame's input. There is no
// player loop, physics or rendering: the host calls Awake, Start, Update and the trigger methods itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		/// <summary>
		/// Compares components exactly, unlike Unity, whose == treats vectors a tiny distance apart
		/// as equal.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object other) => other is Vector3 v && this == v;
		public override int GetHashCode() => HashCode.Combine(x, y, z);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

		// v' = v + w t + q × t, with t = 2 (q × v), q being the vector part.
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var t = Cross(q, v) * 2f;
			return v + t * q.w + Cross(q, t);
		}

		private static Vector3 Cross(Quaternion q, Vector3 v) => new Vector3(q.y * v.z - q.z * v.y, q.z * v.x - q.x * v.z, q.x * v.y - q.y * v.x);
	}

	public static class Mathf
	{
		public static float Min(float a, float b) => a < b ? a : b;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	// The host sets the axes and the buttons held each frame; NextFrame keeps the last frame's buttons.
	public static class Input
	{
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		private static HashSet<string> buttons = new HashSet<string>();
		private static HashSet<string> buttonsBefore = new HashSet<string>();

		public static void NextFrame(IEnumerable<string> held)
		{
			buttonsBefore = buttons;
			buttons = new HashSet<string>(held);
		}

		/// <summary>
		/// An axis that was never set gives 0 here, while Unity throws ArgumentException for an
		/// axis not defined in its settings.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0f;
		public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
		public static bool GetButtonUp(string buttonName) => buttonsBefore.Contains(buttonName) && !buttons.Contains(buttonName);
	}

	public class Object
	{
		public string name;

		public override string ToString() => name + " (" + GetType().Name + ")";
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		private readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this, name = name };
			components.Add(component);
			return component;
		}

		public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
	}

	public class MonoBehaviour : Component
	{
	}

	public class Collider : Component
	{
	}

	public class Transform : Component, IEnumerable
	{
		/// <summary>
		/// Position is a plain field, so moving a parent leaves its children's positions unchanged,
		/// and setting parent keeps no world position, unlike Unity.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		private Transform parentTransform;
		private readonly List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public IEnumerator GetEnumerator() => children.GetEnumerator();
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored and AddComponent adds nothing for it, unlike Unity, which adds the
		/// required component.
		/// </summary>
		public RequireComponent(Type requiredComponent)
		{
		}
	}
}
