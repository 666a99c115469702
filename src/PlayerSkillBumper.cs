/*
 * Skill entry that, when applied, switches on the bumper on the shared PlayerSkill instance and
 * supplies the sprite key plus the Japanese and English name and description texts for its button.
 */
using UnityEngine;

public class PlayerSkillBumper : PlayerSkillElement
{
	//------------------------------------------------------------
	public PlayerSkillBumper()
	{
	}

	//------------------------------------------------------------
	/** @brief
	 *  能力を適用する
	 */
	public override void Apply()
	{
		// Passes true, so applying the skill only ever turns the bumper on; nothing in this class
		// turns it off.
		GdSingleton<PlayerSkill>.instance.EnableBumper(true);
	}

	//------------------------------------------------------------
	public override string spriteName { get { return "Bumper"; } }

	//------------------------------------------------------------
	protected override string nameJp
	{
		get { return "バンパー"; }
	}

	//------------------------------------------------------------
	protected override string nameEn
	{
		get { return "Bumper"; }
	}

	//------------------------------------------------------------
	protected override string descJp
	{
		get { return "バンパーを取得\n壁からのダメージを1回防ぐ\nゾーン毎に復活する"; }
	}

	//------------------------------------------------------------
	protected override string descEn
	{
		get { return "Attaches a bumper that absorbs wall damage once each stage"; }
	}
}
