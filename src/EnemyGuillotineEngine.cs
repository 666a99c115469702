/*
 * Acts as one side engine of a larger enemy and reports its loss through eventOnDestroyEngine. A
 * missile hit goes through NotifyHitMissile into Damage, which destroys the object, spawns an
 * explosion sized by who fired, and raises the event. The destroyed flag makes that happen once.
 * Start also subscribes to the sibling EnemyBody, so its death raises the same event.
 */
using UnityEngine;

public class EnemyGuillotineEngine : GdMonoBehaviour {
	//===============================================
	public enum Side
    {
		L,
		R
	}
	//===============================================
	public event System.Action<EnemyGuillotineEngine> eventOnDestroyEngine;
	/// <summary>
	/// Public so it can be set from the inspector; the side property gives callers read-only
	/// access.
	/// </summary>
	public Side _side;
	bool destroyed;
	//===============================================
	public Side side { get { return _side; } }
	//-----------------------------------------------
	public MissileHitResult NotifyHitMissile(Vector2 pos, int power, DamageGiver giver)
    {
		this.Damage(power, giver);
		// Reports Hit even when Damage returned false because the engine was already destroyed.
		return MissileHitResult.Hit;
    }
	//-----------------------------------------------
	public bool Damage(int power, DamageGiver giver)
    {
		// A second hit before the deferred destroy is ignored, as EnemyBody ignores hits once dead.
		if (destroyed) return false;
		destroyed = true;
		Destroy(gameObject);
		// Only the main missile gets the mid-sized explosion; every other giver gets the small
		// one.
		if (giver == DamageGiver.MainMissile)
        {
			ExplosionManager.CreateMid(this.transform.position, true);
		}
		else
        {
			ExplosionManager.CreateSmall(this.transform.position, true);
		}
		if (eventOnDestroyEngine != null) eventOnDestroyEngine(this);
		return true;
	}
	//-----------------------------------------------
	public bool canHitToPlayer { get { return true; } }
	//-----------------------------------------------
	public bool canBeHitByMissile { get { return true; } }
	//-----------------------------------------------
	public bool canBeDestroyedByPlayer { get { return true; } }
	//-----------------------------------------------
	public HitCombo hitComboByMissile { get { return HitCombo.Add; } }
	//-----------------------------------------------
	public int exp { get { return EnemyDefault.exp; } }
	//===============================================
	void OnDead () {
		if (eventOnDestroyEngine != null) eventOnDestroyEngine(this);
	}
	//-----------------------------------------------
	void Start () {
		EnemyBody body = base.GetComponent<EnemyBody>();
		// Requires an EnemyBody on the same GameObject, since GetComponent returns null otherwise
		// and the subscription would throw.
		body.eventOnDead += OnDead;
	}
}
