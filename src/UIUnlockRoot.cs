/*
 * Exposes static accessors on the singleton that show or hide the unlock panel root and add or
 * clear listeners on its exit button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIUnlockRoot : GdSingleton<UIUnlockRoot> {
	[SerializeField] GameObject root;
	[SerializeField] Button btnExit;

	// -------------------
	//   Accessor
	// -------------------
	public static bool enableRoot {
		set {
			UIUnlockRoot self = UIUnlockRoot.instance;
			self.root.SetActive( value );
		}
	}


	public static void AddOnClickToBtnExit(UnityAction action) {
		UIUnlockRoot self = UIUnlockRoot.instance;
		self.btnExit.onClick.AddListener( action );
	}
	public static void RemoveAllBtnExit() {
		UIUnlockRoot self = UIUnlockRoot.instance;
		// Removes every listener, including any added by other callers.
		self.btnExit.onClick.RemoveAllListeners();
	}

}
