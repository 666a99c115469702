/*
 * Builds a panel under UIUnlockRoot that lists up to three achievements of an unlock item, each
 * with its description and an achieved toggle, and destroys the panel along with this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUnlockItemCtrl : GdMonoBehaviour {
    [SerializeField]    GameObject pfbUi;

    GameObject goUi;
    Text[]     txtAchievement;
    Toggle[]   tglAchievement;

    readonly int itemMax = 3;

    /// <summary>
    /// Rows are found by the child names Achievement0 to Achievement2, and each row's toggle is
    /// found inside it.
    /// </summary>
    void Awake() {
        goUi = InstantiateGameObject(pfbUi);
        goUi.transform.SetParent(UIUnlockRoot.instance.transform);
        goUi.transform.localScale = UnityEngine.Vector3.one;
        goUi.transform.localPosition = UnityEngine.Vector2.zero;

        txtAchievement = new Text[itemMax];
        for(int i=0; i<txtAchievement.Length; i++) {
            string name = "Achievement"+i.ToString();
            txtAchievement[i] = goUi.transform.Find(name).GetComponent<Text>();
        }
        tglAchievement = new Toggle[itemMax];
        for (int i=0; i<tglAchievement.Length; i++) {
            tglAchievement[i] = txtAchievement[i].GetComponentInChildren<Toggle>();
        }
    }


    void OnDestroy() {
        Destroy(goUi);
    }

    /// <summary>
    /// Rows at index achievementNum and above are hidden; for example, achievementNum 2 fills rows
    /// 0 and 1 and hides row 2. Hidden rows are never reactivated here.
    /// </summary>
    public void AttachUnlockItem(MMUnlockItem item) {
        int achvNum = item.achievementNum;
        for (int i=0; i<itemMax; i++) {
            if (achvNum <= i) {
                txtAchievement[i].gameObject.SetActive(false);
            } else {
                MMAchievement achv = item.GetAchievement(i);
                txtAchievement[i].text = achv.desc;
                tglAchievement[i].isOn = achv.hasAchievedAlready;
            }
        }
    }

    /// <summary>
    /// Sets the local position, which requires the panel root to be a RectTransform.
    /// </summary>
    public void SetUiPos(Vector2 pos) {
        var rt = goUi.transform as RectTransform;
        rt.localPosition = pos;
    }
}
