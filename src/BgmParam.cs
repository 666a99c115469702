/*
 * Serializable inspector settings for a music track: clip, volume and looping.
 */
using UnityEngine;

[System.Serializable]
struct BgmParam 
{
	public AudioClip clip;
	public float volume;
    public bool loop;
}
