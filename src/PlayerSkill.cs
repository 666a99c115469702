/*
 * Holds the player's upgrade state in one singleton and defines the skill cards offered on
 * level-up. Each card class here supplies localized name, description and sprite, and its Apply
 * sets one flag on the PlayerSkill instance; gameplay code reads those flags through the can*
 * properties. Start builds three candidate lists (shot, backup, shield), adding two extra cards
 * per list only when MMUnlockManager reports them unlocked. LotSkill shuffles a list and deals up
 * to three cards, RemoveSkillFromList takes a chosen card out of later draws, and the status
 * levels and skill points are clamped counters.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base card: entryName and description pick the Jp or En override by GameManager.lang and give an
/// empty string for any other language; subclasses override only the protected text and spriteName.
/// </summary>
public class PlayerSkillEntry {
	public virtual bool	canApply {
		get;
		set;
	}
	public virtual void Apply() {
		
	}
	public string entryName {
		get {
			switch( GameManager.lang ) {
			case Lang.JP:
				return nameJp;
			case Lang.EN:
				return nameEn;
			default:
				return string.Empty;
			}
		}
	}
	public string description {
		get {
			switch( GameManager.lang ) {
			case Lang.JP:
				return descJp;
			case Lang.EN:
				return descEn;
			default:
				return string.Empty;
			}
		}
	}
	public virtual string spriteName {
		get {
			return string.Empty;
		}
	}
	protected virtual string nameJp {
		get {
			return string.Empty;
		}
	}
	protected virtual string nameEn {
		get {
			return string.Empty;
		}
	}
	protected virtual string descJp {
		get {
			return string.Empty;
		}
	}
	protected virtual string descEn {
		get {
			return string.Empty;
		}
	}
}

public class PlayerSkillElement : PlayerSkillEntry {
	
}

/// <summary>
/// Children added by AddEntry after canApply was set don't receive that earlier value.
/// </summary>
public class PlayerSkillMulti : PlayerSkillEntry {
	private List<PlayerSkillEntry>	list = new List<PlayerSkillEntry>();

	public void AddEntry(PlayerSkillEntry entry) {
		list.Add(entry);
	}

	/// <summary>
	/// The canApply setter keeps the value and pushes it down to every child entry.
	/// </summary>
	public PlayerSkillEntry this[int idx] {
		get {
			return list[idx];
		}
	}

	public int entryNum {
		get {
			return list.Count;
		}
	}

	public override bool	canApply {
		get {
			return base.canApply;
		}
		set {
			base.canApply = value;
			foreach( PlayerSkillEntry entry in list ) {
				entry.canApply = value;
			}
		}
	}
}

// ショット
public class PlayerSkillDoubleShot : PlayerSkillElement {
	/// <summary>
	/// Apply writes straight to the singleton, so applying the same card twice just sets the flag
	/// again.
	/// </summary>
	public override void Apply () {
		GdSingleton<PlayerSkill>.instance.EnableDoubleShot(true);
	}

	public override string spriteName {
		get {
			return "Double";
		}
	}
	protected override string nameJp {
		get {
			return "ダブルショット";
		}
	}
	protected override string nameEn {
		get {
			return "Double Shot";
		}
	}
	protected override string descJp {
		get {
			return "ショットを2発同時に発射するが\n威力が下がる";
		}
	}
	protected override string descEn {
		get {
			return "Shoot 2 missiles at once but total shot power decreases";
		}
	}
}
public class PlayerSkillPassThroughShot : PlayerSkillElement {
	public override void Apply () {
		GdSingleton<PlayerSkill>.instance.EnablePassThroughShot(true);
	}

	public override string spriteName {
		get {
			return "Penetrate";
		}
	}
	protected override string nameJp {
		get {
			return "壁抜き";
		}
	}
	protected override string nameEn {
		get {
			return "Penetrate";
		}
	}
	protected override string descJp {
		get {
			return "ショットが壁に衝突しないで\nすり抜けるようになる";
		}
	}
	protected override string descEn {
		get {
			return "Shot penetrates walls";
		}
	}
}
public class PlayerSkillJunkAttack : PlayerSkillElement {
	public override void Apply () {
		GdSingleton<PlayerSkill>.instance.EnableJunkAttack(true);
	}

	public override string spriteName {
		get {
			return "JunkAttack";
		}
	}
	protected override string nameJp {
		get {
			return "ジャンクアタック";
		}
	}
	protected override string nameEn {
		get {
			return "Junk Attack";
		}
	}
	protected override string descJp {
		get {
			return "ショットで破壊した敵の破片が\n敵に衝突するようになる";
		}
	}
	protected override string descEn {
		get {
			return "Junk parts destroyed by shot will hit enemies";
		}
	}
}
public class PlayerSkillBoost : PlayerSkillElement {
	public override void Apply () {
		GdSingleton<PlayerSkill>.instance.EnableBoost(true);
	}

	public override string spriteName {
		get {
			return "Boost";
		}
	}
	protected override string nameJp {
		get {
			return "ブースター";
		}
	}
	protected override string nameEn {
		get {
			return "Booster";
		}
	}
	protected override string descJp {
		get {
			return "加速するし威力もアップ";
		}
	}
	protected override string descEn {
		get {
			return "Shot accelerates and has more power";
		}
	}
}
public class PlayerSkillRapier : PlayerSkillElement {
	public override void Apply () {
		GdSingleton<PlayerSkill>.instance.EnableRapier(true);
	}

	public override string spriteName {
		get {
			return "Rapier";
		}
	}
	protected override string nameJp {
		get {
			return "レイピア";
		}
	}
	protected override string nameEn {
		get {
			return "Rapier";
		}
	}
	protected override string descJp {
		get {
			return "ショットが敵を１回だけ貫く";
		}
	}
	protected override string descEn {
		get {
			return "Shot penetrates first enemy it hits";
		}
	}
}
public class PlayerSkillEasyCombo : PlayerSkillElement {
	public override void Apply () {
		GdSingleton<PlayerSkill>.instance.EnableEasyCombo(true);
	}

	public override string spriteName {
		get {
			return "ComboMania";
		}
	}
	protected override string nameJp {
		get {
			return "コンボマニア";
		}
	}
	protected override string nameEn {
		get {
			return "Combo Mania";
		}
	}
	protected override string descJp {
		get {
			return "コンボゲージが減りにくくなる";
		}
	}
	protected override string descEn {
		get {
			return "Slower reduction of combo gauge";
		}
	}
}
public class PlayerSkillArcMine : PlayerSkillElement {
	public override void Apply () {
		GdSingleton<PlayerSkill>.instance.EnableArcMine(true);
	}

	public override string spriteName {
		get {
			return "ArcMine";
		}
	}
	protected override string nameJp {
		get {
			return "アークマイン";
		}
	}
	protected override string nameEn {
		get {
			return "Arc Mine";
		}
	}
	protected override string descJp {
		get {
			return "コンボを一定回数つなげるたびに\nショットがアークマインに変化する";
		}
	}
	protected override string descEn {
		get {
			return "Shoot an Arc Mine instead of a missile every time you chain certain combos";
		}
	}
}
public class PlayerSkillLaserShot : PlayerSkillElement {
	public override void Apply () {
		GdSingleton<PlayerSkill>.instance.EnableLaserShot(true);
	}

	public override string spriteName {
		get {
			return "RailGun";
		}
	}
	protected override string nameJp {
		get {
			return "レールガン";
		}
	}
	protected override string nameEn {
		get {
			return "Railgun";
		}
	}
	protected override string descJp {
		get {
			return "コンボを一定回数つなげるたびに\nミサイルがレールガンに変化する";
		}
	}
	protected override string descEn {
		get {
			return "Shoot a Railgun insted of missile everytime you chain certain combos";
		}
	}
}
public class PlayerSkill : GdSingleton<PlayerSkill> {
	/// <summary>
	/// lotSkillNum caps cards per draw and also bounds the slots ForceSuckExp moves a card into.
	/// </summary>
	public static readonly int	lotSkillNum	 = 3;	// くじの数
	public static readonly int	statusLvMax	 = 10;	// 常設スキルの最大レベル
	public static readonly int	maxSkillPoint = 99;	// スキルポイントの上限

	/// <summary>
	/// Each status counts as maxed at statusLvMax (10); allStatusLvMax needs all three.
	/// </summary>
	public static bool	shotLvMax {
		get {
			return GdSingleton<PlayerSkill>.instance.shotSpeedLv >= statusLvMax;
		}
	}
	public static bool	backupLvMax {
		get {
			return GdSingleton<PlayerSkill>.instance.backupMissileLv >= statusLvMax;
		}
	}
	public static bool	shieldLvMax {
		get {
			return GdSingleton<PlayerSkill>.instance.shieldLv >= statusLvMax;
		}
	}
	public static bool	allStatusLvMax {
		get {
			return shotLvMax && backupLvMax && shieldLvMax;
		}
	}

	/// <summary>
	/// Clears the three status levels and every skill flag for a new run; skill points, the lottery
	/// counts and the candidate lists built in Start are left as they are.
	/// </summary>
	public void ResetSkill() {
		// スキルリセット

		// ステータス系
		_shotSpeedLv = 0;
		_backupMissileLv = 0;
		_shieldLv = 0;
		
		// ショット系
		doubleShot = false;
		passThroughShot = false;
		junkAttack = false;
		boost = false;
		rapier = false;
		easyCombo = false;
		arcMine = false;
		laserShot = false;

		//	バックアップミサイル系
		suckMissileForExp = false;
		suckMissileForRecharge = false;
		suckMissileForShockwave = false;
		expandSuckingExp = false;
		missileCurtain = false;
		napalm = false;
		floatingBurner = false;
		giantPea = false;
		
		//	シールド系
		doubleShield = false;
		counterBomb = false;
		counterMissile = false;
		unbreakableCombo = false;
		unbreakableRecharge = false;
		extraLife = false;
		bumper = false;
		paleSkin = false;
	}

	//	インスペクタ調整用
	[Header("Debug")]
	public bool		dbgShotSpAlways	= false;
	[SerializeField]
	[Header("DefStatus")]
	float		shotSpeed = 0f;
	/// <summary>
	/// Inspector debug value; DbgApplySkillPoint routes it through SetSkillPoint, so it is clamped
	/// to 0–99 like any other set.
	/// </summary>
	public int	dbgSkillPoint {
		get; set;
	}
	public void DbgApplySkillPoint() {
		SetSkillPoint(dbgSkillPoint);
	}

	/// <summary>
	/// Range keeps Inspector edits within 0–10, matching statusLvMax which the Add*Lv methods clamp
	/// to.
	/// </summary>
	[Range(0, 10)]
	[SerializeField]
	[Header("Lv")]
	int			_shotSpeedLv = 0;
	[Range(0, 10)]
	[SerializeField]
	int			_backupMissileLv = 0;
	[Range(0, 10)]
	[SerializeField]
	int			_shieldLv = 0;
	[SerializeField]
	[Space(10f)]
	int			_skillPoint = 0;

	[SerializeField]
	[Header("Shot")]
	bool		doubleShot = false;
	[SerializeField]
	bool		passThroughShot = false;
	[SerializeField]
	bool		junkAttack = false;
	[SerializeField]
	bool		boost = false;
	[SerializeField]
	bool		rapier = false;
	[SerializeField]
	bool		easyCombo = false;
	[SerializeField]
	bool		arcMine = false;
	[SerializeField]
	bool		laserShot = false;
	
	[SerializeField]
	[Header("Backup")]
	bool		suckMissileForExp = false;	//	ミサイル吸収で経験値
	[SerializeField]
	bool		suckMissileForRecharge = false;	//	ミサイル吸収でリチャージ力アップ
	[SerializeField]
	bool		suckMissileForShockwave = false;	//	ミサイル吸収でバックアップミサイル時間延長
	[SerializeField]
	bool		expandSuckingExp = false;
	[SerializeField]
	bool		missileCurtain = false;
	[SerializeField]
	bool		napalm = false;
	[SerializeField]
	bool		floatingBurner = false;
	[SerializeField]
	bool		giantPea = false;
	
	[SerializeField]
	[Header("Shield")]
	bool		doubleShield = false;
	[SerializeField]
	bool		counterBomb = false;
	[SerializeField]
	bool		counterMissile = false;
	[SerializeField]
	bool		unbreakableCombo = false;
	[SerializeField]
	bool		unbreakableRecharge = false;
	[SerializeField]
	bool		extraLife = false;
	[SerializeField]
	bool		bumper = false;
	[SerializeField]
	bool		paleSkin = false;

	List<PlayerSkillElement>	listShotSkill = new List<PlayerSkillElement>();
	List<PlayerSkillElement>	listBackupSkill = new List<PlayerSkillElement>();
	List<PlayerSkillElement>	listShieldSkill = new List<PlayerSkillElement>();
	/// <summary>
	/// How many times LotSkill has run per SkillType, indexed by the enum value; it is created in
	/// SetupListSKill, so LotSkill needs Start to have run first.
	/// </summary>
	int[]		lotNum = null;
	public enum SkillType {
		Shot,
		Backup,
		Shield,
		/// <summary>
		/// Num is the count of real types and sizes lotNum; it has no list of its own.
		/// </summary>
		Num
	}
	void SetupListSKill() {
		// ----- ショット -----
		listShotSkill.Add(new PlayerSkillJunkAttack());
		listShotSkill.Add(new PlayerSkillDoubleShot());
		listShotSkill.Add(new PlayerSkillPassThroughShot());
		listShotSkill.Add(new PlayerSkillBoost());
		listShotSkill.Add(new PlayerSkillRapier());
		listShotSkill.Add(new PlayerSkillEasyCombo());

		// Unlock state is read only here, so cards unlocked later enter the lists only when they
		// are built again in Start.
		if( GdSingleton<MMUnlockManager>.instance.unlocked_shot1 ) {
			listShotSkill.Add(new PlayerSkillLaserShot());
		}
		if( GdSingleton<MMUnlockManager>.instance.unlocked_shot2 ) {
			listShotSkill.Add(new PlayerSkillArcMine());
		}

		// ----- バックアップ爆弾 -----
		listBackupSkill.Add(new PlayerSkillSuckMissileExp());
		listBackupSkill.Add(new PlayerSkillSuckMissileRecharge());
		listBackupSkill.Add(new PlayerSkillSuckMissileShockwave());
		listBackupSkill.Add(new PlayerSkillExpandSuckingExp());
		listBackupSkill.Add(new PlayerSkillFloatingBurner());
		listBackupSkill.Add(new PlayerSkillGiantPea());

		if( GdSingleton<MMUnlockManager>.instance.unlocked_backup1 ) {
			listBackupSkill.Add(new PlayerSkillNapalm());
		}
		if( GdSingleton<MMUnlockManager>.instance.unlocked_backup2 ) {
			listBackupSkill.Add(new PlayerSkillMissileCurtain());
		}

		// ----- シールド -----
		listShieldSkill.Add(new PlayerSkillCounterBomb());
		listShieldSkill.Add(new PlayerSkillCounterMissile());
		listShieldSkill.Add(new PlayerSkillUnbreakableCombo());
		listShieldSkill.Add(new PlayerSkillUnbreakableRecharge());
		listShieldSkill.Add(new PlayerSkillBumper());
		listShieldSkill.Add(new PlayerSkillPaleSkin());

		if( GdSingleton<MMUnlockManager>.instance.unlocked_shield1 ) {
			listShieldSkill.Add(new PlayerSkillExtraLife());
		}
		if( GdSingleton<MMUnlockManager>.instance.unlocked_shield2 ) {
			listShieldSkill.Add(new PlayerSkillDoubleShield());
		}

		lotNum = new int[(int)SkillType.Num];
	}

	/// <summary>
	/// Returns the live list, not a copy, so shuffling and removal change later draws; Num or any
	/// other value gives null.
	/// </summary>
	List<PlayerSkillElement>	GetList(SkillType type) {
		switch( type ) {
		case SkillType.Shot:
			return listShotSkill;
		case SkillType.Backup:
			return listBackupSkill;
		case SkillType.Shield:
			return listShieldSkill;
		default:
			return null;
		}
	}

	/// <summary>
	/// Deals at most lotSkillNum cards: a list of 5 yields 3, a list of 2 yields 2, an empty list
	/// yields null. The call count rises before the empty check, so empty draws still count toward
	/// the fourth-draw rule.
	/// </summary>
	public PlayerSkillElement[] LotSkill(SkillType type) {
		//	数を数える
		lotNum[(int)type]++;

		List<PlayerSkillElement> list = GetList(type);
		
		int num = list.Count;
		if ( num > lotSkillNum ) {
			num = lotSkillNum;
		} else if ( num == 0 ) {
			return null;
		}
		
		PlayerSkillElement[] retArray = new PlayerSkillElement[num];
		
		// シャッフル
		GdUtilRandom.Shuffle(list);
		
		//	ミサイル吸収の経験値系が４回目の抽選から抽選に完全に食い込むように強制
		if( type == PlayerSkill.SkillType.Backup && lotNum[(int)type] >= 4 ) {
			ForceSuckExp(list);
		}

		for ( int i = 0; i < num; i++ ) {
			retArray[i] = list[i];
		}
		
		return retArray;
	}

	/// <summary>
	/// Finds the first entry whose spriteName is "SuckExp"; at index 0–2 nothing changes, otherwise
	/// it swaps with a random slot in 0–2, since the int Random.Range excludes its upper bound.
	/// Example: found at 5 with j = 1, indices 1 and 5 trade entries. If no entry matches, e.g.
	/// after it was removed, the list is left alone.
	/// </summary>
	void ForceSuckExp(List<PlayerSkillElement> list) {
		//	ミサイル吸収の経験値系を上位３から抽選に食い込ませる
		for( int i=0; i<list.Count; ++i ) {
			if( list[i].spriteName == "SuckExp" ) {
				if( i < lotSkillNum ) {
					return;
				} else {
					int j = UnityEngine.Random.Range(0, lotSkillNum);
					PlayerSkillElement tmp = list[i];
					list[i] = list[j];
					list[j] = tmp;
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// Removes by reference, so a card taken here is not dealt again by LotSkill; a card not in the
	/// list is ignored.
	/// </summary>
	public void RemoveSkillFromList(SkillType type, PlayerSkillElement skill) {
		List<PlayerSkillElement> list = GetList(type);
		list.Remove(skill);
	}

	/// <summary>
	/// Lets callers skip a draw that LotSkill would answer with null.
	/// </summary>
	public bool HasSkill(SkillType type) {
		List<PlayerSkillElement> list = GetList(type);
		return list.Count > 0;
	}
	
	/// <summary>
	/// Base shotSpeed plus 0.8 per shot level, e.g. base 5 at level 3 gives 7.4;
	/// PlayerShotGenerator reads this for missile and arc mine speed.
	/// </summary>
	public float curShotSpeed {
		get {
			const float a = 0.8f;
			return shotSpeed+ shotSpeedLv*a;
		}
	}

	#region スキルレベル
	public int shotSpeedLv {
		get {
			return _shotSpeedLv;
		}
	}
	public int backupMissileLv {
		get {
			return _backupMissileLv;
		}
	}
	public int shieldLv {
		get {
			return _shieldLv;
		}
	}
	#endregion

	
	#region スキルポイント
	public static readonly int minSkillPoint = 0;
	public bool dbgStartSkill {
		get; set;
	}

	/// <summary>
	/// The private setter keeps every outside change going through SetSkillPoint.
	/// </summary>
	public int skillPoint {
		get {
			return _skillPoint;
		}
		private set {
			_skillPoint = value;
		}
	}
	
	public void AddSkillPoint(int add) {
		SetSkillPoint(skillPoint+add);
	}

	/// <summary>
	/// Clamps to minSkillPoint..maxSkillPoint, e.g. 120 becomes 99 and -5 becomes 0; AddSkillPoint
	/// uses this, so a sum above 99 is capped too.
	/// </summary>
	public void SetSkillPoint(int p) {
		if ( p > maxSkillPoint ) {
			skillPoint = maxSkillPoint;
		} else if ( p < minSkillPoint ) {
			skillPoint = minSkillPoint;
		} else {
			skillPoint = p;
		}
	}
	#endregion

	#region レベルアップ時スキルくじ有無
	/// <summary>
	/// Only levels 2, 4, 7 and 10 grant a skill draw; any other level, including values above 10,
	/// returns false.
	/// </summary>
	public bool canGetNewSkill(int lv) {
		switch( lv ) {
		case 2:
		case 4:
		case 7:
		case 10:
			return true;
		}
		return false;
	}
	#endregion

	public float CalcLaunchSpeed(int combo) {
		int v = 0;
		if ( v > 20 ) {
			v = 20;
		}

		return -v*0.04f;
	}

	// n combo 目のレベル増加値を算出
	int CalcAddComboLv(int combo) {
		
 		float v = (combo * 0.25f);

		// 最大値補正
		return UnityEngine.Mathf.Min((int)v, 10);
	}
	#region スキル有無
	
	/// <summary>
	/// Returns the backup level itself, so the count ranges 0–10.
	/// </summary>
	public int	backupMissileNum {
		get {
			return _backupMissileLv;
		}
	}

	/// <summary>
	/// These getters report the flags set by the Enable* methods or the Inspector; ResetSkill
	/// clears them all.
	/// </summary>
	public bool canDoubleShot {
		get {
			return doubleShot;
		}
	}
	public bool canPassThroughShot {
		get {
			return passThroughShot;
		}
	}
	public bool canJunkAttack {
		get {
			return junkAttack;
		}
	}
	public bool canBoost {
		get {
			return boost;
		}
	}
	public bool canRapier {
		get {
			return rapier;
		}
	}
	public bool canEasyCombo {
		get {
			return easyCombo;
		}
	}
	public bool canArcMine {
		get {
			return arcMine;
		}
	}
	public bool canLaserShot {
		get {
			return laserShot;
		}
	}
	/// <summary>
	/// True if any of the three suck variants is held; expandSuckingExp is not part of it.
	/// </summary>
	public bool canSuckMissile {
		get {
			return canSuckMissileForExp || canSuckMissileForRecharge || canSuckMissileForShockwave;
		}
	}
	public bool canSuckMissileForExp {
		get {
			return suckMissileForExp;
		}
	}
	public bool canSuckMissileForRecharge {
		get {
			return suckMissileForRecharge;
		}
	}
	public bool canSuckMissileForShockwave {
		get {
			return suckMissileForShockwave;
		}
	}
	public bool canExpandSuckingExp {
		get {
			return expandSuckingExp;
		}
	}
	public bool canMissileCurtain {
		get {
			return missileCurtain;
		}
	}
	public bool canNapalm {
		get {
			return napalm;
		}
	}
	public bool canFloatingBurner {
		get {
			return floatingBurner;
		}
	}
	public bool canGiantPea {
		get {
			return giantPea;
		}
	}
	public bool canDoubleShield {
		get {
			return doubleShield;
		}
	}
	public bool canCounterBomb {
		get {
			return counterBomb;
		}
	}
	public bool canCounterMissile {
		get {
			return counterMissile;
		}
	}
	public bool canUnbreakableCombo {
		get {
			return unbreakableCombo;
		}
	}
	public bool canUnbreakableRecharge {
		get {
			return unbreakableRecharge;
		}
	}
	public bool canExtraLife {
		get {
			return extraLife;
		}
	}
	public bool canBumper {
		get {
			return bumper;
		}
	}
	public bool canPaleSkin {
		get {
			return paleSkin;
		}
	}
	#endregion

	#region 汎用
	/// <summary>
	/// Routes to the matching clamped Add*Lv method; Num is ignored.
	/// </summary>
	public void AddLv(SkillType type, int add) {
		switch( type ) {
		case SkillType.Shot:
			AddShotSpeedLv(add);
			break;
		case SkillType.Backup:
			AddBackupMissileLv(add);
			break;
		case SkillType.Shield:
			AddShieldLv(add);
			break;
		}
	}
	public int GetLv(SkillType type) {
		switch( type ) {
		case SkillType.Shot:
			return shotSpeedLv;
		case SkillType.Backup:
			return backupMissileLv;
		case SkillType.Shield:
			return shieldLv;
		default:
			return 0;
		}
	}
	#endregion

	/// <summary>
	/// Clamps the result to 0–statusLvMax: level 8 with add 5 gives 10, level 2 with add -3 gives
	/// 0.
	/// </summary>
	public void AddShotSpeedLv(int add = 1) {
		if ( shotSpeedLv + add > statusLvMax) {
			_shotSpeedLv = statusLvMax;
		} else if ( _shotSpeedLv + add < 0) {
			_shotSpeedLv = 0;
		} else {
			_shotSpeedLv += add;
		}
	}
	public void AddBackupMissileLv(int add = 1) {
		if ( backupMissileLv + add > statusLvMax) {
			_backupMissileLv = statusLvMax;
		} else if ( backupMissileLv + add < 0) {
			_backupMissileLv = 0;
		} else {
			_backupMissileLv += add;
		}
	}
	public void AddShieldLv(int add = 1) {
		if ( shieldLv + add > statusLvMax) {
			_shieldLv = statusLvMax;
		} else if ( shieldLv + add < 0) {
			_shieldLv = 0;
		} else {
			_shieldLv += add;
		}
	}

	public void EnableSuckMissileForExp(bool e) {
		suckMissileForExp = e;
	}
	public void EnableSuckMissileForRecharge(bool e) {
		suckMissileForRecharge = e;
	}
	public void EnableSuckMissileForShockwave(bool e) {
		suckMissileForShockwave = e;
	}
	/// <summary>
	/// Sets the expandSuckingExp flag that canExpandSuckingExp reports.
	/// </summary>
	public void EnableSuckExp(bool e) {
		expandSuckingExp = e;
	}
	/// <summary>
	/// Each Enable* only stores its flag; gameplay code checks the matching can* getter, e.g.
	/// PlayerShotGenerator reads canDoubleShot in Shot.
	/// </summary>
	public void EnableDoubleShot(bool e) {
		doubleShot = e;
	}
	public void EnablePassThroughShot(bool e) {
		passThroughShot = e;
	}
	public void EnableJunkAttack(bool e) {
		junkAttack = e;
	}
	public void EnableBoost(bool e) {
		boost = e;
	}
	public void EnableRapier(bool e) {
		rapier = e;
	}
	public void EnableEasyCombo(bool e) {
		easyCombo = e;
	}
	public void EnableArcMine(bool e) {
		arcMine = e;
	}
	public void EnableLaserShot(bool e) {
		laserShot = e;
	}
	public void EnableDoubleShield(bool e) {
		doubleShield = e;
	}
	public void EnableCounterBomb(bool e) {
		counterBomb = e;
	}
	public void EnableCounterMissile(bool e) {
		counterMissile = e;
	}
	public void EnableMissileCurtain(bool e) {
		missileCurtain = e;
	}
	public void EnableNapalm(bool e) {
		napalm = e;
	}
	public void EnableFloatingBurner(bool e) {
		floatingBurner = e;
	}
	public void EnableGiantPea(bool e) {
		giantPea = e;
	}
	public void EnableUnbreakableCombo(bool e) {
		unbreakableCombo = e;
	}
	public void EnableUnbreakableRecharge(bool e) {
		unbreakableRecharge = e;
	}
	public void EnableExtraLife(bool e) {
		extraLife = e;
	}
	public void EnableBumper(bool e) {
		bumper = e;
	}
	public void EnablePaleSkin(bool e) {
		paleSkin = e;
	}

	/// <summary>
	/// Builds the candidate lists and lotNum once; ResetSkill does not refill them.
	/// </summary>
	void Start () {
		SetupListSKill();
	}
	
}
