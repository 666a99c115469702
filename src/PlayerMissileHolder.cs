/*
 * Holds the player's combat state: HP, level and experience, the combo timer, the shield and
 * bumper, and missile firing. Awake wires handlers onto the static kill events of
 * PlayerShotGenerator and MissileGenerator and onto PlayerDamage, sets level and HP, and computes
 * the first experience target. Begin must run afterwards to grant the shield, bumper and extra
 * life the skills allow. OnDamage spends bumper, then shield, then HP, and each Update drains the
 * combo timer, counts down shield recharge and fires when the shot wait has elapsed.
 */
using UnityEngine;
using System;

public class PlayerMissileHolder : GdMonoBehaviour {
    // イベント発信
    public event Action eventOnDead;
    public event Action<float> eventOnShoot;
    public event Action<int, int> eventOnAddMissile;
    public event Action<int> eventOnLvUp;
    public event Action<int, int> eventOnCombo;
    public event Action eventOnFinishCombo;
    public event Action eventOnDamage;

    // 参照
    // 盾
    [Header("Reference")]
    [Space(10)]
    [SerializeField] private GameObject goShieldGreen;
    [SerializeField] private GameObject goShieldBlue;
    // バンパー
    [SerializeField] private PlayerBumper bumper;
    // 点滅対象
    [SerializeField] private GdBlinkRenderer[] blinkTarget;

    // パラメータ
    // 発射間隔
    [Space(10)]
    [SerializeField] private float shotWaitSec;
    // 盾回復までの秒数
    [SerializeField] private float rechargeSec;

    // プレハブ
    [Header("Prefabs")]
    [SerializeField] private GameObject pfbMissileGen;
    [SerializeField] private GameObject pfbBomb;
    [SerializeField] private GameObject pfbShockwave;
    [SerializeField] private GameObject effGetMissile;
    [SerializeField] private GameObject effShieldBreak;

    // SE
    [Header("SE")]
    [SerializeField] private AudioClip seGetMissile;
    [SerializeField] private AudioClip seGetExp;
    [SerializeField] private AudioClip seVoiceUgh;
    [SerializeField] private AudioClip seVoiceNo;
    [SerializeField] private AudioClip seBreakShield;
    [SerializeField] private AudioClip seRecharge;

    // 発射時カメラ演出
    [Header("ShotCamera")]
    [SerializeField] private float shotCamShakeAmp;
    [SerializeField] private float shotCamShakeSec;
    [SerializeField] private float shotCamKickAmp;
    [SerializeField] private float shotCamKickSec;

    // コンボ
    [Header("Combo")]
    [SerializeField] private float addComboSec;
    [SerializeField] private float decComboSec;
    [SerializeField] private float maxComboSec;

    // 有効状態になっているシールド
    private GameObject goShield;

    // 経験値
    private int curExp;
    /// <summary>
    /// Experience needed for the next level, set by SetMaxExp from curLv.
    /// </summary>
    private int _maxExp;
    // チャージ待ち時間
    private float curWaitSec;
    // 瀕死音声再生済み
    private bool fallVoice;
    // 予約ショット
    private bool reserveShot;
    // 盾回復タイマー
    private float rechargeShieldSec;
    // 盾耐久力
    private int shieldPow;
    // 盾
    private float shieldAlpha;
    // 盾回復ブースト
    private bool boostRecharge;
    // 盾用アニメ
    private Animator animShield;

    private static Action og;

    private GdCoroutine corHitStop = new GdCoroutine();

    #region public

    public Vector2 shieldPos {
        get { return goShield.transform.position; }
    }

    // コンボ数
    public int curCombo { get; private set; }
    // コンボ猶予時間
    public float curComboSec { get; private set; }
    // コンボ猶予時間を減少させる
    public bool enableDecComboSec { get; set; }

