/*
 * Runs a two-step tutorial. It spawns a tutorial canvas and a Spine picture, shows the move step
 * until the player has moved for 3 seconds in total, then shows the shoot step until 5 shots are
 * fired, then destroys both objects and sets ended. Open must be called first to build the objects
 * and start MainLoop, which Update advances each frame. StartPict stores curIdx, so each EndPict
 * plays the exit animation for the step that its StartPict opened.
 */
using UnityEngine;
using Spine.Unity;
using System;
using System.Collections;

public class HowToPlay : GdSingleton<HowToPlay> {
    [SerializeField] GameObject pfbCanvasTutorial;
    [SerializeField] GameObject pfbSpinePict;

    // se
    [Header("SE")]
    [SerializeField] AudioClip seIn;
    [SerializeField] AudioClip seOut;

    GameObject goCanvas;
    GameObject goSpinePict;
    Animator anim;
    GameObject[] goPict;
    SkeletonAnimation sklAnim;
    Animator animSpine;

    // flags
    static readonly string key_played_tutorial = "played_tutorial";
    /// <summary>
    /// GetInt returns 0 when the key is absent, so a fresh install counts as not played.
    /// </summary>
    public static bool hasPlayed { get {
        return PlayerPrefs.GetInt(key_played_tutorial, 0) != 0;
    } }
    /// <summary>
    /// Set false by Open and true only after both objects are destroyed; it is static so other code
    /// can poll it.
    /// </summary>
    public static bool ended { get; private set; }

    // cur
    int curIdx;

    // other
    readonly int pictNum = 2;
    GdCoroutine mainLoop = new GdCoroutine();

    public static void Open () {
        instance._Open();
    }
    void _Open () {
        ended = false;
        goCanvas = InstantiateGameObject(pfbCanvasTutorial);
        var canvas = goCanvas.GetComponent<Canvas>();
        canvas.worldCamera = Camera.main;
        canvas.sortingLayerName = "BG_front";
        anim = goCanvas.GetComponentInChildren<Animator>();
        goPict = new GameObject[pictNum];
        // Pictures are found by child name under the Animator's transform. Index 0 is the move
        // step and 1 the shoot step, matching the curIdx cases.
        goPict[0] = anim.transform.FindChild("Tutorial01").gameObject;
        goPict[1] = anim.transform.FindChild("Tutorial02").gameObject;

        goSpinePict = InstantiateGameObject(pfbSpinePict);
        sklAnim = goSpinePict.GetComponentInChildren<SkeletonAnimation>();
        animSpine = goSpinePict.GetComponentInChildren<Animator>();

        mainLoop.Start(MainLoop());
    }

    void Update () {
        mainLoop.Update();
    }

    IEnumerator MainLoop () {
        // The flag is saved before the steps run, so leaving partway through still counts as
        // played.
        PlayerPrefs.SetInt(key_played_tutorial, 1);
        PlayerPrefs.Save();

        yield return HowToMove();
        yield return HowToShoot();

        Destroy(goCanvas);
        Destroy(goSpinePict);

        GC.Collect();
        ended = true;
    }

    IEnumerator HowToMove () {
        yield return StartPict(0);

        float sec = 0f;
        Vector2 pos = GameManager.playerPos;
        while (true) {
            // Time is added only on frames where the player's position changed since the last
            // frame, so standing still pauses the count. For example, 180 moving frames at 1/60 s
            // reach 3 s.
            if (pos != GameManager.playerPos) {
                pos = GameManager.playerPos;
                sec += Time.deltaTime;
                if (sec >= 3f) break;
            }

            yield return null;
        }

        yield return EndPict();
    }

    IEnumerator HowToShoot () {
        yield return StartPict(1);

        int shotNum = 0;
        // The handler ignores its float argument and only counts calls. It is removed after the
        // fifth shot so it does not keep counting afterward.
        Action<float> e = (f) => { shotNum++; };
        GameManager.AddEventOnShoot(e);

        while (true) {
            if (shotNum >= 5) break;

            yield return null;
        }

        GameManager.RemoveEventOnShoot(e);

        yield return EndPict();
    }

    IEnumerator StartPict (int idx) {
        curIdx = idx;
        // Only the current step's picture stays active.
        for (int i = 0; i < goPict.Length; i++) {
            goPict[i].SetActive(curIdx == i);
        }
        anim.Play("TutorialIn");
        SoundPlayer.Play(seIn);

        switch (curIdx) {
        case 0:
            animSpine.Play("TutorialPictIn");
            sklAnim.AnimationName = "Tutorial_01";
            break;
        case 1:
            animSpine.Play("TutorialPict02In");
            sklAnim.AnimationName = "Tutorial_02";
            break;
        }

        // The yield comes before the check, so the end test first runs on the frame after Play.
        while (true) {
            yield return null;
            if (GdUtil.IsEndOfAnim(anim)) break;
        }
    }

    IEnumerator EndPict () {
        anim.Play("TutorialOut");
        SoundPlayer.Play(seOut);

        switch (curIdx) {
        case 0:
            animSpine.Play("TutorialPict01Out");
            break;
        case 1:
            animSpine.Play("TutorialPict02Out");
            break;
        }

        while (true) {
            yield return null;
            if (GdUtil.IsEndOfAnim(anim)) break;
        }
    }
}
