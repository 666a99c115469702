/*
 * Drives one zone of stage 3 from coroutines that HookUpdate ticks every frame, after first
 * pruning destroyed gunners from listGunner. Zone 3 runs the boss. Zones 0 and 1 start a sub-loop
 * on loopZoneSub that schedules spawners by executor.progress and stops them when executor.ended.
 * Any other zone starts every spawner at once and stops them when road progress finishes. Both
 * formation helpers go through CreateGunnerLaser, which uses listGunner to cap live laser gunners
 * at four.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stage3_zone : ZoneInStage {
    // inspector Members
    [SerializeField] GameObject pfbEnemyIcicle;
    [SerializeField] GameObject pfbEnemyObstacle;
    [SerializeField] GameObject pfbEnemyGuillotine;
    [SerializeField] GameObject pfbEnemyHouston;
    [SerializeField] GameObject pfbEnemyGunnerLaser;
    [SerializeField] GameObject pfbBoss;
    [SerializeField] GameObject pfbRoad;
    // member
    RoadExecutor executor;
    GdCoroutine loopZone = new GdCoroutine();
    GdCoroutine loopZoneSub = new GdCoroutine();
    GdCoroutine loopIcicle = new GdCoroutine();
    GdCoroutine loopObstacle = new GdCoroutine();
    GdCoroutine loopHouston = new GdCoroutine();
    GdCoroutine loopGunnerLaser = new GdCoroutine();
    GdCoroutine loopGuillotine = new GdCoroutine();
    List<GameObject> listGunner = new List<GameObject>();
    /// <summary>
    /// Predicate for RemoveAll that matches entries Unity reports as destroyed.
    /// </summary>
    static System.Predicate<GameObject> isDestroyed = e => e == null;

    protected override void HookStart() {
        loopZone.Start(LoopZone());
    }

    protected override void HookUpdate() {
        // Pruning before the loops run means the cap of four in CreateGunnerLaser counts only
        // gunners still alive this frame.
        listGunner.RemoveAll(isDestroyed);
        
        loopZone.Update();
        loopZoneSub.Update();
        loopIcicle.Update();
        loopObstacle.Update();
        loopHouston.Update();
        loopGunnerLaser.Update();
        loopGuillotine.Update();
    }
    
    IEnumerator LoopZone() {
        switch (zoneNo) {
            case 3:
                yield return LoopBoss();
                break;
            case 0:
                executor = new RoadExecutor();
                yield return executor.Start(pfbRoad, zoneNo);
                loopZoneSub.Start(LoopZone0());
                yield return executor.Progress();
                break;
            case 1:
                executor = new RoadExecutor();
                yield return executor.Start(pfbRoad, zoneNo);
                loopZoneSub.Start(LoopZone1());
                yield return executor.Progress();
                break;
            default:
                // 보스 전까지 모든 몹
                executor = new RoadExecutor();
                yield return executor.Start(pfbRoad, zoneNo);
                loopIcicle.Start(LoopSpawnIcicle());
                loopObstacle.Start(LoopObstacle());
                loopHouston.Start(LoopHouston());
                loopGunnerLaser.Start(LoopGunnerLaser());
                loopGuillotine.Start(LoopGuillotine());
                yield return executor.Progress();
                loopGuillotine.Stop();
                loopGunnerLaser.Stop();
                loopHouston.Stop();
                loopObstacle.Stop();
                loopIcicle.Stop();
                break;
        }
        zoneEnded = true;
    }
    
    IEnumerator LoopZone0() {
        loopObstacle.Start(LoopObstacle());
        loopGuillotine.Start(LoopGuillotine());
        
        // Zone 0 gets guillotines from the start; single random gunner lasers begin at half the
        // road and run until the executor ends.
        while (executor.progress < 0.5f) {
            yield return null;
        }
        
        loopObstacle.Stop();
        
        loopGunnerLaser.Start(LoopSpawnGunnerRandomly());

        while (!executor.ended) {
            yield return null;
        }
        
        loopGunnerLaser.Stop();
        loopIcicle.Stop();
        loopGuillotine.Stop();
    }
    
    IEnumerator LoopZone1() {
        loopGuillotine.Start(LoopGuillotine());
        loopIcicle.Start(LoopSpawnIcicle());
        
        // Zone 1 gets guillotines and icicles from the start, and random gunner lasers from 20%
        // progress.
        while (executor.progress < 0.2f) {
            yield return null;
        }
        loopGunnerLaser.Start(LoopSpawnGunnerRandomly());
        
        while (!executor.ended) {
            yield return null;
        }
        
        loopGunnerLaser.Stop();
        loopIcicle.Stop();
        loopGuillotine.Stop();
    }
    
    IEnumerator LoopBoss() {
        BgManager.ScrollSpeedUp();

        yield return 2.0f;

        var goBoss = EnemyManager.InstantiateEnemy(pfbBoss, GdSingleton<ObjectGenerator>.instance.transform.position);

        // The zone ends only when Unity reports the boss object destroyed.
        while (true) {
            if (goBoss == null)
                break;
            yield return null;
        }
    }

    IEnumerator LoopSpawnIcicle() {
        while (true) {
            yield return null;
            // Icicles begin only past 70% progress, so in zone 1 this loop does nothing before
            // that point.
            if (curProgress > 0.7f)
                break;
        }
        
        while (true) {
            var go = EnemyManager.InstantiateEnemy(pfbEnemyIcicle, GdSingleton<ObjectGenerator>.instance.transform.position);
            float xGap = 1.0f;
            var x = GameManager.playerPos.x;
            // Each icicle drops within one unit of the player's current x, with gaps of 1.2 to
            // 2.5.
            x += Random.Range(-xGap, xGap);
            go.transform.SetPositionX(x);
            yield return Random.Range(1.2f, 2.5f);
        }
    }

    IEnumerator LoopObstacle() {
        yield break;
    }

    IEnumerator LoopSpawnGunnerRandomly() {
        while (true) {
            // Even odds between one gunner entering from a random side at a height of 1 to 3 and
            // one moving down at ObjectGenerator.objPos.x. Passing a null list means these gunners
            // are counted only in listGunner.
            if (Random.value > 0.5f) {
                float y = Random.Range(1f, 3f);
                var leftRight = Random.value > 0.5f ? 1 : -1;
                CreateGunnerLaserFormationHorizontal(null, 1, y, leftRight);
            }
            else {
                CreateGunnerLaserFormationVertical(null, 1, ObjectGenerator.objPos.x);
            }
            
            yield return Random.Range(1.5f, 2f);
        }
    }

    IEnumerator LoopGuillotine() {
        while (true) {
            // Guillotines spawn every 1.2 to 1.8, at a position chosen with the guillotine's
            // width.
            var pos = ObjectGenerator.GetObjPos(EnemyGuillotine.width);
            EnemyManager.InstantiateEnemy(pfbEnemyGuillotine, pos);
            yield return Random.Range(1.2f, 1.8f);
        }
    }
    
    System.Collections.IEnumerator LoopHouston() {
        yield return 5.0f;

        // Only zone 2 gets Houston pairs, spawned 0.5 apart with 2 to 2.5 between pairs; other
        // zones return after the initial 5.0f.
        if (zoneNo != 2)
            yield break;
        
        while (true) {
            for (int i = 0; i < 2; i++) {
                EnemyManager.InstantiateEnemy(pfbEnemyHouston, ObjectGenerator.objPos);
                yield return 0.5f;
            }

            yield return Random.Range(2.0f, 2.5f);
        }
    }
    
    System.Collections.IEnumerator LoopGunnerLaser() {
        yield return 3.0f;
        
        List<GameObject> list = new List<GameObject>();
        int leftRight = 1;
        float waitSecRate = 1;

        while (true) {
            // Each round picks one of two formations. One is three gunners side by side centred on
            // the player's x, moving down, with first waits scaled by 0.8. The other is three in a
            // line entering from the side at y 2, scaled by 1.5. leftRight flips every round
            // either way.
            if (Random.value > 0.5f) {
                CreateGunnerLaserFormationVertical(list, 3, GameManager.playerPos.x);
                waitSecRate = 0.8f;
            }
            else {
                CreateGunnerLaserFormationHorizontal(list, 3, 2, leftRight);
                waitSecRate = 1.5f;
            }

            leftRight *= -1;

            // list is empty when a round starts, because the previous round ends only once all its
            // entries are destroyed. Only the new formation is scaled, so a waitSec1st of 2
            // becomes 1.6 or 3.
            for (int i = 0; i < list.Count; i++) {
                var l = list[i].GetComponent<EnemyGunnerLaser>();
                l.waitSec1st *= waitSecRate;
            }
            
            while (list.Count > 0) {
                yield return null;
                list.RemoveAll(e => e == null);
            }
        }
    }

    EnemyGunnerLaser CreateGunnerLaser(Vector2 pos, Vector2 velocity) {
        // Returns null at four or more live gunners; both callers skip null results.
        if (listGunner.Count >= 4)
            return null;
        
        var go = EnemyManager.InstantiateEnemy(pfbEnemyGunnerLaser, pos);
        listGunner.Add(go);
        EnemyGunnerLaser g = go.GetComponent<EnemyGunnerLaser>();
        g.velocity = velocity;
        return g;
    }
    
    void CreateGunnerLaserFormationVertical(List<GameObject> list, int num, float centerX) {
        Vector2 pos = GdTransform.GetPos2d(GdSingleton<ObjectGenerator>.instance.transform);
        float gap = 1.5f;
        pos.x = centerX;
        // Centres num gunners on centerX with gaps of 1.5. For example, num 3 at centerX 0 gives x
        // of -1.5, 0 and 1.5, all moving down at 1.5.
        pos.x -= (num - 1) * 0.5f * gap;

        for (int i = 0; i < num; i++) {
            var gunner = CreateGunnerLaser(pos, -Vector2.up * 1.5f);

            if (list != null && gunner != null)
                list.Add(gunner.gameObject);

            pos.x += gap;
        }
    }

    void CreateGunnerLaserFormationHorizontal(List<GameObject> list, int num, float y, int leftRight) {
        // Mathf.Sign maps 0 to 1, so leftRight becomes 1 or -1.
        leftRight = (int)Mathf.Sign(leftRight);
        // Gunners start at x 5 on the chosen side and move toward the other side. With leftRight 1
        // they sit at 5, 6.5 and 8, move left at 1.5 and stop when they shoot.
        Vector2 pos = new Vector2(5*leftRight, y);
        Vector2 velocity = Vector2.right * 1.5f * (-leftRight);
        float gap = 1.5f;

        for (int i = 0; i < num; i++) {
            var gunner = CreateGunnerLaser(pos, velocity);
            if (gunner != null)
                gunner.stopWhenShoot = true;

            if (list != null && gunner != null)
                list.Add(gunner.gameObject);

            pos.x += gap * leftRight;
        }
    }
}
