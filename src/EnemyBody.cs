/*
 * Tracks one enemy's hit points and reacts to damage. Damage subtracts power, clamps at zero and
 * raises eventOnDamage; on the killing hit it also raises eventOnDead, then spawns junk and
 * destroys the object, either at once or after a short pause run by corDeadStop, which Update
 * advances each frame. Start copies hp into curHp (raising 0 or less to 1), so Damage calls made
 * before Start meet curHp 0 and are ignored.
 */
using UnityEngine;
using System.Collections;

public class DamageInfo {
	public int			power;
	public Vector2		pos;
	public DamageGiver	giver;
	public bool 		dead;
}

public class EnemyBody : GdMonoBehaviour
{
	[SerializeField]
	bool 			autoDestroy = true;
	[SerializeField]
	bool			attackPlayer;
	[SerializeField]
	bool			hitByMissile;
	[SerializeField]
	bool			enableAllDamage = true;
	[SerializeField]
	bool			enableAllDamageExplosion = true;
	[SerializeField]
	bool			hasExp = true;
	[SerializeField]
	int				hp;
	[SerializeField]
	MonoBehaviour 	updater;
	[SerializeField]
	int 			exExp;
	
	DamageFlasher 	flasher;
	JunkGen			junkGen;
	GdCoroutine 	corDeadStop = new GdCoroutine();

	#region public method
	
	public event System.Action<DamageInfo> eventOnDamage;
	public event System.Action eventOnDead;

	public void 	enableAttackPlayer(bool enable) {
		attackPlayer = enable;
	}

	/// <summary>
	/// Not clamped, and a value set before Start is overwritten when Start copies hp into curHp.
	/// </summary>
	public void		SetCurHp(int hp) {
		curHp = hp;
	}

	public void		SetNewHp(int maxHp) {
		hp = maxHp;
		curHp = maxHp;
	}
	#endregion

	#region public property
	public bool 	canAttackPlayer	{ get { return attackPlayer; } }
	public bool 	canBeHitByMissile	{ get { return hitByMissile; } }
	public bool 	canAllDamage		{ get { return enableAllDamage; } }
	public bool     canAllDamageExplosion		{ get { return enableAllDamageExplosion; } }
	public bool     canOtherDamage		{ get; set; }
	public int		maxHp				{ get { return hp; } }
	public int 		curHp				{ get; private set; }
	/// <summary>
	/// Example: curHp 3 of hp 4 gives 0.75, and invHpRate gives 0.25.
	/// </summary>
	public float 	curHpRate			{ get { return (float)curHp / hp; } }
	public float	invHpRate			{ get { return 1.0f - curHpRate; } }
	public int 		exp			 { 
		get {
			if (!hasExp) {
				return 0;
			}
			return EnemyDefault.exp + exExp;
		}
	}
	#endregion

	#region private method

	void Awake()
	{
		canOtherDamage = true;
		flasher = GetComponent<DamageFlasher>();
	}

	void Start()
	{
		curHp = hp;
		if (curHp <= 0) {
			curHp = 1;
		}
		junkGen = GetComponentInChildren<JunkGen>();
	}

	void Update()
	{
		corDeadStop.Update();
	}

	/// <summary>
	/// Returns true only on the call that takes curHp to zero. With curHp 3 and power 5, curHp
	/// clamps to 0, dead is true and true is returned; any later call sees curHp 0 and returns
	/// false, so the death steps run once.
	/// </summary>
	public virtual bool Damage(int power, DamageGiver giver, Vector2 pos)
	{
		if (giver == DamageGiver.Other && !canOtherDamage) {
			return false;
		}
		if (curHp <= 0) {
			return false;
		}
		curHp -= power;
		if (curHp < 0) {
			curHp = 0;
		}
		DamageInfo di = new DamageInfo();
		di.power = power;
		di.pos = pos;
		di.giver = giver;
		di.dead = curHp <= 0;
		GdUtil.Call(eventOnDamage, di);

		if (curHp <= 0) {
			GdUtil.Call(eventOnDead);
			// With a dead stop, the layer changes right away while junk and destruction wait for
			// CorDeadStop.
			if (flasher && flasher.deadStop) {
				corDeadStop.Start(CorDeadStop(giver));
				gameObject.layer = LayerMask.NameToLayer("Default");
				return true;
			}
			if (junkGen) {
				junkGen.Generate(giver);
			}
			if (autoDestroy) {
				GameObject.Destroy(gameObject);
			}
			return true;
		}
		return false;
	}

	IEnumerator CorDeadStop(DamageGiver giver)
	{
		// The updater is switched off so the enemy's behaviour freezes during the pause.
		if (updater) {
			updater.enabled = false;
		}
		yield return 0.04f;

		if (junkGen) {
			junkGen.Generate(giver);
		}
		if (autoDestroy) {
			GameObject.Destroy(gameObject);
		}
	}
	#endregion
}
