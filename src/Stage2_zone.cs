/*
 * Drives one zone of stage 2 from coroutines that HookUpdate ticks every frame. Zone 3 runs the
 * boss. Other zones build a road with RoadExecutor, start the obstacle, iron-ball and zigzag
 * loops, and wait for road progress to finish; they then stop the spawn loops and set zoneEnded.
 * The iron-ball loop reads executor.road, so it depends on LoopZone assigning executor before
 * starting it.
 */
using UnityEngine;

public class Stage2_zone : ZoneInStage {
    // import
    [SerializeField] GameObject pfbEnemyShooter2;
    [SerializeField] GameObject pfbEnemyObstacle;
    [SerializeField] GameObject pfbEnemyIronBall;
    [SerializeField] GameObject pfbEnemyGunner;
    [SerializeField] GameObject pfbEnemyZigzag;
    [SerializeField] GameObject pfbBoss;
    [SerializeField] GameObject pfbRoad;
    // member
    RoadExecutor executor;
    float width = 5;
    float length = 10;
    float limitX = 2.5f;
    float difX = 2.0f;
    float curCenter = 0;
    GdCoroutine loopZone = new GdCoroutine();
    GdCoroutine loopSpawnShooter2 = new GdCoroutine();
    GdCoroutine loopSpawnObstacle = new GdCoroutine();
    GdCoroutine loopSpawnIronBall = new GdCoroutine();
    GdCoroutine loopSpawnGunner = new GdCoroutine();
    GdCoroutine loopSpawnZigzag = new GdCoroutine();
    
    protected override void HookStart() {
        loopZone.Start(LoopZone());
    }

    protected override void HookUpdate() {
        loopZone.Update();
        loopSpawnShooter2.Update();
        loopSpawnObstacle.Update();
        loopSpawnIronBall.Update();
        loopSpawnGunner.Update();
        loopSpawnZigzag.Update();
    }

    void PauseSpawn(bool b) {
        loopSpawnShooter2.paused = b;
        loopSpawnObstacle.paused = b;
        loopSpawnIronBall.paused = b;
    }

    System.Collections.IEnumerator LoopZone() {
        if (zoneNo == 3) {
            yield return LoopBoss();
        }
        else {
            executor = new RoadExecutor();
            yield return executor.Start(pfbRoad, zoneNo);

            loopSpawnObstacle.Start(LoopSpawnObstacle());
            loopSpawnIronBall.Start(LoopSpawnIronBall());
            loopSpawnZigzag.Start(LoopSpawnZigzag());
        
            yield return executor.Progress();
        
            loopSpawnZigzag.Stop();
            loopSpawnGunner.Stop();
            loopSpawnIronBall.Stop();
            loopSpawnObstacle.Stop();
            loopSpawnShooter2.Stop();
        }

        zoneEnded = true;
    }
    
    System.Collections.IEnumerator LoopBoss() {
        BgManager.ScrollSpeedUp();

        GdCoroutine stage = new GdCoroutine();
        stage.Start(LoopBossStage());

        yield return 2.0f;

        var goBoss = EnemyManager.InstantiateEnemy(pfbBoss, 
            GdSingleton<ObjectGenerator>.instance.transform.position);

        // Loops until Unity reports the boss destroyed; LoopZone then sets zoneEnded.
        while (true) {
            if (goBoss == null)
                break;

            stage.Update();
            yield return null;
        }
    }
    
    System.Collections.IEnumerator LoopBossStage() {
        yield break;
    }

    System.Collections.IEnumerator LoopSpawnGunner() {
        System.Collections.Generic.List<GameObject> listGunner = new System.Collections.Generic.List<GameObject>();
        int num = 3;

        while (true) {
            listGunner.RemoveAll(e => e == null);
            
            int spawnNum = num - listGunner.Count;

            for (int i = 0; i < spawnNum; i++) {
                var go = EnemyManager.InstantiateEnemy(pfbEnemyGunner, ObjectGenerator.objPos);
                listGunner.Add(go);

                yield return 0.5f;
            }

            yield return 1f;
        }
    }
    
    /// <summary>
    /// Returns the new gunner so that LoopSpawnZigzag can wait for its destruction.
    /// </summary>
    GameObject SpawnGunner() {
        var pos = ObjectGenerator.objPos;
        return EnemyManager.InstantiateEnemy(pfbEnemyGunner, pos);
    }

    GameObject SpawnZigzag() {
        var pos = ObjectGenerator.objPos;
        var go = EnemyManager.InstantiateEnemy(pfbEnemyZigzag, pos);
        // The zigzag prefab must carry EnemyZigzag, otherwise ez is null and the next line throws.
        // Charging is switched on for each zigzag made here.
        EnemyZigzag ez = go.GetComponent<EnemyZigzag>();
        ez.enableCharge = true;
        return go;
    }
    
    System.Collections.IEnumerator LoopSpawnZigzag() {
        // Holds 3f before the first round; after that, each round waits a random 0.5 to 1.5.
        yield return 3f;

        while (true) {
            yield return Random.Range(0.5f, 1.5f);
            
            GameObject go = null, goZigzag = null;

            // Zone 1 switches to a lone gunner from 40% progress. Zone 2 spawns a zigzag plus a
            // gunner each round from 50% progress. Anything else, including early progress, gets a
            // lone zigzag.
            if (zoneNo == 1 && curProgress >= 0.4f) {
                go = SpawnGunner();
            }
            else
            if (zoneNo == 2 && curProgress >= 0.5f) {
                if (goZigzag == null)
                    goZigzag = SpawnZigzag();
                go = SpawnGunner();
            }
            else {
                go = SpawnZigzag();
            }

            // The next round waits until go is destroyed. In the zone 2 branch only the gunner is
            // tracked, so its zigzag partner can outlive the round.
            while (go != null) {
                yield return null;
            }
        }
    }
    
