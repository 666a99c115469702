/*
 * Shows the game-over or all-clear screen. Start builds the UI and the player figure, fills two
 * score pages from the stage, progress and skill managers, and wires the buttons; MainLoop then
 * plays the intro and steps subLoop until it ends. subLoop normally waits for Retry or Title, but
 * the achievement button and paging past the last score page replace it with a sub-flow that hides
 * the screen, runs the achievement screen or the upgrade flow, restores the screen and queues the
 * waiting loop again. Animation events arrive through GameOverAnimEvent and choose sounds in
 * OnEvent, and the owner reads ended and retry afterwards.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class GameOverFlow : GdMonoBehaviour {
    [SerializeField] private GameObject pfbUi;
    [SerializeField] private GameObject pfbPlayer;
    [SerializeField] private GameObject pfbUnlockFlow;
    [SerializeField] private GameObject pfbAchievementFlow;
    [SerializeField] private Sprite sprIndicatorOn;
    [SerializeField] private Sprite sprIndicatorOff;
    [SerializeField, Space(10f)] private AudioClip seChangeScorePage;
    [SerializeField] private AudioClip sePressButton;
    [SerializeField] private AudioClip seGameOver;
    [SerializeField] private AudioClip seScore;
    [SerializeField] private AudioClip seAchieveBtn;
    [SerializeField] private AudioClip seUnlocked;
    [SerializeField] private AudioClip seEnterBtn;

    private Animator animRoot;
    private Animator animArrow;
    private Animator animPlayer;
    private GameObject goUi;
    private GameObject goPlayer;
    private GameObject goUnlock;
    private GameObject goBtn;
    private GameObject goScore;
    /// <summary>
    /// mainLoop is stepped from Update; subLoop is stepped only inside MainLoop's waiting loop.
    /// </summary>
    private GdCoroutine mainLoop = new GdCoroutine();
    private GdCoroutine subLoop = new GdCoroutine();

    /// <summary>
    /// ended is set once subLoop finishes after Retry or Title; retry records whether Retry was the
    /// button pressed.
    /// </summary>
    public bool ended { get; private set; }
    public bool retry { get; private set; }

    private Button btnRetry;
    private Button btnTitle;
    private Button btnAchievement;
    private Button btnArrowL;
    private Button btnArrowR;
    /// <summary>
    /// Pages 0 and 1 show scores; page 2 is reached with the right arrow on page 1 and opens the
    /// skill tree.
    /// </summary>
    private int curScorePage;
    private readonly int scorePageNum = 2;
    private GameObject[] goScores;
    private Image[] imgIndicators;

    /// <summary>
    /// Copied from the unlock manager when MainLoop starts and cleared after the achievement screen
    /// closes, so Retry and Title show again on return.
    /// </summary>
    private bool hasAchievedThisTime;

    private void Awake() {
    }

    /// <summary>
    /// Set by Retry or Title; SubLoop polls it and ends.
    /// </summary>
    private bool press;

    /// <summary>
    /// Handles the integer from animation events on the root animator: 0 plays the game-over sound,
    /// 1 the score sound, 2 the unlocked sound if something was achieved this run and the
    /// achievement-button sound otherwise, 3 the enter sound only when nothing was achieved; any
    /// other value does nothing.
    /// </summary>
    private void OnEvent(int param0) {
        if (param0 == 0) {
            SoundPlayer.Play(seGameOver);
        }
        else if (param0 == 1) {
            SoundPlayer.Play(seScore);
        }
        else if (param0 == 2) {
            SoundPlayer.Play(GdSingleton<MMUnlockManager>.instance.hasAchievedThisTime ? seUnlocked : seAchieveBtn);
        }
        else if (param0 == 3) {
            if (!GdSingleton<MMUnlockManager>.instance.hasAchievedThisTime) {
                SoundPlayer.Play(seEnterBtn);
            }
        }
    }

    void Start() {
        MainFlow.EnableUIGameUpper(true);
        PauseFlow.EnablePauseButton(false);

        goUi = InstantiateGameObject(pfbUi);
        goUi.transform.SetParent(UICommonRoot.instance.transform);
        goUi.transform.localPosition = Vector2.zero;
        goUi.transform.localScale = Vector2.one;
        // Kept inactive until MainLoop has set the fade and chosen between the Unlock and button
        // groups.
        goUi.SetActive(false);

        goPlayer = InstantiateGameObject(pfbPlayer);
        animPlayer = goPlayer.GetComponent<Animator>();

        animRoot = goUi.GetComponent<Animator>();
        var ev = animRoot.GetComponent<GameOverAnimEvent>();
        // Hooked to the root animator so sounds follow the clip's own event timing.
        ev.onEvent += OnEvent;

        // On all-clear the header text is swapped; further down Retry is hidden and Title is
        // centred.
        if (StageManager.allStageCleared) {
            animRoot.transform.Find("GameOver/text").gameObject.SetActive(false);
            animRoot.transform.Find("GameOver/AllClear_text").gameObject.SetActive(true);
        }

        animArrow = animRoot.transform.Find("Score/arrow").GetComponent<Animator>();
        btnArrowL = animArrow.transform.Find("arrowL").GetComponent<Button>();
        btnArrowR = animArrow.transform.Find("arrowR").GetComponent<Button>();
        goUnlock = animRoot.transform.Find("Unlock").gameObject;
        goScore = animRoot.transform.Find("Score").gameObject;
        goBtn = animRoot.transform.Find("Btn").gameObject;
        goUnlock.SetActive(false);

        goScores = new GameObject[scorePageNum];
        imgIndicators = new Image[scorePageNum];

        goScores[0] = goScore.transform.Find("Scores/Score01").gameObject;
        goScores[1] = goScore.transform.Find("Scores/Score02").gameObject;
        imgIndicators[0] = animRoot.transform.Find("Score/Indicator/IndicatorL").GetComponent<Image>();
        imgIndicators[1] = animRoot.transform.Find("Score/Indicator/IndicatorR").GetComponent<Image>();

        var txt01_1 = goScores[0].transform.Find("Zone/value").GetComponent<Text>();
        var txt01_2 = goScores[0].transform.Find("Kills/value").GetComponent<Text>();
        var txt01_3 = goScores[0].transform.Find("MaxCombo/value").GetComponent<Text>();
        var txt01_4 = goScores[0].transform.Find("Exp/value").GetComponent<Text>();
        var txt02_1 = goScores[1].transform.Find("ShotLv/value").GetComponent<Text>();
        var txt02_2 = goScores[1].transform.Find("BackupLv/value").GetComponent<Text>();
        var txt02_3 = goScores[1].transform.Find("SieldLv/value").GetComponent<Text>();
        var txt02_4 = goScores[1].transform.Find("SieldBreak/value").GetComponent<Text>();

        var sb = new StringBuilder();
        // Zone reads stage-zone, e.g. stage 3 zone 2 gives ": 3-2".
        sb.AppendFormat(": {0}-{1}", StageManager.instance.stageNo, StageManager.instance.zoneNo);
        txt01_1.text = sb.ToString();

        sb = new StringBuilder();
        sb.AppendFormat(": {0}", PlayerProgressManager.kills);
        txt01_2.text = sb.ToString();

        sb = new StringBuilder();
        sb.AppendFormat(": {0}", PlayerProgressManager.maxCombo);
        txt01_3.text = sb.ToString();

        sb = new StringBuilder();
        sb.AppendFormat(": {0}", PlayerProgressManager.exp);
        txt01_4.text = sb.ToString();

        sb = new StringBuilder();
        sb.AppendFormat(": Lv {0}", PlayerSkill.instance.shotSpeedLv);
        txt02_1.text = sb.ToString();

        sb = new StringBuilder();
        sb.AppendFormat(": Lv {0}", PlayerSkill.instance.backupMissileLv);
        txt02_2.text = sb.ToString();

        sb = new StringBuilder();
        sb.AppendFormat(": Lv {0}", PlayerSkill.instance.shieldLv); ;
        txt02_3.text = sb.ToString();

        sb = new StringBuilder();
        sb.AppendFormat(": {0}", PlayerProgressManager.cntShieldBreak);
        txt02_4.text = sb.ToString();


        // Adds the main camera's position to the prefab's position so the figure is placed
        // relative to the current view; assigning the Vector2 sum sets z to 0.
        Vector2 pos = goPlayer.transform.position;
        pos += (Vector2)Camera.main.transform.position;
        goPlayer.transform.position = pos;

        btnRetry = goUi.transform.Find("Btn/Btn_retry").GetComponent<Button>();
        btnTitle = goUi.transform.Find("Btn/Btn_title").GetComponent<Button>();
        btnAchievement = goUi.transform.Find("BtnAchievement").GetComponent<Button>();

        if (StageManager.allStageCleared) {
            btnRetry.gameObject.SetActive(false);

            // Title's anchored x is zeroed so it sits in the middle once Retry is hidden.
            var rt = btnTitle.transform as RectTransform;
            var pos2 = rt.anchoredPosition;
            pos2.x = 0f;
            rt.anchoredPosition = pos2;
        }

        btnRetry.onClick.AddListener(() => {
            retry = true;
            press = true;
            SoundPlayer.Play(sePressButton);
        });

        btnTitle.onClick.AddListener(() => {
            press = true;
            SoundPlayer.Play(sePressButton);
        });

        btnArrowL.onClick.AddListener(() => {
            ScorePageDown();
            SoundPlayer.Play(seChangeScorePage);
        });

        btnArrowR.onClick.AddListener(() => {
            ScorePageUp();
            SoundPlayer.Play(seChangeScorePage);
        });

        // Replaces whatever subLoop is running with the achievement sub-flow; MainLoop goes on
        // stepping it.
        btnAchievement.onClick.AddListener(() => {
            subLoop.Start(SubLoopAchievement());
            SoundPlayer.Play(sePressButton);
        });

        mainLoop.Start(MainLoop());
        PauseFlow.EnablePauseButton(false);
    }

    private void Update() {
        mainLoop.Update();
    }

    /// <summary>
    /// Spawns the unlock prefab as a child and polls each frame until Unity reports it destroyed,
    /// then queues a new MainLoop.
    /// </summary>
    private IEnumerator UnlockFlow() {
        var go = InstantiateGameObjectAsChild(pfbUnlockFlow);

        while (true) {
            yield return null;

            if (go == null) break;
        }

        mainLoop.SetNext(MainLoop());
    }

    /// <summary>
    /// When something was achieved this run, the Unlock group replaces the Retry and Title group,
    /// and its own idle animation plays after the intro.
    /// </summary>
    private IEnumerator MainLoop() {
        hasAchievedThisTime = GdSingleton<MMUnlockManager>.instance.hasAchievedThisTime;
        if (hasAchievedThisTime) {
            goUnlock.SetActive(true);
            goBtn.SetActive(false);
        }

        UIFadeBack.Fade(0f);
        UIFadeBack.SetTransparent();
        goUi.SetActive(true);

        animRoot.enabled = true;
        animRoot.Play("GameOver_In");
        yield return GdUtil.WaitEndOfAnim(animRoot);
        if (hasAchievedThisTime) {
            animRoot.Play("GameOver_Ach_Idle");
        }
        animArrow.gameObject.SetActive(true);

        SetScorePage(0);

        subLoop.Start(SubLoop());

        // Steps subLoop after each frame's yield and raises ended as soon as it finishes, which
        // SubLoop does after Retry or Title.
        while (true) {
            yield return null;
            subLoop.Update();

            if (subLoop.ended) {
                break;
            }
        }
        ended = true;
    }

    IEnumerator SubLoop() {
        while (true) {
            yield return null;


            if (press) break;
        }

    }
    /// <summary>
    /// Shared opening of both sub-flows: plays the root and player out animations, waits only for
    /// the root one, then hides the UI.
    /// </summary>
    IEnumerator SubLoopBegin() {
        animRoot.Play("GameOver_Out");
        animPlayer.Play("GameOver_Player_Out");
        yield return GdUtil.WaitEndOfAnim(animRoot);
        goUi.SetActive(false);
    }
    /// <summary>
    /// Restores the UI with the group that hasAchievedThisTime selects, plays both in animations
    /// and queues SubLoop with SetNext; the endless yield keeps this iterator from finishing, since
    /// MainLoop stops as soon as subLoop ends.
    /// </summary>
    IEnumerator SubLoopEnd() {
        goUi.SetActive(true);
        goBtn.SetActive(!hasAchievedThisTime);
        goUnlock.SetActive(hasAchievedThisTime);

        animRoot.Play("GameOver_In_02");
        animPlayer.Play("GameOver_Player_In");
        yield return GdUtil.WaitEndOfAnim(animRoot);
        subLoop.SetNext(SubLoop());
        while (true) yield return null;
    }

    /// <summary>
    /// Waits for AchievementFlow.ended, destroys it, and clears hasAchievedThisTime so that
    /// SubLoopEnd shows Retry and Title.
    /// </summary>
    IEnumerator SubLoopAchievement() {
        yield return SubLoopBegin();

        var flow = InstantiateGameObjectAsChild(pfbAchievementFlow).GetComponent<AchievementFlow>();

        while (true) {
            yield return null;
            if (flow.ended) break;
        }

        Destroy(flow.gameObject);
        hasAchievedThisTime = false;

        yield return SubLoopEnd();
    }

    /// <summary>
    /// PlayerUpgradeFlow is stepped by hand each frame until its Update returns true; afterwards
    /// pause stays off and the view goes back to score page 1 with its arrows.
    /// </summary>
    IEnumerator SubLoopSkillTree() {
        yield return SubLoopBegin();

        var flow = new PlayerUpgradeFlow(true);
        while (true) {
            yield return null;

            if (flow.Update()) break;
        }

        PauseFlow.EnablePauseButton(false);
        SetScorePage(1);
        yield return SubLoopEnd();
    }

    void ScorePageUp() {
        SetScorePage(curScorePage + 1);
    }

    void ScorePageDown() {
        SetScorePage(curScorePage - 1);
    }

    /// <summary>
    /// Stores pageNum before acting, so any value other than 0, 1 or 2 changes only curScorePage.
    /// Arrows are hidden where no move applies: left on page 0, both on page 2 while the skill tree
    /// runs.
    /// </summary>
    void SetScorePage(int pageNum) {
        curScorePage = pageNum;
        switch (pageNum) {
            case 0:
                goScores[0].SetActive(true);
                goScores[1].SetActive(false);
                btnArrowL.gameObject.SetActive(false);
                btnArrowR.gameObject.SetActive(true);
                imgIndicators[0].sprite = sprIndicatorOn;
                imgIndicators[1].sprite = sprIndicatorOff;
                break;
            case 1:
                goScores[0].SetActive(false);
                goScores[1].SetActive(true);
                btnArrowL.gameObject.SetActive(true);
                btnArrowR.gameObject.SetActive(true);
                imgIndicators[0].sprite = sprIndicatorOff;
                imgIndicators[1].sprite = sprIndicatorOn;
                break;
            case 2:
                btnArrowL.gameObject.SetActive(false);
                btnArrowR.gameObject.SetActive(false);
                subLoop.Start(SubLoopSkillTree());
                break;
        }
    }
}
