/*
 * Runs the achievement screen as one coroutine driven from Update. It builds the panel, fills the
 * three skill categories from the unlock manager's data, then plays the check marks earned this
 * run one after another. Each category achieved this run gets a Get button, and each press opens a
 * new-skill popup on a second coroutine that LoopBtnGet steps until every button is used. At
 * unlock level 0 with hasAchievedThisLevel set, the panel closes, commits this run's results and
 * starts a fresh MainLoop; otherwise it waits for Exit. The owner polls ended to know when it has
 * finished.
 */
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AchievementFlow : GdMonoBehaviour {
    [SerializeField] private GameObject pfbUi;
    [SerializeField] private GameObject pfbUiNewSkill;
    [SerializeField] private GameObject pfbCheck;
    [SerializeField, Space(10f)] private AudioClip seOpen;
    [SerializeField] private AudioClip seClose;
    [SerializeField] private AudioClip seCheck;
    [SerializeField] private AudioClip seBtnGetEnter;
    [SerializeField] private AudioClip sePressBtn;
    [SerializeField] private AudioClip seEnterExit;
    [SerializeField, Space(10f)] private AudioClip seCheer;
    [SerializeField] private AudioClip seFanfare;
    private GameObject goUi;
    private Animator animRoot;
    private Animator animExit;
    private Button btnExit;
    private readonly GdCoroutine mainLoop = new GdCoroutine();
    /// <summary>
    /// Category indices used for elems, results and the strType and items arrays; Num is the count,
    /// 3, and sizes those arrays.
    /// </summary>
    enum Type {
        Shot = 0,
        Backup,
        Shield,

        Num
    }
    /// <summary>
    /// Check rows per category in the prefab, check_01 to check_03; each unlock item's
    /// achievementNum must not exceed this, or the check and txt arrays are indexed out of range.
    /// </summary>
    readonly int itemNum = 3;
    private Sprite[] sprSkill;
    /// <summary>
    /// UI references for one category plus the skill it grants, all filled by SetUnlockedItem.
    /// </summary>
    private class UnlockElems {
        public GameObject[] check;
        public Text[] txt;
        public Image imgSkill;
        public GameObject reward;
        public Button btnGet;

        public PlayerSkillElement skill;
    }
    /// <summary>
    /// Per-category outcome of this run: whether the category was achieved now, and the hidden
    /// check marks that LoopCheck reveals in list order.
    /// </summary>
    private class Result {
        public bool hasAchievedThisTime = false;
        public List<GameObject> listChecks = new List<GameObject>();
    }
    private UnlockElems[] elems;
    private Result[] results;
    /// <summary>
    /// Set only when some row was achieved this run and not in an earlier one; MainLoop runs the
    /// check sequence only when it is set.
    /// </summary>
    private bool hasAchievedOneAtLeast;
    /// <summary>
    /// Get buttons not yet pressed: LoopBtnGet adds one per category achieved this run and each
    /// press subtracts one.
    /// </summary>
    private int btnNum;

    /// <summary>
    /// Mirrors mainLoop, so it turns true only once GdCoroutine reports MainLoop finished.
    /// </summary>
    public bool ended { get { return mainLoop.ended; } }

    private void Start() {
        // Loaded before MainLoop starts so that SetUnlockedItem can look up skill icons by sprite
        // name.
        sprSkill = Resources.LoadAll<Sprite>("Textures/UI/UI_Skill");

        mainLoop.Start(MainLoop());
    }

    private void Update() {
        // Only mainLoop is stepped here; corNewSkill is stepped from inside LoopBtnGet.
        mainLoop.Update();
    }

    /// <summary>
    /// Looks up each category's child objects by name under goUi, so it must run after MainLoop has
    /// instantiated goUi. It also creates the hidden check marks that LoopCheck later plays.
    /// </summary>
    private void SetUnlockedItem() {
        elems = new UnlockElems[(int)Type.Num];
        results = new Result[(int)Type.Num];
        for (int typeIdx = 0; typeIdx < (int)Type.Num; ++typeIdx) {
            elems[typeIdx] = new UnlockElems();
            elems[typeIdx].check = new GameObject[itemNum];
            elems[typeIdx].txt = new Text[itemNum];
            results[typeIdx] = new Result();
        }

        // Child names in the prefab in Type order; Transform.Find returns null for a name that
        // does not match, and the following .gameObject then throws.
        var strType = new string[] { "Shot", "Backup", "Sield" };
        var items = new MMUnlockItem[] {
            GdSingleton<MMUnlockManager>.instance.unlockItem_shot,
            GdSingleton<MMUnlockManager>.instance.unlockItem_backup,
            GdSingleton<MMUnlockManager>.instance.unlockItem_shield
        };

        for (int typeIdx = 0; typeIdx < (int)Type.Num; ++typeIdx) {
            var elem = elems[typeIdx];
            var parent = goUi.transform.Find(strType[typeIdx]).gameObject;

            for (int itemIdx = 0; itemIdx < itemNum; ++itemIdx) {
                var sb = new StringBuilder();
                // D2 zero-pads the one-based index: itemIdx 0 gives check_01, itemIdx 2 gives
                // check_03.
                sb.AppendFormat("check_{0:D2}", itemIdx + 1);
                elem.check[itemIdx] = parent.transform.Find(sb.ToString()).gameObject;
                elem.txt[itemIdx] = elem.check[itemIdx].GetComponentInChildren<Text>();
            }

            elem.imgSkill = parent.transform.Find("SkillIcon").GetComponent<Image>();
            elem.reward = parent.transform.Find("Reward").gameObject;
            elem.btnGet = parent.transform.Find("Btn_get").GetComponent<Button>();
            // Reward and Get start hidden; Reward comes back only if some row is still unachieved,
            // and Get is shown later by LoopCheck.
            elem.reward.SetActive(false);
            elem.btnGet.gameObject.SetActive(false);

            var db = items[typeIdx];
            if (db.hasAchievedThisTime) {
                results[typeIdx].hasAchievedThisTime = true;
            }

            // Only rows below achievementNum are filled; rows past it keep whatever state the
            // prefab gives them.
            for (int itemIdx = 0; itemIdx < db.achievementNum; ++itemIdx) {
                var row = db.GetAchievement(itemIdx);
                elem.check[itemIdx].SetActive(true);
                elem.txt[itemIdx].text = row.desc;
                elem.txt[itemIdx].fontSize = 25;
                // Three cases: a row achieved in an earlier run gets a check in its idle pose; a
                // row achieved this run gets a check set to Achievement_Check but disabled, hidden
                // and queued for LoopCheck; an unachieved row makes Reward visible.
                if (row.hasAchievedAlready) {
                    var go = InstantiateGameObject(pfbCheck);
                    go.transform.SetParent(elem.check[itemIdx].transform);
                    go.transform.localPosition = Vector2.zero;
                    go.transform.localScale = Vector2.one;
                    var anim = go.GetComponent<Animator> ();
                    anim.Play("Achievement_Checl_Idle");
                }
                else if (row.hasAchievedThisTime) {
                    var go = InstantiateGameObject(pfbCheck);
                    go.transform.SetParent(elem.check[itemIdx].transform);
                    go.transform.localPosition = Vector2.zero;
                    go.transform.localScale = Vector2.one;
                    var anim = go.GetComponent<Animator>();
                    anim.Play("Achievement_Check");
                    // With the animator disabled the check does not play until LoopCheck enables
                    // it and shows it.
                    anim.enabled = false;
                    go.SetActive(false);
                    results[typeIdx].listChecks.Add(go);

                    hasAchievedOneAtLeast = true;
                }
                else {
                    elem.reward.SetActive(true);
                }
            }
        }

        // Unlock level 0 offers the first set of three skills and any other level the second set,
        // each in Shot, Backup, Shield order.
        if (MMUnlockManager.instance.unlockLv == 0) {
            elems[0].skill = new PlayerSkillLaserShot();
            elems[1].skill = new PlayerSkillNapalm();
            elems[2].skill = new PlayerSkillExtraLife();
        }
        else {
            elems[0].skill = new PlayerSkillArcMine();
            elems[1].skill = new PlayerSkillMissileCurtain();
            elems[2].skill = new PlayerSkillDoubleShield();
        }

        elems[0].imgSkill.sprite = GetSkillSprite(elems[0].skill.spriteName);
        elems[1].imgSkill.sprite = GetSkillSprite(elems[1].skill.spriteName);
        elems[2].imgSkill.sprite = GetSkillSprite(elems[2].skill.spriteName);
    }

    /// <summary>
    /// Linear search by exact name; Array.Find returns null when no sprite matches.
    /// </summary>
    private Sprite GetSkillSprite(string name) {
        return Array.Find(sprSkill, (s) => { return s.name.Equals(name); });
    }

    /// <summary>
    /// SetUnlockedItem runs straight after the panel is created and while its intro animation
    /// plays, so the panel is already filled when the intro finishes.
    /// </summary>
    IEnumerator MainLoop() {
        goUi = InstantiateGameObject(pfbUi);
        goUi.transform.SetParent(UICommonRoot.instance.transform);
        goUi.transform.localScale = Vector2.one;
        animRoot = goUi.GetComponent<Animator>();
        animRoot.Play("Achievement_Root_In");

        SoundPlayer.Play(seOpen);


        SetUnlockedItem();

        yield return GdUtil.WaitEndOfAnim(animRoot);

        // Half a second after the intro the earned checks play; LoopCheck returns only after any
        // Get buttons it shows have all been used.
        if (hasAchievedOneAtLeast) {
            yield return 0.5f;
            yield return LoopCheck();
        }

        // In this case the panel closes itself, commits this run's results and queues a new
        // MainLoop with SetNext; the endless yield keeps this iterator from finishing while
        // GdCoroutine switches over.
        if (MMUnlockManager.instance.unlockLv == 0 && MMUnlockManager.instance.hasAchievedThisLevel) {
            yield return 0.5f;
            SoundPlayer.Play(seClose);
            animRoot.Play("Achievement_Root_Out");
            yield return GdUtil.WaitEndOfAnim(animRoot);
            Destroy(goUi);

            MMUnlockManager.instance.ConvertThisTimeToAlready();

            yield return 0.5f;
            mainLoop.SetNext(MainLoop());
            while (true) yield return null;
        }

        // Otherwise the Exit button is revealed, and its click is checked once per frame.
        animExit = goUi.transform.Find("EXIT").GetComponent<Animator>();
        btnExit = goUi.transform.Find("EXIT/Btn_exit").GetComponent<Button>();
        SoundPlayer.Play(seEnterExit);
        animExit.gameObject.SetActive(true);
        animExit.Play("Achievement_Exit_In");

        bool exit = false;
        btnExit.onClick.AddListener(() => {
            exit = true;
        });
        while (true) {
            yield return null;
            if (exit) break;
        }

        SoundPlayer.Play(seClose);
        animExit.Play("Achievement_Exit_Out");
        animRoot.Play("Achievement_Root_Out");
        yield return GdUtil.WaitEndOfAnim(animRoot);
        Destroy(goUi);

        MMUnlockManager.instance.ConvertThisTimeToAlready();
    }

    /// <summary>
    /// Categories are handled in Type order: each queued check is shown, its animator enabled and
    /// its animation awaited before the next one, then the Get button slides in if the category was
    /// achieved this run. Example: Shot with two new checks and Shield with one plays three check
    /// sounds in turn, and Shot's button appears before Shield's check.
    /// </summary>
    IEnumerator LoopCheck() {
        var hasBtn = false;
        for (int typeIdx = 0; typeIdx < (int)Type.Num; ++typeIdx) {
            var result = results[typeIdx];
            if (result.listChecks.Count == 0) continue;

            int i = 0;
            while (i < result.listChecks.Count) {
                var anim = result.listChecks[i].GetComponent<Animator>();

                anim.gameObject.SetActive(true);
                anim.enabled = true;
                SoundPlayer.Play(seCheck);

                yield return GdUtil.WaitEndOfAnim(anim);
                ++i;
            }

            if (result.hasAchievedThisTime) {
                SoundPlayer.Play(seBtnGetEnter);

                hasBtn = true;
                var anim = elems[typeIdx].btnGet.GetComponent<Animator>();
                anim.gameObject.SetActive(true);
                anim.enabled = true;
                anim.Play("Achievement_Get_In");
                yield return GdUtil.WaitEndOfAnim(anim);

                yield return 0.3f;
            }
        }
        // Once any button has appeared, all three Get animators are set to idle and control passes
        // to LoopBtnGet until every button is pressed.
        if (hasBtn) {
            for (int typeIdx = 0; typeIdx < (int)Type.Num; ++typeIdx) {
                var anim = elems[typeIdx].btnGet.GetComponent<Animator>();
                anim.Play("Achievement_Get_Idle");
            }

            yield return LoopBtnGet();
        }
    }

    private void OnClickGet_Shot() { OnClickGet_Common(Type.Shot); }
    private void OnClickGet_Backup() { OnClickGet_Common(Type.Backup); }
    private void OnClickGet_Shield() { OnClickGet_Common(Type.Shield); }
    /// <summary>
    /// Clicks are ignored while a popup is running, so only one new-skill popup exists at a time;
    /// disabling and hiding the button means each category is claimed once.
    /// </summary>
    private void OnClickGet_Common(Type type) {
        if (!corNewSkill.ended) return;

        elems[(int)type].btnGet.interactable = false;
        elems[(int)type].btnGet.gameObject.SetActive(false);
        corNewSkill.Start(LoopNewSkill(elems[(int)type].skill));
        --btnNum;
    }

    /// <summary>
    /// Listeners are added only for categories achieved this run, matching the btnNum count.
    /// Example: two buttons give btnNum 2; after the second press it is 0, but the loop keeps
    /// waiting until that popup has closed.
    /// </summary>
    IEnumerator LoopBtnGet() {
        var actions = new UnityAction[] {
            OnClickGet_Shot,
            OnClickGet_Backup,
            OnClickGet_Shield
        };

        for (int typeIdx = 0; typeIdx < (int)Type.Num; ++typeIdx) {
            if (results[typeIdx].hasAchievedThisTime) {
                ++btnNum;

                elems[typeIdx].btnGet.onClick.AddListener(actions[typeIdx]);
            }
        }

        while (btnNum > 0 || !corNewSkill.ended) {
            // Stepped here because Update only advances mainLoop.
            corNewSkill.Update();
            yield return null;
        }
    }

    private GdCoroutine corNewSkill = new GdCoroutine();

    /// <summary>
    /// Moves the achievement panel out, shows a popup built from the skill's sprite, name and
    /// description, and waits for its exit button. It then removes the popup and plays the panel
    /// back in before ending, which lets the next Get press through.
    /// </summary>
    IEnumerator LoopNewSkill(PlayerSkillElement skill) {
        animRoot.Play("Achievement_Root_Out");
        yield return GdUtil.WaitEndOfAnim(animRoot);

        var go = InstantiateGameObjectAsChildUI(pfbUiNewSkill, UICommonRoot.instance.gameObject);

        var icon = go.transform.Find("SkillIcon").GetComponent<Image>();
        var txtName = go.transform.Find("Text_Skill_Name").GetComponent<Text>();
        var txtDesc = go.transform.Find("Text_Skill_Explane").GetComponent<Text>();
        var btnExit = go.transform.Find("Btn_exit").GetComponent<Button>();

        var exit = false;

        icon.sprite = GetSkillSprite(skill.spriteName);
        txtName.text = skill.entryName;
        txtDesc.text = skill.description;

        btnExit.onClick.AddListener(() => {
            exit = true;
            SoundPlayer.Play(sePressBtn);
        });

        var anim = go.GetComponent<Animator>();
        anim.Play("NewSkill_In");
        SoundPlayer.Play(seOpen);

        yield return GdUtil.WaitEndOfAnim(anim);

        SoundPlayer.Play(seFanfare);

        yield return 0.2f;

        SoundPlayer.Play(seCheer);

        while (true) {
            yield return null;
            if (exit) break;
        }

        anim.Play("NewSkill_Out");

        yield return GdUtil.WaitEndOfAnim(anim);

        Destroy(go);

        SoundPlayer.Play(seClose);

        animRoot.Play("Achievement_Root_In");
        yield return GdUtil.WaitEndOfAnim(animRoot);
    }
}