    System.Collections.IEnumerator LoopSpawnIronBall() {
        yield return 5f;

        // Zone 0 holds iron balls until progress passes 0.5; other zones go ahead right after the
        // initial 5f.
        while (true) {
            yield return null;
            if (zoneNo == 0) {
                if (curProgress > 0.5f)
                    break;
            }
            else {
                break;
            }
        }

        while (true) {
            // Each volley waits for the road to allow spawning. With num fixed at 1, a volley is a
            // single ball, followed by a gap of 1.5 to 3.5.
            while (!executor.road.canSpawn) {
                yield return null;
            }

            int num = 1;

            for (int i = 0; i < num; i++) {
                EnemyManager.InstantiateEnemy(pfbEnemyIronBall, ObjectGenerator.objPos);
            
                yield return 0.1f;
            }

            yield return Random.Range(1.5f, 3.5f);
        }
    }

    System.Collections.IEnumerator LoopSpawnObstacle() {
        while (true) {
            // Obstacles come every 0.9 to 1.2 from the zone's start, without checking
            // road.canSpawn, until LoopZone stops the loop.
            EnemyManager.InstantiateEnemy(pfbEnemyObstacle, ObjectGenerator.objPos);
            
            yield return Random.Range(0.9f, 1.2f);
        }
    }
    
    System.Collections.IEnumerator LoopSpawnShooter2() {
        if (zoneNo == 0) {
            while (true) {
                yield return null;
                if (curProgress > 0.2f)
                    break;
            }
        }

        while (true) {
            yield return 1.5f;

            while (!executor.road.canSpawn) {
                yield return null;
            }

            var pos = ObjectGenerator.objPos;
            var go = EnemyManager.InstantiateEnemy(pfbEnemyShooter2, pos);
            while (go != null) {
                yield return null;
            }
        }
    }

    delegate System.Collections.IEnumerator WallFunc();
    
    System.Collections.IEnumerator LoopWall() {
        WallFunc[] f = null;
        switch (zoneNo) {
            case 0:
                f = new WallFunc[2];
                f[0] = WallNarrow;
                f[1] = WallNarrow;
                break;
            case 1:
                f = new WallFunc[4];
                f[0] = WallNarrow;
                f[1] = WallNarrow;
                f[2] = WallMountain;
                f[3] = WallMountain;
                break;
            case 2:
                f = new WallFunc[5];
                f[0] = WallNarrow;
                f[1] = WallMountain;
                f[2] = WallMountain;
                f[3] = WallMountain;
                f[4] = WallMountain;
                break;
        }
        if (f != null) {
            GdUtilRandom.Shuffle(f);
        }

        int num = (f != null) ? f.Length : 0;
        float addRate = 1.0f/(num+1);
        float curRate = addRate;
        
        // normal loop
        int idx = 0;
        while (curProgress < 1.0f) {
            if (curProgress >= curRate && idx < f.Length) {
                yield return f[idx].Invoke();
                ++idx;

                curRate += addRate;
            }
            else
                yield return WallNormal();
        }
    }
    
    System.Collections.IEnumerator WallNormal() {
        float w = width * Random.Range(0.9f, 1.1f);
        float l = length * Random.Range(0.9f, 1.1f);

        if (curCenter >= limitX) {
            curCenter -= difX;
        }
        else {
            if (curCenter <= -limitX) {
                curCenter += difX;
            }
            else {
                curCenter += difX * ((Random.value > 0.5f) ? 1 : -1);
                curCenter *= Random.Range(1.0f, 1.2f);
            }
        }
        
        curDesc = WallGenerator.CreateCorridor(curDesc, w, l, curCenter);

        yield return Wait();
    }

    System.Collections.IEnumerator WallMountain() {
        float leftRight = (curCenter > 0) ? 1 : -1;

        float w = 5 - Mathf.Abs(curCenter) + 3.5f;
        w = Mathf.Min(w, 8);

        curDesc = WallGenerator.CreateMountain(curDesc, 5, leftRight, w, 6);
        
        curCenter = w * -leftRight;
        
        PauseSpawn(true);
        yield return Wait();
        PauseSpawn(false);
    }
    
    System.Collections.IEnumerator WallNarrow() {
        float w = 1.5f;
        float l = 12;
        if (curCenter > 0) {
            curCenter -= 5;
        }
        else {
            curCenter += 5;
        }
        l *= Random.Range(0.9f, 1.1f);

        float limit = 5 - w;
        curCenter = Mathf.Clamp(curCenter, -limit, limit);

        curDesc = WallGenerator.CreateCorridor(curDesc, w, l, curCenter);

        float l2 = 5;
        l2 *= Random.Range(0.9f, 1.1f);
        curCenter += 0.5f * Random.Range(0.5f, 1.0f) * ((curCenter > 0) ? -1 : 1);

        curDesc = WallGenerator.CreateCorridor(curDesc, w, l2, curCenter);

        PauseSpawn(true);
        yield return Wait();
        PauseSpawn(false);
    }
}
