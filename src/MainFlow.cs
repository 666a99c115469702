/*
 * Drives the whole game session. Awake touches each game singleton, sets the frame rate and starts
 * MainFlowUpdate on a GdCoroutine that Update advances. That flow waits for the splash screen and
 * fade, then runs the title, which is a separate coroutine that can hop to the options screen and
 * back, and a one-time tutorial. It then loops stage by stage until the player object is gone or
 * every stage is cleared. Both endings reload the active scene; the static retry and gotoTitle
 * flags outlive that reload and tell the new instance whether to skip the title and fade in.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections;

public class MainFlow : GdSingleton<MainFlow> {
  static public void EnableUIGameUpper(bool b) {
    instance.uiGameUpper.SetActive(b);
  }
  void Awake() {
    // シングルトンインスタンスを確実に生成
    MMAchievementManager.AccessInstance();
    MMUnlockManager.AccessInstance();
    UIUnlockRoot.AccessInstance();

    BgManager.AccessInstance();
    BgManager.AccessInstance();

    BgmPlayer.AccessInstance();
    BombManager.AccessInstance();
    CameraFollow.AccessInstance();
    CameraKick.AccessInstance();
    CameraShake.AccessInstance();

    Dumpster.AccessInstance();
    EnemyManager.AccessInstance();
    ExplosionManager.AccessInstance();

    ExpManager.AccessInstance();
    GameManager.AccessInstance();
    GameParam.AccessInstance();

    HowToPlay.AccessInstance();
    InitialPooling.AccessInstance();
    MissileGenerator.AccessInstance();

    MMInput.AccessInstance();
    MMPlayerPrefsManager.AccessInstance();
    MMSettings.AccessInstance();

    ObjectGenerator.AccessInstance();
    PauseFlow.AccessInstance();
    GetableExpGenerator.AccessInstance();

    PlayerSkill.AccessInstance();
    PlayerSkillTree.AccessInstance();
    PlayerProgressManager.AccessInstance();

    ProgressManager.AccessInstance();
    SkillTreeFlow.AccessInstance();
    SoundPlayer.AccessInstance();

    ZoneHolder.AccessInstance();
    StageManager.AccessInstance();
    WallGenerator.AccessInstance();

    GdPoolManager.AccessInstance();
    GdTimeManager.AccessInstance();

    GameCanvasUpper.AccessInstance();
    UIBorder.AccessInstance();

    UIBossLife.AccessInstance();
    UICommonRoot.AccessInstance();
    UIFadeBack.AccessInstance();

    UIFadeFront.AccessInstance();
    UIHoleWipe.AccessInstance();
    UIPlayerGetSkill.AccessInstance();

    UIPlayerUpgrade.AccessInstance();
    UIStageNoMgr.AccessInstance();
    Application.targetFrameRate = 60;
    mainFlow.Start(MainFlowUpdate()); 
  }
  // Use this for initialization
  void Start() {
    // The title, game UI and player start hidden, and input stays off until MainFlowUpdate enables
    // it after the title and tutorial.
    uiGame.SetActive(false);
    uiGameUpper.SetActive(false);
    uiGameCtri.SetActive(false);
    uiTitle.SetActive(false);

    objPlayer.SetActive(false);
    GdSingleton<MMInput>.instance.enabled = false;

    // Each preload prefab is instantiated once, parented here and left inactive.
    int num = preloadObjs.Length;
    for(int i=0; i<num; ++i) {
      GameObject obj = InstantiateGameObject(preloadObjs[i]);
      obj.transform.parent = transform;
      obj.SetActive(false);
    }

    InitialPooling.CreateAllPool();

    //  リトライあるいはタイトルに戻った際はフェードインを挟む    
    if(gotoTitle || retry) {
      UIFadeFront.Fade(0);
    }
  }
  // Update is called once per frame
  void Update () {
    mainFlow.Update();
  }
  void ResetPlayer() {
    objPlayer.SetActive(true);
    GameManager.ResetPlayerMove();
    GameManager.BeginPlayer();
    PlayerShotGenerator.ResetSpShot();
  }
  IEnumerator MainFlowUpdate() {
    //  Spineの描画開始ラグを防ぐため、ダミーのSkelentonを出力しておく
    GameObject dummy = InstantiateGameObject(pfbDummySpine);
    UnityEngine.Object.Destroy( dummy );
    while(Application.isShowingSplashScreen) {
      yield return null;
    }

    // Runs on every scene load, so a retry also begins again at stage 1.
    GdSingleton<StageManager>.instance.stageNo = 1;
    PlayerShotGenerator.ResetSpShot(); 

    gotoTitle = false;

    yield return UIFadeFront.WaitCleared();

    // A retry skips the title and tutorial and puts the player straight back into play.
    if(retry) {
      retry = false;
      ResetPlayer();
    }
    else {
      // titleFlow is advanced here rather than in Update. UpdateTitle and UpdateOption hand over
      // to each other with SetNext, so this loop ends only once the title finishes without handing
      // over to the options screen.
      titleFlow.Start(UpdateTitle());
      while(!titleFlow.ended) {
        titleFlow.Update();
        yield return null;
      }
  
      ResetPlayer();

      if(TutorialFlow.hasPlayed == false) {
        GameObject goTuto = InstantiateGameObjectAsChild(pfbTutorial);
        TutorialFlow flowTuto = goTuto.GetComponent<TutorialFlow>();
        flowTuto.deactivatePlayerAfter = false;
        while(true) {
          yield return null;
          if(flowTuto.ended) {
            break;
          }
        }
        Destroy(flowTuto.gameObject);
      }
    }

    GdSingleton<MMInput>.instance.enabled = true;

    //－－－ デバッグ機能 指定SPスキルのツリーを開く
    if(GdSingleton<PlayerSkill>.instance.dbgStartSkill) {
      //SP攻撃機能 ミサイル
      GameManager.missileHolder.AddLv(GdSingleton<PlayerSkill>.instance.dbgSkillPoint);

      uiGameUpper.SetActive(true);
      PlayerUpgradeFlow flow = new PlayerUpgradeFlow(false);
      while(flow.Update() == false) {
        yield return null;
      }
    }

    // One iteration per stage. UpdateGame returns either with cleared set or once the player
    // object is gone.
    while(true) {
      //ゲームフロー（これが1stage分にあたる）
      cleared = false;
      UIFadeFront.Clear(0.5f);
      UIFadeBack.Clear(0.5f);
      GameManager.ResetPlayerMove();

      yield return UpdateGame();

      if(cleared) {
        //  ステージ開始時に手動でゴミ掃除
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
      }
      else {
        // UpdateGameover calls Retry or GoToTitle once its flow ends, and both reload the scene
        // through UpdateRetry.
        yield return UpdateGameover();
      }

      if(cleared) {
        // After the last stage the game manager and controls are hidden, the end roll plays, the
        // game over screen follows, and then the scene is reloaded.
        if(StageManager.allStageCleared) {
          instance.mgrGame.SetActive(false); 
          instance.uiGameCtri.SetActive(false); 
          yield return UpdateEndRoll();
          yield return UpdateGameover();
          UnityEngine.SceneManagement.SceneManager.LoadScene(
            UnityEngine.SceneManagement.SceneManager.GetActiveScene().name
          );
          break;
        }
        else {
          // The next iteration sets up the new stage through UpdateGame.
          GdSingleton<StageManager>.instance.GoToNextStage();
        }
      }
      else {
        break;
      }
    }
  }
  IEnumerator UpdateEndRoll() {
    GameObject go = InstantiateGameObjectAsChild(pfbEndrollFlow);
    EndrollFlow flow = go.GetComponent<EndrollFlow>();
    // ended is checked only after a yield, so this waits at least one frame.
    while(true) {
      yield return null;
      if(flow.ended) {
        break;
      }
    }
    Destroy(go);
  }
  IEnumerator UpdateTitle() {
    uiTitle.SetActive(true);

    Animator anm = uiTitle.GetComponentInChildren<Animator>();
    anm.Play("Title_In");
    
    bool endTitle = false;
    bool gameStart = false;
    bool option = false;

    GameObject goAchievementFlow = null;
    // Both buttons end the title loop; only Start sets gameStart, and only the how-to-play button
    // sets option.
    UnityAction onClickStart = ()=>{
      endTitle = true;
      gameStart = true;
      SoundPlayer.Play(sePressStart);
    };
    UnityAction onClickOption = ()=>{
      endTitle = true;
      option = true;
      SoundPlayer.Play(sePressStart);
    };
  
    btnStart.onClick.AddListener(onClickStart);
    btnHowtoplay.onClick.AddListener(onClickOption);

    while(true) {
      if(goAchievementFlow) {
        AchievementFlow flow = goAchievementFlow.GetComponent<AchievementFlow>();
        UIFadeBack.Fade();
        UIFadeBack.SetTransparent();
        while(true) {
          yield return null;
          if(flow.ended) {
            UIFadeBack.Clear();
            break;
          }
        }
        Destroy(goAchievementFlow);
      }
      if(endTitle) {
        anm.SetTrigger("ToOut");
        yield return GdUtil.WaitEndOfAnim(anm);
        break;
      }
      yield return null;
    }

    // On start the player plays its entrance, and the title waits until both the out animation and
    // that entrance have finished.
    if(gameStart) {
      objPlayer.SetActive(true);
      GameManager.player.BeginActing_StartEnter();
      while(true) {
        yield return null;
        if(GdUtil.IsEndOfAnim(anm) && GameManager.playerActingEnded) {
          break;
        }
      }
    }

    // Each pass of UpdateTitle adds the listeners again, so removing them here keeps a return from
    // the options screen from stacking duplicate handlers.
    btnStart.onClick.RemoveAllListeners();
    btnHowtoplay.onClick.RemoveAllListeners();

    uiTitle.SetActive(false);

    if(option) {
      // Hands titleFlow to the options screen instead of ending it; UpdateOption comes back to
      // UpdateTitle the same way.
      titleFlow.SetNext(UpdateOption());
      yield return null;
    }
  }
  IEnumerator UpdateOption() {
    GameObject go = InstantiateGameObjectAsChild(pfbOptionFlow);
    OptionFlow flow = go.GetComponent<OptionFlow>();
    while(true) {
      yield return null;
      if(flow.ended) {
        break;
      }
    }
    Destroy(go);

    titleFlow.SetNext(UpdateTitle());
    yield return null;
  }

  //ゲーム進行フロー
  IEnumerator UpdateGame() {
    uiGame.SetActive(true);
    uiGameUpper.SetActive(true);
    mgrGame.SetActive(true);
    uiGameCtri.SetActive(true);

    objPlayer.SetActive(true);
    GameManager.ResetPlayerMove();
    GameManager.BeginPlayer();

    StageManager.SetupStage();
    BgManager.ResetScrollSpeed();

    while(true) {
      //  ゲームクリア
      if(StageManager.cleared) {
        cleared = true;
        break;
      }
      
      //  ゲームオーバー
      if(objPlayer == null) {
        // objPlayer == null uses Unity's equality, which is also true once the object has been
        // destroyed; this is how game over is detected.
        break;
      }

      yield return null;
    }
  }
  IEnumerator UpdateGameover() {
    objZoneHolder.SetActive(false);
    uiGameCtri.SetActive(false);

    GameObject go = InstantiateGameObjectAsChild(pfbGameOverFlow);
    GameOverFlow flow = go.GetComponent<GameOverFlow>();

    //  実績判定＆保存
    GdSingleton<MMAchievementManager>.instance.JudgeAtGameOver();
    GdSingleton<MMAchievementManager>.instance.Save();

    while(true) {
      yield return null;
      if(flow.ended) {
        if(flow.retry) {
          Retry();
        }
        else {
          GoToTitle();
        }
      }
    }
  }
  /// <summary>
  /// Static fields survive LoadScene. Start and MainFlowUpdate in the reloaded scene read them, and
  /// MainFlowUpdate clears them.
  /// </summary>
  static bool retry = false;
  static bool gotoTitle = false;
  public void Retry() {
    retry = true;
    mainFlow.Start(UpdateRetry());
  }
  public void GoToTitle() {
    gotoTitle = true;
    mainFlow.Start(UpdateRetry());
  }
  IEnumerator UpdateRetry() {
    // Calls SetTimeUnscaled on the front fade, waits until the screen is faded, collects garbage
    // and reloads the current scene.
    UIFadeFront.SetTimeUnscaled();
    yield return UIFadeFront.WaitFaded();
    System.GC.Collect();
    UnityEngine.SceneManagement.SceneManager.LoadScene(
            UnityEngine.SceneManagement.SceneManager.GetActiveScene().name
    );
  }
  [SerializeField] Transform player = null;
  [SerializeField] GameObject border = null;

  //  キャラクタのSpineデータ出力を初回安定させるため
  [SerializeField] GameObject pfbDummySpine = null;
  [SerializeField] GameObject[] preloadObjs = null;

  //ゲームフロー（タイトル）

  [SerializeField] [Header("Title")] GameObject uiTitle = null;
  [SerializeField] Button btnStart = null;
  [SerializeField] Button btnHowtoplay = null;
  [SerializeField] GameObject pfbTutorial = null;

  [SerializeField] [Header("Option")] GameObject pfbOptionFlow = null;

  //ゲームフロー（ゲーム画面）
  [SerializeField] [Header("Game")] GameObject uiGame = null;
  [SerializeField] GameObject uiGameUpper = null;
  [SerializeField] GameObject uiCombo = null;
  [SerializeField] GameObject uiGameCtri = null;
  [SerializeField] GameObject mgrGame = null;

  [SerializeField] GameObject objPlayer = null;
  [SerializeField] GameObject objZoneHolder = null;

  //ゲームフロー（ゲームオーバー）
  [SerializeField] [Header("GameOver")] GameObject pfbGameOverFlow = null;

  [SerializeField] [Header("Endroll")] GameObject pfbEndrollFlow = null;

  WallUnit.Desc    curDesc;  //現在の地形

  /// <summary>
  /// mainFlow is advanced in Update; titleFlow is advanced only from MainFlowUpdate while the title
  /// is showing.
  /// </summary>
  GdCoroutine mainFlow  = new GdCoroutine();
  GdCoroutine titleFlow = new GdCoroutine();
  /// <summary>
  /// Set by UpdateGame when the stage is cleared, and read by the stage loop after UpdateGame
  /// returns.
  /// </summary>
  bool cleared = false;

  //効果音
  [SerializeField] [Header("SE")] AudioClip seHowtoplay = null;
  [SerializeField] AudioClip sePressStart = null;
}
