/*
 * Runs the pause menu. Pressing the pause button, or the app being suspended while that button
 * shows, calls EnterPause, which stops game time and starts LoopPause. That coroutine builds the
 * menu, hosts the settings overlay when asked, and waits for Continue before restoring time and
 * the button. Retry and Title open LoopConfirm on a second coroutine, which rewires the Yes and No
 * buttons for that choice. Both coroutines are GdCoroutine objects advanced only from Update.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class PauseFlow : GdSingleton<PauseFlow>
{
    [SerializeField] GameObject pfbUiPause;
    [SerializeField] Button btnPause;
    [SerializeField] GameObject pfbSettingsFlow;
    [Header("SE")]
    [SerializeField] AudioClip seIn;
    [SerializeField] AudioClip seOut;
    [SerializeField] AudioClip seBtn;
    GameObject goPause;
    Button btnContinue;
    Button btnRetry;
    Button btnTitle;
    Button btnSettings;
    Button btnConfirmYes;
    Button btnConfirmNo;
    enum ConfirmType
    {
        Retry,
        Title,
    }
    Animator anim;
    Text txtConfirm;
    GdCoroutine loopPause = new GdCoroutine();
    GdCoroutine loopConfirm = new GdCoroutine();

    //----------------

    public static void EnablePauseButton(bool enable)
    {
        instance.btnPause.gameObject.SetActive(enable);
    }

    /// <summary>
    /// The active check keeps a suspend from stacking a second pause, since EnterPause hides the
    /// button, and from pausing while the button is hidden through EnablePauseButton.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        // pause時にボタンが有効やったら
        if(pause && btnPause.IsActive())
        {
            // ポーズに入る
            EnterPause(null);
        }
    }

    void EnterPause(BaseEventData data)
    {
        // ポーズボタンを無効に
        EnablePauseButton(false);

        // ゲームポーズ
        GdTimeManager.paused = true;

        // playerの動きを止める
        GameManager.ResetPlayerMove();

        // SE
        SoundPlayer.Play(seBtn);
        SoundPlayer.Play(seIn);

        // ポーズループ開始
        loopPause.Start(LoopPause());
    }

    //----------------

    void Start()
    {
        var evEnter = new EventTrigger.Entry();
        evEnter.eventID = EventTriggerType.PointerDown;
        // Pause fires on pointer down, through an EventTrigger that the pause button must already
        // carry.
        evEnter.callback.AddListener(EnterPause);

        var evTrigger = btnPause.GetComponent<EventTrigger>();
        evTrigger.triggers.Add(evEnter);
    }
    void Update()
    {
        loopPause.Update();
        loopConfirm.Update();
    }

    IEnumerator LoopPause()
    {
        // UIを暗く
        UIFadeBack.Fade(0);
        UIFadeBack.SetTransparent();

        // These locals are set by the button listeners below and polled by the loop once per
        // frame, after each yield.
        bool pressedContinue = false;
        bool settings = false;

        // UI生成
        goPause = InstantiateGameObject(pfbUiPause);

        // UI取得
        anim = goPause.GetComponentInChildren<Animator>();
        // The paths must match the pause prefab's hierarchy; a missing child throws here.
        btnContinue = goPause.transform.Find("PauseAnimRoot/Btn_continue").GetComponent<Button>();
        btnSettings = goPause.transform.Find("PauseAnimRoot/BtnSettings").GetComponent<Button>();
        btnRetry = goPause.transform.Find("PauseAnimRoot/Btn/Btn_retry")
                    .GetComponent<Button>();
        btnTitle = goPause.transform.Find("PauseAnimRoot/Btn/Btn_title")
                    .GetComponent<Button>();
        btnConfirmNo = goPause.transform.Find("PauseAnimRoot/Confirm/Btn_no")
                    .GetComponent<Button>();
        btnConfirmYes = goPause.transform.Find("PauseAnimRoot/Confirm/Btn_yes")
                    .GetComponent<Button>();
        txtConfirm = goPause.transform.Find("PauseAnimRoot/Confirm/text")
                    .GetComponent<Text>();

        // ボタン設定
        btnContinue.onClick.AddListener(()=>{
            pressedContinue = true;
            SoundPlayer.Play(seBtn);
        });
        btnRetry.onClick.AddListener(()=>{
            loopConfirm.Start(LoopConfirm(ConfirmType.Retry));
            SoundPlayer.Play(seBtn);
        });
        btnTitle.onClick.AddListener(()=>{
            loopConfirm.Start(LoopConfirm(ConfirmType.Title));
            SoundPlayer.Play(seBtn);
        });
        btnSettings.onClick.AddListener(()=>{
            settings = true;
            SoundPlayer.Play(seBtn);
        });

        // ボタンが押されるまでループ
        while(true)
        {
            yield return null;

            // 設定ボタンを押されたら
            if(settings)
            {
                // ポーズメニューを削除
                goPause.SetActive(false);

                // 設定overlayを生成
                var flow = InstantiateGameObjectAsChild(pfbSettingsFlow)
                            .GetComponent<SettingsFlow>();

                // ループ終了まで待機
                while(true)
                {
                    yield return null;
                    if(flow.ended)
                        break;
                }

                // overlay削除
                settings = false;
                // The overlay is destroyed only after SettingsFlow reports ended; meanwhile the
                // menu stays hidden, and it is shown again with the in sound.
                Destroy(flow.gameObject);

                // ポーズメニューを再表示
                goPause.SetActive(true);
                SoundPlayer.Play(seIn);
            }

            // 再開ボタンが押されたら
            if(pressedContinue)
                break;
        }

        // Resuming mirrors EnterPause: the menu is removed, the button returns, time restarts,
        // player movement is reset and the backdrop is cleared.
        Destroy(goPause);

        // ポーズボタンを有効に
        EnablePauseButton(true);

        // ゲームを再開
        GdTimeManager.paused = false;
        GameManager.ResetPlayerMove();

        UIFadeBack.Clear();
    }

    IEnumerator LoopConfirm(ConfirmType type)
    {
        // アニメーション
        anim.Play("Confirm_In");
        SoundPlayer.Play(seIn);

        // 閉じるボタンが押されたら
        bool ended = false;
        // Listeners of an earlier opening are dropped first, so that Yes runs only this dialog's
        // action.
        btnConfirmNo.onClick.RemoveAllListeners();
        btnConfirmYes.onClick.RemoveAllListeners();
        btnConfirmNo.onClick.AddListener(()=>{
            SoundPlayer.Play(seBtn);
            ended = true;
        });

        // yesボタンの設定
        switch(type)
        {
            case ConfirmType.Retry:
                btnConfirmYes.onClick.AddListener(()=>{
                    SoundPlayer.Play(seBtn);
                    GdSingleton<MainFlow>.instance.Retry();
                });
                // Only Lang.JP gets the Japanese text; every other language gets English.
                if(GameManager.lang == Lang.JP)
                    txtConfirm.text =  "1−1からやりなおします\nよろしいですか？";
                else
                    txtConfirm.text =  "Restart the game\nAre you sure?";
            break;
            case ConfirmType.Title:
                btnConfirmYes.onClick.AddListener(()=>{
                    SoundPlayer.Play(seBtn);
                    GdSingleton<MainFlow>.instance.GoToTitle();
                });
                if(GameManager.lang == Lang.JP)
                    txtConfirm.text = "タイトル画面に戻ります\nよろしいですか？";
                else
                    txtConfirm.text = "Go back to title\nAre you sure?";
            break;
        }

        // ボタンが押されるまで待機
        while(true)
        {
            // Only No sets ended; Yes hands off to MainFlow and leaves the dialog open.
            yield return null;
            if(ended)
                break;
        }

        // 閉じるアニメ
        anim.Play("Confirm_Out");
        SoundPlayer.Play(seOut);
        while(true)
        {
            yield return null;
            // The dialog coroutine ends once GdUtil.IsEndOfAnim reports the close animation
            // finished.
            if(GdUtil.IsEndOfAnim(anim))
                break;
        }
    }
}
