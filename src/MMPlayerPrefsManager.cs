/*
 * Erases every saved PlayerPrefs key, settings and the tutorial-played flag included, when
 * ResetPrefs is called.
 */
using UnityEngine;

public class MMPlayerPrefsManager : GdSingleton<MMPlayerPrefsManager> {
    public void ResetPrefs () {
        PlayerPrefs.DeleteAll();
    }
}
