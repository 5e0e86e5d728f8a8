// A plain stand-in for the Unity engine, which is not on these machines: only the members that the
// game's scripts call, and the few that example/ needs to play Unity's part. It does plain work and
// renders nothing; time, mouse and screen size are static values that the host sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// A copy of the original's name at that position; the rotation is not kept.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = new GameObject(original.name);
			clone.transform.localPosition = position;
			return clone;
		}
	}

	public class GameObject : Object
	{
		public Transform transform;
		List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in components)
			{
				if (component is T)
				{
					return (T)component;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		// Calls the parameterless method of that name, private ones too, on each component that has one.
		public void SendMessage(string methodName)
		{
			foreach (Component component in components)
			{
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (method != null)
				{
					method.Invoke(component, null);
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}
	}

	public class MonoBehaviour : Component
	{
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		Transform currentParent;
		List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return currentParent; }
			set
			{
				if (currentParent != null)
				{
					currentParent.children.Remove(this);
				}
				currentParent = value;
				if (value != null)
				{
					value.children.Add(this);
				}
			}
		}

		public IEnumerator GetEnumerator()
		{
			return children.GetEnumerator();
		}
	}

	public class AudioSource : Component
	{
		public float volume = 1f;
		public bool isPlaying;

		// The stand-in's loudspeaker: one line a sound.
		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("[sound] " + gameObject.name + " volume " + volume);
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public static Vector3 zero = new Vector3(0, 0, 0);

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion
	{
		public static Quaternion Euler(float x, float y, float z)
		{
			return new Quaternion();
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public static Color black = new Color(0, 0, 0, 1);

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf
	{
		// Halves go to the even number, as Math.Round does.
		public static int RoundToInt(float f)
		{
			return (int)Math.Round(f);
		}

		public static int CeilToInt(float f)
		{
			return (int)Math.Ceiling(f);
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		public static float Range(float min, float max)
		{
			return min + (float)generator.NextDouble() * (max - min);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Input
	{
		public static int touchCount;
		// Counted from the bottom left of the screen.
		public static Vector3 mousePosition;
		// Set by the host for the frame in which the left button is released.
		public static bool mouseButtonUp;

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseButtonUp;
		}
	}

	public enum OperatingSystemFamily
	{
		Other = 0,
		MacOSX = 1,
		Windows = 2,
		Linux = 3,
	}

	public static class SystemInfo
	{
		public static OperatingSystemFamily operatingSystemFamily = OperatingSystemFamily.Linux;
	}

	public static class Screen
	{
		public static int width;
		public static int height;
	}

	// One label or button of an OnGUI pass.
	public class GUIItem
	{
		public string text;
		public Rect position;
		public bool isButton;
	}

	public static class GUI
	{
		public static Color color;
		// What OnGUI drew; the host clears it before each pass and prints it as the screen.
		public static List<GUIItem> drawnList = new List<GUIItem>();

		public static void Label(Rect position, string text)
		{
			drawnList.Add(new GUIItem { text = text, position = position });
		}

		// True when the mouse button was released inside the rect this frame; GUI rects count y from the top.
		public static bool Button(Rect position, string text)
		{
			drawnList.Add(new GUIItem { text = text, position = position, isButton = true });
			return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}
	}
}
