/*
 * Node in the laser chain. FireLaser records the relays it links to, spawns one LinkedLaser per
 * target, and hands those lasers the handlers currently on eventOnReachRelay. hasFired and
 * IsLinkedAlready read the recorded targets, and ClearLaser resets them so the relay can fire
 * again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LinkedLaserRelay : GdMonoBehaviour {

	[SerializeField, Header("pfb")]
	GameObject	pfbLaser;

	LinkedLaserGenerator	gen;
	LinkedLaserRelay[]		targets;
	List<LinkedLaser>		listLaser = new List<LinkedLaser>();

	public event Action<LinkedLaserRelay>	eventOnReachRelay;

	public void ClearLaser() {
		targets = null;
		listLaser.ForEach( e => Destroy( e.gameObject ) );
		listLaser.Clear();
	}

	public bool IsLinkedAlready( LinkedLaserRelay relay ) {
		// A relay that has not fired has null targets and so links to nothing.
		if ( targets.IsNullOrEmpty() ) {
			return false;
		}
		foreach ( var rel in targets ) {
			if ( rel == relay ) {
				return true;
			}
		}
		return false;
	}

	public bool hasFired {
		// Firing at an empty array still counts as having fired.
		get { return targets != null; }
	}

	public void FireLaser( LinkedLaserRelay[] relays ) {
		targets = relays;
		foreach ( var rel in targets ) {
			GameObject	go = InstantiateGameObjectAsChild( pfbLaser );
			LinkedLaser	l = go.GetComponent<LinkedLaser>();
			l.Fire( rel );
			// This adds the handlers that are on the event at this moment. Handlers subscribed to
			// the relay later do not reach lasers that were already spawned.
			l.eventOnReachRelay += eventOnReachRelay;
			listLaser.Add( l );
		}
	}
}
