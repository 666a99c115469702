/*
 * On Start, shows the unlock panel and wires its exit button to hide the panel, clear the button's
 * listeners and destroy this object. It then creates one item control each for the current tier's
 * shot, backup and shield items, at y 311, 0 and -311.
 */
using UnityEngine;

public class UnlockFlow : GdMonoBehaviour {

	[SerializeField] GameObject pfbUnlockItemCtrl;

	// -------------------
	//   Public
	// -------------------
	public void OpenForCatalog() {
	}

	public void OpenForUnlock() {
		
	}

	// -------------------
	//   MonoBehaviour
	// -------------------
	void Start() {
		UIUnlockRoot.enableRoot = true;
		UnityEngine.Events.UnityAction onExit = delegate {
			UIUnlockRoot.enableRoot = false;
			// Clearing the listeners keeps this closure from firing again once this object is
			// gone.
			UIUnlockRoot.RemoveAllBtnExit();
			Destroy(gameObject);
		};
		UIUnlockRoot.AddOnClickToBtnExit( onExit );

		// The tier is read through unlockLv at Start; a later change does not swap the items
		// already shown.
		CreateItem(new Vector2( 0f, 311f ), MMUnlockManager.instance.unlockItem_shot );
		CreateItem(new Vector2( 0f, 0f ), MMUnlockManager.instance.unlockItem_backup );
		CreateItem(new Vector2( 0f, -311f ), MMUnlockManager.instance.unlockItem_shield );
	}

	void CreateItem(Vector2 pos, MMUnlockItem item) {
		GameObject go = InstantiateGameObjectAsChild(pfbUnlockItemCtrl);
		UIUnlockItemCtrl ctrl = go.GetComponent<UIUnlockItemCtrl>();
		ctrl.AttachUnlockItem(item);
		ctrl.SetUiPos(pos);
	}
}
