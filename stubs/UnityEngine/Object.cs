// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour): not the engine, only what the game's scripts call. Messages
// (Awake, OnEnable, Start, Update, ...) are private methods found by name, as Unity does;
// Host drives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int lastInstanceId;
		internal int instanceId = NextId();
		internal bool destroyed;

		public string name { get; set; }

		internal static int NextId()
		{
			return ++lastInstanceId;
		}

		public int GetInstanceID()
		{
			return instanceId;
		}

		// Destroyed objects compare equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aIsNull = a is null || a.destroyed;
			bool bIsNull = b is null || b.destroyed;
			return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Only a GameObject can be copied: a component passed here fails the cast, while Unity
		/// copies the component's object and returns the copied component.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			var map = new Dictionary<Object, Object>();
			Host.Activate(Host.Clone((GameObject)(Object)original, map));
			return (T)map[original];
		}

		/// <summary>
		/// Destruction happens at once, where Unity waits until the end of the frame, and a
		/// component passed here is left as it is, while Unity removes it.
		/// </summary>
		public static void Destroy(Object obj)
		{
			DestroyImmediate(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj is GameObject go)
				Host.DestroyTree(go);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).transform.root.gameObject.keepOnLoad = true;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool keepOnLoad;
		internal bool isPrefab;

		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new Transform();
			AttachComponent(transform);
			Host.objects.Add(this);
		}

		internal void AttachComponent(Component c)
		{
			c.gameObject = this;
			c.name = name;
			components.Add(c);
		}

		internal void ReplaceTransform(Transform t)
		{
			components[components.IndexOf(transform)] = t;
			t.gameObject = this;
			t.name = name;
			t.CopyFrom(transform);
			Transform oldParent = transform.parent;
			transform.SetParent(null);
			t.SetParent(oldParent);
			foreach (Transform child in transform.children.ToList())
				child.SetParent(t);
			transform = t;
		}

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get { return activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool InScene
		{
			get { return !destroyed && !transform.root.gameObject.isPrefab; }
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value)
				return;
			if (!value)
				Host.Deactivate(this);
			activeSelfValue = value;
			if (value)
				Host.Activate(this);
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			if (typeof(T) == typeof(RectTransform))
			{
				ReplaceTransform(new RectTransform());
				return (T)(Component)transform;
			}
			T c = new T();
			AttachComponent(c);
			Host.Wake(c);
			return c;
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToList())
				Host.Send(c, methodName, value);
		}
	}

	public class Component : Object
	{
		internal bool awoken;
		internal bool started;
		internal bool enabledSent;

		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public string tag
		{
			get { return gameObject.tag; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine { routine = routine, owner = this, frame = Time.frameCount };
			if (routine.MoveNext())
				Host.coroutines.Add(coroutine);
			return coroutine;
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal int frame;
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }
		public Vector3 localPosition;
		public Vector3 eulerAngles;
		public Vector3 localScale = Vector3.one;

		public Transform root
		{
			get { return parent == null ? this : parent.root; }
		}

		public Vector3 position
		{
			// Parent rotation and scale are ignored: the world position is the sum of the local
			// positions up the chain, unlike Unity.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Vector3 forward
		{
			get
			{
				float pitch = eulerAngles.x * Mathf.Deg2Rad, yaw = eulerAngles.y * Mathf.Deg2Rad;
				return new Vector3(Mathf.Cos(pitch) * Mathf.Sin(yaw), -Mathf.Sin(pitch), Mathf.Cos(pitch) * Mathf.Cos(yaw));
			}
		}

		public void Rotate(Vector3 eulers)
		{
			eulerAngles += eulers;
		}

		/// <summary>
		/// Local values stay as they are, so the world position moves with the new parent, whereas
		/// Unity by default keeps the world position.
		/// </summary>
		public void SetParent(Transform newParent)
		{
			if (parent != null)
				parent.children.Remove(this);
			parent = newParent;
			if (newParent != null)
				newParent.children.Add(this);
		}

		internal virtual void CopyFrom(Transform other)
		{
			localPosition = other.localPosition;
			eulerAngles = other.eulerAngles;
			localScale = other.localScale;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMin;
		public Vector2 anchorMax = Vector2.one;
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;

		internal override void CopyFrom(Transform other)
		{
			base.CopyFrom(other);
			if (other is RectTransform rect)
			{
				anchorMin = rect.anchorMin;
				anchorMax = rect.anchorMax;
				anchoredPosition = rect.anchoredPosition;
				sizeDelta = rect.sizeDelta;
			}
		}
	}
}
