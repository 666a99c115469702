// Stand-in for the Unity engine's MonoBehaviour: the base of the game's scripts, with coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		[System.NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine);
			coroutines.Add(co);
			EngineLoop.AddCoroutine(co);
			co.Step();
			return co;
		}
		public void StopAllCoroutines() {
			foreach (Coroutine co in coroutines.ToArray()) co.Stop();
		}
	}
}
