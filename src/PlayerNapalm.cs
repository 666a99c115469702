/*
 * Creates a short napalm blast. On Start it sets its ScrollMove rate to 0.5, takes the box
 * collider's size as the damage area and plays its sound. For half a second it then damages
 * enemies in that area each frame, and finally destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerNapalm : MonoBehaviour {
    [SerializeField] private AudioClip seNapalm;

    private Vector2 size;

    private void Start() {
        // スクロール補正
        ScrollMove scroll = GetComponent<ScrollMove>();
        scroll.rate = 0.5f;

        // 当たり判定サイズ
        BoxCollider2D col = GetComponent<BoxCollider2D>();
        size = col.size;

        SoundPlayer.Play(seNapalm, 0.5f);

        // メインループ
        StartCoroutine(MainLoop());
    }
    private IEnumerator MainLoop() {
        // 当たり判定用のList。1度でもヒットしたらListに登録される
        List<int> listHit = new List<int>();

        // 攻撃持続時間
        float sec = 0.5f;
        while (sec > 0) {
            // ヒット数
            HitCheck(listHit);

            // 攻撃が持続する時はループ
            sec -= Time.deltaTime;
            yield return null;
        }
        Destroy(gameObject);
    }
    // 当たり判定動作
    private void HitCheck(List<int> list) {
        // 敵に当たり判定チェック
        EnemyManager.HitResult result;
        // The same list is passed every frame for the whole blast.
        EnemyManager.DamageAllEnemy(transform.position, size, out result, DamageGiver.Other, list);
    }
}