    // コンボ時間
    public float curComboRate {
        // AddCombo caps curComboSec at maxComboSec, so this is at most 1; Update can leave it
        // slightly below zero.
        get { return curComboSec / maxComboSec; }
    }
    public int maxExp { get { return _maxExp; } }
    // 経験値割合
    public float expRate {
        get { return (float)curExp / _maxExp; }
    }
    // 経験値獲得ボーナス量
    public float expBonus {
        get {
            // Each 20 combo adds 1 to the multiplier: combo 30 gives 2.5, and 80 or more reaches
            // the cap of 5.
            float coef = 1 + (float)curCombo / 20;
            coef = Mathf.Min(coef, 5);
            return coef;
        }
    }
    // レベル
    public int curLv { get; private set; }
    // HP
    public int curHp { get; private set; }
    public int maxHp { get; private set; }

    // バックアップミサイル
    // ミサイルが持ち上げられる高さの最高値
    public float backupMissileMaxY {
        get {
            return 4.5f;
        }
    }

    // レベルアップ
    public void AddLv(int add) {
        // レベルアップ
        curLv += add;
        // Skill points are granted for the full add even when this cap limits the level gain.
        curLv = Mathf.Min(curLv, 99);

        // スキルポイント付与
        GdSingleton<PlayerSkill>.instance.AddSkillPoint(add);

        // 次データ獲得に必要な経験値の更新
        SetMaxExp();
    }
    // HP回復
    public void RecoverHp(int add) {
        // A heal that would overflow clamps to maxHp and is not counted; with maxHp 3 and curHp 2,
        // adding 1 counts, adding 2 does not.
        if (curHp + add > maxHp) {
            curHp = maxHp;
        }
        else {
            PlayerProgressManager.AddCntHealHp();
            curHp += add;
        }
    }
    // HP全回復
    public void RecoverHpFull() { curHp = maxHp; }
    // HP最大値増加
    public void GainMaxHp() { if (maxHp <= 3) { ++maxHp; } }

    // 盾を持てるかどうか
    public bool canHaveShield {
        get { return GdSingleton<PlayerSkill>.instance.shieldLv > 0; }
    }
    // バンパーを持てるかどうか
    public bool canHaveBumper {
        get { return GdSingleton<PlayerSkill>.instance.canBumper; }
    }
    // 盾を持っているかどうか
    public bool hasShield { get; private set; }
    // バンパーを持っているかどうか
    public bool hasBumper { get; private set; }
    // 盾の回復割合
    public float shieldRechargeRate {
        // rechargeShieldSec counts down from actualRechargeSec to 0 while the shield is down, so
        // the rate rises from 0 to 1; SetShield(true) resets it to 0, giving 1.
        get { return 1 - rechargeShieldSec / actualRechargeSec; }
    }
    public float actualRechargeSec {
        get {
            // After HP damage with the unbreakable-recharge skill, recharge takes a flat second
            // until the shield is raised again.
            if (boostRecharge) { return 1; }
            float coef = (float)GdSingleton<PlayerSkill>.instance.shieldLv / 10;
            coef *= 0.5f;//最大まで到達してもここまでしか増えない(最大50%短縮)
            // Example: rechargeSec 10 and shieldLv 4 give coef 0.2 and 8 seconds; double shield
            // makes it 32, and pale skin halves that to 16.
            float sec = rechargeSec * (1 - coef);
            // 効果
            if (GdSingleton<PlayerSkill>.instance.canDoubleShield) { sec *= 4; }
            if (GdSingleton<PlayerSkill>.instance.canPaleSkin) { sec *= 0.5f; }
            return sec;
        }
    }

