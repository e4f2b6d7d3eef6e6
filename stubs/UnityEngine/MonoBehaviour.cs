// Stand-in for the Unity engine (UnityEngine.Behaviour, MonoBehaviour): written from callers and Unity's public documentation.
using System.Collections;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool _enabled = true;

		// Scripts get OnEnable/OnDisable when this changes on an active object.
		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				if (this is MonoBehaviour mb)
					EngineHost.EnabledChanged(mb);
			}
		}
	}

	// A script. The engine calls its Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate,
	// OnDisable and OnDestroy by name (private ones too) and runs its coroutines.
	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _onEnabled, _started;

		// Runs the routine up to its first yield now; a coroutine of an inactive object is not started.
		public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object routine = EngineHost.Run(this, methodName, value, value != null, out bool found);
			if (routine is IEnumerator e)
				return StartCoroutine(e, methodName);
			if (!found)
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}
		Coroutine StartCoroutine(IEnumerator routine, string name)
		{
			if (!_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + this.name + "' is inactive!");
				return null;
			}
			return Coroutine.Start(this, routine, name);
		}

		public void StopCoroutine(string methodName) => Coroutine.Stop(c => ReferenceEquals(c.Owner, this) && c.MethodName == methodName);
		public void StopAllCoroutines() => Coroutine.Stop(c => ReferenceEquals(c.Owner, this));

		public static void print(object message) => Debug.Log(message);
	}
}
