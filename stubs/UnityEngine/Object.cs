// Stand-in for the Unity engine: objects, components, behaviours, messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o)
		{
			return o is not null && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (a is null) return !b;
			if (b is null) return !a;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }
		internal Object Copy() { return (Object)MemberwiseClone(); }

		public static void Destroy(Object o)
		{
			if (o is not null) Host.destroyQueue.Add(o);
		}

		public static void DestroyImmediate(Object o)
		{
			Host.DestroyNow(o);
		}

		public static Object Instantiate(Object original)
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject g) return GameObject.CloneTree(g);
			if (original is Component c) return GameObject.CloneTree(c.gameObject).components[c.gameObject.components.IndexOf(c)];
			Object o = original.Copy();
			o.name = original.name + "(Clone)";
			return o;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// Only components are searched, so a GameObject type finds nothing. Unity also returns
		/// game objects.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			return Host.components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed && c.gameObject.activeInHierarchy).ToArray();
		}

		/// <summary>
		/// Unity applies this only to root objects and warns otherwise. Here the root above the
		/// given object is marked instead.
		/// </summary>
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o is Component c ? c.gameObject : o as GameObject;
			if (g is null) return;
			Transform t = g.transform;
			while (t.parentTransform is not null) t = t.parentTransform;
			t.gameObject.keep = true;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }

		public T GetComponentInParent<T>() where T : Component
		{
			for (Transform t = transform; t is not null; t = t.parentTransform)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c is not null) return c;
			}
			return null;
		}

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null); }

		public void SendMessageUpwards(string methodName, object value)
		{
			bool received = false;
			for (Transform t = transform; t is not null; t = t.parentTransform)
				received |= t.gameObject.Deliver(methodName, value);
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal virtual void AfterClone() { }
		internal virtual void Tick(float dt) { }
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set { enabledFlag = value; if (this is MonoBehaviour m) m.Refresh(); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enableSent;

		internal bool Live { get { return !destroyed && owner.inScene && enabled && owner.activeInHierarchy; } }

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			Host.routines.Add(c);
			c.Advance();
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Host.routines.ToArray())
				if (ReferenceEquals(c.owner, this)) c.Finish();
		}

		internal override void AfterClone()
		{
			awoken = started = enableSent = false;
		}

		internal void Refresh()
		{
			if (destroyed || !owner.inScene) return;
			if (!awoken && owner.activeInHierarchy)
			{
				awoken = true;
				Host.Call(this, "Awake", null);
				if (destroyed) return;
			}
			bool live = Live;
			if (live && !enableSent)
			{
				enableSent = true;
				Host.Call(this, "OnEnable", null);
			}
			else if (!live && enableSent)
			{
				enableSent = false;
				Host.Call(this, "OnDisable", null);
			}
			if (!destroyed && !owner.activeInHierarchy) StopAllCoroutines();
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// There is no progress value here. isDone turns true only after Host.Frame has loaded the
	/// level.
	/// </summary>
	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal bool done;
		IEnumerator routine;
		object wait;
		double until;
		int stepped = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal bool WaitsOnWWW { get { return wait is WWW w && !w.isDone; } }

		internal void Step()
		{
			if (done || stepped == Host.frameCount) return;
			if (wait is WaitForSeconds && Host.now < until) return;
			if (WaitsOnWWW || wait is Coroutine c && !c.done || wait is AsyncOperation a && !a.isDone) return;
			Advance();
		}

		internal void Advance()
		{
			stepped = Host.frameCount;
			wait = null;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e.ToString()); more = false; }
			if (!more || done)
			{
				Finish();
				return;
			}
			object y = routine.Current;
			if (y is WaitForSeconds w) until = Host.now + w.seconds;
			if (y is IEnumerator e2) y = owner.StartCoroutine(e2);
			wait = y;
		}

		internal void Finish()
		{
			done = true;
			Host.routines.Remove(this);
		}
	}

	static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		internal static MethodInfo[] Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
			return cache[(type, name)] = list.ToArray();
		}
	}
}
