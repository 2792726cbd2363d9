// Stand-in for the Unity engine: the player loop that the host drives, scene loading, messages,
// coroutines, deferred destroys, cloning and trigger overlaps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Player
	{
		internal const float FrameTime = 0.02f;

		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string method, double next, float rate)> invokes = new List<(MonoBehaviour, string, double, float)>();
		static readonly List<(Object target, double at)> destroys = new List<(Object, double)>();
		static readonly HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static bool building;
		internal static int? pendingScene;
		internal static bool quitting;
		internal static string sceneName = "";
		internal static int frameCount;
		internal static int exceptions;
		static bool inEndOfFrame;

		internal static void Reset()
		{
			scenes.Clear();
			roots.Clear();
			routines.Clear();
			invokes.Clear();
			destroys.Clear();
			overlaps.Clear();
			pendingScene = null;
			quitting = false;
			sceneName = "";
			frameCount = 0;
			exceptions = 0;
			Time.now = 0;
			Time.delta = 0;
			Time.timeScale = 1f;
			AudioListener.pause = false;
			Input.Release();
		}

		internal static void RegisterScene(string name, Action build) { scenes.Add((name, build)); }

		internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

		// Every object not kept by DontDestroyOnLoad is replaced by the scene that was registered under that index.
		internal static void LoadScene(int index)
		{
			foreach (GameObject go in roots.ToList()) {
				if (!go.persistent) {
					DestroyNow(go);
				}
			}
			destroys.Clear();
			overlaps.Clear();
			sceneName = scenes[index].name;
			building = true;
			try {
				scenes[index].build();
			} finally {
				building = false;
			}
			foreach (GameObject go in roots.ToList()) {
				if (go.InScene && go.activeInHierarchy) {
					Activate(go);
				}
			}
		}

		// All objects in the scene, active in the hierarchy, in hierarchy order.
		internal static IEnumerable<GameObject> ActiveObjects() => roots.ToList().Where(go => go.InScene).SelectMany(ActiveTree);

		static IEnumerable<GameObject> ActiveTree(GameObject go)
		{
			if (!go.active || go.destroyed) {
				yield break;
			}
			yield return go;
			foreach (Transform child in go.transform.children.ToList()) {
				foreach (GameObject found in ActiveTree(child.gameObject)) {
					yield return found;
				}
			}
		}

		static IEnumerable<Behaviour> ActiveBehaviours() => ActiveObjects().SelectMany(go => go.components.OfType<Behaviour>()).ToList();

		internal static void Frame()
		{
			frameCount++;
			Time.now += FrameTime * Time.timeScale;
			RunStarts();
			// One FixedUpdate runs per frame with deltaTime 0.02 at any time scale above zero,
			// unlike Unity, which runs fixed steps as scaled time accrues, so at a scale of 0.5
			// Unity runs one every other frame.
			if (Time.timeScale > 0) {
				Time.delta = FrameTime;
				Broadcast("FixedUpdate");
				CheckTriggers();
			}
			Time.delta = FrameTime * Time.timeScale;
			if (Input.clicked != null && Input.clicked.interactable) {
				Input.clicked.onClick.Invoke();
			}
			Broadcast("Update");
			RunInvokes();
			RunRoutines(false);
			inEndOfFrame = true;
			RunRoutines(true);
			inEndOfFrame = false;
			RunDestroys();
			if (pendingScene.HasValue) {
				int index = pendingScene.Value;
				pendingScene = null;
				LoadScene(index);
			}
		}

		static void RunStarts()
		{
			List<Behaviour> pending;
			while ((pending = ActiveBehaviours().Where(b => b.enabled && !b.started).ToList()).Count > 0) {
				foreach (Behaviour b in pending) {
					if (!b.started && Alive(b)) {
						b.started = true;
						Send(b, "Start");
					}
				}
			}
		}

		static bool Alive(Behaviour b) => !b.destroyed && b.gameObject.InScene && b.gameObject.activeInHierarchy && b.enabled;

		static void Broadcast(string message)
		{
			foreach (Behaviour b in ActiveBehaviours()) {
				if (b.started && Alive(b)) {
					Send(b, message);
				}
			}
		}

		// The form with a bool argument where the script has one, else the parameterless form.
		internal static void SendToAll(string message, bool? argument)
		{
			foreach (Behaviour b in ActiveBehaviours()) {
				if (!Alive(b)) {
					continue;
				}
				if (argument.HasValue && Find(b.GetType(), message, typeof(bool)) != null) {
					Send(b, message, argument.Value);
				} else {
					Send(b, message);
				}
			}
		}

		static MethodInfo Find(Type type, string message, params Type[] parameters)
		{
			string key = message + "(" + string.Join(",", parameters.Select(p => p.Name)) + ")";
			if (!methods.TryGetValue((type, key), out MethodInfo method)) {
				method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, parameters, null);
				methods[(type, key)] = method;
			}
			return method;
		}

		static void Send(Behaviour b, string message, params object[] arguments)
		{
			MethodInfo method = Find(b.GetType(), message, arguments.Select(a => a is Collider ? typeof(Collider) : a.GetType()).ToArray());
			if (method == null) {
				return;
			}
			try {
				object result = method.Invoke(b, arguments);
				if (result is IEnumerator routine && b is MonoBehaviour mb) {
					StartRoutine(mb, routine);
				}
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
			}
		}

		static void Report(Exception e)
		{
			exceptions++;
			Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// Awake and OnEnable, on an object that has become active in the hierarchy and on its active children.
		internal static void Activate(GameObject go)
		{
			foreach (Behaviour b in go.components.OfType<Behaviour>().ToList()) {
				Wake(b);
			}
			foreach (Transform child in go.transform.children.ToList()) {
				if (child.gameObject.active) {
					Activate(child.gameObject);
				}
			}
		}

		internal static void Wake(Behaviour b)
		{
			if (!b.awake) {
				b.awake = true;
				Send(b, "Awake");
			}
			if (b.enabled && !b.onEnableSent && !b.destroyed && b.gameObject.activeInHierarchy) {
				b.onEnableSent = true;
				Send(b, "OnEnable");
			}
		}

		/// <summary>
		/// No OnDisable is sent to the behaviours going inactive, unlike Unity; only the flag is
		/// cleared, so the next activation sends OnEnable again.
		/// </summary>
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components) {
				if (c is Behaviour b) {
					b.onEnableSent = false;
				}
			}
			Forget(go);
			foreach (Transform child in go.transform.children) {
				if (child.gameObject.active) {
					Deactivate(child.gameObject);
				}
			}
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			routines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				Report(e);
				more = false;
			}
			if (!more) {
				c.done = true;
				routines.Remove(c);
				return;
			}
			// Only WaitForSeconds and WaitForEndOfFrame are understood; any other yield, a nested
			// Coroutine included, resumes on the next frame, unlike Unity, which waits for the
			// nested coroutine to finish.
			c.atEndOfFrame = c.routine.Current is WaitForEndOfFrame;
			c.resumeFrame = frameCount + (c.atEndOfFrame && !inEndOfFrame ? 0 : 1);
			c.resumeAt = c.routine.Current is WaitForSeconds wait ? Time.now + wait.seconds - 1e-6 : 0;
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Coroutine c in routines.ToList()) {
				if (c.done || c.atEndOfFrame != endOfFrame || c.resumeFrame > frameCount || Time.now < c.resumeAt) {
					continue;
				}
				if (c.owner.destroyed || !c.owner.gameObject.InScene || !c.owner.gameObject.activeInHierarchy) {
					routines.Remove(c);
					continue;
				}
				Step(c);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add((owner, method, Time.now + time, rate));
		}

		static void RunInvokes()
		{
			for (int i = 0; i < invokes.Count; i++) {
				var (owner, method, next, rate) = invokes[i];
				if (owner.destroyed || !owner.gameObject.InScene) {
					invokes.RemoveAt(i--);
					continue;
				}
				if (Time.now + 1e-6 < next) {
					continue;
				}
				invokes[i] = (owner, method, next + rate, rate);
				if (owner.gameObject.activeInHierarchy) {
					Send(owner, method);
				}
			}
		}

		internal static void ScheduleDestroy(Object target, float delay)
		{
			destroys.Add((target, Time.now + delay - 1e-6));
		}

		static void RunDestroys()
		{
			foreach (var entry in destroys.ToList()) {
				if (Time.now >= entry.at) {
					destroys.Remove(entry);
					DestroyNow(entry.target);
				}
			}
		}

		/// <summary>
		/// Destroying sends neither OnDisable nor OnDestroy, unlike Unity, and destroying a
		/// Transform destroys its whole object, where Unity refuses to destroy a Transform.
		/// </summary>
		static void DestroyNow(Object target)
		{
			if (target == null) {
				return;
			}
			if (target is Component c && !(target is Transform)) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				routines.RemoveAll(r => ReferenceEquals(r.owner, c));
				return;
			}
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			if (go.transform.parent != null) {
				go.transform.parent.children.Remove(go.transform);
			} else {
				roots.Remove(go);
			}
			MarkDestroyed(go);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) {
				c.destroyed = true;
			}
			Forget(go);
			foreach (Transform child in go.transform.children) {
				MarkDestroyed(child.gameObject);
			}
		}

		// An object that leaves the scene or goes inactive stops its coroutines and its overlaps.
		static void Forget(GameObject go)
		{
			routines.RemoveAll(r => ReferenceEquals(r.owner.gameObject, go));
			overlaps.RemoveWhere(pair => ReferenceEquals(pair.Item1.gameObject, go) || ReferenceEquals(pair.Item2.gameObject, go));
		}

		// Clones the whole hierarchy and points references inside the original at the matching clones.
		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(original, map);
			copy.name = original.name + "(Clone)";
			roots.Add(copy);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Object o in map.Values) {
				if (o is Component c && !(c is Transform)) {
					Remap(c, map);
				}
			}
			if (copy.activeInHierarchy) {
				Activate(copy);
			}
			return copy;
		}

		static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
		{
			var go = new GameObject(original.name, false) { tag = original.tag, active = original.active };
			map[original] = go;
			map[original.transform] = go.transform;
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localRotation = original.transform.localRotation;
			go.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Where(c => !(c is Transform))) {
				// A shallow copy: lists and other reference fields are shared with the original
				// and private fields keep their values, whereas Unity copies serialized fields
				// deeply and leaves unserialized ones at their defaults.
				var copy = (Component)c.MemberwiseCopy();
				copy.owner = go;
				if (copy is Behaviour b) {
					b.awake = b.started = b.onEnableSent = false;
				}
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in original.transform.children) {
				CloneTree(child.gameObject, map).transform.SetParentKeepLocal(go.transform);
			}
			return go;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object value && map.TryGetValue(value, out Object mapped)) {
						f.SetValue(c, mapped);
					} else if (f.FieldType.IsArray && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()) && f.GetValue(c) is Array array) {
						var copy = (Array)array.Clone();
						for (int i = 0; i < copy.Length; i++) {
							if (copy.GetValue(i) is Object element && map.TryGetValue(element, out Object mappedElement)) {
								copy.SetValue(mappedElement, i);
							}
						}
						f.SetValue(c, copy);
					}
				}
			}
		}

		// After each fixed step, every pair of active colliders whose boxes have started to overlap gets OnTriggerEnter.
		static void CheckTriggers()
		{
			// Any two colliders count, with no Rigidbody or isTrigger check as in Unity, and only
			// OnTriggerEnter is sent: leaving sends no OnTriggerExit, and staying sends no
			// OnTriggerStay.
			List<Collider> colliders = ActiveObjects().SelectMany(go => go.components.OfType<Collider>()).ToList();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					bool touching = Overlap(a, b);
					if (!touching) {
						overlaps.Remove((a, b));
					} else if (overlaps.Add((a, b))) {
						Trigger(a.gameObject, b);
						Trigger(b.gameObject, a);
					}
				}
			}
		}

		static bool Overlap(Collider a, Collider b)
		{
			if (a.destroyed || b.destroyed || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) {
				return false;
			}
			Vector3 d = a.transform.position - b.transform.position;
			// The boxes are aligned to the world axes and centred on the transforms, ignoring
			// rotation and scale, unlike Unity's oriented box colliders.
			return Math.Abs(d.x) * 2 < a.size.x + b.size.x && Math.Abs(d.y) * 2 < a.size.y + b.size.y && Math.Abs(d.z) * 2 < a.size.z + b.size.z;
		}

		static void Trigger(GameObject go, Collider other)
		{
			if (!go.InScene) {
				return;
			}
			foreach (Behaviour b in go.components.OfType<Behaviour>().ToList()) {
				Send(b, "OnTriggerEnter", other);
			}
		}
	}
}
