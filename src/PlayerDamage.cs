/*
 * Detects what the player's box collider overlaps each frame and turns it into pickups or damage.
 * LateUpdate first runs CheckHit, which collects experience items and, unless invulnerable,
 * reports at most one wall or attacking-enemy hit to Damage. The same LateUpdate then runs the
 * invulnerability timer that Damage has just set. Listeners learn of damage through eventOnDamage
 * and of the invulnerable window through the begin and end events.
 */
using System;
using UnityEngine;
using System.Collections;

public class PlayerDamage : GdMonoBehaviour {
    public enum DamageSource {
        Wall, Other,
    }

    [SerializeField] private bool dbgMuteki;
    [Space(10)]
    [SerializeField] private float damageSec;
    [SerializeField] private float hitStopSec;
    [SerializeField] private float shakeAmp;
    [SerializeField] private float shakeSec;
    public event Action<DamageSource> eventOnDamage;
    public event Action eventOnBeginDamageMuteki, eventOnEndDamageMuteki;

    public bool enableHit { get; set; }
    public bool enableHitEffect { get; set; }

    private LayerMask layerHit;
    private BoxCollider2D col;
    private float curDamageSec;
    private bool muteki;

    private void Awake() {
        col = GetComponent<BoxCollider2D>();
        // Wall, enemy and Exp layers are combined so a single cast covers all three.
        layerHit |= LayerMask.GetMask("Wall");
        layerHit |= EnemyDefault.enemyLayerMask;
        layerHit |= LayerMask.GetMask("Exp");

        enableHit = true;
        enableHitEffect = true;
    }
    private void Damage(DamageSource source) {
        // With dbgMuteki set, hits are neither counted nor reported, and no invulnerability
        // starts.
        if (dbgMuteki) { return; }

        PlayerProgressManager.AddCntDamage();

        // イベント発信
        if (eventOnDamage != null) { eventOnDamage(source); }

        // ダメージ開始
        curDamageSec = damageSec;
        // ヒットストップ演出
        if (enableHitEffect) { StartCoroutine(HitStop()); }
    }
    private IEnumerator HitStop() {
        // ヒットストップ演出
        GdTimeManager.BeginSlowMotion(0, hitStopSec);
        // The begin-invulnerability event waits for the slow motion to finish, and it is only sent
        // from here, so with enableHitEffect off listeners get only the end event.
        yield return GdTimeManager.WaitSlowmotion();

        // イベント発信
        if (eventOnBeginDamageMuteki != null) { eventOnBeginDamageMuteki(); }
    }

    private void Update() {
        // Return key forces a wall hit, when a wall could hit (hits on and not invulnerable).
        if (enableHit && !muteki && Input.GetKeyDown(KeyCode.Return)) {
            Damage(DamageSource.Wall);
        }
    }
    private void LateUpdate() {
        // 当たり判定
        CheckHit();

        // 無敵タイマー
        if (curDamageSec > 0) {
            // タイマー減少
            curDamageSec -= Time.deltaTime;
            muteki = true;

            // タイマー終了判定
            if (curDamageSec <= 0) {
                muteki = false;

                // イベント発信
                if (eventOnEndDamageMuteki != null) { eventOnEndDamageMuteki(); }
            }
        }
    }
    private void CheckHit() {
        if (!enableHit) { return; }

        // 当たり判定チェック
        RaycastHit2D[] hits = Physics2D.BoxCastAll(col.bounds.center, col.size, 0, Vector2.up, 0, layerHit);
        foreach (RaycastHit2D hit in hits) {
            // 何かしらに当たったら
            if (hit) {
                // ミサイルなら無視
                if (hit.collider.tag == "Missile") { continue; }

                // Experience is picked up even while invulnerable, since this check comes before
                // the muteki skip.
                if (hit.collider.tag == "Exp") {
                    // エクスならエクスを獲得
                    GetableExp exp = hit.collider.GetComponent<GetableExp>();
                    GameManager.EventOnGetExp(exp.vol);
                    exp.DestroyObject();
                    continue;
                }

                // ダメージ中は以下処理をしないという分岐
                if (muteki) { continue; }

                // プレイヤーがダメージを受ける判定処理
                bool isDamage = false;
                EnemyBody body = hit.collider.GetComponent<EnemyBody>();
                DamageSource source = DamageSource.Other;
                // 当たったのが壁なら又はダメージ判定の敵に当たったらダメージ
                if (hit.collider.tag == "Wall") {
                    source = DamageSource.Wall;
                    isDamage = true;
                    PlayerProgressManager.AddCntHitToWall();
                }
                else if (body && body.canAttackPlayer) {
                    source = DamageSource.Other;
                    isDamage = true;
                }
                // ダメージ
                if (isDamage) { Damage(source); break; }
            }
        }
    }
}
