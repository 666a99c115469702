/*
 * Skill entry shown as Impact Recharger, whose Apply calls EnableUnbreakableRecharge(true) on the
 * PlayerSkill singleton; the texts say taking life damage recharges the shield quickly.
 */
using UnityEngine;

public class PlayerSkillUnbreakableRecharge : PlayerSkillElement
{
	//------------------------------------------------------------
	public PlayerSkillUnbreakableRecharge()
	{
	}

	//------------------------------------------------------------
	/** @brief
	 *  能力を適用する
	 */
	public override void Apply()
	{
		GdSingleton<PlayerSkill>.instance.EnableUnbreakableRecharge(true);

	}

	//------------------------------------------------------------
	public override string spriteName { get { return "SieldRecharger"; } }

	//------------------------------------------------------------
	protected override string nameJp
	{
		get { return "インパクトリチャージャー"; }
	}

	//------------------------------------------------------------
	protected override string nameEn
	{
		get { return "Impact Recharger"; }
	}

	//------------------------------------------------------------
	protected override string descJp
	{
		get { return "ライフにダメージを受けると\nシールドが急速にリチャージされる"; }
	}

	//------------------------------------------------------------
	protected override string descEn
	{
		get { return "Recharge shield immediately when you take damage"; }
	}
}
