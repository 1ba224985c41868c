// Stand-in for the Unity engine: game objects, their transforms, activation and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool inScene, keep;
		bool activeFlag = true;
		Transform t;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			t = new Transform();
			Attach(t);
			if (inScene) AddToScene(this);
		}

		GameObject(GameObject source)
		{
			name = source.name;
			activeFlag = source.activeFlag;
		}

		public Transform transform { get { return t; } }
		public GameObject gameObject { get { return this; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public bool activeSelf { get { return activeFlag; } }

		public bool activeInHierarchy
		{
			get { return !destroyed && activeFlag && (t.parentTransform is null || t.parentTransform.owner.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			activeFlag = value;
			if (inScene) Walk(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour m) m.Refresh();
			return c;
		}

		void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
			if (inScene) Host.components.Add(c);
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T x) return x;
			return null;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T found = activeInHierarchy ? GetComponent<T>() : null;
			for (int i = 0; found is null && i < t.children.Count; i++) found = t.children[i].owner.GetComponentInChildren<T>();
			return found;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal bool Deliver(string methodName, object value)
		{
			if (!activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour m && !m.destroyed) received |= Host.Call(m, methodName, value);
			return received;
		}

		/// <summary>
		/// Matches only the whole name in this stub; Unity also accepts a hierarchy path separated
		/// by "/".
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Host.objects)
				if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}

		internal static void Walk(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour m) m.Refresh();
			foreach (Transform child in g.t.children.ToArray())
				if (child.owner.activeFlag) Walk(child.owner);
		}

		static void AddToScene(GameObject g)
		{
			g.inScene = true;
			Host.objects.Add(g);
			foreach (Component c in g.components) Host.components.Add(c);
		}

		internal static GameObject CloneTree(GameObject source)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(source, map);
			root.name = source.name + "(Clone)";
			foreach (Object o in map.Values)
				if (o is Component c && c is not Transform) Repoint(c, map);
			foreach (Object o in map.Values)
				if (o is GameObject g) AddToScene(g);
			Walk(root);
			return root;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source);
			map[source] = g;
			foreach (Component c in source.components)
			{
				Component k = (Component)c.Copy();
				k.owner = g;
				k.AfterClone();
				g.components.Add(k);
				map[c] = k;
			}
			g.t = (Transform)map[source.t];
			foreach (Transform child in source.t.children)
			{
				GameObject cg = CopyTree(child.owner, map);
				cg.t.parentTransform = g.t;
				g.t.children.Add(cg.t);
			}
			return g;
		}

		static void Repoint(Component c, Dictionary<Object, Object> map)
		{
			for (Type type = c.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
					else if (v is Array { Rank: 1 } || v is IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
					{
						IList copy = v is Array a ? (IList)a.Clone() : (IList)Activator.CreateInstance(v.GetType(), v);
						for (int i = 0; i < copy.Count; i++)
							if (copy[i] is Object e && map.TryGetValue(e, out Object m)) copy[i] = m;
						f.SetValue(c, copy);
					}
				}
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		internal Vector3 eulerAngles;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public int childCount { get { return children.Count; } }

		/// <summary>
		/// Adds only the parent's position in this stub and ignores parent rotation and scale,
		/// which Unity applies.
		/// </summary>
		public Vector3 position
		{
			get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (ReferenceEquals(value, parentTransform)) return;
				Vector3 p = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				if (owner.inScene) GameObject.Walk(owner);
			}
		}

		public Transform GetChild(int index) { return children[index]; }
		public Transform FindChild(string name) { return Find(name); }

		/// <summary>
		/// Searches only direct children by exact name in this stub; Unity also follows a path such
		/// as "a/b".
		/// </summary>
		public Transform Find(string name)
		{
			foreach (Transform c in children)
				if (c.name == name) return c;
			return null;
		}

		/// <summary>
		/// Adds the angles to stored Euler values in this stub; Unity composes the rotation about
		/// the object's local axes.
		/// </summary>
		public void Rotate(float xAngle, float yAngle, float zAngle) { eulerAngles += new Vector3(xAngle, yAngle, zAngle); }

		internal override void AfterClone()
		{
			parentTransform = null;
			children = new List<Transform>();
		}
	}
}
