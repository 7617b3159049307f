// Stand-in of the engine's MonoBehaviour, coroutines and yield instructions, written from their callers.
using System.Collections;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		internal int createdFrame;

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object arg) {
			// Gives null when Engine.Call returns anything but a Coroutine; Unity returns the
			// coroutine it started.
			return Engine.Call(this, methodName, arg) as Coroutine;
		}
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator it;
		internal bool done;
		internal int lastFrame;
		internal float until;
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
