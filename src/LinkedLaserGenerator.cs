/*
 * Spawns a set of laser relays and chains lasers between them. Each frame, MainLoop checks for the
 * A key. On a press it destroys the current relays, scatters 16 new ones, and fires from relay
 * index 4 to up to six nearby relays. Every relay created here reports arrivals to OnReachRelay.
 * That handler makes each relay that has not fired yet fire at its single nearest eligible
 * neighbour, so the chain keeps spreading until no candidate is left.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LinkedLaserGenerator : GdMonoBehaviour {

	[SerializeField, Header("pfb")]
	GameObject	pfbLaserRelay;
	[SerializeField, Space(10f)]
	float		maxLinkDistance;
	
	GdCoroutine			mainLoop = new GdCoroutine();
	/// <summary>
	/// Relays that currently exist; they are destroyed and rebuilt on each A press.
	/// </summary>
	List<LinkedLaserRelay>	listRelays = new List<LinkedLaserRelay>();


	void Start() {
		mainLoop.Start( MainLoop() );
	}

	void Update() {
		mainLoop.Update();
	}

	void Create() {
		CreateNewRelay( new Vector2( -4.8f, 1f ) );
		CreateNewRelay( new Vector2( -4.8f, -1f ) );
		CreateNewRelay( new Vector2( -4.8f, -3f ) );
		CreateNewRelay( new Vector2( -4.8f, -5f ) );

		CreateNewRelay( new Vector2( -1.6f, 1f ) );
		CreateNewRelay( new Vector2( -1.6f, -1f ) );
		CreateNewRelay( new Vector2( -1.6f, -3f ) );
		CreateNewRelay( new Vector2( -1.6f, -5f ) );

		CreateNewRelay( new Vector2( 1.6f, 1f ) );
		CreateNewRelay( new Vector2( 1.6f, -1f ) );
		CreateNewRelay( new Vector2( 1.6f, -3f ) );
		CreateNewRelay( new Vector2( 1.6f, -5f ) );

		CreateNewRelay( new Vector2( 4.8f, 1f ) );
		CreateNewRelay( new Vector2( 4.8f, -1f ) );
		CreateNewRelay( new Vector2( 4.8f, -3f ) );
		CreateNewRelay( new Vector2( 4.8f, -5f ) );

		// Each position gets a jitter and is clamped to ±4.8 horizontally and ±5.5 vertically.
		for ( int i = 0 ; i < listRelays.Count ; i++ ) {
			Vector2	p = listRelays[i].transform.position;
			float	wx = 4.8f;
			float	wy = 5.5f;
			float	rnd = 0f;

			p.x += GdUtil.RndRange( rnd );
			p.y += GdUtil.RndRange( rnd );

			p.x = Mathf.Max( p.x, -wx );
			p.x = Mathf.Min( p.x, wx );
			p.y = Mathf.Max( p.y, -wy );
			p.y = Mathf.Min( p.y, wy );

			listRelays[i].transform.position = p;
		}
	}

	void Create2() {
		float	wx = 4.8f;
		float	wy = 5.5f;

		// Places 16 relays, each with an x offset from RndRange(4.8) and a y offset from
		// RndRange(5.5).
		for ( int i = 0 ; i < 16 ; i++ ) {
			Vector2 p;
			p.x = GdUtil.RndRange( wx );
			p.y = GdUtil.RndRange( wy );

			CreateNewRelay( p );
		}
	}

	IEnumerator	MainLoop() {
		for ( ; ; ) {
			if ( Input.GetKeyDown( KeyCode.A ) ) {
				listRelays.ForEach( e => Destroy( e.gameObject ) );
				listRelays.Clear();
				Create2();
				ClearLaser();

				// Create2 has just made 16 relays, so index 4 exists.
				LinkedLaserRelay	org = listRelays[4];
				LinkedLaserRelay[]	nearest = GetNearestRelays( org, 6 );
				if ( ! nearest.IsNullOrEmpty() ) {
					org.FireLaser( nearest );
				}
			}

			yield return null;
		}
	}

	void ClearLaser() {
		listRelays.ForEach( e => e.ClearLaser() );
	}

	void CreateNewRelay( Vector2 pos ) {
		GameObject go = InstantiateGameObjectAsChild( pfbLaserRelay );
		LinkedLaserRelay relay = go.GetComponent<LinkedLaserRelay>();

		relay.transform.position = pos;
		// Subscribing here lets every relay's lasers feed back into OnReachRelay, which drives the
		// chain.
		relay.eventOnReachRelay += OnReachRelay;
		listRelays.Add( relay );
	}

	/// <summary>
	/// Returns up to max relays within maxLinkDistance of target, nearest first, or null when none
	/// qualify. A relay is skipped if it is the target itself or if it already fired at the target,
	/// which stops a link from running back along an existing one.
	/// </summary>
	LinkedLaserRelay[]	GetNearestRelays( LinkedLaserRelay target, int max ) {
		List<SortableRelay>	res = new List<SortableRelay>();
		float		max2 = maxLinkDistance*maxLinkDistance;
		for ( int i = 0 ; i < listRelays.Count ; i++ ) {
			if ( target == listRelays[i] ) {
				continue;
			}

			if ( listRelays[i].IsLinkedAlready( target ) ) {
				continue;
			}

			float d2 = (target.transform.position - listRelays[i].transform.position).sqrMagnitude;
			if ( d2 > max2 ) {
				continue;
			}

			SortableRelay	sr = new SortableRelay();
			sr.relay = listRelays[i];
			sr.sqDistance = d2;
			res.Add( sr );
		}

		res.Sort( (a, b) => {
			// Squared distances are scaled by 100 and cut to int. Two relays whose squared
			// distances differ by less than 0.01 compare as equal and can come out in either
			// order.
			return (int)( a.sqDistance*100 - b.sqDistance*100 );
		});

		if ( res.Count > max ) {
			res.RemoveRange( max, res.Count - max );
		}

		if ( res.Count == 0 ) {
			return null;
		}

		LinkedLaserRelay[]	arr = new LinkedLaserRelay[res.Count];
		for ( int i = 0 ; i < res.Count ; i++ ) {
			arr[i] = res[i].relay;
		}
		return arr;
	}

	class SortableRelay {
		public LinkedLaserRelay	relay;
		public float			sqDistance;
	}

	void OnReachRelay( LinkedLaserRelay relay ) {
		// A relay fires only once. Later arrivals at a relay that already fired stop here and
		// start no new link.
		if ( relay.hasFired ) {
			return;
		}
		LinkedLaserRelay[]	near = GetNearestRelays( relay, 1 );
		if ( ! near.IsNullOrEmpty() ) {
			relay.FireLaser( near );
		}
	}
}
