/*
 * Launches a bomb straight up at a speed taken from the player's shot speed. Gravity switches on
 * near a target height so the bomb peaks there, and the smoke effect is released once it stops
 * rising. Each frame it tests for overlap with walls and enemy layers. The first wall, enemy or
 * missile it touches spawns the explosion prefab and removes the bomb.
 */
using UnityEngine;

public class Bomb : GdMonoBehaviour
{
    // 爆発エフェクトのプレハブ
    [SerializeField] GameObject pfbPlayerBomb;
    [SerializeField] GameObject effSmoke;

    // 自身の速度
    Vector2 velocity; 
    Vector2 colSize; 

    float yOfApplyingG;
    float g; // 重力
    float minVelY; // 速度の下限

    //--------

    void Start ()
    {
        float top = 3; // 最高到達地点
        float defMax = GameManager.backupMissileMaxY; // 到達地点
            
        yOfApplyingG = defMax - top;
        // Speed is 80% of the player's shot speed, clamped to 0.1..14; a shot speed of 10 gives 8.
        float spd = GameManager.playerShotSpeed * 0.8f; 
        spd = Mathf.Min(spd, 14f);
        spd = Mathf.Max(spd, 0.1f);
        velocity = new Vector2 (0, spd);

        // 重力と速度下限を求める
        g = -(spd * spd) / (2 * top);
        // g = -spd²/(2·top) removes all upward speed over exactly top units once gravity starts
        // (speed 8 gives g ≈ -10.67), so the bomb peaks at backupMissileMaxY; its fall speed is
        // then capped at the launch speed.
        minVelY = -spd;

        // 当たり判定取得
        var col = GetComponent<BoxCollider2D>();
        colSize = col.size;
    }
    
    //--------
    
    #region  更新
    bool canApplyingG = false;
    void Update ()
    {
        Vector2 v = velocity;

        // The flag latches, so gravity stays on even after the bomb drops back below the
        // threshold.
        if(transform.position.y >= yOfApplyingG)
            canApplyingG = true;

        if(canApplyingG)
        {
            // 重力による速度の変化
            v.y += g * Time.deltaTime;
            // 速度下限を超えることはない
            v.y = Mathf.Max(v.y, minVelY);
        }

        // From the apex on this runs every frame, but DumpSmoke clears effSmoke, so the smoke is
        // released once.
        if(v.y <= 0)
            DumpSmoke();

        velocity = v;

        transform.Translate(velocity * Time.deltaTime);

        // 当たり判定
        HitCheck();
    }
    #endregion

    //--------

    // 煙エフェクトを落下させる
    void DumpSmoke()
    {
        if(effSmoke == null)
            return;

        Dumpster.Dump(effSmoke, 1f);
        effSmoke = null;
    }

    //--------

    void HitCheck()
    {
        int layer = LayerMask.GetMask("Wall") | EnemyDefault.enemyLayerMask; 
        // A zero-length box cast with the collider's size acts as an overlap test at the current
        // position.
        RaycastHit2D[] hits = Physics2D.BoxCastAll(transform.position, 
                        colSize, 
                        0, 
                        Vector2.up, 0, layer);

        foreach(var hit in hits)
        {
            // Hits with other tags are skipped; a matching tag ends the method after spawning, so
            // at most one explosion is made per call.
            switch(hit.collider.tag)
            {
                // 壁、敵にぶつかったら起動
                case "Wall":
                case "Enemy":
                case "Missile":
                    {
                        // 起動
                        InstantiateGameObject(pfbPlayerBomb, transform.position);

                        // 自身破壊
                        Destroy(gameObject);
                    }
                return;
            }
        }
    }
}
