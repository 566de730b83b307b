// Stand-in for the Unity engine (not the real engine): Component and Behaviour, parts of a GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		/// <summary>
		/// Setting a tag here just stores the string, unlike Unity, which raises an error for a tag
		/// not defined in the tag manager.
		/// </summary>
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
			=> gameObject.SendMessage(methodName, value, options);

		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
		public Renderer renderer => gameObject.renderer;
		public Camera camera => gameObject.camera;
		public AudioSource audio => gameObject.audio;
		public ParticleSystem particleSystem => gameObject.particleSystem;
		public ParticleEmitter particleEmitter => gameObject.particleEmitter;
		public GUITexture guiTexture => gameObject.guiTexture;
	}

	public class Behaviour : Component
	{
		bool on = true;

		// Switching a MonoBehaviour runs its OnEnable / OnDisable.
		public bool enabled
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour m) m.Sync();
			}
		}
	}
}