    private void SetShieldColor(bool rechargeAnim) {
        if (!canHaveShield) { return; }

        // Only durability 1 or 2 has an animation; at 0 the current animation stays.
        if (shieldPow == 1) {
            // 緑色
            if (rechargeAnim) { animShield.Play("effSieldRecharge01"); }
            else { animShield.Play("effSield01"); }
        }
        else if (shieldPow == 2) {
            // 水色
            if (rechargeAnim) { animShield.Play("effSieldRecharge02"); }
            else { animShield.Play("effSield02"); }
        }
    }
    // 盾の有効無効と見た目
    public void SetShield(bool b, bool rechargeAnim = false) {
        // Without the shield skill the object is hidden and hasShield is left as it was.
        if (!canHaveShield) { goShield.SetActive(false); return; }
        // Pale skin swaps the active shield to the blue object and its animator, so shieldPos and
        // later animations use it.
        if (GdSingleton<PlayerSkill>.instance.canPaleSkin) {
            goShieldGreen.SetActive(false);
            goShieldBlue.SetActive(true);
            goShield = goShieldBlue;
            animShield = goShield.GetComponentInChildren<Animator>();
        }
        goShield.SetActive(b);
        hasShield = b;

        // Raising the shield clears the boost and the timer and restores durability of two hits
        // with double shield, one otherwise; lowering it starts the recharge countdown from the
        // full actualRechargeSec.
        if (b) {
            // 盾回復を再度行えるように
            boostRecharge = false;
            // 回復時間リセット
            rechargeShieldSec = 0;
            // 耐久度再設定
            if (GdSingleton<PlayerSkill>.instance.canDoubleShield) { shieldPow = 2; }
            else { shieldPow = 1; }
            // シールド色
            SetShieldColor(rechargeAnim);
        }
        else {
            ResetRecharge();
        }
    }
    // バンパーの有効無効
    public void SetBumper(bool b) {
        if (!canHaveBumper) { return; }
        if (b) { bumper.Create(); }
        else { bumper.Crash(); }
        hasBumper = b;
    }

    // コンボ加算
    public void AddCombo(int add = 1, bool mainShot = false) {
        // コンボ加算しない
        if (add <= 0 || curHp <= 0) { return; }

        // 残り時間加算
        curComboSec += addComboSec;
        // Each combo adds addComboSec of grace time, never beyond maxComboSec, so steady hits keep
        // the timer full.
        curComboSec = Mathf.Min(curComboSec, maxComboSec);

        // コンボ加算
        curCombo += add;
        // 最高コンボ更新記録
        PlayerProgressManager.SetMaxCombo(curCombo);

        // コンボイベント
        if (eventOnCombo != null) { eventOnCombo(curCombo, add); }
    }

    #endregion

