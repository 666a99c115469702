/*
 * Skill entry for the double shield; unlike most entries, Apply also refills the player's shield
 * right after enabling the skill, and the overrides give the sprite key and bilingual texts.
 */
using UnityEngine;

public class PlayerSkillDoubleShield : PlayerSkillElement
{
	//------------------------------------------------------------
	public PlayerSkillDoubleShield()
	{
	}

	//------------------------------------------------------------
	/** @brief
	 *  能力を適用する
	 */
	public override void Apply()
	{
		GdSingleton<PlayerSkill>.instance.EnableDoubleShield(true);
		// Runs after the flag is set, so the recharge happens with the double shield already
		// enabled.
		GameManager.RechargePlayerShield();
	}

	//------------------------------------------------------------
	public override string spriteName { get { return "DoubleSield"; } }

	//------------------------------------------------------------
	protected override string nameJp
	{
		get { return "ダブルシールド"; }
	}

	//------------------------------------------------------------
	protected override string nameEn
	{
		get { return "Double Shield"; }
	}

	//------------------------------------------------------------
	protected override string descJp
	{
		get { return "シールドの耐久力が２になるが\nシールドリチャージ時間が増加する"; }
	}

	//------------------------------------------------------------
	protected override string descEn
	{
		get { return "Shield absorbs damage twice but shield recharge time increases"; }
	}
}
