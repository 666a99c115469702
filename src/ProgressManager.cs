/*
 * Stores the player's progress level in PlayerPrefs under a single key, loading it in Awake and
 * writing it back on Save. The static members go through the singleton instance, so Load, Save and
 * Clear need that instance to exist. The three can-upgrade properties return true unconditionally.
 */
using UnityEngine;

public class ProgressManager : GdSingleton<ProgressManager>
{
	/// <summary>
	/// Serialized for the inspector, but Awake overwrites it with the stored value, which is 0 when
	/// nothing is stored.
	/// </summary>
	[SerializeField] private int progressLv;

	private readonly string keyProgressLv = "key_progressLv";

	public static bool canUpgradeBackupMissile
	{
		get
		{
			return true;
		}
	}

	public static bool canUpgradeShield
	{
		get
		{
			return true;
		}
	}

	public static bool canRecoverHp
	{
		get
		{
			return true;
		}
	}

	public static int curProgressLv { get { return GdSingleton<ProgressManager>.instance.progressLv; } }

	#region データ関連
	//======================================================================
	//データ関連
	//======================================================================
	
	#region public methods

	//----------------------------------------------------------------------
	void Deserialize()
	{
		progressLv = PlayerPrefs.GetInt(keyProgressLv, 0);
	}

	//----------------------------------------------------------------------
	void Serialize()
	{
		PlayerPrefs.SetInt(keyProgressLv, progressLv);
	}

	//----------------------------------------------------------------------
	public static void Save()
	{
		GdSingleton<ProgressManager>.instance.Serialize();
		// Serialize only stages the value in PlayerPrefs; PlayerPrefs.Save then writes it to disk.
		PlayerPrefs.Save();
	}

	//----------------------------------------------------------------------
	public static void Load()
	{
		GdSingleton<ProgressManager>.instance.Deserialize();
	}

	//----------------------------------------------------------------------
	public static void Clear()
	{
		// Deletes every PlayerPrefs key, not only the progress one, then reloads so progressLv
		// falls back to 0.
		PlayerPrefs.DeleteAll();
		GdSingleton<ProgressManager>.instance.Deserialize();
	}

	#endregion

	#region private methods

	//----------------------------------------------------------------------
	void Awake()
	{
		Load();
	}

	//----------------------------------------------------------------------
	void SetBool(string key, bool b)
	{
		PlayerPrefs.SetInt(key, b ? 1 : 0);
	}

	//----------------------------------------------------------------------
	bool GetBool(string key)
	{
		// A missing key reads as 0 and therefore as false; any nonzero stored value counts as
		// true.
		return (PlayerPrefs.GetInt(key, 0) == 0) ? false : true;
	}

	#endregion
	#endregion
}
