/*
 * Runs the between-stage upgrade screen, where skill points buy levels for shot speed, backup
 * missiles and shield, each shown as a column of gauge units managed by an UpgradeGauge. Open
 * fills the localized labels and starts MainLoop, which plays the opening animation, enables the
 * buttons, waits for the exit button and then plays the closing animation. Update ticks the three
 * GdCoroutine fields that drive this loop and the click effects. A click raises a level, then
 * either lights the next gauge unit or, when PlayerSkill grants a new skill at that level, hands
 * off to UIPlayerGetSkill. That screen's finishing events lead back to the gauge's get-skill
 * effect and then to OnFinishEffectAnim, which re-enables the buttons. Meanwhile CorDecSkillPoint
 * spends one point and clears the waitNextBtn flag that blocks overlapping clicks.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// プレイヤーアップグレード画面。
/// </summary>
public class UIPlayerUpgrade : GdSingleton<UIPlayerUpgrade> {
    /// <summary>
    /// Raised once the UPG_In opening animation has ended, before the upgrade buttons are enabled.
    /// </summary>
    public static event System.Action eventOnEndOfOpening;
    /// <summary>
    /// Raised after the exit button is pressed, the UPG_Out animation has ended and the screen
    /// objects are hidden again.
    /// </summary>
    public static event System.Action eventOnFinish;

    /// <summary>
    /// Background object; MainLoop shows it only when Open was not given forceExit.
    /// </summary>
    [SerializeField]  GameObject upgBase;

    [Header("Gauge")]
    [SerializeField]  GameObject pfbGaugeUnit;
    [SerializeField]  GameObject pfbGaugeSkill;
    [SerializeField]  GameObject pfbGaugeGetNormal;
    [SerializeField]  GameObject pfbGaugeGetSkill;

    [Header("upg")]
    [SerializeField]  GameObject upgRoot;
    [SerializeField]  GameObject upgSkill;
    [SerializeField]  GameObject upgExit;
    [SerializeField]  Button     btnUpgExit;
    [SerializeField]  Button     btnUpgShot;
    [SerializeField]  Button     btnUpgBackup;
    [SerializeField]  Button     btnUpgShield;
    [SerializeField]  Animator   animUpg;
    [SerializeField]  NumController numCtrlSkillpt;
    [SerializeField]  Text       txtShot;
    [SerializeField]  Text       txtBackup;
    [SerializeField]  Text       txtShield;
    [SerializeField]  Image      imgGear0;
    [SerializeField]  Image      imgGear1;

    [Header("SE")]
    [SerializeField]  AudioClip  seAppearUpg;
    [SerializeField]  AudioClip  seDisappearUpg;
    [SerializeField]  AudioClip  seGaugeOn;
    [SerializeField]  AudioClip  seAppearExit;
    [SerializeField]  AudioClip  seAppearSkill;
    [SerializeField]  AudioClip  seDisappearSkill;
    [SerializeField]  AudioClip  seGetSkill;

    /// <summary>
    /// Runs MainLoop; this and the two GdCoroutine fields below advance only when Update ticks
    /// them.
    /// </summary>
    GdCoroutine mainLoop        = new GdCoroutine();
    GdCoroutine corDecSkillPoint= new GdCoroutine();
    GdCoroutine corBeginGetSkill= new GdCoroutine();

    UpgradeGauge gaugeShot      = new UpgradeGauge();
    UpgradeGauge gaugeBackup    = new UpgradeGauge();
    UpgradeGauge gaugeShield    = new UpgradeGauge();

    /// <summary>
    /// Skill type whose get-skill sequence is in progress, recorded on click and read by
    /// OnFinishGetSkill once UIPlayerGetSkill finishes.
    /// </summary>
    PlayerSkill.SkillType getSkillAnimType;
    /// <summary>
    /// Sprite name handed over by UIPlayerGetSkill's eventOnBeginFinishing and applied to the gauge
    /// unit in OnFinishGetSkill.
    /// </summary>
    string sprName;
    
    /// <summary>
    /// Blocks a new upgrade click while the previous one's point animation runs; set in
    /// OnClickBtnCommon and cleared at the end of CorDecSkillPoint.
    /// </summary>
    bool waitNextBtn;

    /// <summary>
    /// Static entry point that works on the singleton instance. The shield label gains the heal
    /// note only when ProgressManager.canRecoverHp is set, matching the HP recovery in
    /// OnClickBtnCommon.
    /// </summary>
    public static void Open(bool forceExit) {
        if (GameManager.lang == Lang.JP) {
            instance.txtShot.text   = "ミサイルの速度UP";
            instance.txtBackup.text = "援護ミサイル\n発射数UP";
            instance.txtShield.text = "シールドリチャージ\n時間短縮";
            if (ProgressManager.canRecoverHp) {
                instance.txtShield.text += "＆♥回復";
            }
        } else {
            instance.txtShot.text   = "Increase shot speed";
            instance.txtBackup.text = "Increase number of backup missiles";
            instance.txtShield.text = "Reduce recharge time";
            if (ProgressManager.canRecoverHp) {
                instance.txtShield.text += " & heal 1 life";
            }
        }
        instance.mainLoop.Start(instance.MainLoop(forceExit));
    }

    /// <summary>
    /// Sets the three upgrade buttons and, unless applyForExit is false, decides whether to play
    /// Exit_In. With b false the exit always appears; with b true it appears only when no upgrade
    /// is still buyable, with locked upgrades counted as unavailable. Example: shot at max, backup
    /// unlocked but maxed and shield not yet unlocked give allLocked true, so Exit_In plays even
    /// with points left.
    /// </summary>
    void SetButtonOnOff(bool b, bool applyForExit = true) {
        EnableUpButton(b);
        if (applyForExit) {
            bool doAppearExit = (!b || PlayerSkill.allStatusLvMax);
            if (b == false) {
                doAppearExit = true;
            } else {
                var allLocked = true;
                if (!PlayerSkill.shotLvMax) {
                    allLocked = false;
                }
                if (ProgressManager.canUpgradeBackupMissile && !PlayerSkill.backupLvMax) {
                    allLocked = false;
                }
                if (ProgressManager.canUpgradeShield && !PlayerSkill.shieldLvMax) {
                    allLocked = false;
                }
                doAppearExit = allLocked;
            }
            if (doAppearExit) {
                animUpg.Play("Exit_In");
                SoundPlayer.Play(seAppearExit, 1.0f);
            }
        }
    }

    /// <summary>
    /// Shot has no lock. Backup and shield count as locked until ProgressManager allows upgrading
    /// them, so their buttons stay off even when points remain.
    /// </summary>
    void EnableUpButton(bool b) {
        EnableBtnUpgradeShot  (b, false);
        EnableBtnUpgradeBackup(b, !ProgressManager.canUpgradeBackupMissile);
        EnableBtnUpgradeShield(b, !ProgressManager.canUpgradeShield);
    }

    /// <summary>
    /// A button is clickable only when it is enabled, below max level and not locked; all three
    /// conditions must hold.
    /// </summary>
    void EnableBtnUpgradeShot(bool enable, bool locked) {
        btnUpgShot.interactable = (enable && !PlayerSkill.shotLvMax && !locked);
    }

    void EnableBtnUpgradeBackup(bool enable, bool locked) {
        btnUpgBackup.interactable = (enable && !PlayerSkill.backupLvMax && !locked);
    }
    void EnableBtnUpgradeShield(bool enable, bool locked) {
        btnUpgShield.interactable = (enable && !PlayerSkill.shieldLvMax && !locked);
    }

    /// <summary>
    /// Maps a skill type to its gauge; any other type yields null.
    /// </summary>
    UpgradeGauge GetGauge(PlayerSkill.SkillType type) {
        switch (type) {
        case PlayerSkill.SkillType.Shot:    return gaugeShot;
        case PlayerSkill.SkillType.Backup:  return gaugeBackup;
        case PlayerSkill.SkillType.Shield:  return gaugeShield;
        }
        return null;
    }

    /// <summary>
    /// Shared click handler that spends a point on one upgrade and starts the matching gauge
    /// effect. The level is added before GetLv, so lv is the new level; for example, going from
    /// level 2 to 3 lights gauge unit index 2.
    /// </summary>
    void OnClickBtnCommon(PlayerSkill.SkillType type) {
        if (waitNextBtn) {
            return;
        }
        // The guard is set before the point check, so with zero points it stays set and later
        // clicks are ignored until CorDecSkillPoint clears it.
        waitNextBtn = true;

        if (GdSingleton<PlayerSkill>.instance.skillPoint <= 0) {
            return;
        }

        // On every shield purchase, once canRecoverHp is set, one HP is restored before the level
        // is added.
        if (ProgressManager.canRecoverHp && type == PlayerSkill.SkillType.Shield) {
            GameManager.RecoverPlayerHp(1);
        }

        GdSingleton<PlayerSkill>.instance.AddLv(type, 1);

        int     lv      = GdSingleton<PlayerSkill>.instance.GetLv(type);
        UpgradeGauge gauge    = GetGauge(type);

        // When a skill is granted, this also starts CorOpenGetSkill, which keeps the buttons
        // disabled until OnFinishEffectAnim runs.
        bool getSkill = BeginGetSkill(type, lv); // スキルを獲得するか

        if (getSkill) {
            // The newly reached unit is hidden so that StartGetSkill can reveal it later with the
            // skill sprite.
            gauge.VisibleGauge(lv, false);
            getSkillAnimType = type;
        } else {
            gauge.SetLevelWithEffect(lv);
            SoundPlayer.Play(seGaugeOn, 1.0f);
        }

        // Runs whether or not a skill was granted, so the point is spent in both cases.
        DecSkillPoint(getSkill);
    }

    void OnClickUpShot() {
        OnClickBtnCommon(PlayerSkill.SkillType.Shot);
    }

    void OnClickUpBackup() {
        OnClickBtnCommon(PlayerSkill.SkillType.Backup);
    }

    void OnClickUpShield() {
        OnClickBtnCommon(PlayerSkill.SkillType.Shield);
    }

    void DecSkillPoint(bool getSkill) {
        corDecSkillPoint.Start(CorDecSkillPoint(getSkill));
    }

    /// <summary>
    /// The counter shows the old count during SP_reduce, because UpdatePoint runs before the point
    /// is subtracted, and is refreshed after the animation. With points left, SP_full plays. At
    /// zero the buttons turn off and the exit appears, unless a skill is being granted; in that
    /// case OnFinishEffectAnim does this later.
    /// </summary>
    IEnumerator CorDecSkillPoint(bool getSkill) {
        UpdatePoint();
        GdSingleton<PlayerSkill>.instance.AddSkillPoint(-1);

        animUpg.Play("SP_reduce");

        while (true) {
            yield return null;
            if(GdUtil.IsEndOfAnim(animUpg)) {
                yield return null;
                break;
            }
        }
        if (GdSingleton<PlayerSkill>.instance.skillPoint <= 0) {
            if (!getSkill) {
                SetButtonOnOff(false);
            }
        } else {
            animUpg.Play("SP_full");
        }
        UpdatePoint();

        // The guard is released only after the point animation, so each click's animation must
        // finish before the next click counts.
        waitNextBtn = false;
    }

    /// <summary>
    /// Plays the pre-get effect on the gauge, pauses, then plays the switch-out animation and opens
    /// UIPlayerGetSkill for this type. The upgrade screen comes back through the handlers
    /// registered in Start.
    /// </summary>
    IEnumerator CorOpenGetSkill(PlayerSkill.SkillType type, int lv) {
        EnableUpButton(false);

        UpgradeGauge gauge = GetGauge(type);
        gauge.StartBeforeGetSkill(lv);

        yield return 0.5f;  // 演出して待ってみる

        animUpg.Play("UPG_Switch_Out");
        SoundPlayer.Play(seAppearSkill, 1.0f);

        UIPlayerGetSkill.Open(type);
    }

    void UpdatePoint() {
        numCtrlSkillpt.num = GdSingleton<PlayerSkill>.instance.skillPoint;
    }

    /// <summary>
    /// Asks PlayerSkill whether the new level grants a skill and, if so, starts the get-skill
    /// sequence; the result tells the caller to skip the normal gauge effect.
    /// </summary>
    bool BeginGetSkill(PlayerSkill.SkillType type, int lv) {
        if (GdSingleton<PlayerSkill>.instance.canGetNewSkill(lv)) {
            corBeginGetSkill.Start(CorOpenGetSkill(type, lv));
            return true;
        }
        return false;
    }



    // Use this for initialization
    void Start () {
        // Everything starts hidden; MainLoop activates it when Open is called.
        upgBase .SetActive(false);
        upgRoot .SetActive(false);
        upgExit .SetActive(false);
        // Runs when UIPlayerGetSkill begins closing: it keeps the chosen sprite name for
        // OnFinishGetSkill and switches the upgrade panel back in.
        Action<string> OnBeginFinishGetSkill = (name) =>{
            sprName = name;
            animUpg.Play("UPG_Switch_In");
            SoundPlayer.Play(seDisappearSkill, 1.0f);
        };
        GdSingleton<UIPlayerGetSkill>.instance.eventOnBeginFinishing += OnBeginFinishGetSkill;
        GdSingleton<UIPlayerGetSkill>.instance.eventOnFinish         += OnFinishGetSkill;
        // The three gauge columns share upgSkill as parent, at x offsets -172, 0 and 172 for shot,
        // backup and shield.
        gaugeShot  .Create(upgSkill.transform, -172.0f, pfbGaugeUnit, pfbGaugeSkill, pfbGaugeGetNormal, pfbGaugeGetSkill);
        gaugeBackup.Create(upgSkill.transform,    0.0f, pfbGaugeUnit, pfbGaugeSkill, pfbGaugeGetNormal, pfbGaugeGetSkill);
        gaugeShield.Create(upgSkill.transform,  172.0f, pfbGaugeUnit, pfbGaugeSkill, pfbGaugeGetNormal, pfbGaugeGetSkill);

        // Every gauge reports the end of its get-skill effect to OnFinishEffectAnim, which
        // re-enables the buttons.
        gaugeShot  .SetEventOnFinishEffGetSkill(OnFinishEffectAnim);
        gaugeBackup.SetEventOnFinishEffGetSkill(OnFinishEffectAnim);
        gaugeShield.SetEventOnFinishEffGetSkill(OnFinishEffectAnim);
    }
    
    // Update is called once per frame
    void Update () {
        mainLoop        .Update();
        corDecSkillPoint.Update();
        corBeginGetSkill.Update();
    }

    /// <summary>
    /// Gauges are set from the PlayerSkill levels without effects, and the buttons start off with
    /// no exit animation until the opening has played.
    /// </summary>
    IEnumerator MainLoop(bool forceExit) {
        gaugeShot  .SetLevel(GdSingleton<PlayerSkill>.instance.shotSpeedLv);
        gaugeBackup.SetLevel(GdSingleton<PlayerSkill>.instance.backupMissileLv);
        gaugeShield.SetLevel(GdSingleton<PlayerSkill>.instance.shieldLv);

        SetButtonOnOff(false, false);

        // The gear image is fully filled while any point remains and empty otherwise; it is set
        // only at opening.
        imgGear1.fillAmount = (GdSingleton<PlayerSkill>.instance.skillPoint > 0) ? 1f : 0f;

        // The background is shown only when forceExit is false.
        upgBase .SetActive(true && !forceExit);
        upgRoot .SetActive(true);
        upgExit .SetActive(true);
        UpdatePoint();

        SoundPlayer.Play(seAppearUpg, 1.0f);
    
        animUpg.Play("UPG_In");

        while (true) {
            if (GdUtil.IsEndOfAnim(animUpg)) {
                if (eventOnEndOfOpening != null) {
                    eventOnEndOfOpening();
                }
                break;
            }
            yield return null;
        }
        // Waits for the animator to finish again after the opening event; at least one frame
        // passes first.
        while (true) {
            yield return null;
            if(GdUtil.IsEndOfAnim(animUpg)) {
                break;
            }
        }

        // With forceExit the buttons stay off and only the exit appears; otherwise the buttons are
        // enabled when points remain.
        if (forceExit) {
            SetButtonOnOff(false);
        } else {
            SetButtonOnOff((GdSingleton<PlayerSkill>.instance.skillPoint > 0));
        }

        AddListenerToButtons();

        bool ended = false;

        // The closure over the local ended flag lets the loop below end on the frame after the
        // exit click.
        UnityEngine.Events.UnityAction onClickExit = () => {
            ended = true;
        };

        btnUpgExit.onClick.AddListener(onClickExit);

        while (!ended) {
            yield return null;
        }
        // Listeners are removed before closing so that a reopened screen does not register its
        // handlers twice.
        btnUpgExit.onClick.RemoveListener(onClickExit);

        RemoveListenerFromButtons();



        SoundPlayer.Play(seDisappearUpg, 1.0f);
    
        animUpg.Play("UPG_Out");

        while (true) {
            yield return null;
            if(GdUtil.IsEndOfAnim(animUpg)) {
                break;
            }
        }

        // upgRoot's position is reset to zero before hiding, so the next opening starts from the
        // origin.
        upgRoot.transform.localPosition = Vector2.zero;
        upgBase .SetActive(false);
        upgRoot .SetActive(false);
        upgExit .SetActive(false);
        if(eventOnFinish != null) {
            eventOnFinish();
        }
    }

    void AddListenerToButtons() {
        btnUpgShot  .onClick.AddListener(OnClickUpShot);
        btnUpgBackup.onClick.AddListener(OnClickUpBackup);
        btnUpgShield.onClick.AddListener(OnClickUpShield);
    }
    void RemoveListenerFromButtons() {
        btnUpgShot  .onClick.RemoveListener(OnClickUpShot);
        btnUpgBackup.onClick.RemoveListener(OnClickUpBackup);
        btnUpgShield.onClick.RemoveListener(OnClickUpShield);
    }

    /// <summary>
    /// Plays the get-skill effect on the gauge chosen at click time, at the current level and with
    /// the sprite name from eventOnBeginFinishing, so that handler must run before this one.
    /// </summary>
    void OnFinishGetSkill() {
        switch (getSkillAnimType) {
        case PlayerSkill.SkillType.Shot:    gaugeShot  .StartGetSkill(GdSingleton<PlayerSkill>.instance.shotSpeedLv,    sprName);    break;
        case PlayerSkill.SkillType.Backup:  gaugeBackup.StartGetSkill(GdSingleton<PlayerSkill>.instance.backupMissileLv, sprName); break;
        case PlayerSkill.SkillType.Shield:  gaugeShield.StartGetSkill(GdSingleton<PlayerSkill>.instance.shieldLv,       sprName);       break;
        }

        SoundPlayer.Play(seGetSkill, 1.0f);
    }

    /// <summary>
    /// Called from each gauge's get-skill finisher. With zero points left, this turns the buttons
    /// off and plays Exit_In.
    /// </summary>
    void OnFinishEffectAnim() {
        SetButtonOnOff((GdSingleton<PlayerSkill>.instance.skillPoint > 0));
    }
}

/// <summary>
/// A column of level units for one upgrade, plus two reusable effect animators that are moved onto
/// whichever unit changes.
/// </summary>
class UpgradeGauge {
    /// <summary>
    /// Index i shows level i+1; SetLevel lights every index below the level.
    /// </summary>
    GameObject[] gaugeUnit = new GameObject[PlayerSkill.statusLvMax];
    /// <summary>
    /// Local y position of each unit from bottom to top, one per index, ten entries in all.
    /// </summary>
    readonly float[] y = {
		-208,  
		-147,  
		 -86,  
		 -25,
		  36,  
		  66, 
		 127, 
		 188, 
		 218, 
		 279, 
	};

    /// <summary>
    /// One normal and one skill effect object per gauge, repositioned for each use rather than
    /// created per unit.
    /// </summary>
    Animator        animGetNormal;
    Animator        animGetSkill;
    /// <summary>
    /// Component on the skill effect object whose finish event SetEventOnFinishEffGetSkill
    /// subscribes to.
    /// </summary>
    GdOneShotAnimFinisher finisherGetSkill;
	
    float baseX;

    /// <summary>
    /// Fills ten slots by hand, with the skill prefab at indices 1, 3, 6 and 9 and the plain one
    /// elsewhere. The loop below therefore relies on statusLvMax being ten and on y having as many
    /// entries. Units take the skill effect prefab's scale and start hidden; the two effect objects
    /// are parented at scale one and also hidden.
    /// </summary>
    public void Create(Transform parent, float baseX, GameObject pfbGaugeUnit, GameObject pfbGaugeSkill, GameObject pfbGetNormal, GameObject pfbGetSkill) {
		gaugeUnit[0] = GdMonoBehaviour.InstantiateGameObject(pfbGaugeUnit);
		gaugeUnit[1] = GdMonoBehaviour.InstantiateGameObject(pfbGaugeSkill);
		gaugeUnit[2] = GdMonoBehaviour.InstantiateGameObject(pfbGaugeUnit);
		gaugeUnit[3] = GdMonoBehaviour.InstantiateGameObject(pfbGaugeSkill);
		gaugeUnit[4] = GdMonoBehaviour.InstantiateGameObject(pfbGaugeUnit);
		gaugeUnit[5] = GdMonoBehaviour.InstantiateGameObject(pfbGaugeUnit);
		gaugeUnit[6] = GdMonoBehaviour.InstantiateGameObject(pfbGaugeSkill);
		gaugeUnit[7] = GdMonoBehaviour.InstantiateGameObject(pfbGaugeUnit);
		gaugeUnit[8] = GdMonoBehaviour.InstantiateGameObject(pfbGaugeUnit);
		gaugeUnit[9] = GdMonoBehaviour.InstantiateGameObject(pfbGaugeSkill);
		for (int i=0; i<PlayerSkill.statusLvMax; i++) {
			gaugeUnit[i].transform     .SetParent(parent);
			gaugeUnit[i].transform     .localPosition = new Vector2(baseX, y[i]);
            gaugeUnit[i].transform     .localScale = pfbGetSkill.transform.localScale;
			gaugeUnit[i].SetActive(false);
		}

        GameObject goGetNormal = GdMonoBehaviour.InstantiateGameObject(pfbGetNormal);
        goGetNormal.transform.SetParent(parent);
        goGetNormal.transform.localScale = Vector2.one;
        goGetNormal.SetActive(false);
        animGetNormal = goGetNormal.GetComponent<Animator>();

        GameObject goGetSkill = GdMonoBehaviour.InstantiateGameObject(pfbGetSkill);
        goGetSkill.transform.SetParent(parent);
        goGetSkill.transform.localScale = Vector2.one;
        goGetSkill.SetActive(false);
        animGetSkill        = goGetSkill.GetComponent<Animator>();
        finisherGetSkill    = goGetSkill.GetComponent<GdOneShotAnimFinisher>();
	}

    /// <summary>
    /// Must be called after Create, since finisherGetSkill is set there.
    /// </summary>
    public void SetEventOnFinishEffGetSkill(Action ev) {
        finisherGetSkill.eventOnFinish += ev;
    }

    /// <summary>
    /// Shows the units below lv and hides the rest; lv 0 hides all of them, and lv 3 shows indices
    /// 0 to 2.
    /// </summary>
    public void SetLevel(int lv) {
        for (int i=0; i<PlayerSkill.statusLvMax; i++) {
            gaugeUnit[i].SetActive(i < lv);
        }
    }

    /// <summary>
    /// lv must be at least 1, since unit lv-1 is used. The effect restarts from time zero at that
    /// unit's position.
    /// </summary>
    public void SetLevelWithEffect(int lv) {
        animGetNormal.gameObject.SetActive(true);
        animGetNormal.transform.localPosition = gaugeUnit[lv-1].transform.localPosition;
        animGetNormal.Play("UPG_GetNormal", -1, 0f);
        SetLevel(lv);
    }

    /// <summary>
    /// Plays the pre-get effect over unit lv-1 while VisibleGauge keeps that unit hidden.
    /// </summary>
    public void StartBeforeGetSkill(int lv) {
        animGetSkill.gameObject.SetActive(true);
        animGetSkill.transform.localPosition = gaugeUnit[lv-1].transform.localPosition;
        animGetSkill.Play("UPG_SkillGetBefore");
    }
    public void VisibleGauge(int lv, bool visible) {
        gaugeUnit[lv-1].SetActive(visible);
    }

    /// <summary>
    /// Moves the skill effect over unit lv-1, shows that unit again and replaces its Image sprite
    /// with the one UIPlayerGetSkill returns for sprName.
    /// </summary>
    public void StartGetSkill(int lv, string sprName) {
        animGetSkill.gameObject.SetActive(true);
        animGetSkill.transform.localPosition = gaugeUnit[lv-1].transform.localPosition;
        animGetSkill.Play("UPG_Skill_Get");
        VisibleGauge(lv, true);

        Image img = gaugeUnit[lv-1].GetComponent<Image>();
        img.sprite = UIPlayerGetSkill.GetSkillSprite(sprName);
    }
}
