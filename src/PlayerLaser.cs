/*
 * Runs one short player laser shot. On Start it drops a falling gun piece and plays effect, sound
 * and camera feedback. For about a third of a second it then damages each enemy and clears each
 * enemy shot inside a tall box above it, and finally waits for its animation to end before
 * destroying itself. power is not assigned in this class, so the spawner sets the damage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerLaser : GdMonoBehaviour {
    [SerializeField] private GameObject eff;
    [SerializeField] private GameObject pfbGarbage;
    [SerializeField] private AudioClip se;

    public int power { get; set; }
    private Animator anim;
    private GdCoroutine mainLoop = new GdCoroutine();
    private List<int> listHitInstance = new List<int>();

    private void Start() {
        // 銃破片の生成
        InstantiateGameObject(pfbGarbage, transform.position);
        // エフェクト生成
        GdUtil.CreateOneShotEffect(eff, transform.position);

        anim = GetComponentInChildren<Animator>();
        mainLoop.Start(MainLoop());
        SoundPlayer.Play(se, 0.6f);

        CameraKick.Kick(-Vector2.up, 1.2f, 0.22f);
        CameraShake.RandomShake(0.4f, 0.2f);
    }
    private void HitCheck() {
        // 当たり判定サイズ
        Vector2 size = new Vector3(0.3f, 20f);
        Vector2 center = transform.position;
        // Shifting the centre up by half the height makes the 0.3 by 20 box start at the laser's
        // position and reach 20 units above it.
        center.y += size.y * 0.5f;

        // 当たり判定チェック
        RaycastHit2D[] hits = Physics2D.BoxCastAll(center, size, 0, Vector2.up, 0, EnemyDefault.enemyLayerMask);
        foreach (RaycastHit2D hit in hits) {
            // 同じヒット対象ならスキップ
            int instanceID = hit.collider.GetInstanceID();
            // Collider IDs are kept for the laser's whole life, so each enemy or shot is hit once,
            // not once per frame.
            if (listHitInstance.Contains(instanceID)) { continue; }
            // ヒット対象にする
            listHitInstance.Add(instanceID);

            if (hit.collider.tag == "EnemyShot") {
                // 敵ショットはクリア
                EnemyShot shot = hit.collider.GetComponent<EnemyShot>();
                shot.Destroy();
            }
            else {
                // 敵にダメージ
                EnemyManager.MissileHitInfo info;
                info = EnemyManager.DamageEnemyByMissile(
                    hit.collider.gameObject, hit.point, power, DamageGiver.MainMissile);

                // ヒットしたらコンボ
                if (info.result == MissileHitResult.Hit) { GameManager.AddPlayerCombo(1); }

                // 敵の破壊数
                if (info.destroy) {
                    // 敵を倒したご褒美ミサイル
                    GdSingleton<MissileGenerator>.instance.LaunchMissile(GameManager.playerCombo);

                    // プレイヤーアクションカウント
                    PlayerProgressManager.AddKills(1);
                }
            }
        }
    }

    private void Update() {
        mainLoop.Update();
    }
    private IEnumerator MainLoop() {
        // 攻撃持続時間
        float sec = 0.33333f;
        while (sec > 0) {
            // ヒット数
            HitCheck();

            // 攻撃が持続する時はループ
            sec -= Time.deltaTime;
            yield return null;
        }

        // アニメが終わってから自壊する
        yield return GdUtil.WaitEndOfAnim(anim);
        Destroy(gameObject);
    }
}
