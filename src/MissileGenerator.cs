/*
 * Launches the player's backup missiles from a point beside the player. Callers add to a pending
 * count, and LoopLaunchMissile, run each Update by a GdCoroutine, spends that count one missile at
 * a time. A missile is sometimes swapped for a flying item chosen by lottery. LoopPayback fires a
 * fixed burst of 30 missiles on its own coroutine. Launched missiles are tracked in listMissile,
 * and Update drops inactive ones each frame, so missileExist and ForceSuck see only active
 * missiles.
 */
using UnityEngine;

public class MissileGenerator : GdSingleton<MissileGenerator> {
  [System.Serializable]
  public class FlyingItemLottery {
    [SerializeField]
    GameObject _pfbItem = null;
    public GameObject pfbItem {
      get {
        return _pfbItem;
      }
    }
    [Range(0f, 1f)]
    [SerializeField]
    float addRate = 0f;
    [Range(0f, 1f)]
    [SerializeField]
    float maxRate = 0f;

    GdAddingLottery lottery = new GdAddingLottery();
    /// <summary>
    /// An auto property defaults to false, so an item is never drawn until something enables it.
    /// </summary>
    public bool enable {
      get;
      set;
    }
    /// <summary>
    /// Copies the serialized rates into the lottery; Awake calls this for each item before any
    /// draw.
    /// </summary>
    public void SetupRate() {
      lottery.addRate = addRate;
      lottery.maxRate = maxRate;
    }
    public bool Lot() {
      return lottery.Lot();
    }
  }
  [SerializeField] [Header("Prefabs")] private GameObject pfbMissile = null;
  [SerializeField] private GameObject  pfbDrawAddMissile = null;
  [Space(10)]
  [SerializeField]
  private float missileSpeed = 0;
  [SerializeField]
  float intervalSec = 0;

  [SerializeField] [Header("Backup")]
  float spdMin = 0;
  [SerializeField]
  float spdMax = 0;

  [SerializeField] [Header("FlyingItem")]
  FlyingItemLottery flyingBomb = null;
  [SerializeField]
  FlyingItemLottery flyingLife = null;
  [SerializeField]
  FlyingItemLottery flyingRecharge = null;
  GdCoroutine loopLaunchMissile = new GdCoroutine();
  GdCoroutine loopPayback = new GdCoroutine();

  /// <summary>
  /// Attached to each missile at launch, so handlers added later don't reach missiles already in
  /// flight.
  /// </summary>
  public static System.Action<int, Vector2, HitCombo> eventOnDestroyEnemy;

  int missileNum = 0;
  float xRag = 0f;

  System.Collections.Generic.List<GameObject> listMissile
    = new System.Collections.Generic.List<GameObject>();

  System.Collections.Generic.List<FlyingItemLottery> listFlyingItems
    = new System.Collections.Generic.List<FlyingItemLottery>();

  public static bool missileExist {
    get {
      return instance.listMissile.Count > 0;
    }
  }
  public void ForceSuck() {
    for(int i=0; i<listMissile.Count; ++i) {
      FlyingMissile com = listMissile[i].GetComponent<FlyingMissile>();
      com.ForceSuck();
    }
  }
  public void ForceDestroy() {
    for(int i=0; i<listMissile.Count; ++i) {
      listMissile[i].SetActive(false);
    }
  }
  public void CancelLaunchMissile() {
    missileNum = 0;
  }
  // Use this for initialization
  void Awake () {
    loopLaunchMissile.Start(LoopLaunchMissile());
    listFlyingItems.Add(flyingBomb);
    flyingBomb.SetupRate();

    listFlyingItems.Add(flyingLife);
    flyingLife.SetupRate();

    listFlyingItems.Add(flyingRecharge);
    flyingRecharge.SetupRate();
  }
  // Update is called once per frame
  void Update () {
    listMissile.RemoveAll((GameObject m)=>{
      return m.activeSelf == false;
    });

    loopLaunchMissile.Update();
    loopPayback.Update();
  }
  //  ミサイル　機体弾同期発射位置
  Vector2 launchPos {
    get {
      Vector2 pos = ObjectGenerator.rarePos;
      // Uses the rare point's y and offsets its x by the player's x plus the current curtain
      // offset.
      pos.x += GameManager.playerPos.x + xRag;
      return pos;
    }
  }

