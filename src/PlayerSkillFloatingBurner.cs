/*
 * Skill entry whose Apply enables the floating burner on the PlayerSkill singleton; the texts say
 * backup missiles fall slowly, and the remaining overrides supply the sprite key and names.
 */
using UnityEngine;

public class PlayerSkillFloatingBurner : PlayerSkillElement
{
	//------------------------------------------------------------
	public PlayerSkillFloatingBurner()
	{
	}

	//------------------------------------------------------------
	/** @brief
	 *  能力を適用する
	 */
	public override void Apply()
	{
		// Passing true only turns the skill on; applying it again repeats the same call with the
		// same argument.
		GdSingleton<PlayerSkill>.instance.EnableFloatingBurner(true);
	}

	//------------------------------------------------------------
	public override string spriteName { get { return "FloatingBurner"; } }

	//------------------------------------------------------------
	protected override string nameJp
	{
		get { return "フローティングバーナー"; }
	}

	//------------------------------------------------------------
	protected override string nameEn
	{
		get { return "Floating Burner"; }
	}

	//------------------------------------------------------------
	protected override string descJp
	{
		get { return "援護ミサイルがゆっくり落下する"; }
	}

	//------------------------------------------------------------
	protected override string descEn
	{
		get { return "Backup missiles fall down slowly"; }
	}
}
