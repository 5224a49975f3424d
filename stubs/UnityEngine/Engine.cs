// Stand-in for the Unity engine's player loop: the host builds the scene, calls Load once, then
// Tick for each frame. Awake/OnEnable on activation, Start before the first Update, Update,
// Invoke timers, coroutines, LeanTween and LateUpdate each frame, Destroy at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation { public string method; public float at, rate; }
		internal class Routine { public IEnumerator body; public float resumeAt; public int frame; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static bool loaded;
		/// <summary>Exceptions thrown by the scripts: logged, and the frame goes on, as in Unity.</summary>
		public static List<string> errors = new List<string>();
		internal static float time;
		static int frame;

		/// <summary>Forgets the previous scene, as a fresh start of the player has it.</summary>
		public static void Reset()
		{
			objects = new List<GameObject>();
			behaviours = new List<MonoBehaviour>();
			doomed.Clear();
			errors.Clear();
			loaded = false;
			time = 0;
			Input.Clear();
			Resources.prefabs.Clear();
			LeanTween.tweens.Clear();
			Application.quitRequested = false;
		}

		/// <summary>Scene load: Awake and OnEnable of every active object, in hierarchy order.</summary>
		public static void Load()
		{
			loaded = true;
			foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList())
				Wake(go);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			return m;
		}

		static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m != null && m.GetParameters().Length == 0) Guard(() => m.Invoke(mb, null));
		}

		internal static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				string line = e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim();
				errors.Add(line);
				Debug.Log(line);
			}
		}

		internal static void Wake(GameObject go)
		{
			if (!loaded || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToList()) Wake(go, c);
			foreach (Transform child in go.transform.children.ToList()) Wake(child.gameObject);
		}

		internal static void Wake(GameObject go, Component c)
		{
			if (!loaded || !go.activeInHierarchy || !(c is MonoBehaviour mb) || mb.destroyed) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (go.activeInHierarchy && mb.enabled && !mb.onEnabled)
			{
				mb.onEnabled = true;
				Call(mb, "OnEnable");
			}
		}

		static void Sleep(GameObject go)
		{
			foreach (Component c in go.components.ToList())
			{
				if (!(c is MonoBehaviour mb) || !mb.onEnabled) continue;
				mb.onEnabled = false;
				mb.routines.Clear();
				Call(mb, "OnDisable");
			}
			foreach (Transform child in go.transform.children.ToList())
				if (child.gameObject.active) Sleep(child.gameObject);
		}

		internal static void ActivationChanged(GameObject go, bool wasActive)
		{
			if (!loaded || wasActive == go.activeInHierarchy) return;
			if (wasActive) Sleep(go);
			else Wake(go);
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (obj) doomed.Add(new KeyValuePair<Object, float>(obj, time + delay));
		}

		/// <summary>
		/// Destroying a GameObject here runs OnDisable through Sleep but never OnDestroy. Unity
		/// calls OnDestroy on each MonoBehaviour of a destroyed object that had been active.
		/// </summary>
		static void Remove(GameObject go)
		{
			if (go.destroyed) return;
			bool was = go.activeInHierarchy;
			if (was) Sleep(go);
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children.ToList()) Remove(child.gameObject);
			go.transform.SetParent(null, false);
			objects.Remove(go);
			behaviours.RemoveAll(b => b.gameObject == go || b.destroyed);
		}

		/// <summary>
		/// Copies a hierarchy: fields copied, references into the copied hierarchy pointed at their
		/// copies, run-time listeners (UnityEvent) not copied. No lifecycle runs here.
		/// </summary>
		internal static GameObject Clone(GameObject original)
		{
			var map = new Dictionary<object, object>();
			GameObject root = CloneObjects(original, null, map);
			root.name = original.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.ToList())
				if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
			return root;
		}

		static GameObject CloneObjects(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(src.name) { active = src.active };
			map[src] = copy;
			map[src.transform] = copy.transform;
			var st = (RectTransform)src.transform;
			var ct = (RectTransform)copy.transform;
			ct.localPosition = st.localPosition;
			ct.localScale = st.localScale;
			ct.sizeDelta = st.sizeDelta;
			ct.pivot = st.pivot;
			if (parent != null) ct.SetParent(parent, false);
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				var cc = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in src.transform.children)
				CloneObjects(child.gameObject, copy.transform, map);
			return copy;
		}

		static object Map(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (map.TryGetValue(value, out object mapped)) return mapped;
			if (value is UnityEngine.Events.UnityEvent ev) return Activator.CreateInstance(ev.GetType());
			if (value is Array arr && arr.GetType().GetElementType().IsClass)
			{
				Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(Map(arr.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && !(value is Array))
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object o in list) copy.Add(Map(o, map));
				return copy;
			}
			// Any other reference, such as an instance of a plain class, is shared between
			// original and copy. Unity would give the copy its own instance of a serializable
			// class.
			return value;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			((Behaviour)dst).enabled = ((Behaviour)src).enabled;
			// Every instance field declared below MonoBehaviour is copied, private ones included.
			// Unity's Instantiate copies only serialized fields.
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(dst, Map(f.GetValue(src), map));
		}

		internal static void Step(MonoBehaviour mb, Routine r)
		{
			if (!r.body.MoveNext())
			{
				mb.routines.Remove(r);
				return;
			}
			r.frame = frame;
			// Only WaitForSeconds delays a routine; any other yielded value, null included,
			// resumes it next frame. A yielded IEnumerator or Coroutine is therefore neither run
			// nested nor waited for, as it would be in Unity.
			r.resumeAt = r.body.Current is WaitForSeconds w ? time + w.seconds : time;
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.onEnabled && mb.enabled && mb.gameObject.activeInHierarchy; }

		/// <summary>
		/// One frame of dt seconds of game time; events (the UI's button presses) run before Update,
		/// as Unity's event system runs them.
		/// </summary>
		public static void Tick(float dt, Action events = null)
		{
			time += dt;
			frame++;
			List<MonoBehaviour> all = behaviours.ToList();
			foreach (MonoBehaviour mb in all)
				if (!mb.started && Live(mb))
				{
					mb.started = true;
					Call(mb, "Start");
				}
			if (events != null) Guard(events);
			foreach (MonoBehaviour mb in all) if (mb.started && Live(mb)) Call(mb, "Update");
			foreach (MonoBehaviour mb in behaviours.ToList())
				foreach (Invocation inv in mb.invokes.ToList())
				{
					if (mb.destroyed || inv.at > time || !mb.invokes.Contains(inv)) continue;
					if (inv.rate < 0) mb.invokes.Remove(inv);
					else inv.at += Math.Max(inv.rate, dt);
					Guard(() => FindMethod(mb.GetType(), inv.method).Invoke(mb, null));
				}
			foreach (MonoBehaviour mb in behaviours.ToList())
				foreach (Routine r in mb.routines.ToList())
					if (r.resumeAt <= time && r.frame < frame && mb.routines.Contains(r)) Guard(() => Step(mb, r));
			LeanTween.Update(dt);
			foreach (MonoBehaviour mb in behaviours.ToList()) if (mb.started && Live(mb)) Call(mb, "LateUpdate");
			// A lone destroyed component here gets neither OnDisable nor OnDestroy. Unity sends
			// both to an enabled MonoBehaviour it destroys.
			foreach (KeyValuePair<Object, float> d in doomed.Where(d => d.Value <= time).ToList())
			{
				doomed.Remove(d);
				if (d.Key is GameObject go) Remove(go);
				else if (d.Key is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); behaviours.Remove(c as MonoBehaviour); }
			}
			Input.Clear();
		}
	}
}
