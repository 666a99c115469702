/*
 * Skill entry for the counter bomb: Apply enables it on the PlayerSkill singleton, and the
 * overrides give the sprite key and the bilingual name and description shown for it.
 */
using UnityEngine;

public class PlayerSkillCounterBomb : PlayerSkillElement
{
	//------------------------------------------------------------
	public PlayerSkillCounterBomb()
	{
	}

	//------------------------------------------------------------
	/** @brief
	 *  能力を適用する
	 */
	public override void Apply()
	{
		GdSingleton<PlayerSkill>.instance.EnableCounterBomb(true);
	}

	//------------------------------------------------------------
	public override string spriteName { get { return "CounterBomb"; } }

	//------------------------------------------------------------
	protected override string nameJp
	{
		get { return "カウンターボム"; }
	}

	//------------------------------------------------------------
	protected override string nameEn
	{
		get { return "Counter Bomb"; }
	}

	//------------------------------------------------------------
	protected override string descJp
	{
		// The \n splits the Japanese text into two lines, while the English text in descEn stays
		// on a single line.
		get { return "シールドが壊れたりライフが減少すると\n爆発が発生する"; }
	}

	//------------------------------------------------------------
	protected override string descEn
	{
		get { return "Bomb explode when shield broken or life lost"; }
	}
}
