// Stand-in for the Unity engine's coroutines: a stack of enumerators stepped by the frame loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object wait;
		float waitUntil;
		int waitFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			stack.Push(routine);
		}

		internal void Stop() {
			done = true;
			stack.Clear();
			owner.coroutines.Remove(this);
		}

		// True when the coroutine may go on in this phase of the frame.
		internal bool Ready(bool endOfFrame) {
			if (done) return false;
			if (wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (wait is WaitForSeconds) return Time.time >= waitUntil;
			if (wait is Coroutine c) return c.done;
			return Time.frameCount > waitFrame;
		}

		// Runs until the next yield.
		internal void Step() {
			while (!done) {
				IEnumerator e = stack.Peek();
				bool more;
				try {
					more = e.MoveNext();
				} catch (System.Exception ex) {
					Debug.LogException(ex);
					Stop();
					return;
				}
				if (done) return;
				if (!more) {
					stack.Pop();
					if (stack.Count == 0) { Stop(); return; }
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				wait = y;
				waitFrame = Time.frameCount;
				if (y is WaitForSeconds ws) waitUntil = Time.time + ws.seconds;
				return;
			}
		}
	}
}
