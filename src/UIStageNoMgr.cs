/*
 * Spawns a stage-number banner that shows the stage and zone digits, adds the clear mark only for
 * ClearStage, and tints every sprite by stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStageNoMgr : GdSingleton<UIStageNoMgr> {
    [SerializeField]    GameObject      pfbStageNo;
    [SerializeField]    Sprite[]        sprNo;

    GameObject      goStageNo;

    SpriteRenderer  sprNum01;
    SpriteRenderer  sprNum02;

    void Start () {

    }

    public static void StartStage(int stage, int zone) {
        instance._StartStage(stage, zone, false);
    }
    public static void ClearStage(int stage, int zone) {
        instance._StartStage(stage, zone, true);
    }

    /// <summary>
    /// Each call instantiates a new banner and overwrites goStageNo and the digit fields. Both
    /// numbers are clamped to 0–9, so sprNo needs at least ten sprites. Stage 0 and stages 5 to 9
    /// fall into the default case and share stage 1's color.
    /// </summary>
    void _StartStage(int stage, int zone, bool enableClear) {
        goStageNo  = InstantiateGameObject(pfbStageNo);
        sprNum01   = goStageNo.transform.FindChild("StageNumAnimRoot/StageNum01").GetComponent<SpriteRenderer>();
        sprNum02   = goStageNo.transform.FindChild("StageNumAnimRoot/StageNum02").GetComponent<SpriteRenderer>();
        GameObject goClear  = goStageNo.transform.Find("StageNumAnimRoot/clear").gameObject;
        goClear.SetActive(enableClear);

        stage = Mathf.Clamp(stage, 0, 9);
        zone  = Mathf.Clamp(zone , 0, 9);
        sprNum01.sprite = sprNo[stage];
        sprNum02.sprite = sprNo[zone];

        Color color;
        switch (stage) {
        default:
        case 1: color = new Color32(  0, 155, 155, 255); break;
        case 2: color = new Color32(144, 100, 199, 255); break;
        case 3: color = new Color32(107, 134, 255, 255); break;
        case 4: color = new Color32(253,  45, 137, 255); break;
        }
        SpriteRenderer[] renderers = goStageNo.transform.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer renderer in renderers) {
            renderer.color = color;
        }
    }
}
