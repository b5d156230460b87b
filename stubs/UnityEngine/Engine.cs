// Stand-in for the Unity engine (not Unity's code): the object registry, the player loop,
// messages, coroutines, Instantiate and scene loading. The host drives it through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public Coroutine handle = new Coroutine();
			public object wait;
			public float until;
			public int frame;
		}

		static List<GameObject> objects = new List<GameObject>();
		static List<Routine> routines = new List<Routine>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static bool makingAsset, building;
		internal static string pendingLoad;
		internal static AsyncOperation pendingOp;
		internal static int frameCount;

		internal static void Register(GameObject go) { if (!go.isAsset) objects.Add(go); }
		internal static void Attach(GameObject go, Component c) { c.owner = go; go.components.Add(c); }

		internal static List<GameObject> SceneObjects()
		{
			return objects.FindAll(go => !go.destroyed);
		}
		internal static IEnumerable<T> Live<T>() where T : Component
		{
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is T && !c.destroyed) yield return (T)c;
		}

		// ---- messages ----
		internal static MethodInfo FindMethod(Type type, string name, params Type[] args)
		{
			string key = type.FullName + ":" + name + ":" + string.Join(",", (object[])args);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name != name || ps.Length != args.Length) continue;
					bool fits = true;
					for (int i = 0; i < ps.Length; i++) fits &= ps[i].ParameterType.IsAssignableFrom(args[i]);
					if (fits) { found = m; break; }
				}
			methods[key] = found;
			return found;
		}
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			for (Type t = type; t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argCount) return m;
			return null;
		}

		internal static bool Call(MonoBehaviour mb, string message, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), message, Array.ConvertAll(args, a => a.GetType()));
			if (m == null) return false;
			try
			{
				object result = m.Invoke(mb, args.Length == 0 ? null : args);
				if (result is IEnumerator) StartCoroutine(mb, (IEnumerator)result);
			}
			catch (TargetInvocationException e) { Fail(mb, message, e.InnerException); }
			return true;
		}
		static void Fail(MonoBehaviour mb, string where, Exception e)
		{
			string text = mb.GetType().Name + "." + where + ": " + e;
			EngineHost.Errors.Add(text);
			Debug.LogError(text);
		}

		internal static void SendMessage(GameObject go, string message, object arg)
		{
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				if (mb.live && (arg == null || !Call(mb, message, arg))) Call(mb, message);
		}

		// ---- life cycle ----
		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !building && !c.owner.isAsset) Refresh(mb);
		}
		internal static void Refresh(MonoBehaviour mb)
		{
			GameObject go = mb.owner;
			if (go.isAsset || mb.destroyed) return;
			bool active = go.activeInHierarchy;
			if (active && !mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			bool live = active && mb.enabled && !mb.destroyed && mb.awoken;
			if (live == mb.live) return;
			mb.live = live;
			Call(mb, live ? "OnEnable" : "OnDisable");
			if (!go.activeInHierarchy) StopCoroutines(mb);
		}
		internal static void RefreshTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour) Refresh((MonoBehaviour)c);
			foreach (Transform child in go.transform) RefreshTree(child.gameObject);
		}
		internal static void ActivationChanged(GameObject go, bool was)
		{
			if (!building && was != go.activeInHierarchy) RefreshTree(go);
		}
		internal static void EnabledChanged(Behaviour b)
		{
			if (b is MonoBehaviour && !building) Refresh((MonoBehaviour)b);
		}
		internal static void Build(Action build)
		{
			bool was = building;
			building = true;
			try { build(); }
			finally { building = was; }
			if (!was) foreach (GameObject go in SceneObjects()) if (go.transform.parent == null) RefreshTree(go);
		}

		// ---- destruction ----
		internal static void ScheduleDestroy(Object obj, float when) { doomed.Add(new KeyValuePair<Object, float>(obj, when)); }
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				for (int i = go.components.Count - 1; i > 0; i--) DestroyNow(go.components[i]);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				go.transform.destroyed = true;
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			MonoBehaviour mb = obj as MonoBehaviour;
			if (mb != null)
			{
				if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
				if (mb.awoken) Call(mb, "OnDestroy");
				StopCoroutines(mb);
			}
			Component c = obj as Component;
			if (c is Transform) { DestroyNow(c.owner); return; }
			obj.destroyed = true;
			if (c != null) c.owner.components.Remove(c);
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			Component comp = original as Component;
			GameObject go = comp != null ? comp.owner : original as GameObject;
			if (go == null) return original.CloneShallow();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(go, null, map);
			copy.name = go.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (!building && !copy.isAsset) RefreshTree(copy);
			return map[original];
		}
		static GameObject CopyTree(GameObject go, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(go.name);
			copy.activeSelf = go.activeSelf;
			copy.layer = go.layer;
			copy.tag = go.tag;
			map[go] = copy;
			map[go.transform] = copy.transform;
			if (parent != null) { copy.transform.SetParentRaw(parent); }
			foreach (Component c in go.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(copy, cc);
				map[c] = cc;
			}
			foreach (Transform child in go.transform) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}
		static readonly HashSet<string> engineOnly = new HashSet<string> { "owner", "_parent", "children", "awoken", "started", "live", "destroyed" };
		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (engine ? engineOnly.Contains(f.Name) : !Serialized(f)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, engine));
				}
			}
		}
		static bool Serialized(FieldInfo f)
		{
			if (f.IsNotSerialized || f.IsInitOnly || f.FieldType.IsSubclassOf(typeof(Delegate))) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}
		static object CopyValue(object v, Dictionary<Object, Object> map, bool shallow)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array a = v as Array;
			if (a != null)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, shallow), i);
				return copy;
			}
			IList list = v as IList;
			if (list != null && v.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map, shallow));
				return copy;
			}
			// Nested serializable objects get only their public fields copied in this stub, unlike
			// Unity's Instantiate, which also copies their private fields marked [SerializeField]
			// and gives a new instance, not null, for a null field of such a class.
			if (!shallow && v.GetType().IsSerializable && !(v is Delegate))
			{
				object copy = Activator.CreateInstance(v.GetType(), true);
				foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
					f.SetValue(copy, CopyValue(f.GetValue(v), map, shallow));
				return copy;
			}
			return v;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e)
		{
			Routine r = new Routine { owner = owner };
			r.stack.Push(e);
			Advance(r);
			if (!r.handle.done) routines.Add(r);
			return r.handle;
		}
		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Routine r in routines) if (r.owner == (object)owner) r.handle.done = true;
			routines.RemoveAll(r => r.owner == (object)owner);
		}
		internal static IEnumerator InvokeLater(MonoBehaviour mb, string method, float time)
		{
			yield return new WaitForSeconds(time);
			Call(mb, method);
		}
		static void Advance(Routine r)
		{
			while (true)
			{
				IEnumerator top = r.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Fail(r.owner, "coroutine", e); r.handle.done = true; return; }
				if (!moved)
				{
					r.stack.Pop();
					if (r.stack.Count == 0) { r.handle.done = true; return; }
					continue;
				}
				object y = top.Current;
				r.wait = y;
				r.frame = frameCount;
				if (y is WaitForSeconds) r.until = Time.time + ((WaitForSeconds)y).seconds;
				else if (y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
				else if (y is Coroutine && ((Coroutine)y).done) continue;
				else if (y is AsyncOperation && ((AsyncOperation)y).isDone) continue;
				// Any other yielded value, null included, resumes after Update in a later frame;
				// Unity instead resumes a yielded WaitForFixedUpdate after the next fixed step.
				return;
			}
		}
		static void StepRoutines(bool endOfFrame)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.handle.done) continue;
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { r.handle.done = true; continue; }
				object w = r.wait;
				bool ready = endOfFrame ? w is WaitForEndOfFrame
					: !(w is WaitForEndOfFrame) && r.frame < frameCount
					&& (!(w is WaitForSeconds) || Time.time >= r.until)
					&& (!(w is Coroutine) || ((Coroutine)w).done)
					&& (!(w is AsyncOperation) || ((AsyncOperation)w).isDone);
				if (ready) Advance(r);
			}
			routines.RemoveAll(r => r.handle.done);
		}

		// ---- the player loop ----
		static List<MonoBehaviour> LiveScripts()
		{
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in Live<MonoBehaviour>()) if (mb.live) all.Add(mb);
			return all;
		}
		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in LiveScripts()) if (mb.live && mb.started) Call(mb, message);
		}
		static void RunStarts()
		{
			foreach (MonoBehaviour mb in LiveScripts())
				if (mb.live && !mb.started) { mb.started = true; Call(mb, "Start"); }
		}

		internal static void Frame(float dt)
		{
			Input.BeginFrame();
			Time.Advance(dt);
			RunStarts();
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				CallAll("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				Time.inFixedStep = false;
			}
			RunStarts();
			MouseMessages();
			CallAll("Update");
			StepRoutines(false);
			CallAll("LateUpdate");
			// OnGUI runs once per frame here, with GUI state reset before each script, unlike
			// Unity, which calls OnGUI several times per frame, once for each GUI event, including
			// layout and repaint passes.
			foreach (MonoBehaviour mb in LiveScripts())
				if (mb.live && mb.started && FindMethod(mb.GetType(), "OnGUI") != null) { GUI.ResetState(); Call(mb, "OnGUI"); }
			StepRoutines(true);
			foreach (KeyValuePair<Object, float> d in doomed.ToArray())
				if (d.Value <= Time.time) { doomed.Remove(d); DestroyNow(d.Key); }
			PlayerPrefs.Flush();
			frameCount++;
			if (pendingOp != null && pendingOp.progress < 0.9f) pendingOp.progress = 0.9f;
			else if (pendingLoad != null) LoadNow(pendingLoad);
		}

		static GameObject mouseTarget;
		/// <summary>
		/// Only OnMouseDown, OnMouseDrag and OnMouseUp are sent here, and only to an object hit by
		/// a ray from the main camera; Unity also sends OnMouseEnter, OnMouseOver, OnMouseExit and
		/// OnMouseUpAsButton, and sends these messages to GUIElements as well as colliders.
		/// </summary>
		static void MouseMessages()
		{
			if (Input.GetMouseButtonDown(0))
			{
				mouseTarget = null;
				Camera cam = Camera.main;
				RaycastHit hit;
				if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit))
					mouseTarget = hit.collider.gameObject;
				if (mouseTarget != null) SendMessage(mouseTarget, "OnMouseDown", null);
			}
			else if (mouseTarget != null && Input.GetMouseButton(0)) SendMessage(mouseTarget, "OnMouseDrag", null);
			if (mouseTarget != null && Input.GetMouseButtonUp(0)) { SendMessage(mouseTarget, "OnMouseUp", null); mouseTarget = null; }
		}

		internal static void RequestLoad(string scene, AsyncOperation op)
		{
			pendingLoad = scene;
			pendingOp = op;
		}
		internal static void LoadNow(string scene)
		{
			AsyncOperation op = pendingOp;
			pendingLoad = null;
			pendingOp = null;
			foreach (GameObject go in SceneObjects())
				if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			doomed.RemoveAll(d => d.Key.destroyed);
			Application.loadedLevelName = scene;
			Application.loadedLevel = EngineHost.BuildList.IndexOf(scene);
			Action builder;
			// A scene with no builder only logs a warning here, after the current scene's root
			// objects have already been destroyed, unlike Unity, which logs an error for a scene
			// missing from the build settings and keeps the current scene.
			if (EngineHost.Scenes.TryGetValue(scene, out builder)) Build(builder);
			else Debug.LogWarning("No builder for scene " + scene);
			if (op != null) { op.progress = 1f; op.isDone = true; }
		}

		internal static void Reset()
		{
			foreach (GameObject go in SceneObjects()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			routines.Clear();
			doomed.Clear();
			pendingLoad = null;
			pendingOp = null;
			mouseTarget = null;
			frameCount = 0;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
