/*
 * Wraps one skill-tree Button whose State decides whether it is clickable and what disabled color
 * it shows; a click runs the apply callback and then notifies the owning SkillTree.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スキルツリーのボタンスクリプト。
/// </summary>
public class UISkillTreeButton : MonoBehaviour {
    public delegate void FuncApply();

    public enum State {
        CantGet = 0,
        CanGet,
        HasAlready,
    }

    State    state  = State.CantGet;
    Button   button;
    SkillTree   parent;
    FuncApply   funcApply;

    public int      idx    {get; set;}
    public State    curState {
        get {
            return state;
        }
        // CantGet turns the disabled color gray and HasAlready turns it green. CanGet only enables
        // the button and leaves the last disabled color in place. Set this only after Awake, which
        // fetches button.
        set {
            state = value;
            ColorBlock cb = button.colors;
            switch (value) {
            case State.CanGet:
                button.interactable = true;
                break;
            case State.CantGet:
                button.interactable = false;
                cb.disabledColor = Color.gray;
                button.colors = cb;
                break;
            case State.HasAlready:
                button.interactable = false;
                cb.disabledColor = Color.green;
                button.colors = cb;
                break;
            }
        }
    }

    public void SetParent(SkillTree tree , FuncApply apply) {
        parent      = tree;
        funcApply   = apply;
    }

    public void SetText(string text) {
        Text textScr = GetComponentInChildren<Text>();
        textScr.text = text;
    }


    /// <summary>
    /// SetParent must be called first; the callback runs before the tree is told of the click.
    /// </summary>
    public void OnClick() {
        funcApply();
        parent.OnClick(this);
    }

    public bool canGet {
        get {
            return state == State.CanGet;
        }
    }

	// Use this for initialization
	void Awake () {
        button = GetComponent<Button>();
        button.interactable = false;
	}
}
