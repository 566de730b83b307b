// Stand-in for the Unity engine (not the real engine): GameObject, its components and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		bool active = true;

		public Transform transform { get; }
		/// <summary>
		/// Any int is stored here, unlike Unity, which rejects a layer outside 0 to 31 with an
		/// error.
		/// </summary>
		public int layer;
		public string tag = "Untagged";

		public GameObject(string name = "New Game Object", params Type[] components)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			comps.Add(transform);
			Host.objects.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Host.SyncTree(this);
		}

		// Active objects only, by name.
		public static GameObject Find(string name) => Host.objects.Find(g => g.name == name && g.activeInHierarchy);

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		// Required components first; Awake and OnEnable run now if the object is active, else when it becomes so.
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			comps.Add(c);
			if (c is MonoBehaviour m)
			{
				Host.behaviours.Add(m);
				m.Sync();
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in comps) if (c is T t) return t;
			return default(T);
		}

		public Component GetComponent(Type type) => comps.Find(type.IsInstanceOfType);

		public T[] GetComponents<T>()
		{
			var r = new List<T>();
			foreach (Component c in comps) if (c is T t) r.Add(t);
			return r.ToArray();
		}

		// Depth first, self included, on active objects only.
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			foreach (Component c in comps) if (c is T t) return t;
			foreach (Transform k in transform.kids)
			{
				T r = k.gameObject.GetComponentInChildren<T>();
				if (r != null) return r;
			}
			return default(T);
		}

		// Calls the named method (any access) on every MonoBehaviour, passing value to a one-parameter method.
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			bool got = false;
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour && Host.Call(c, methodName, value)) got = true;
			if (!got && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public Camera camera => GetComponent<Camera>();
		public AudioSource audio => GetComponent<AudioSource>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
	}
}