    private void Awake() {
        // Green is the default shield; SetShield switches to blue only with pale skin.
        goShield = goShieldGreen;
        animShield = goShield.GetComponentInChildren<Animator>();

        // These handlers on the generators' static events are assigned with =, replacing any
        // earlier ones. A main-shot kill adds one combo and, only when that hit reset the combo
        // and gave experience, launches a reward missile; a missile kill just adds one combo.
        PlayerShotGenerator.eventMissAll = () => {
        };
        // プレイヤー攻撃破壊イベント
        PlayerShotGenerator.eventOnDestroyEnemy = (exp, pos, combo) => {
            // プレイヤーアクションカウント
            PlayerProgressManager.AddKills(1);

            // メインショットで壊した敵の爆発数分コンボを増加する
            AddCombo(1, true);

            // コンボ無しの時のみ
            if (combo == HitCombo.Reset && exp > 0) {
                // 爆発キルで敵を倒したご褒美ミサイル発射
                GdSingleton<MissileGenerator>.instance.LaunchMissile(curCombo);
            }
        };
        // ミサイル破壊イベント
        MissileGenerator.eventOnDestroyEnemy = (exp, pos, combo) => {
            // プレイヤーアクションカウント
            PlayerProgressManager.AddKills(1);

            // コンボ加算
            AddCombo(1);
        };

        // ダメージイベント
        PlayerDamage damage = GetComponent<PlayerDamage>();
        damage.eventOnDamage += OnDamage;
        // Blinking follows PlayerDamage's invulnerable window: on at its begin event, off at its
        // end.
        damage.eventOnBeginDamageMuteki += () => {
            foreach (GdBlinkRenderer target in blinkTarget) {
                target.blink = true;
            }
        };
        damage.eventOnEndDamageMuteki += () => {
            foreach (GdBlinkRenderer target in blinkTarget) {
                target.blink = false;
            }
        };

        // レベル初期設定
        curLv = 1;
        // Starting level is 1 plus the shot speed, backup missile and shield skill levels, so
        // levels 2, 1 and 3 start the player at level 7.
        curLv += GdSingleton<PlayerSkill>.instance.shotSpeedLv;
        curLv += GdSingleton<PlayerSkill>.instance.backupMissileLv;
        curLv += GdSingleton<PlayerSkill>.instance.shieldLv;

        maxHp = 3;
        curHp = maxHp;

        enableDecComboSec = true;

        // イベント
        eventOnCombo += PlayerShotGenerator.OnCombo;
        // The shot generator's static handlers are subscribed here, so every AddCombo and
        // ResetCombo reaches them.
        eventOnFinishCombo += PlayerShotGenerator.OnFinishCombo;

        // Must follow the level setup above, since the target is computed from curLv.
        SetMaxExp();
    }
    private void Start() {
    }
    public void Begin() {
        // Called after Awake to equip the shield and bumper; each is skipped by its own skill
        // check.
        SetShield(true);
        SetBumper(true);

        // スキル： 生命延伸
        if (GdSingleton<PlayerSkill>.instance.canExtraLife) {
            // Extra life raises maxHp to 4 but leaves curHp at 3 until a recovery.
            GainMaxHp();
        }
    }
    // 盾回復時間のリセット
    private void ResetRecharge() {
        rechargeShieldSec = actualRechargeSec;
    }
    // 盾回復の加算
    private void DamageRechargeSec() {
        // HP damage pushes the shield back by 30% of its full time, capped at full: with 10
        // seconds total and 4 left, the remaining time becomes 7.
        rechargeShieldSec += actualRechargeSec * 0.3f;
        rechargeShieldSec = Mathf.Min(rechargeShieldSec, actualRechargeSec);
    }
    // 経験値獲得
    public void AddExp(int exp, Vector2 pos) {
        if (exp > 0) {
            AddExp(exp);
        }
    }
    // 経験値獲得
    public void AddExp(int exp) {
        // プレイヤープログレスパラメータ加算
        PlayerProgressManager.AddExp(exp);

        // 現在の経験値に加算
        curExp += exp;
        // 経験値が最高経験値を超えたらレベルアップ
        if (curExp >= _maxExp) {
            // One call raises at most one level: at level 1 (target 50) with 40 held, gaining 100
            // leaves 90 at level 2, whose target is 260.
            curExp -= _maxExp;
            // レベルアップ
            AddLv(1);
            // イベント発信
            if (eventOnLvUp != null) { eventOnLvUp(curLv); }
        }
    }
    // 次のレベルに必要な経験値更新
    private void SetMaxExp() {
        if (curLv == 1) {
            // Level 1 needs 50; later levels need curLv times 130, so level 5 needs 650.
            _maxExp = 50;
        }
        else {
            // 次のレベルアップ必要経験値
            _maxExp = curLv * 130;
        }
    }
    // ダメージ
    private void OnDamage(PlayerDamage.DamageSource source) {
        // 壁ならバンパー解除
        if (hasBumper && source == PlayerDamage.DamageSource.Wall) {
            // A bumper absorbs a wall hit completely: no combo loss, no shield or HP change and no
            // camera shake.
            SetBumper(false);
            return;
        }

        // Set false only on death, which skips the camera shake.
        bool normalDamage = true;

        // 盾が残っている場合(スキル:淡色化 && 壁の場合は盾を使わない)
        if (hasShield && !(GdSingleton<PlayerSkill>.instance.canPaleSkin && source == PlayerDamage.DamageSource.Wall)) {
            // スキル: 不壊連撃でないならコンボ解除
            if (!GdSingleton<PlayerSkill>.instance.canUnbreakableCombo) {
                ResetCombo();
            }

            // 有効状態だったシールドを無効化する
            shieldPow--;
            // With double shield the first hit drops durability from 2 to 1 and switches to the
            // green animation; the second reaches 0 and lowers the shield.
            SetShieldColor(false);

            // エフェクト生成
            GameObject goEffBreak = InstantiateGameObject(effShieldBreak, transform.position);
            ParticleSystem ps = goEffBreak.GetComponent<ParticleSystem>();
            Destroy(goEffBreak, ps.duration);

            SoundPlayer.Play(seBreakShield, 1f);

            PlayerProgressManager.AddCntShieldBreak();

            // 盾の耐久力が0になったらシールド解除する
            if (shieldPow <= 0) {
                // Lowering the shield starts its recharge countdown; counter missile and counter
                // bomb fire here only when the shield breaks completely.
                SetShield(false);

                // スキル: 報釁宣告
                if (GdSingleton<PlayerSkill>.instance.canCounterMissile) {
                    GdSingleton<MissileGenerator>.instance.LaunchPayback();
                }
                // スキル: 発火反応
                if (GdSingleton<PlayerSkill>.instance.canCounterBomb) {
                    CreateBomb();
                }
            }
        }
        else {
            // コンボ解除
            ResetCombo();

            // ダメージを受けた時、盾回復タイム加算
            if (GdSingleton<PlayerSkill>.instance.canUnbreakableRecharge) {
                // boostRecharge makes actualRechargeSec 1, so the DamageRechargeSec call below
                // caps the remaining time at 1 second.
                boostRecharge = true;
            }
            DamageRechargeSec();

            // HPを減らす
            curHp--;

            // MISSTAKE発生
            if (curHp <= 0) {
                // Death sends eventOnDead instead of eventOnDamage; firing in Update also stops
                // because curHp is no longer above 0.
                GdUtil.Call(eventOnDead);
                normalDamage = false;

                // ボイス
                SoundPlayer.Play(seVoiceNo, 1f);

                // BGM停止
                BgmPlayer.Stop();
            }
            else {
                GdUtil.Call(eventOnDamage);

                // スキル: 発火反応
                if (GdSingleton<PlayerSkill>.instance.canCounterBomb) {
                    // The counter bomb also fires on every HP hit that leaves the player alive.
                    CreateBomb();
                }

                // ボイス
                SoundPlayer.Play(seVoiceUgh, 1f);
            }
        }

        if (normalDamage) {
            // カメラ演出
            CameraShake.RandomShake(0.4f, 0.15f);
        }
    }
    // 爆発生成
    private void CreateBomb() {
        InstantiateGameObject(pfbBomb, transform.position);
    }

