// Stand-in for the Unity engine, a host that is not rebuilt here: only what the game and its player call.
// This file: the built-in components, the camera and raycasts, input, screen, time, GUI buttons and resources.
// Nothing is drawn: GL takes its calls and draws nothing, GUI.Button records its text for the host to show.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Camera : Component
	{
		public float orthographicSize = 5;

		public static Camera main => Engine.objects.Find(o => o.tag == "MainCamera" && o.activeInHierarchy)?.GetComponent<Camera>();

		private float unitsPerPixel => orthographicSize * 2 / Screen.height;

		// Orthographic: the ray starts on the camera's plane and looks along the camera
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 offset = new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, 0) * unitsPerPixel;
			return new Ray(transform.position + transform.rotation * offset, transform.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(local.x / unitsPerPixel + Screen.width / 2f, local.y / unitsPerPixel + Screen.height / 2f, local.z);
		}
	}

	public class Renderer : Component
	{
		public Material material = new Material(string.Empty);
		public Bounds bounds => new Bounds { center = transform.position };

		internal override Component cloneFor(GameObject owner)
		{
			Renderer r = (Renderer)base.cloneFor(owner);
			r.material = new Material(material);
			return r;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public readonly Shader shader = new Shader();
		private readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

		public Material(string contents) { }

		public Material(Material source)
		{
			color = source.color;
			textures = new Dictionary<string, Texture2D>(source.textures);
		}

		public Texture2D mainTexture
		{
			get => GetTexture("_MainTex");
			set => SetTexture("_MainTex", value);
		}

		public Texture2D GetTexture(string propertyName) => textures.TryGetValue(propertyName, out Texture2D t) ? t : null;

		public void SetTexture(string propertyName, Texture2D texture) => textures[propertyName] = texture;

		public bool SetPass(int pass) => true;
	}

	public class Shader : Object { }

	public class Texture2D : Object { }

	public class TextAsset : Object
	{
		public string text;
	}

	public class TextMesh : Component
	{
		public string text;
		public Color color = Color.white;
	}

	public class BoxCollider : Component
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}

	public class AudioSource : Component
	{
		public float volume = 1;
		public int timesPlayed;

		public void Play() => timesPlayed++;
	}

	public struct RaycastHit
	{
		public BoxCollider collider;
	}

	public static class Physics
	{
		// The nearest active box the ray enters; boxes are axis-aligned, from their centre, size and the object's scale
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			foreach(BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				Vector3 centre = box.transform.TransformPoint(box.center), half = Vector3.Scale(box.size, box.transform.lossyScale) * 0.5f;
				float enter = 0, exit = distance;
				for(int i = 0; i < 3; i++)
				{
					float low = centre[i] - Math.Abs(half[i]), high = centre[i] + Math.Abs(half[i]);
					if(ray.direction[i] == 0)
					{
						if(ray.origin[i] < low || ray.origin[i] > high)
							exit = -1;
					}
					else
					{
						float a = (low - ray.origin[i]) / ray.direction[i], b = (high - ray.origin[i]) / ray.direction[i];
						enter = Math.Max(enter, Math.Min(a, b));
						exit = Math.Min(exit, Math.Max(a, b));
					}
				}
				if(enter <= exit)
				{
					distance = enter;
					hitInfo.collider = box;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public static class Input
	{
		private static bool held, wasHeld;

		public static Vector3 mousePosition { get; private set; }

		// The host moves the mouse and holds or lets go of its button for the coming frame
		public static void setMouse(Vector3 position, bool buttonHeld)
		{
			mousePosition = position;
			held = buttonHeld;
		}

		internal static void endFrame() => wasHeld = held;

		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
		public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime => 0.02f;
	}

	public class GUIStyle { }

	public static class GUI
	{
		// The texts of the buttons drawn this frame, for the host to show
		public static readonly List<string> drawn = new List<string>();

		// Clicked when the mouse button goes up inside; GUI y counts from the top
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			drawn.Add(text);
			return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}
	}

	public static class GL
	{
		public const int LINES = 1;

		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(UnityEngine.Color c) { }
		public static void Vertex3(float x, float y, float z) { }
	}

	public static class Resources
	{
		// From <output>/Assets/Resources: <path>.txt as a TextAsset, <path>.png as a Texture2D named by its path
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path);
			if(systemTypeInstance == typeof(TextAsset) && File.Exists(file + ".txt"))
				return new TextAsset { name = path, text = File.ReadAllText(file + ".txt") };
			if(systemTypeInstance == typeof(Texture2D) && File.Exists(file + ".png"))
				return new Texture2D { name = path };
			return null;
		}
	}
}
