// Stand-in for the Unity engine (not the real engine): MonoBehaviour, its life cycle state and coroutines.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal int frame;
		internal bool endOfFrame, stopped;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started, dying;

		// Runs to the first yield now; stops when the object is deactivated or destroyed.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { routine = routine, owner = this };
			Host.Step(c);
			return c;
		}

		// Brings the messages in line with the current state: Awake once active, OnEnable/OnDisable as it goes live or not.
		internal void Sync()
		{
			if (gameObject is null) return;
			bool act = !dying && gameObject.activeInHierarchy;
			if (act && !awoken)
			{
				awoken = true;
				Host.Call(this, "Awake");
				act = !dying && gameObject.activeInHierarchy;
			}
			if (act && enabled && !live)
			{
				live = true;
				Host.Call(this, "OnEnable");
				if (!started) Host.starts.Add(this);
			}
			else if (!(act && enabled) && live)
			{
				live = false;
				Host.Call(this, "OnDisable");
			}
			if (!act) StopAllCoroutines();
		}

		public void StopAllCoroutines() => Host.routines.RemoveAll(c => c.owner == this && (c.stopped = true));
	}
}
