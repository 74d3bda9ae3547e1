// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour): plain C#
// objects that EngineHost wakes, steps and destroys; no native engine behind them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		internal bool _destroyed;

		private static bool Alive(Object obj)
		{
			return (object)obj != null && !obj._destroyed;
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			if (!Alive(a) || !Alive(b))
			{
				return !Alive(a) && !Alive(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return Alive(obj);
		}

		public override bool Equals(object other)
		{
			return (other == null || other is Object) && this == other as Object;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static void Destroy(Object obj)
		{
			EngineHost.QueueDestroy(obj);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return EngineHost.Instantiate(original, null, Quaternion.identity) as T;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return EngineHost.Instantiate(original, position, rotation) as T;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectOfType(typeof(T)) as T;
		}

		public static Object FindObjectOfType(Type type)
		{
			return EngineHost.Objects.Where(go => go.activeInHierarchy)
				.SelectMany(go => go._components).FirstOrDefault(type.IsInstanceOfType);
		}
	}

	public sealed class GameObject : Object
	{
		/// <summary>
		/// A plain field, so any string can be stored here, whereas Unity throws when a tag that is
		/// not defined in the project is assigned.
		/// </summary>
		public string tag = "Untagged";

		internal bool _activeSelf = true;

		internal readonly List<Component> _components = new List<Component>();

		// Set on a prefab asset: what Instantiate runs to make a copy.
		internal Func<GameObject> _builder;

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			_components.Add(transform);
			if (inScene)
			{
				EngineHost._objects.Add(this);
			}
		}

		public Transform transform { get; private set; }

		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		public bool activeInHierarchy
		{
			get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			_activeSelf = value;
			foreach (MonoBehaviour behaviour in EngineHost.Subtree(this).SelectMany(go => go._components).OfType<MonoBehaviour>().ToList())
			{
				EngineHost.Sync(behaviour);
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			_components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				EngineHost.Added(behaviour);
			}
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			return _components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Only a whole name matches here; Unity also accepts a path such as "Parent/Child", which
		/// this stub never finds.
		/// </summary>
		public static GameObject Find(string name)
		{
			return EngineHost.Objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public string tag
		{
			get { return gameObject.tag; }
		}

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// Unity by default skips inactive objects on this walk; this stub checks every ancestor,
		/// active or not.
		/// </summary>
		public T GetComponentInParent<T>() where T : class
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T component = t.gameObject.GetComponent<T>();
				if (component != null)
				{
					return component;
				}
			}
			return null;
		}
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				_enabled = value;
				if (this is MonoBehaviour behaviour)
				{
					EngineHost.Sync(behaviour);
				}
			}
		}
	}

	// Messages (Awake, OnEnable, Start, Update, OnDisable, OnTriggerEnter, OnTriggerStay) are found by
	// name on the most derived class that declares them.
	public class MonoBehaviour : Behaviour
	{
		internal bool _released;

		internal bool _awoken;

		internal bool _live;

		internal bool _started;

		public void Invoke(string methodName, float time)
		{
			EngineHost.Schedule(this, methodName, time);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}
}
