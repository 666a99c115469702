/*
 * Creates one pool per inspector entry, each with that entry's prefab and size, when CreateAllPool
 * is called on the singleton.
 */
using UnityEngine;

public class InitialPooling : GdSingleton<InitialPooling> {
    [SerializeField] PoolingPfb[] pfbForPooling;

    public static void CreateAllPool () {
        instance._CreateAllPool();
    }
    void _CreateAllPool () {
        foreach (var pfbData in pfbForPooling) {
            GdPoolManager.CreatePool(pfbData.pfb, pfbData.size);
        }
    }

    /// <summary>
    /// Serializable so the prefab and size pairs can be edited in the inspector.
    /// </summary>
    [System.Serializable]
    class PoolingPfb {
        public GameObject pfb;
        public int size;
    }
}
