/*
 * Tracks a group of missiles. Each added missile reports its misses here, and eventOnMissAll fires
 * once the miss count reaches missileNum. The checker destroys itself when every tracked missile
 * is gone.
 */
using UnityEngine;
using System.Collections.Generic;

// ミサイルの当たり判定
public class MissileHitChecker : MonoBehaviour
{
    public int missileNum { get; set; }

    List<GameObject> listMissile = new List<GameObject>();

    public event System.Action eventOnMissAll;

    //--------

    int missNum, destroyNum;

    public void Add(FlyingMissile missile)
    {
        missile.eventOnMiss += OnMiss;

        listMissile.Add(missile.gameObject);
    }

    public void OnMiss()
    {
        missNum ++;

        if(missNum >= missileNum)
        {
            if(eventOnMissAll != null) 
                eventOnMissAll();
        }
    }

    //--------
    
    void Update()
    {
        listMissile.RemoveAll(m=>m == null);

        if(listMissile.Count <= 0)
            Destroy(gameObject);
    }
}
