// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		internal bool m_Destroyed;

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string value) { m_Name = value; }

		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && IsNull(this)); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// Unity's obsolete alias of Destroy: the object goes at the end of the frame.
		public static void DestroyObject(Object obj) { Engine.Destroy(obj); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (Component c in Engine.LiveComponents(type)) return c;
			return null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Component> found = new List<Component>(Engine.LiveComponents(type));
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}

		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return Engine.Clone(go, null);
			if (original is Component c)
			{
				GameObject clone = Engine.Clone(c.gameObject, null);
				return clone.GetComponent(c.GetType());
			}
			// For null or for an object that is neither a GameObject nor a Component, this stub
			// logs an error and returns null. Unity throws an ArgumentException for null and
			// copies other object types such as materials.
			Debug.LogError("The Object you want to instantiate is null.");
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_InScene;
		Transform m_Transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_InScene = !Engine.s_BuildingTemplate;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (m_InScene) Engine.s_Objects.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";

		// Unity 3: each object has its own active flag; children are not touched.
		public bool active { get { return m_ActiveSelf; } set { SetActive(value); } }

		public void SetActiveRecursively(bool state)
		{
			SetActive(state);
			foreach (Transform child in transform.m_Children) child.gameObject.SetActiveRecursively(state);
		}

		void SetActive(bool state)
		{
			if (m_ActiveSelf == state) return;
			m_ActiveSelf = state;
			if (!state)
				foreach (Component c in m_Components)
					if (c is MonoBehaviour mb) mb.m_Coroutines.Clear();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (typeof(Component).IsAssignableFrom(req.m_Type) && !req.m_Type.IsAbstract && GetComponent(req.m_Type) == null)
					AddComponent(req.m_Type);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			Serializer.SetDefaults(c);
			m_Components.Add(c);
			if (m_InScene) Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		internal override string GetName() { return m_GameObject != null ? m_GameObject.name : base.GetName(); }
		internal override void SetName(string value) { if (m_GameObject != null) m_GameObject.name = value; else base.SetName(value); }

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Changing enabled only stores the flag here. Unity also sends OnEnable or OnDisable to
		/// the script when the value changes.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;
		internal List<Coroutine> m_Coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMessage(GetType(), methodName, 0);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in m_Coroutines)
				if (c.m_Name == methodName) c.m_Done = true;
			m_Coroutines.RemoveAll(c => c.m_Name == methodName);
		}
	}

	public class Transform : Component
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Vector3 m_LocalScale = new Vector3(1, 1, 1);
		internal Vector3 m_LocalEuler;

		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				// Unity keeps the world position when the parent changes.
				Vector3 world = position;
				if (m_Parent != null) m_Parent.m_Children.Remove(this);
				m_Parent = value;
				if (value != null) value.m_Children.Add(this);
				position = world;
			}
		}

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalEuler; } set { m_LocalEuler = value; } }
		public Quaternion rotation { get { return new Quaternion(new Vector3(0, 0, WorldAngle())); } }

		internal float WorldAngle() { return m_LocalEuler.z + (m_Parent != null ? m_Parent.WorldAngle() : 0); }

		internal Vector3 lossyScale
		{
			get
			{
				if (m_Parent == null) return m_LocalScale;
				Vector3 p = m_Parent.lossyScale;
				return new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
			}
		}

		/// <summary>
		/// Only the parents' z rotation is applied, so the plane stays 2D. Unity applies the
		/// parents' full 3D rotation.
		/// </summary>
		public Vector3 position
		{
			get
			{
				if (m_Parent == null) return m_LocalPosition;
				Vector3 s = m_Parent.lossyScale;
				Vector3 p = new Vector3(m_LocalPosition.x * s.x, m_LocalPosition.y * s.y, m_LocalPosition.z * s.z);
				double a = m_Parent.WorldAngle() * Math.PI / 180.0;
				float cos = (float)Math.Cos(a), sin = (float)Math.Sin(a);
				return m_Parent.position + new Vector3(p.x * cos - p.y * sin, p.x * sin + p.y * cos, p.z);
			}
			set
			{
				if (m_Parent == null) { m_LocalPosition = value; return; }
				Vector3 d = value - m_Parent.position;
				double a = -m_Parent.WorldAngle() * Math.PI / 180.0;
				float cos = (float)Math.Cos(a), sin = (float)Math.Sin(a);
				Vector3 s = m_Parent.lossyScale;
				m_LocalPosition = new Vector3(Div(d.x * cos - d.y * sin, s.x), Div(d.x * sin + d.y * cos, s.y), Div(d.z, s.z));
			}
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
	}
}
