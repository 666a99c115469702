/*
 * Skill entry whose Apply calls EnableSuckExp(true) on the PlayerSkill singleton; the texts
 * describe it as widening the pull range for EXP and backup missiles, and its sprite key is
 * Electromagnet.
 */
using UnityEngine;

public class PlayerSkillExpandSuckingExp : PlayerSkillElement
{
	//------------------------------------------------------------
	public PlayerSkillExpandSuckingExp()
	{

	}

	//------------------------------------------------------------
	/** @brief
	 *  能力を適用する
	 */
	public override void Apply()
	{
		// The method name differs from the class name, so search for EnableSuckExp when tracing
		// where this skill takes effect.
		GdSingleton<PlayerSkill>.instance.EnableSuckExp(true);
	}

	//------------------------------------------------------------
	public override string spriteName { get { return "Electromagnet"; } }

	//------------------------------------------------------------
	protected override string nameJp
	{
		get { return "電磁石"; }
	}

	//------------------------------------------------------------
	protected override string nameEn
	{
		get { return "Electromagnet"; }
	}

	//------------------------------------------------------------
	protected override string descJp
	{
		get { return "EXPと援護ミサイルを吸い込む範囲を拡大する"; }
	}

	//------------------------------------------------------------
	protected override string descEn
	{
		get { return "Expand the range of attracting EXP and backup missiles"; }
	}
}
