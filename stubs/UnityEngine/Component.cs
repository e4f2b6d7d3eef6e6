// Stand-in for the Unity engine (UnityEngine.Component): written from callers and Unity's public documentation.
using System;

namespace UnityEngine
{
	// Everything attached to a GameObject; the lookups and messages are its GameObject's.
	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject => _gameObject;
		public Transform transform => _gameObject?.transform;
		/// <summary>
		/// This stub's tag can only be read; Unity's Component.tag can also be set, which sets the
		/// tag of the component's GameObject.
		/// </summary>
		public string tag => _gameObject.tag;
		public bool CompareTag(string tag) => _gameObject.CompareTag(tag);

		// Unity 4's shortcuts to the components of the same GameObject.
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Animation animation => GetComponent<Animation>();
		public Camera camera => GetComponent<Camera>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

		public T GetComponent<T>() => _gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => _gameObject.GetComponent(type);
		public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);

		public void SendMessage(string methodName) => _gameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => _gameObject.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => _gameObject.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => _gameObject.SendMessage(methodName, value, options);
		public void BroadcastMessage(string methodName) => _gameObject.Deliver(1, methodName, null, false, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => _gameObject.Deliver(1, methodName, null, false, options);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => _gameObject.BroadcastMessage(methodName, parameter, options);
		public void SendMessageUpwards(string methodName) => _gameObject.Deliver(2, methodName, null, false, SendMessageOptions.RequireReceiver);
		public void SendMessageUpwards(string methodName, object value) => _gameObject.Deliver(2, methodName, value, true, SendMessageOptions.RequireReceiver);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => _gameObject.Deliver(2, methodName, null, false, options);
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => _gameObject.Deliver(2, methodName, value, true, options);
	}
}
