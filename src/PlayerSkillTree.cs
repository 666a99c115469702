/*
 * Holds three skill trees for shot, backup missile and shield upgrades and opens or closes them
 * together. The serialized base objects and button prefab are assigned in the inspector.
 * SetupButton builds one button for an entry, and NotifyClick forwards clicks to eventNotifyClick
 * listeners.
 */
using UnityEngine;

public class PlayerSkillTree : GdSingleton<PlayerSkillTree>
{
	[SerializeField] private GameObject treeBaseShot;     //ショット能力
	[SerializeField] private GameObject treeBaseBackup;　 //援護ミサイル能力
	[SerializeField] private GameObject treeBaseShield;   //シールド能力
	[SerializeField] private GameObject pfbButton;        //スキルボタンのプレハブ

	private SkillTree treeShot = new SkillTree();		//ショットのスキルツリー
	private SkillTree treeBackup = new SkillTree();		//バックアップのスキルツリー
	private SkillTree treeShield = new SkillTree();		//シールドのスキルツリー

	//------------------------------------------------------------
	public PlayerSkillTree()
	{
	}

	//------------------------------------------------------------
	public event System.Action eventNotifyClick;

	//------------------------------------------------------------
	public void Open()
	{
		// Opening a tree enables the buttons of its current row only, so each of the three offers
		// one row at a time.
		treeShot.Open();
		treeBackup.Open();
		treeShield.Open();
	}

	//------------------------------------------------------------
	public void Close()
	{
		treeShot.Close();
		treeBackup.Close();
		treeShield.Close();
	}

	//------------------------------------------------------------
	private void Awake()
	{
	}

	#region private methods

	//------------------------------------------------------------
	private void SetupButton(SkillTree parentTree, PlayerSkillEntry entry, GameObject baseObj, Vector2 pos)
	{
		var go = GdMonoBehaviour.InstantiateGameObject(pfbButton);
		var rt = (RectTransform)go.transform;
		// SetParent keeps the world transform by default, so scale and local position are set
		// afterwards to place the button exactly at pos inside the base object.
		rt.SetParent(baseObj.transform);
		rt.localScale = Vector3.one;
		rt.localPosition = pos;
		var tb = go.GetComponent<UISkillTreeButton>();
		// The button receives the owning tree and the entry's Apply as its callback.
		tb.SetParent(parentTree, entry.Apply);
		tb.SetText(entry.entryName);
	}

	//------------------------------------------------------------
	/** @brief
	 *  ツリーの項目がクリックされたときの処理
	 */
	private void NotifyClick()
	{
		// The null check skips the call when nobody has subscribed, which would otherwise throw.
		if (eventNotifyClick != null)
		{
			eventNotifyClick();
		}
	}

	#endregion
}
