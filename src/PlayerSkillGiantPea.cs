/*
 * Skill entry for enlarged backup missiles: Apply calls EnableGiantPea(true) on the PlayerSkill
 * singleton, and the overrides return the sprite key GiantPeas and the bilingual name and
 * description.
 */
using UnityEngine;

public class PlayerSkillGiantPea : PlayerSkillElement
{
	//------------------------------------------------------------
	public PlayerSkillGiantPea()
	{
	}

	//------------------------------------------------------------
	/** @brief
	 *  能力を適用する
	 */
	public override void Apply()
	{
		// This call is the only link to gameplay; the size and power increase named in the texts
		// is not computed here.
		GdSingleton<PlayerSkill>.instance.EnableGiantPea(true);
	}

	//------------------------------------------------------------
	public override string spriteName { get { return "GiantPeas"; } }

	//------------------------------------------------------------
	protected override string nameJp
	{
		get { return "ジャイアントビーンズ"; }
	}

	//------------------------------------------------------------
	protected override string nameEn
	{
		get { return "Giant Peas"; }
	}

	//------------------------------------------------------------
	protected override string descJp
	{
		get { return "援護ミサイルが巨大化\n威力もアップ"; }
	}

	//------------------------------------------------------------
	protected override string descEn
	{
		get { return "Backup missiles become bigger and more power"; }
	}
}