    // 経験値獲得時
    public void OnGetExp(int value) {
        AddExp(value);

        SoundPlayer.Play(seGetExp, 0.2f);
    }
    // バックアップミサイル獲得時
    public void OnGetMissile() {
        // スキル: 衝撃吸収
        if (GdSingleton<PlayerSkill>.instance.canSuckMissileForExp) {
            // 経験値獲得
            float exp = maxExp / 160f;
            // Experience is maxExp over 160, at least 1 and truncated: a target of 50 gives 1, and
            // a target of 650 gives 4.
            exp = Mathf.Max(exp, 1);
            AddExp((int)exp, transform.position);
        }
        // スキル: 緩衝吸収
        if (GdSingleton<PlayerSkill>.instance.canSuckMissileForRecharge) {
            // 盾の回復時間減少
            float rate = 0.02f;
            // スキル: 復構導出
            if (GdSingleton<PlayerSkill>.instance.canDoubleShield) { rate *= 0.3f; }
            // Shortens the remaining recharge by 2% of the full time, or 0.6% with double shield;
            // 32 seconds total with double shield removes about 0.19 seconds.
            rechargeShieldSec -= actualRechargeSec * rate;
        }
        // スキル: 瞬報伝播
        if (GdSingleton<PlayerSkill>.instance.canSuckMissileForShockwave) {
            // The shockwave spawns at the active shield object's position, even while that shield
            // is hidden.
            InstantiateGameObject(pfbShockwave, goShield.transform.position);
        }

        // サウンド
        SoundPlayer.Play(seGetMissile, 0.5f);

        // エフェクト生成
        GameObject goEffMissileGet = InstantiateGameObject(effGetMissile, transform.position);
        ParticleSystem ps = goEffMissileGet.GetComponent<ParticleSystem>();
        Destroy(goEffMissileGet, ps.duration);
    }

