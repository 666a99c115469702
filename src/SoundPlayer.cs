/*
 * Plays clips through one AudioSource while suppressing repeats: Play queues a clip unless it is
 * already queued, and LateUpdate plays new entries once, then keeps them several frames to block
 * duplicates.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SoundPlayer : GdSingleton<SoundPlayer>
{
    AudioSource audioSource;

    public SoundPlayer()
    {
    }

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private class Request
    {
        public AudioClip clip;
        public float vol;
        public int instanceId;
        public int waitFrame;
    }

    List<Request> listReq = new List<Request>();

    void Start ()
    {
       
    }

	// Update is called once per frame
	void LateUpdate ()
    {
        int count = listReq.Count;
        for (int i = 0; i < count; ++i)
        {
            if (listReq[i].waitFrame == 0)
            {
                audioSource.PlayOneShot(listReq[i].clip, listReq[i].vol);
            }
            ++listReq[i].waitFrame;
        }

        // An entry added in frame 0 plays in that frame and is dropped in frame 3's LateUpdate,
        // when waitFrame reaches 4.
        listReq.RemoveAll(e=> e.waitFrame > 3); //같은 사운드 생성 방지

    }

    public static void Play(AudioClip clip, float volume = 1.0f)
    {
        for (int i = 0; i < instance.listReq.Count; ++i)
        {
            // A repeat is dropped even if its volume differs.
            if (instance.listReq[i].instanceId == clip.GetInstanceID())
                return;
        }
        Request req = new Request();
        req.clip = clip;
        req.instanceId = clip.GetInstanceID();
        req.vol = volume;
        req.waitFrame = 0;
        instance.listReq.Add(req);
    }

}
