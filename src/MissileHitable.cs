/*
 * Receives missile hits. NotifyHitMissile raises eventOnHit, spawns an explosion only when the
 * configured result is Hit, and returns that result so the caller decides what happens next.
 */
using System;
using UnityEngine;

public class MissileHitable : GdMonoBehaviour {
  [SerializeField]
  MissileHitResult canHit = MissileHitResult.None;

  [SerializeField]
  bool scrollExplosion = true;

  //－－－イベント－－－

  public event System.Action<Vector2, DamageGiver> eventOnHit;

  //－－－イベント－－－

  public MissileHitResult res {
    get {
      return canHit;
    }
  }

  public bool enableScrollExplosion {
    get {
      return scrollExplosion;
    }
    set {
      scrollExplosion = value;
    }
  }

  //ミサイルがヒットしたという通知
  public virtual MissileHitResult NotifyHitMissile(Vector2 pos, DamageGiver giver) {
    if(eventOnHit != null) {
      eventOnHit(pos, giver);
    }

    if(canHit == MissileHitResult.Hit) {
      CreateHitExplosion(pos, giver);

      //  子クラス側でDestroyなりする予定
    }
    return canHit;
  }

  //内部ミサイルヒットリザルトを設定する
  public void SetMissileHitResult(MissileHitResult res) {
    canHit = res;
  }

  //ミサイルがヒットしたときの派生先エフェクト
  public virtual void CreateHitExplosion(Vector2 pos, DamageGiver giver) {
    // Damage from an enemy gives a mid-size explosion and any other giver a small one; both pass
    // the scroll flag through.
    if(giver == DamageGiver.Enemy) {
      //  敵弾
      ExplosionManager.CreateMid(pos, scrollExplosion);
    }
    else {
      //  プレイヤー弾
      ExplosionManager.CreateSmall(pos, scrollExplosion);
    }
  }

}
