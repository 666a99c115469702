/*
 * Moves an object under the singleton instance and schedules its destruction after sec seconds.
 */
using UnityEngine;

public class Dumpster : GdSingleton<Dumpster> {
	//指定秒後に消えるように
	public static void Dump(GameObject obj,float sec) {
		obj.transform.SetParent(instance.transform);
		Destroy(obj, sec);
	}
}
