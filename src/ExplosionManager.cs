/*
 * Spawns explosion, debris, misfire and pass-through effects at world positions, through static
 * calls that forward to the single scene instance. Explosions and misfires don't play their sound
 * right away. They set a flag that LateUpdate turns into one sound, then blocks that sound for
 * three frames. Explosions also shake the camera. Pooled prefabs go through GdPoolManager, while
 * the blood and pass-through effects are one-shot objects.
 */
using UnityEngine;

public class ExplosionManager : GdSingleton<ExplosionManager>
{

    [SerializeField]
    private GameObject pfbExplosion;

    [SerializeField]
    private GameObject pfbExplosionSmall;

    [SerializeField]
    private GameObject pfbDebri;

    [SerializeField]
    private GameObject pfbMisfire;

    [SerializeField]
    private GameObject pfbBloodExplosion;

    [SerializeField]
    private GameObject pfbPoolExplosion;

    [SerializeField]
    private GameObject pfbPoolExplosionSmall;

    [SerializeField]
    private GameObject pfbPoolDebri;

    [SerializeField]
    private GameObject pfbPoolMisfire;

    [SerializeField]
    private AudioClip seMisfire;

    [SerializeField]
    private AudioClip sePassTrough;

    [SerializeField]
    private float shakeAmp;

    [SerializeField]
    private float shakeSec;

    [Space(10)]
    [SerializeField]
    private float normalScale;

    /// <summary>
    /// Awake takes this from the same GameObject, and its clip is the explosion sound played in
    /// LateUpdate.
    /// </summary>
    private AudioSource audioSource;

    private bool seExplosionFlag;

    private bool seMisfireFlag;

    /// <summary>
    /// Frames left before another explosion sound may play; it is reset to 3 after each play.
    /// </summary>
    private int waitSeExplosionFrame;

    private int waitSeMisfireFrame;

    public enum Size
    {
        Big,
        Mid,
        Small,
    }

    void Awake()
    {
        this.audioSource = GetComponent<AudioSource>();
    }

    void LateUpdate()
    {
        // A request that arrives during the wait stays pending in the flag, so a burst of
        // explosions gives at most one sound every four frames.
        if (this.waitSeExplosionFrame > 0)
        {
            this.waitSeExplosionFrame--;
        }
        else if (this.seExplosionFlag)
        {
            this.seExplosionFlag = false;
            this.waitSeExplosionFrame = 3;
            this.audioSource.PlayOneShot(this.audioSource.clip, 0.25f);
        }

        if (this.waitSeMisfireFrame > 0)
        {
            this.waitSeMisfireFrame--;
        }
        else if (this.seMisfireFlag)
        {
            this.seMisfireFlag = false;
            this.waitSeMisfireFrame = 3;
            SoundPlayer.Play(ExplosionManager.instance.seMisfire, 0.6f);
        }
    }

    public static void CreateSmall(Vector2 pos, bool addScroll = true)
    {
        Create(pos, instance.normalScale, Size.Small, 0.5f, addScroll);
    }

    public static void CreateMid(Vector2 pos, bool addScroll = true)
    {
        Create(pos, instance.normalScale, Size.Mid, 0.5f, addScroll);
    }

    public static void CreateBloodExplosion(Vector2 pos)
    {
        GdUtil.CreateOneShotEffect(instance.pfbBloodExplosion, pos);
    }

    public static GameObject Create(Vector2 pos, float scale, Size size = Size.Small, float volumeScale = 1, bool addScroll = true)
    {
        return instance.CreateExplosion(pos, scale, size, volumeScale, addScroll);
    }

    public GameObject CreateExplosion(Vector2 pos, float scale, Size size, float volumeScale, bool addScroll)
    {
        GameObject obj;
        // Only Small selects the small prefab; Mid and Big both use the full-size one.
        GameObject pfb = size == Size.Small ? pfbPoolExplosionSmall : pfbPoolExplosion;
        obj = GdPoolManager.ReuseObject(pfb, pos);
        // Both branches set the rate, so a pooled object never keeps the rate from its previous
        // use.
        if (addScroll)
        {
            obj.GetComponent<ScrollMove>().rate = 0.4f;
        }
        else
        {
            obj.GetComponent<ScrollMove>().rate = 0;
        }

        GdPoolManager.ReuseObject(this.pfbPoolDebri, pos);

        // Amplitude grows with scale: a shakeAmp of 0.2 at scale 2 shakes by 0.4.
        CameraShake.RandomShake(shakeAmp * scale, shakeSec);
        seExplosionFlag = true;
        return obj;
    }

    public static void CreateMisfire(Vector2 pos, bool se = true)
    {
        GdPoolManager.ReuseObject(instance.pfbPoolMisfire, pos);
        // This assigns rather than ORs, so passing false cancels a misfire sound still pending
        // from an earlier call.
        instance.seMisfireFlag = se;
    }

    public static void CreatePassThrough(Vector2 pos)
    {
        GdUtil.CreateOneShotEffect(instance.pfbMisfire, pos);
        // This sound plays at once, outside the LateUpdate throttle.
        SoundPlayer.Play(instance.sePassTrough, 0.6f);
    }
}
