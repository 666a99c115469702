/*
 * Links a set of relays into a network of non-crossing connections and starts firing from the
 * highest one. ConnectRelays first builds a main chain by stepping to the nearest unused relay. It
 * skips any relay whose link would cross an earlier one, and stops when the chain reaches a length
 * drawn from rnd or runs out of relays. Each relay left over then walks nearest-neighbour links of
 * its own until one lands on a relay already marked connected.
 */
using UnityEngine;
using System; //for Action
using System.Collections; //for IEnumerator
using System.Collections.Generic; //for List<>
using UnityEngine.UI; //Text, Image

public class ZodiacLaserConnector : GdMonoBehaviour {
	[Header("pfb")]
	[SerializeField] private GameObject pfbRelay, pfbDummy;
	private List<ZodiacRelay> listRelays = new List<ZodiacRelay>();
	private ZodiacRelay tipRelay;

	public int seed;
	private GdRandom rnd = new GdRandom();

	//========

	//=============================
	// public func
	//=============================

	public void ClearRelaysAll() {
		tipRelay = null;
		// Destroys the relay objects; ClearLaser, by contrast, only empties the list and leaves
		// the relays in place.
		listRelays.ForEach(e => { Destroy(e.gameObject); });
		listRelays.Clear();
	}

	public void AddRelay(ZodiacRelay relay) {
		this.listRelays.Add(relay);
	}

	public void Fire() {
		ConnectRelays();
		// The highest relay starts firing, with no origin.
		tipRelay.Fire(null);
	}

	public void ClearLaser() {
		for(int r = 0; r < listRelays.Count; r++) {
			listRelays[r].ClearLaser();
		}
		listRelays.Clear();
	}

	//=============================
	// private func
	//=============================

	private void Update() {
		// Destroyed relays compare equal to null in Unity and are dropped here.
		listRelays.RemoveAll(e => e == null);
	}

	private void CreateRelays() {
		this.rnd = new GdRandom();
		this.seed = rnd.seed;
		var num = 16;
		for(int i = 0; i < num; i++) {
			var pos = new Vector2();
			pos.x = GdUtil.RndRange(rnd, 4.8f * 1.0f);
			pos.y = GdUtil.RndRange(rnd, 5.5f * 1.0f);
			CreateNewRelay(pos);
		}
	}

	private void CreateNewRelay(Vector2 pos) {
		var goRelay = InstantiateGameObjectAsChild(pfbRelay);
		goRelay.transform.position = pos;
		var relay = goRelay.GetComponent<ZodiacRelay>();
		this.listRelays.Add(relay);
	}

	private void ConnectRelays() {
		// The relay with the greatest y is both the head of the chain and the starting point for
		// firing.
		var relay = GdUtil.FindMax(this.listRelays, e => e.transform.position.y);
		tipRelay = relay;

		var listSeg = new List<GdSegment>();
		GdSegment segPrev = null;

		var listConnected = new List<ZodiacRelay>();
		listConnected.Add(relay);

		var listRemoved = new List<ZodiacRelay>();

		var allRelays = new List<ZodiacRelay>(this.listRelays);
		allRelays.RemoveAll(e => e == relay);

		// Caps how many links the main chain makes.
		var num = rnd.Range(10, 16);

		while(true) {
			var nearest = GetNearest(relay, allRelays);
			if(nearest == null) {
				break;
			}
			allRelays.RemoveAll(e => e == nearest);

			var seg = new GdSegment();
			seg.p = relay.transform.position;
			seg.v = nearest.transform.position - relay.transform.position;

			// A relay whose link would cross is set aside and returned to the pool after the chain
			// is built.
			if(CheckIntersect(seg, listSeg)) {
				listRemoved.Add(nearest);
			} else {
				if(segPrev != null) {
					// Each accepted segment is added one step late, once the next link is
					// accepted; the last one is added after the loop.
					listSeg.Add(segPrev);
				}

				listConnected.Add(nearest);

				relay.Connect(nearest);

				relay = nearest;
				segPrev = seg;
				num--;
				if(num <= 0) {
					break;
				}
			}
		}

		listSeg.Add(segPrev);

		allRelays.AddRange(listRemoved);
		listRemoved.Clear();

		// Leftover relays and chain relays together are the targets a leftover relay may link to.
		var allRelaysForCheck = new List<ZodiacRelay>(allRelays);
		allRelaysForCheck.AddRange(listConnected);

		while(allRelays.Count > 0) {
			relay = allRelays[0];
			allRelays.RemoveAt(0);
			allRelaysForCheck.RemoveAll(e => e == relay);
			// Relays set aside during the previous walk become targets again.
			if(listRemoved.Count > 0) {
				allRelaysForCheck.AddRange(listRemoved);
				listRemoved.Clear();
			}
			while(true) {
				var nearest = GetNearest(relay, allRelaysForCheck);
				if(nearest == null) {
					break;
				}
				var seg = new GdSegment();
				seg.p = relay.transform.position;
				seg.v = nearest.transform.position - relay.transform.position;

				if(CheckIntersect(seg, listSeg)) {
					allRelaysForCheck.RemoveAll(e => e == nearest);
					listRemoved.Add(nearest);
				} else {
					listSeg.Add(seg);
					relay.Connect(nearest);


					// Reaching a connected relay ends the walk; the relay that made the link is
					// marked connected and becomes a target for later walks.
					if(listConnected.Contains(nearest)) {
						listConnected.Add(relay);

						allRelaysForCheck.Add(relay);

						break;
					}

					// The relay just reached leaves the targets for this walk, and the walk
					// continues from it.
					allRelaysForCheck.RemoveAll(e => e == nearest);
					listRemoved.Add(nearest);

					relay = nearest;
				}
			}
		}


	}

	/// <summary>
	/// Finds the nearest relay by squared distance, which orders the same as distance without the
	/// square root. Ties keep the earlier entry, and it returns null when the list holds no other
	/// relay.
	/// </summary>
	private ZodiacRelay GetNearest(ZodiacRelay relay, List<ZodiacRelay> list) {
		ZodiacRelay nearest = null;
		float dis = float.MaxValue;
		for(int i = 0; i < list.Count; i++) {
			if(relay == list[i]) {
				continue;
			}
			var v = (Vector2)(relay.transform.position - list[i].transform.position);
			var len = v.sqrMagnitude;
			if(len < dis) {
				dis = len;
				nearest = list[i];
			}
		}
		return nearest;
	}

	private bool CheckIntersect(GdSegment seg, List<GdSegment> list) {
		for(int i = 0; i < list.Count; i++) {
			var isc = GdIntersection.IntersectionSegSeg(seg, list[i]);
			if(isc.hit) {
				var segHead = seg.p;
				var segEnd = seg.p + seg.v;
				var otherHead = list[i].p;
				var otherEnd = list[i].p + list[i].v;
				// Segments that share an endpoint, such as two links meeting at one relay, are not
				// counted as crossing.
				if(!GdUtil.IsEqual(segHead, otherHead) && !GdUtil.IsEqual(segHead, otherEnd)
					&& !GdUtil.IsEqual(segEnd, otherHead) && !GdUtil.IsEqual(segEnd, otherEnd)) {
					return true;
				}
			}
		}
		return false;
	}
}
