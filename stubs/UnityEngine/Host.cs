// Stand-in for the part of the Unity player that runs a game: it builds scenes from the host's
// builders, sets serialized fields, keeps prefabs out of the scene, sends the messages and runs
// frames (Start, Update, coroutines, LateUpdate, rigidbody motion). Not the engine; the example
// and the tests drive it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Host
	{
		public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
		public static Action onReset;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Action> later = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int building;
		static bool inFrame;
		static int pendingLevel = -1;
		internal static int loadedLevel = -1;

		const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>Runs a builder with Awake and OnEnable held back until it has set every field.</summary>
		public static void Build(Action builder)
		{
			building++;
			try
			{
				builder();
			}
			finally
			{
				building--;
			}
			if (building == 0)
			{
				foreach (GameObject go in objects.ToList())
					Activate(go);
			}
		}

		public static GameObject Prefab(string name)
		{
			return new GameObject(name) { isPrefab = true };
		}

		/// <summary>Sets serialized fields: name, value, name, value...</summary>
		public static void Set(object target, params object[] namesAndValues)
		{
			for (int i = 0; i < namesAndValues.Length; i += 2)
				Field(target.GetType(), (string)namesAndValues[i]).SetValue(target, namesAndValues[i + 1]);
		}

		/// <summary>Reads a serialized or private field, as an inspector shows it.</summary>
		public static T Get<T>(object target, string field)
		{
			return (T)Field(target.GetType(), field).GetValue(target);
		}

		/// <summary>Components of a type on the scene's objects, active or not.</summary>
		public static List<T> FindAll<T>()
		{
			return objects.Where(go => go.InScene).SelectMany(go => go.components.OfType<T>()).ToList();
		}

		public static T Find<T>()
		{
			return FindAll<T>().FirstOrDefault();
		}

		public static void Frame(float deltaTime = 0.02f)
		{
			inFrame = true;
			Time.frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.realtimeSinceStartup += deltaTime;

			List<Action> due = later.ToList();
			later.Clear();
			foreach (Action action in due)
				action();

			foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			// A Behaviour whose enabled field turns false after OnEnable still gets Update and
			// LateUpdate here, because only deactivation clears the flag that Live checks; Unity
			// stops calling them.
			foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.started))
				Send(b, "Update");
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
					coroutines.Remove(c);
				else if (c.frame != Time.frameCount && !(c.routine.Current is WWW www && !www.isDone) && !c.routine.MoveNext())
					coroutines.Remove(c);
			}
			foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.started))
				Send(b, "LateUpdate");
			// Bodies move once a frame, after LateUpdate, by velocity times the frame's deltaTime,
			// with drag as a per-frame factor; Unity instead steps physics in fixed steps before
			// Update.
			foreach (Rigidbody body in Live<Rigidbody>().Where(r => !r.isKinematic))
			{
				body.transform.position += body.velocity * deltaTime;
				body.velocity *= Mathf.Clamp01(1f - body.drag * deltaTime);
			}

			Input.wasHeld = Input.leftButtonHeld;
			inFrame = false;
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				LoadLevel(level);
			}
		}

		/// <summary>Sends a message to every active object, as the player or a plug-in does.</summary>
		public static void Broadcast(string message, object arg = null)
		{
			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				Send(b, message, arg);
		}

		/// <summary>Destroys every object, drops queued work and starts the clock again.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.Where(go => go.transform.parent == null).ToList())
				DestroyTree(go);
			objects.Clear();
			coroutines.Clear();
			later.Clear();
			pendingLevel = loadedLevel = -1;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
			Input.mousePosition = Vector3.zero;
			Input.touchCount = 0;
			Input.leftButtonHeld = Input.wasHeld = false;
			onReset?.Invoke();
		}

		internal static void Later(Action action)
		{
			later.Add(action);
		}

		internal static void LoadLevel(int index)
		{
			if (inFrame)
			{
				pendingLevel = index;
				return;
			}
			foreach (GameObject go in objects.Where(go => go.transform.parent == null && go.InScene && !go.keepOnLoad).ToList())
				DestroyTree(go);
			loadedLevel = index;
			Build(Scenes[index]);
			Broadcast("OnLevelWasLoaded", index);
		}

		static IEnumerable<T> Live<T>()
		{
			return objects.Where(go => go.InScene && go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToList()
				.Where(c => c is Component component && component.enabledSent);
		}

		internal static void Wake(Component c)
		{
			if (building > 0 || c.destroyed || !c.gameObject.InScene || !c.gameObject.activeInHierarchy)
				return;
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake");
			}
			if (!c.enabledSent && !c.destroyed && (!(c is Behaviour b) || b.enabled))
			{
				c.enabledSent = true;
				Send(c, "OnEnable");
			}
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToList())
				Wake(c);
			foreach (Transform child in go.transform.children.ToList())
				Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToList())
				Deactivate(child.gameObject);
			foreach (Component c in go.components.Where(c => c.enabledSent).ToList())
			{
				c.enabledSent = false;
				Send(c, "OnDisable");
			}
		}

		internal static void DestroyTree(GameObject go)
		{
			if (go.destroyed)
				return;
			Deactivate(go);
			go.transform.SetParent(null);
			Destroyed(go);
		}

		static void Destroyed(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToList())
				Destroyed(child.gameObject);
			foreach (Component c in go.components.Where(c => c.awoken).ToList())
				Send(c, "OnDestroy");
			foreach (Component c in go.components)
				c.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
		}

		/// <summary>Copies an object with its children and components; references inside the copy point at the copies.</summary>
		internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = CloneTree(source, map);
			foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
			{
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(InstanceMembers))
						f.SetValue(c, Remap(f.GetValue(c), map));
				}
			}
			return copy;
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, activeSelfValue = source.activeSelfValue };
			if (source.transform is RectTransform)
				copy.ReplaceTransform(new RectTransform());
			copy.transform.CopyFrom(source.transform);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				var clone = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
				clone.instanceId = Object.NextId();
				clone.awoken = clone.started = clone.enabledSent = false;
				copy.AttachComponent(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform.children.ToList())
				CloneTree(child.gameObject, map).transform.SetParent(copy.transform);
			return copy;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				var copies = (Array)array.Clone();
				for (int i = 0; i < copies.Length; i++)
					copies.SetValue(Remap(copies.GetValue(i), map), i);
				return copies;
			}
			return value;
		}

		internal static void Send(Component c, string message, object arg = null)
		{
			MethodInfo method = Method(c.GetType(), message);
			if (method == null)
				return;
			try
			{
				method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				// The message method's exception is rethrown with its own stack trace to the
				// sender, so a failing Awake or Update stops the frame or the test, while Unity
				// logs it and carries on.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		static MethodInfo Method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo found))
			{
				for (Type t = type; found == null && t != null; t = t.BaseType)
					found = t.GetMethods(InstanceMembers).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				methods[(type, name)] = found;
			}
			return found;
		}

		static FieldInfo Field(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, InstanceMembers);
				if (f != null)
					return f;
			}
			throw new MissingFieldException(type.Name, name);
		}
	}
}