  void LaunchMissile(bool front, Vector2 pos) {
    GameObject go = GdPoolManager.ReuseObject(pfbMissile, pos);
    FlyingMissile missile = go.GetComponent<FlyingMissile>();
    missile.ShotSE(false);
    missile.StartItem(GameManager.playerShotSpeed, GameManager.backupMissileMaxY);
    missile.eventOnDestroyEnemy += eventOnDestroyEnemy;
    listMissile.Add(go);
  }

  //プレイヤー被撃破時の弾の掃射
  public void LaunchPayback() {
    loopPayback.Start(LoopPayback());
  }

  //SPアクション等で、ミサイルを発射する
  public void LaunchMissile(int addMissileNum) {
    if(PlayerSkill.instance.backupMissileNum <= 0) {
      return;
    }
    // The pending count never exceeds backupMissileNum. For example, with 3 allowed, 2 pending and
    // 5 requested, canNum is 3 and the sum of 5 is cut back to 3.
    int canNum = Mathf.Min(addMissileNum, PlayerSkill.instance.backupMissileNum);
    this.missileNum += canNum;
    this.missileNum = Mathf.Min(this.missileNum, 
      PlayerSkill.instance.backupMissileNum);
    xRag = 0f;
  }

  public void ResetLaunch() {
    this.missileNum = 0;
  }

  void OnShieldBreak() {
    if(PlayerSkill.instance.canCounterMissile) {
      this.missileNum = 10;
      xRag = 0f;
    }
  }
  System.Collections.IEnumerator LoopLaunchMissile() {
    while(true) {
      xRag = 0f;
      while(missileNum > 0) {
        GameObject pfbFlyingItem = null;
        // Items are tried in the order bomb, life, recharge. The first enabled one that wins its
        // draw replaces this missile, which still counts against missileNum.
        for(int i=0; i<listFlyingItems.Count; ++i) {
          if(listFlyingItems[i].enable && listFlyingItems[i].Lot()) {
            pfbFlyingItem = listFlyingItems[i].pfbItem;
            break;
          }
        }

        if(pfbFlyingItem != null) {
          GdMonoBehaviour.InstantiateGameObject(pfbFlyingItem, launchPos);
        }
        else {
          LaunchMissile(false, launchPos);
        }
        --missileNum;

        //  出現位置をずらして発射
        if(PlayerSkill.instance.canMissileCurtain) {
          // With the curtain skill the offset cycles 0.25, -0.25, 0.5, -0.5, 0.75 and so on,
          // spreading missiles outward on both sides. There is no yield inside the loop then, so
          // all pending missiles launch in one step.
          float unitXrag = 0.25f;
          if(xRag == 0) {
            xRag = unitXrag;
          }
          else {
            if(xRag > 0) {
              xRag *= -1;
            }
            else {
              xRag *= -1;
              xRag += unitXrag;
            }
          }
        }

        if(PlayerSkill.instance.canMissileCurtain == false) {
          yield return 0.15f;
        }
      }
      yield return null;
    }
  }

  //  プレイヤー被撃破時の掃射
  System.Collections.IEnumerator LoopPayback() {
    for(int i=0; i<30; ++i) {
      Vector2 pos = launchPos;
      // Each payback missile gets a random x jitter of up to 0.5 either way.
      pos.x += UnityEngine.Random.Range(-0.5f, 0.5f);
      LaunchMissile(false, pos);
      yield return 0.1f;
    }
  }

}
