/*
 * Lays out skill buttons in rows and lets the player pick one button per row, top to bottom.
 * SetBaseObj and SetButton must be called before Add, which instantiates the buttons; each Add
 * makes a row 80 units below the previous one and spreads a PlayerSkillMulti entry across it. cur
 * marks the row on offer: Open makes its buttons gettable, and a click on one marks it taken,
 * locks its siblings, opens the next row and raises eventNotifyClick.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillTree
{
	private class TreeElement
	{
		public PlayerSkillEntry entry;
		public UISkillTreeButton btn;
	}

	private class TreeEntry
	{
		public List<TreeElement> elements = new List<TreeElement>();
	}

	/// <summary>
	/// Index of the row on offer; once it reaches tree.Count every row has been picked, and Open
	/// and Close do nothing.
	/// </summary>
	int cur;

	GameObject baseObj;			//オブジェクト親
	GameObject pfbButton;		//ボタンのプレハブ
	List<TreeEntry> tree = new List<TreeEntry>();
	/// <summary>
	/// Shared layout cursor carried across Add calls; y moves down per row, and x is reset to 0
	/// after each row.
	/// </summary>
	Vector2 pos = Vector2.zero;

	//------------------------------------------------------------
	public event System.Action eventNotifyClick;

	//------------------------------------------------------------
	public void SetBaseObj(GameObject obj)
	{
		baseObj = obj;
	}

	//------------------------------------------------------------
	public void SetButton(GameObject button)
	{
		pfbButton = button;
	}

	//------------------------------------------------------------
	public void Add(PlayerSkillEntry e)
	{
		PlayerSkillMulti multi = e as PlayerSkillMulti;
		TreeEntry treeEntry = new TreeEntry();
		// Taken before the row is appended, so it equals the row's position in tree and is stored
		// on each of its buttons for OnClick.
		int no = tree.Count;
		if (multi != null)
		{
			// Centers the row: three entries start at (3-1)*0.5*-80 = -80 and land at -80, 0 and
			// 80.
			pos.x = (multi.entryNum - 1) * 0.5f * -80f;
			for (int i = 0; i < multi.entryNum; i++)
			{
				AddNew(no, treeEntry, multi[i], pos);
				pos.x += 80f;
			}
		}
		else
		{
			AddNew(no, treeEntry, e, pos);
		}

		//リストに追加
		tree.Add(treeEntry);

		pos.y -= 80f;
		pos.x = 0f;
	}

	//------------------------------------------------------------
	public void Open()
	{
		OpenCur();
	}

	//------------------------------------------------------------
	public void Close()
	{
		if (cur < tree.Count)
		{
			TreeEntry e = tree[cur];
			for (int i = 0; i < e.elements.Count; i++)
			{
				e.elements[i].btn.curState = UISkillTreeButton.State.CantGet;
			}
		}
	}

	//------------------------------------------------------------
	/** @brief
	 *  新しいボタンを作成
	 */
	void AddNew(int idx, TreeEntry entry, PlayerSkillEntry e, Vector2 pos)
	{
		var go = GdMonoBehaviour.InstantiateGameObject(pfbButton);
		var rt = (RectTransform)go.transform;
		rt.SetParent(baseObj.transform);
		rt.localScale = Vector2.one;
		rt.localPosition = pos;
		var tb = go.GetComponent<UISkillTreeButton>();
		tb.SetParent(this, e.Apply);
		tb.SetText(e.entryName);
		// idx lets OnClick find the row from the button alone.
		tb.idx = idx;

		TreeElement te = new TreeElement();
		te.entry = e;
		te.btn = tb;
		entry.elements.Add(te);
	}

	//------------------------------------------------------------
	/** @brief
	 *  ボタンがクリックされたときの処理
	 */
	public void OnClick(UISkillTreeButton button)
	{
		//クリックされた項目は獲得済みにして、その他の項目は獲得不可にする
		TreeEntry e = tree[button.idx];
		for (int i = 0; i < e.elements.Count; i++)
		{
			if (button == e.elements[i].btn)
			{
				e.elements[i].btn.curState = UISkillTreeButton.State.HasAlready;
			}
			else
			{
				e.elements[i].btn.curState = UISkillTreeButton.State.CantGet;
			}
		}

		// Advances exactly once per click, so rows are offered strictly in the order they were
		// added.
		cur++;

		OpenCur();

		if (eventNotifyClick != null)
		{
			eventNotifyClick();
		}
	}

	//------------------------------------------------------------
	private void OpenCur()
	{
		if (cur < tree.Count)
		{
			TreeEntry e = tree[cur];
			for (int i = 0; i < e.elements.Count; i++)
			{
				e.elements[i].btn.curState = UISkillTreeButton.State.CanGet;
			}
		}
	}
}
