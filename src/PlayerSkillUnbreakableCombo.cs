/*
 * Skill entry whose Apply calls EnableUnbreakableCombo(true) on the PlayerSkill singleton; its
 * display name is Combo Guard, and the texts say a broken shield no longer resets the combo.
 */
using UnityEngine;

public class PlayerSkillUnbreakableCombo : PlayerSkillElement
{
	//------------------------------------------------------------
	public PlayerSkillUnbreakableCombo()
	{
	}

	//------------------------------------------------------------
	/** @brief
	 *  能力を適用する
	 */
	public override void Apply()
	{
		GdSingleton<PlayerSkill>.instance.EnableUnbreakableCombo(true);
	}

	//------------------------------------------------------------
	public override string spriteName { get { return "ComboGuard"; } }

	//------------------------------------------------------------
	protected override string nameJp
	{
		get { return "コンボガード"; }
	}

	//------------------------------------------------------------
	protected override string nameEn
	{
		get { return "Combo Guard"; }
	}

	//------------------------------------------------------------
	protected override string descJp
	{
		get { return "シールドが破壊されてもコンボが途切れない"; }
	}

	//------------------------------------------------------------
	protected override string descEn
	{
		get { return "Combo gauge is not reset when shield broken"; }
	}
}
