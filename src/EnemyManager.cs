/*
 * Keeps a list of spawned enemy objects and offers static ways to damage them: one target, every
 * collider in a box, a bomb on every listed enemy, and a missile hit. Each way spawns an exp
 * pickup for kills worth exp and updates the player combo and kill counters. Only objects made
 * through InstantiateEnemy or InstantiateEnemyWithPool are counted by enemyNum, isExistEnemy and
 * BombDamageAllEnemy. Update prunes destroyed or inactive entries, so the loops skip nulls in
 * between.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyManager : GdSingleton<EnemyManager>
{
	List<GameObject>		listEnemy = new List<GameObject>();

	public struct HitResult {
		public int hitNum;
		public int destroyNum;
	}

	public struct MissileHitInfo {
		public MissileHitResult	result;
		public bool				destroy;
		public int 				exp;
	}

	#region public method

	public static GameObject	InstantiateEnemy(GameObject pfb, Vector2 pos)
	{
		GameObject go = InstantiateGameObject(pfb, pos);
		GdSingleton<EnemyManager>.instance.listEnemy.Add(go);
		return go;
	}

	public static GameObject InstantiateEnemyWithPool(GameObject pfb, Vector2 pos)
	{
		GameObject go = GdPoolManager.ReuseObject(pfb, pos);
		GdSingleton<EnemyManager>.instance.listEnemy.Add(go);
		return go;
	}

	public static int			enemyNum {
		get {
			return GdSingleton<EnemyManager>.instance.listEnemy.Count;
		}
	}

	/// <summary>
	/// Expects every tracked object to carry an EnemyBody; true if any can be targeted by missiles.
	/// Destroyed ones not yet pruned by Update are skipped.
	/// </summary>
	public static bool isExistEnemy {
		get {
			for (int i = 0; i < GdSingleton<EnemyManager>.instance.listEnemy.Count; ++i) {
				GameObject goEnemy = GdSingleton<EnemyManager>.instance.listEnemy[i];
				if (goEnemy == null) {
					continue;
				}
				EnemyBody eb = goEnemy.GetComponent<EnemyBody>();
				if (eb.canBeHitByMissile) {
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// The hit, explosion and combo are counted before Damage runs, even if the enemy refuses
	/// damage from Other. Returns true only when the kill was worth exp; a kill worth 0 exp returns
	/// false with destroyNum 0. validToMighty skips the MissileHitable result check; without it, a
	/// non-Hit result only creates a misfire explosion.
	/// </summary>
	public static bool DamageEnemy(GameObject goEnemy, Vector2 hitPos, int damageValue, out HitResult res, bool validToMighty = false)
	{
		res.hitNum = 0;
		res.destroyNum = 0;

		MissileHitable mh = goEnemy.GetComponent<MissileHitable>();
		EnemyBody enemy = goEnemy.GetComponent<EnemyBody>();
		if (enemy && mh) {
			if (validToMighty || mh.res == MissileHitResult.Hit) {
				mh.CreateHitExplosion(hitPos, DamageGiver.Other);
				GameManager.AddPlayerCombo(1);
				res.hitNum = 1;
				if (enemy.Damage(damageValue, DamageGiver.Other, hitPos)) {
					if (enemy.exp > 0) {
						GetableExpGenerator.Create(hitPos, enemy.exp, true);
						res.destroyNum = 1;
						PlayerProgressManager.AddKills(res.destroyNum);
						return true;
					}
				}
			}
			else {
				ExplosionManager.CreateMisfire(goEnemy.transform.position, true);
			}
		}
		return false;
	}

	public static bool DamageAllEnemy(Vector2 pos, Vector2 size, out HitResult res, DamageGiver giver = DamageGiver.Other, List<int> listHit = null)
	{
		// Distance 0 makes the cast a plain overlap test of the box at pos.
		RaycastHit2D[] listHitCol = Physics2D.BoxCastAll(pos, size, 0.0f, Vector2.up, 0.0f, EnemyDefault.enemyLayerMask);

		res.hitNum = 0;
		res.destroyNum = 0;

		foreach (RaycastHit2D hit in listHitCol) {
			int instanceId = hit.collider.GetInstanceID();
			// listHit carries collider instance ids across calls, so a collider is struck once
			// over repeated calls; only colliders with an EnemyBody are recorded.
			if (listHit != null && listHit.Contains(instanceId)) {
				continue;
			}
			EnemyBody enemy = hit.collider.GetComponent<EnemyBody>();
			if (!enemy) {
				continue;
			}

			if (listHit != null) {
				listHit.Add(instanceId);
			}

			MissileHitable mh = hit.collider.GetComponent<MissileHitable>();
			if (mh && mh.res == MissileHitResult.Hit) {
				mh.CreateHitExplosion(hit.point, DamageGiver.Other);
				++res.hitNum;

				// Each collider takes 1 damage; combo and kills are added once, after the loop.
				if (enemy.Damage(1, DamageGiver.Other, hit.point)) {
					if (enemy.exp > 0) {
						GetableExpGenerator.Create(hit.transform.position, enemy.exp, true);
						++res.destroyNum;
					}
				}
			}
		}
		GameManager.AddPlayerCombo(res.hitNum);
		PlayerProgressManager.AddKills(res.destroyNum);

		return (res.hitNum > 0);
	}

	public static bool BombDamageAllEnemy()
	{
		int expSum = 0;
		int hitNum = 0;
		int destroyNum = 0;

		for (int i = 0; i < GdSingleton<EnemyManager>.instance.listEnemy.Count; ++i) {
			GameObject goEnemy = GdSingleton<EnemyManager>.instance.listEnemy[i];
			if (goEnemy == null) {
				continue;
			}

			EnemyBody enemy = goEnemy.GetComponent<EnemyBody>();
			// Only enemies with canAllDamage take 10 damage from Bomb. Damage is true only on a
			// kill, so hitNum counts kills.
			if (enemy && enemy.canAllDamage && enemy.Damage(10, DamageGiver.Bomb, enemy.transform.position)) {
				++hitNum;
				if (enemy.exp > 0) {
					expSum += enemy.exp;
					++destroyNum;
					GetableExpGenerator.Create(goEnemy.transform.position, enemy.exp, true);
				}
				if (enemy.canAllDamageExplosion) {
					ExplosionManager.CreateSmall(goEnemy.transform.position, true);
				}
			}
		}
		GameManager.AddPlayerCombo(destroyNum);
		PlayerProgressManager.AddKills(destroyNum);

		// True only if some kill gave exp.
		return expSum > 0;
	}

	/// <summary>
	/// result is None when the target has no MissileHitable; NotifyHitMissile decides otherwise,
	/// and only Hit applies damage. destroy is set on a kill even when exp is 0, but a pickup is
	/// spawned only for exp above 0.
	/// </summary>
	public static MissileHitInfo DamageEnemyByMissile(GameObject target, Vector2 hitPos,  int power, DamageGiver giver)
	{
		MissileHitInfo hitInfo;
		hitInfo = new MissileHitInfo();
		hitInfo.result = MissileHitResult.None;
		hitInfo.destroy = false;
		hitInfo.exp = 0;

		MissileHitable mh = target.GetComponent<MissileHitable>();
		if (mh == null) {
			return hitInfo;
		}

		hitInfo.result = mh.NotifyHitMissile(hitPos, giver);

		if (hitInfo.result == MissileHitResult.Hit) {
			EnemyBody eb = target.GetComponent<EnemyBody>();
			if (eb) {
				if (eb.Damage(power, giver, hitPos)) {
					hitInfo.exp = eb.exp;
					hitInfo.destroy = true;
				}
			}
		}
		if (hitInfo.exp > 0) {
			GetableExpGenerator.Create(hitPos, hitInfo.exp, true);
		}
		return hitInfo;
	}
	#endregion

	#region private method
	
	void Update()
	{
		// Inactive objects are pruned too, so pooled enemies drop out of the list when
		// deactivated.
		listEnemy.RemoveAll(e => (e == null || !e.activeSelf));
	}
	#endregion
}
