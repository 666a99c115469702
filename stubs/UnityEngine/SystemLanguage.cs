// Stand-in for the Unity engine's SystemLanguage (only what the game calls).
namespace UnityEngine {
	// A few common languages, with the engine's numbers.
	public enum SystemLanguage {
		Chinese = 6,
		English = 10,
		French = 14,
		German = 15,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Portuguese = 28,
		Russian = 30,
		Spanish = 34,
		ChineseSimplified = 40,
		ChineseTraditional = 41,
		Unknown = 42,
	}
}
