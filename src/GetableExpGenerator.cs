/*
 * Spawns pooled experience pickups and tracks them. Create converts an amount into big pickups and
 * unit pickups. SuckAll and ForceAddExp act on every tracked pickup, and Update prunes pickups
 * that have gone inactive. Nothing is spawned until canGen is set, which Start does.
 */
using UnityEngine;
using System.Collections.Generic;

// 経験値の生成
public class GetableExpGenerator : GdSingleton<GetableExpGenerator>
{
    // 経験値のプレハブ
    [SerializeField] GameObject pfbExp;
    List<GameObject> listExp = new List<GameObject>(); // 生成した経験値達
    /// <summary>
    /// True while any spawned pickup is still listed, as of the last prune in Update.
    /// </summary>
    public static bool expExits {get {return instance.listExp.Count > 0;}}

    public static bool canGen { get; set; } // 経験値を生成できる

    //--------

    // 経験値「value」を「pos」に生成
    public static void Create(Vector2 pos, int value, bool enableBonus=true)
    {
        // Without canGen nothing spawns. The bonus is truncated before the split: 47 with a bonus
        // of 1.5 gives 70, spawned as 10 unit pickups and 3 of value 20.
        if(!canGen)
            return;

        // ボーナス
        if(enableBonus)
            value = (int)(value * GameManager.playerExpBonus);

        // 大きな経験値
        int bVol = value / GetableExp.bigVol;
        // 残りの経験値
        int rVol = value % GetableExp.bigVol;

        // 残りを生成
        Create(pos, rVol, 1);
        // 大きな経験値を生成
        Create(pos, bVol, GetableExp.bigVol);
    }

    public static void Create(Vector2 pos, int num, int value)
    {
        if(!canGen)
            return;

        // A num of zero or less spawns nothing.
        for(int i = 0 ; i < num ; i ++)
        {
            // 経験値を生成
            GameObject goExp = GdPoolManager.ReuseObject(instance.pfbExp, pos);
            var exp = goExp.GetComponent<GetableExp>();

            // 経験値を設定
            exp.vol = value;

            // リストに一時的に追加
            instance.listExp.Add(goExp);
        }
    }

    //--------

    public static void SuckAll()
    {
        for(int i = 0 ; i < instance.listExp.Count ; i ++)
        {
            if(instance.listExp[i] != null)
            {
                var exp = instance.listExp[i].GetComponent<GetableExp>();
                exp.ForceSuck();
            }
        }
    }

    //--------

    // 経験値を直接付与する
    public static void ForceAddExp()
    {
        int sum = 0;

        for(int i = 0 ; i < instance.listExp.Count ; i ++)
        {
            if(instance.listExp[i] != null)
            {
                // 経験値を取得
                var exp = instance.listExp[i].GetComponent<GetableExp>();
                // Amounts are summed before each pickup is destroyed, so one EventOnGetExp call
                // delivers the total, or 0 when the list is empty.
                sum += exp.vol;

                // 消す
                exp.DestroyObject();
            }
        }

        // 一つにまとめて経験値取得
        GameManager.EventOnGetExp(sum);
    }

    //--------
	
	// Use this for initialization
	void Start ()
    {
        canGen = true;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // リストから消えた経験値を除く
        listExp.RemoveAll(e => !e.activeSelf);
	}
}
