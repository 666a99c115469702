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
		public Coroutine StartCoroutine(string methodName) {
			System.Reflection.MethodInfo m = GetType().GetMethod(methodName,
				System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopCoroutine(IEnumerator routine) {
			foreach (Coroutine co in coroutines.ToArray()) if (co.root == routine) co.Stop();
		}
		public void StopAllCoroutines() {
			foreach (Coroutine co in coroutines.ToArray()) co.Stop();
		}

		public void Invoke(string methodName, float time) {
			StartCoroutine(InvokeLater(methodName, time));
		}
		IEnumerator InvokeLater(string methodName, float time) {
			yield return new WaitForSeconds(time);
			GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
				| System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
		}

		public static void print(object message) { Debug.Log(message); }
	}
}
