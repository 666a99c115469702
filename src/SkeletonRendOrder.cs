/*
 * Adds an offset cycling from 0 to 19, shared by all instances, to each renderer's sorting order
 * at start.
 */
using UnityEngine;

public class SkeletonRendOrder : GdMonoBehaviour {
	static int order = 0;
	private static int GetOrder() {
		int rtn = order;
		order++;

		if(order >= 20) {
			order = 0;
		}

		return rtn;
	}

	void Start() {
		var rend = GetComponent<Renderer>();

		var o = rend.sortingOrder;
		o += GetOrder();

		rend.sortingOrder = o;
	}
}
