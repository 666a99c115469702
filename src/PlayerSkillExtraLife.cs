/*
 * Skill entry that, on Apply, enables the extra-life flag, raises the player's maximum HP through
 * GameManager and heals one point, with bilingual texts for its button.
 */
using UnityEngine;

public class PlayerSkillExtraLife : PlayerSkillElement
{
	//------------------------------------------------------------
	public PlayerSkillExtraLife()
	{
	}

	//------------------------------------------------------------
	/** @brief
	 *  能力を適用する
	 */
	public override void Apply()
	{
		GdSingleton<PlayerSkill>.instance.EnableExtraLife(true);
		// Max HP is raised before the heal, so the heal runs against the new maximum.
		GameManager.GainPlayerMaxHp();
		GameManager.RecoverPlayerHp(1);     //能力を獲得したときにHPを回復する
	}

	//------------------------------------------------------------
	public override string spriteName { get { return "ExtraLife"; } }

	//------------------------------------------------------------
	protected override string nameJp
	{
		get { return "エキストラライフ"; }
	}

	//------------------------------------------------------------
	protected override string nameEn
	{
		get { return "Extra Life"; }
	}

	//------------------------------------------------------------
	protected override string descJp
	{
		get { return "最大ライフ＋1"; }
	}

	//------------------------------------------------------------
	protected override string descEn
	{
		get { return "+1 Max HP"; }
	}
}
