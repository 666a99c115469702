/*
 * Shows a yes/no confirmation dialog. Awake instantiates the dialog prefab under the common UI
 * root, looks up its buttons and text by child name, and starts MainFlow on a GdCoroutine that
 * Update advances once per frame. MainFlow plays the in animation and waits for either button,
 * raising eventOnYes only for Yes. It then plays the out animation and destroys the dialog; ended
 * reports when that coroutine has finished.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class ConfirmFlow : GdMonoBehaviour {
  public event System.Action eventOnYes;

  public bool ended {
    get {
      return mainFlow.ended;
    }
  }

  public void SetText(string str) {
    // txt is looked up in Awake, so this only works once Awake has run.
    txt.text = str;
  }

  void Awake() {
    goUi = InstantiateGameObjectAsChildUI(pfbUiConfirm, UICommonRoot.instance.gameObject);

    anim = goUi.GetComponent<Animator>();
    Transform root = goUi.transform;
    btnYes = root.Find("Btn_yes").GetComponent<Button>();
    btnNo  = root.Find("Btn_no" ).GetComponent<Button>();
    txt    = root.Find("text"   ).GetComponent<Text>();

    mainFlow.Start(MainFlow());
  }
  // Update is called once per frame
  void Update () {
    mainFlow.Update();
  }

  IEnumerator MainFlow() {
    anim.Play("Confirm_In");
    SoundPlayer.Play(seIn);
    yield return GdUtil.WaitEndOfAnim(anim);

    bool finished = false;

    // Listeners are added only after the in animation ends, so presses during it do nothing.
    btnYes.onClick.AddListener(()=>{
      GdUtil.Call(eventOnYes);
      finished = true;
      SoundPlayer.Play(seBtn);
    });
    btnNo.onClick.AddListener(()=>{
      finished = true;
      SoundPlayer.Play(seBtn);
    });

    while(true) {
      yield return null;
      if(finished) {
        break;
      }
    }
    // Presses during the out animation do nothing.
    btnYes.onClick.RemoveAllListeners();
    btnNo.onClick.RemoveAllListeners();

    SoundPlayer.Play(seOut);
    anim.Play("Confirm_Out");
    yield return GdUtil.WaitEndOfAnim(anim);

    Destroy(goUi);
  }
  GameObject goUi = null;
  Animator anim = null;
  Button btnYes = null;
  Button btnNo = null;
  Text txt = null;

	[SerializeField]
	GameObject pfbUiConfirm = null;
  GdCoroutine mainFlow = new GdCoroutine();

  [SerializeField]
  AudioClip seIn = null;
  [SerializeField]
  AudioClip seOut = null;
  [SerializeField]
  AudioClip seBtn = null;
}
