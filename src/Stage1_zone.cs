/*
 * Drives one zone of stage 1 from coroutines that HookUpdate ticks every frame. Zone 3 runs the
 * boss sequence. Other zones build a road through RoadExecutor, start the enemy, mighty-ball and
 * zigzag loops, and wait for the road's progress to finish; they then stop those loops and set
 * zoneEnded. SpawnEnemy and SpawnZigzag read executor.road, so they depend on ZoneLoop assigning
 * executor before starting them.
 */
using UnityEngine;

public class Stage1_zone : ZoneInStage {
    // inspector member
    [SerializeField] GameObject pfbEnemyFall;
    [SerializeField] GameObject pfbEnemyShooter;
    [SerializeField] GameObject pfbEnemyZigzag;
    [SerializeField] GameObject pfbEnemyHouston;
    [SerializeField] GameObject pfbMightyBall;
    [SerializeField] GameObject pfbBoss;
    [SerializeField] GameObject pfbRoad;
    // member
    RoadExecutor executor;
    GdCoroutine zoneLoop = new GdCoroutine();
    GdCoroutine spawnLoop = new GdCoroutine();
    GdCoroutine spawnMightLoop = new GdCoroutine();
    GdCoroutine spawnHouston = new GdCoroutine();
    GdCoroutine spawnZigzag = new GdCoroutine();
    float lastleftright = 1;

    protected override void HookStart() {
        zoneLoop.Start(ZoneLoop());
        lastleftright = (Random.value > 0.5f) ? 1 : -1;
    }

    protected override void HookUpdate() {
        zoneLoop.Update();
        spawnLoop.Update();
        spawnMightLoop.Update();
        spawnHouston.Update();
        spawnZigzag.Update();
    }

    
    System.Collections.IEnumerator ZoneLoop() {
        if (zoneNo == 3) {
            yield return BossLoop();
        }
        else {
            executor = new RoadExecutor();
            yield return executor.Start(pfbRoad, zoneNo);

            spawnLoop.Start(SpawnEnemy());
            spawnMightLoop.Start(SpawnMighty());
            spawnZigzag.Start(SpawnZigzag());
        
            yield return executor.Progress();

            spawnZigzag.Stop();
            spawnMightLoop.Stop();
            spawnLoop.Stop();
        }
        
        zoneEnded = true;
    }
    
    
    
    System.Collections.IEnumerator BossLoop() {
        BgManager.ScrollSpeedUp();

        GdCoroutine stage = new GdCoroutine();

        yield return 2.0f;

        // The boss spawns at the generator's position after the scroll speed-up and a 2.0f wait.
        // The loop then holds until Unity reports the object destroyed, after which ZoneLoop sets
        // zoneEnded.
        var goBoss = InstantiateGameObject(pfbBoss, GdSingleton<ObjectGenerator>.instance.transform.position);

        while (true) {
            if (goBoss == null)
                break;

            stage.Update();
            yield return null;
        }
    }

    void SpawnNormalEnemy() {
        var go = EnemyManager.InstantiateEnemy(pfbEnemyFall, ObjectGenerator.objPos);
        // The velocity is read into a local, its y is scaled to 80% and it is written back, so a y
        // of -5 becomes -4; prefabs without FlyingObstacle keep their speed.
        var fly = go.GetComponent<FlyingObstacle>();
        if (fly != null) {
            var v = fly.velocity;
            v.y *= 0.8f;
            fly.velocity = v;
        }
    }
    
    System.Collections.IEnumerator SpawnEnemy() {
        float spawnInterval = 0.9f;
        float houstonRate = 0;
        
        while (true) {
            if (executor.road.hasPassedAllWalls)
                break;

            // Zone 0 only spawns normal enemies. In other zones each normal spawn adds 0.15 to
            // houstonRate, so the burst chance climbs 15%, 30% and so on. After seven normal
            // spawns it reaches 1.05, above any Random.value, which forces a Houston burst on the
            // next tick; the burst resets the rate to 0.
            if (zoneNo == 0) {
                SpawnNormalEnemy();
            }
            else
            if (houstonRate > Random.value) {
                houstonRate = 0;
                spawnHouston.Start(SpawnHouston());
            }
            else {
                houstonRate += 0.15f;
                SpawnNormalEnemy();
            }

            // The wait is 0.9 times a factor from 1.4 to 1.6, giving 1.26 to 1.44 per tick.
            yield return spawnInterval * Random.Range(1.4f, 1.6f);
        }
    }

    System.Collections.IEnumerator SpawnZigzag() {
        yield return 3.0f;

        while (true) {
            if (executor.road.hasPassedAllWalls)
                break;

            yield return 0.5f;

            var pos = ObjectGenerator.objPos;
            var go = EnemyManager.InstantiateEnemy(pfbEnemyZigzag, pos);
            // Holds until this zigzag is destroyed, so this loop keeps at most one of its zigzags
            // alive.
            while (go != null) {
                yield return null;
            }
        }
    }
    
    
    System.Collections.IEnumerator SpawnHouston() {
        // Spawns zoneNo enemies, 0.5 apart: one in zone 1 and two in zone 2.
        for (int i = 0; i < zoneNo; i++) {
            var pos = ObjectGenerator.objPos;
            EnemyManager.InstantiateEnemy(pfbEnemyHouston, pos);
            yield return 0.5f;
        }
    }

    
    System.Collections.IEnumerator SpawnMighty() {
        float waitProgress = 0;
        // Zone 0 gets no mighty balls. Zone 1 gets them only on Hard, once progress passes 0.5.
        // Zone 2 starts as soon as progress exceeds 0.
        switch (zoneNo) {
            case 0:
                yield break;
            case 1:
                if (GameManager.difficulty == Difficulty.Hard)
                    waitProgress = 0.5f;
                else
                    yield break;
                break;
            case 2:
                waitProgress = 0f;
                break;
        }
        
        while (true) {
            yield return null;
            if (curProgress > waitProgress)
                break;
        }

        while (true) {
            // The interval is 2 times a factor from 0.5 to 1.5, giving 1 to 3; only ZoneLoop's
            // Stop ends this loop.
            yield return 2f*Random.Range(0.5f, 1.5f);
            
            var pos = ObjectGenerator.objPos;
            var go = EnemyManager.InstantiateEnemy(pfbMightyBall, pos);
            float x = GameManager.playerPos.x;
            // Drops the ball within one unit of the player's current x.
            x += Random.Range(-1.0f, 1.0f);
            go.transform.SetPositionX(x);
        }
    }
}
