/*
 * Suck skill variant whose Apply enables turning caught backup missiles into damaging shock waves
 * via EnableSuckMissileForShockwave(true), with sprite key ShockWave and a bilingual name and
 * description.
 */
using UnityEngine;

public class PlayerSkillSuckMissileShockwave : PlayerSkillElement
{
	//------------------------------------------------------------
	public PlayerSkillSuckMissileShockwave()
	{
	}

	//------------------------------------------------------------
	/** @brief
	 *  能力を適用する
	 */
	public override void Apply()
	{
		GdSingleton<PlayerSkill>.instance.EnableSuckMissileForShockwave(true);
	}

	//------------------------------------------------------------
	public override string spriteName { get { return "ShockWave"; } }

	//------------------------------------------------------------
	protected override string nameJp
	{
		get { return "吸引-ショックウェーブ"; }
	}

	//------------------------------------------------------------
	protected override string nameEn
	{
		get { return "Suck-Shock Wave"; }
	}

	//------------------------------------------------------------
	protected override string descJp
	{
		// The Japanese text splits at \n into two lines; the English version says the same on one
		// line.
		get { return "落ちてきた援護ミサイルを吸い込み\n攻撃力を持った衝撃波を発生させる"; }
	}

	//------------------------------------------------------------
	protected override string descEn
	{
		get { return "Suck falling backup missiles to create shock waves"; }
	}
}
