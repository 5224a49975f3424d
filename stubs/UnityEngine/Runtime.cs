// Stand-in for the Unity engine's services: Input (set by the host for one frame), Resources
// (files under the Resources folder beside the build, prefabs registered by the host), Physics2D
// point tests on polygon colliders, Camera, Application, Debug and the plain components.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { None, A, S, Escape }

	public static class Input
	{
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static bool mouseDown, mouseUp;
		public static Vector3 mousePosition { get; set; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		/// <summary>The host's input for the next frame.</summary>
		public static void Press(KeyCode key) { keysDown.Add(key); }
		public static void Mouse(Vector3 position, bool down, bool up) { mousePosition = position; mouseDown = down; mouseUp = up; }
		internal static void Clear() { keysDown.Clear(); mouseDown = mouseUp = false; }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Sprite : Object
	{
		public Bounds bounds { get; internal set; }
		public Vector2 pivot { get; internal set; }
	}

	public static class Resources
	{
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>The host's prefabs: inactive templates, copied by Instantiate.</summary>
		public static void Register(string path, GameObject prefab)
		{
			MarkAsset(prefab);
			prefabs[path] = prefab;
		}

		static void MarkAsset(GameObject go)
		{
			go.isAsset = true;
			foreach (Transform child in go.transform.children) MarkAsset(child.gameObject);
		}

		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(GameObject))
				return prefabs.TryGetValue(path, out GameObject prefab) ? prefab as T : null;
			string key = typeof(T).Name + ":" + path;
			if (!loaded.TryGetValue(key, out Object asset))
			{
				string dir = Path.Combine(folder, Path.GetDirectoryName(path) ?? "");
				string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
				if (file == null) asset = null;
				else if (typeof(T) == typeof(TextAsset)) asset = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
				else if (typeof(T) == typeof(Sprite)) asset = LoadSprite(file, Path.GetFileName(path));
				loaded[key] = asset;
			}
			return asset as T;
		}

		/// <summary>Size from the PNG header at 100 pixels a unit, pivot at the centre.</summary>
		static Sprite LoadSprite(string file, string name)
		{
			byte[] head = new byte[24];
			using (FileStream fs = File.OpenRead(file)) fs.ReadExactly(head);
			int w = (head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19];
			int h = (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23];
			return new Sprite { name = name, bounds = new Bounds { size = new Vector3(w / 100f, h / 100f, 0) }, pivot = new Vector2(w / 2f, h / 2f) };
		}
	}

	public class Collider2D : Behaviour
	{
		internal virtual bool Contains(Vector2 point) { return false; }
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points { get; set; } = new Vector2[0];

		internal override bool Contains(Vector2 point)
		{
			Vector2 p = point - (Vector2)transform.position;
			bool inside = false;
			for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
				if ((points[i].y > p.y) != (points[j].y > p.y) && p.x < (points[j].x - points[i].x) * (p.y - points[i].y) / (points[j].y - points[i].y) + points[i].x)
					inside = !inside;
			return inside;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public static class Physics2D
	{
		/// <summary>The active collider whose polygon, placed at its object, holds the point.</summary>
		public static Collider2D OverlapPoint(Vector2 point)
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Collider2D>().LastOrDefault(c => c.enabled && c.Contains(point));
		}
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return new RaycastHit2D { collider = OverlapPoint(origin) }; }
	}

	public class Camera : Behaviour
	{
		public float aspect { get; set; }
		public static Camera main { get { return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }
		/// <summary>Screen and world coordinates are one here.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public static class Application
	{
		internal static bool quitRequested;
		public static bool isQuitting { get { return quitRequested; } }
		/// <summary>The save folder: GAME_SAVE_DIR when set, else a folder under the user's data.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DragonFarm");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static void Quit() { quitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class AudioSource : Behaviour
	{
		public void Play() { }
	}

	public class ParticleSystem : Behaviour
	{
		/// <summary>Nothing is drawn here, so there is nothing to play.</summary>
		public void Play() { }
		public void Stop() { }
	}
}
