/*
 * Runs the skill tree screen as a coroutine: StartFlow begins MainLoop, Update ticks it each
 * frame, and ended reports when it has finished. MainLoop shows the UI, hooks tree clicks and the
 * Exit button, and waits until NotifyExit clears inMainLoop. It then unhooks both, closes the tree
 * and hides the UI.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class SkillTreeFlow : GdSingleton<SkillTreeFlow> {
    // inspector member
    [SerializeField] GameObject uiSkillTree;
    [SerializeField] Text textPoint;
    [SerializeField] Button btnExit;
    // member
    bool inMainLoop;
    GdCoroutine mainLoop = new GdCoroutine();

    void Awake() {
    }
    
    void Update() {
        mainLoop.Update();

        // U grants one point at any time, even outside the flow; the label refreshes only on the
        // next click or the next flow start.
        if (Input.GetKeyDown(KeyCode.U))
            GdSingleton<PlayerSkill>.instance.AddSkillPoint(1);
    }
    
    public void StartFlow() {
        mainLoop.Start(MainLoop());
    }

    public bool ended {
        get { return mainLoop.ended; }
    }

    System.Collections.IEnumerator MainLoop() {
        uiSkillTree.SetActive(true);

        if (GdSingleton<PlayerSkill>.instance.skillPoint > 0) {
            GdSingleton<PlayerSkillTree>.instance.Open();
        }
        
        SetSkillPointToText();

        inMainLoop = true;

        GdSingleton<PlayerSkillTree>.instance.eventNotifyClick += NotifyClick;
        btnExit.onClick.AddListener(NotifyExit);

        while (inMainLoop)
            yield return null;

        // Handlers are removed so that a later StartFlow doesn't stack a second copy, which would
        // spend two points per click.
        btnExit.onClick.RemoveListener(NotifyExit);
        GdSingleton<PlayerSkillTree>.instance.eventNotifyClick -= NotifyClick;

        GdSingleton<PlayerSkillTree>.instance.Close();
        
        uiSkillTree.SetActive(false);
    }

    void SetSkillPointToText() {
        var sb = new StringBuilder();
        sb.AppendFormat("{0} point", GdSingleton<PlayerSkill>.instance.skillPoint);
        textPoint.text = sb.ToString();
    }

    void NotifyClick() {
        GdSingleton<PlayerSkill>.instance.AddSkillPoint(-1);
        SetSkillPointToText();

        if (GdSingleton<PlayerSkill>.instance.skillPoint <= 0)
            GdSingleton<PlayerSkillTree>.instance.Close();
    }
    
    void NotifyExit() {
        inMainLoop = false;
    }
}
