/*
 * A relay node in an undirected graph. Connect links two relays both ways; Fire spawns a laser
 * toward each neighbour except the one it came from, once per relay because of the fired flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZodiacRelay : GdMonoBehaviour 
{
	[Header("pfb")]
	[SerializeField]
	GameObject			pfbLaser;

	bool				fired;
	List<ZodiacRelay>	listConnectedRelays = new List<ZodiacRelay>();
	List<ZodiacLaser>	listLaser = new List<ZodiacLaser>();

	#region public property
	
	public bool	hasConnected {
		get {
			return (listConnectedRelays.Count > 0);
		}
	}
	/// <summary>
	/// True when there are no links or no spawned laser is still unfired, which also holds before
	/// any laser exists.
	/// </summary>
	public bool hasFiredAll {
		get {
			if (listConnectedRelays.Count == 0) {
				return true;
			}
			for (int i = 0; i < listLaser.Count; ++i) {
				if (listLaser[i].fired == false) {
					return false;
				}
			}
			return true;
		}
	}
	#endregion

	#region public method

	public bool HasRelayAlready(ZodiacRelay relay) 
	{
		return listConnectedRelays.Contains(relay);
	}

	public bool Connect(ZodiacRelay relay)
	{
		if (HasRelayAlready(relay)) {
			return false;
		}
		listConnectedRelays.Add(relay);
		relay.listConnectedRelays.Add(this);
		return true;
	}

	public void Fire(ZodiacRelay org)
	{
		if (fired) {
			return;
		}
		fired = true;
		for (int i = 0; i < listConnectedRelays.Count; ++i) {
			if (listConnectedRelays[i] == org) {
				continue;
			}
			GameObject go = InstantiateGameObjectAsChild(pfbLaser);
			go.transform.position = transform.position;
			ZodiacLaser laser = go.GetComponent<ZodiacLaser>();
			laser.Fire(this, listConnectedRelays[i]);
			listLaser.Add(laser);
		}
	}

	/// <summary>
	/// fired stays true, so a cleared relay never fires again.
	/// </summary>
	public void ClearLaser()
	{
		for (int i = 0; i < listLaser.Count; ++i) {
			listLaser[i].FadeOut();
		}
		listLaser.Clear();
		listConnectedRelays.Clear();
	}
	#endregion

	void OnDestroy()
	{
	}
}