    // コンボリセット
    public void ResetCombo() {
        // コンボ解除
        curCombo = 0;

        // コンボを持続的に維持する設定をON
        enableDecComboSec = true;

        // コンボ解除
        GdUtil.Call(eventOnFinishCombo);

        // ミサイルリセット
        GdSingleton<MissileGenerator>.instance.ResetLaunch();
    }

    private void Update() {
        // コンボ持続時間減少
        if (curComboSec > 0 && enableDecComboSec) {
            // The grace timer only drains while enableDecComboSec is on, and ResetCombo turns it
            // back on. When the timer runs out ResetCombo runs once, as the timer stays at or
            // below 0 until AddCombo refills it.
            float time = Time.deltaTime;
            // スキル：鈍化
            if (GdSingleton<PlayerSkill>.instance.canEasyCombo) {
                // Easy combo halves the drain, so a 2 second grace lasts 4 seconds.
                time *= 0.5f;
            }
            curComboSec -= time;

            // コンボ猶予時間が無くなったら
            if (curComboSec <= 0) {
                // ミサイル連続発射を停止することでコンボをリセットする
                ResetCombo();
            }
        }

        // 盾の再構成
        if (canHaveShield && !hasShield) {
            // Counting runs only while the skill allows a shield that is down; reaching 0 raises
            // it with the recharge animation.
            rechargeShieldSec -= Time.deltaTime;
            // タイマーが0になったら
            if (rechargeShieldSec <= 0) {
                SetShield(true, true);

                SoundPlayer.Play(seRecharge, 0.6f);
            }
        }

        corHitStop.Update();

        // ミサイル発射待ち時間
        if (curWaitSec > 0) {
            // A shot pressed during the wait is remembered and fires on the first frame after the
            // wait has run out.
            curWaitSec -= Time.deltaTime;

            // 発射待ち時間中は予約ショットに対応
            if (MMInput.shot) { reserveShot = true; }
        }
        else {
            // ミサイル発射
            if (curHp > 0) {// HPがあったらミサイルを発射できる
                // 発射待ち時間
                if (MMInput.shot || reserveShot) {
                    // プレイヤープログレスパラメータ加算
                    PlayerProgressManager.AddCndShot();

                    reserveShot = false;

                    // 発射するとカメラ演出が入る
                    CameraShake.RandomShake(shotCamShakeAmp, shotCamShakeSec);
                    CameraKick.Kick(-Vector2.up, shotCamKickAmp, shotCamKickSec);

                    // 次の発射までの時間計算
                    curWaitSec = shotWaitSec;
                    // スキル：連射 - 距離
                    curWaitSec += GdSingleton<PlayerSkill>.instance.CalcLaunchSpeed(curCombo);
                    // 発射素早さは最低0.1秒を保持
                    curWaitSec = Mathf.Max(curWaitSec, 0.1f);

                    // 誘導ミサイルの発射
                    GdUtil.Call(eventOnShoot, curWaitSec * 0.9f);
                    // eventOnShoot listeners get 90% of the wait, e.g. 0.18 seconds for a 0.2
                    // second wait. Each shot spawns a new generator object and calls its Shot
                    // method at once.
                    GameObject go = InstantiateGameObject(pfbMissileGen);
                    PlayerShotGenerator gen = go.GetComponent<PlayerShotGenerator>();
                    gen.Shot();
                }
            }
        }
    }
}
