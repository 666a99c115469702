/*
 * A scene-wide background music player whose static methods all forward to the one GdSingleton
 * instance and its single AudioSource. Each Play variant hands an inspector-set BgmParam to the
 * private Play, which cancels any running fade, records the track's base volume and starts the
 * clip. The volume actually applied is that base times the master volume. FadeStop starts a
 * coroutine held in corFadeStop, which this component's Update steps each frame, lowering the
 * volume to zero and then stopping. WaitForPlaying and WaitFadeStop are coroutines a caller can
 * yield on to sync with the start of playback or the end of a fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BgmPlayer : GdSingleton<BgmPlayer>
{

	/// ========================================================
	/// <summary> 音源ソース </summary>
	[SerializeField]
	private AudioSource audioSource;

	/// ========================================================
	/// <summary> Stage BGM </summary>
	[Space(10)] [SerializeField]
	private BgmParam[] bgmStage;
	/// ========================================================
	/// <summary> Boss BGM </summary>
	[SerializeField]
	private BgmParam bgmBoss;
	/// ========================================================
	/// <summary> PreFinalBoss BGM </summary>
	[SerializeField]
	private BgmParam bgmPreFinalBoss;
	/// ========================================================
	/// <summary> FinalBoss BGM </summary>
	[SerializeField]
	private BgmParam bgmFinalBoss;
	/// ========================================================
	/// <summary> JingleBeat BGM </summary>
	[SerializeField]
	private BgmParam jingleBeatBoss;
	/// ========================================================
	/// <summary> ED BGM </summary>
	[SerializeField]
	private BgmParam bgmEndroll;
	
	/// ========================================================
	/// <summary> マスターボリューム </summary>
	private float mainVol = 1.0f;

	/// ========================================================
	/// <summary> BGMの基礎ボリューム </summary>
	private float bgmVol = 1.0f;

	/// ========================================================
	/// <summary> フェードアウト </summary>
	private GdCoroutine corFadeStop = new GdCoroutine();
	
	/// ========================================================
	/// <summary> マスターボリューム </summary>
	public static float masterVol
	{
		set
		{
			GdSingleton<BgmPlayer>.instance.mainVol = value;
			// Reapplies the combined volume at once, so a master change is heard on the current
			// track and not only on the next one.
			GdSingleton<BgmPlayer>.instance.audioSource.volume = GdSingleton<BgmPlayer>.instance.volume;
		}
		get { return GdSingleton<BgmPlayer>.instance.mainVol; }
	}

	/// ========================================================
	/// <summary> 再生フラグ </summary>
	public static bool isPlaying
	{
		get { return GdSingleton<BgmPlayer>.instance.audioSource.isPlaying; }
	}

	/// ========================================================
	/// <summary> 再生を開始するまでウェイトする </summary>
	public static IEnumerator WaitForPlaying()
	{
		for (;;)
		{
			// The yield comes before the check, so this always waits at least one frame; it then
			// ends once the source's playback position reaches 0.01 seconds.
			yield return null;
			if (0.01f <= GdSingleton<BgmPlayer>.instance.audioSource.time) break;
		}
	}

	/// ========================================================
	/// <summary> 消えるまで待つ </summary>
	public static IEnumerator WaitFadeStop( float sec = 1.0f )
	{
		// The fade starts first and the loop below polls isPlaying. That turns false when
		// CorFadeStop calls Stop at zero volume, or at once when sec is 0 or less.
		FadeStop(sec);
		for (;;)
		{
			yield return null;
			if (!isPlaying) break;
		}
	}

	/// ========================================================
	/// <summary> ステージBGMを再生 </summary>
	public static void PlayStageBgm( int stageNo )
	{
		// Stage numbers are 1-based; after the decrement the index is clamped, so with five
		// entries stage 0 plays entry 0 and stage 9 plays entry 4.
		stageNo--;
		stageNo = Mathf.Clamp(stageNo, 0, GdSingleton<BgmPlayer>.instance.bgmStage.Length-1);
		
		GdSingleton<BgmPlayer>.instance.Play( ref GdSingleton<BgmPlayer>.instance.bgmStage[stageNo] );
	}

	/// ========================================================
	/// <summary> ボスBGMを再生 </summary>
	public static void PlayBoss()
	{
		GdSingleton<BgmPlayer>.instance.Play( ref GdSingleton<BgmPlayer>.instance.bgmBoss );
	}

	/// ========================================================
	/// <summary> 最後の一歩手前ボスBGMを再生 </summary>
	public static void PlayPreFinalBoss()
	{
		GdSingleton<BgmPlayer>.instance.Play( ref GdSingleton<BgmPlayer>.instance.bgmPreFinalBoss );
	}

	/// ========================================================
	/// <summary> ファイナルボスBGMを再生 </summary>
	public static void PlayFinalBoss()
	{
		GdSingleton<BgmPlayer>.instance.Play( ref GdSingleton<BgmPlayer>.instance.bgmFinalBoss );
	}

	/// ========================================================
	/// <summary> ジングルビートボスBGMを再生 </summary>
	public static void PlayJingleBeatBoss()
	{
		// Stops the current audio and any fade before switching, in addition to the fade cancel
		// that Play does itself.
		Stop();
		GdSingleton<BgmPlayer>.instance.Play( ref GdSingleton<BgmPlayer>.instance.jingleBeatBoss );
	}
	
	/// ========================================================
	/// <summary> スタッフロールBGMを再生 </summary>
	public static void PlayEndroll()
	{	
		GdSingleton<BgmPlayer>.instance.Play( ref GdSingleton<BgmPlayer>.instance.bgmEndroll );
	}

	/// ========================================================
	/// <summary> 即停止 </summary>
	public static void Stop()
	{
		GdSingleton<BgmPlayer>.instance.audioSource.Stop();
		GdSingleton<BgmPlayer>.instance.corFadeStop.Stop();
	}

	/// ========================================================
	/// <summary> フェードアウトで停止 </summary>
	public static void FadeStop( float sec = 1.0f )
	{
		// A zero or negative duration would make CorFadeStop divide by zero or by negative time,
		// so this case stops at once instead.
		if( sec <= 0.0f )
		{
			Stop();
		}
		else
		{
			GdSingleton<BgmPlayer>.instance.corFadeStop.Start(GdSingleton<BgmPlayer>.instance.CorFadeStop(sec));
		}
	}

	/// ========================================================
	/// <summary> ボリューム </summary>
	float volume
	{
		// Example: a track volume of 0.6 with a master volume of 0.5 gives 0.3.
		get{ return this.bgmVol * masterVol; }
	}
	
	/// ========================================================
	/// <summary> 再生 </summary>
	private void Play( ref BgmParam param )
	{
		// A running fade is cancelled first; otherwise it would keep lowering the new track's
		// volume and then stop it.
		corFadeStop.Stop();

		bgmVol = param.volume;

		// Frees the sample data of the outgoing clip only when that clip is not set to preload;
		// clips marked for preload keep their data.
		if( this.audioSource.clip && !this.audioSource.clip.preloadAudioData )
		{
			this.audioSource.clip.UnloadAudioData();
		}
		this.audioSource.clip = param.clip;
		this.audioSource.volume = this.volume;
		this.audioSource.loop = param.loop;
		this.audioSource.Play();
	}
	
	/// ========================================================
	/// <summary> ループ更新 </summary>
	void Update()
	{
		// Steps the fade coroutine once per frame.
		corFadeStop.Update();
	}
	
	/// ========================================================
	/// <summary> フェードアウトして停止 </summary>
	private IEnumerator CorFadeStop( float sec )
	{
		// The per-second drop is fixed from the volume at fade start, so the fade is linear and
		// takes about sec seconds. For example, volume 0.8 with sec 1 falls 0.8 per second,
		// roughly 0.013 per frame at 60 fps. Each frame reads the current volume back, so a
		// masterVol change during the fade shifts how long is left.
		float decVol = audioSource.volume / sec;
		
		for(;;)
		{
			float vol = this.audioSource.volume;
			vol -= decVol * Time.deltaTime;
			// Clamping keeps the last step from going negative; reaching zero ends the loop, and
			// the source is stopped after it.
			vol = Mathf.Max( vol, 0.0f );
			audioSource.volume = vol;
			
			if( vol <= 0.0f )
			{
				break;
			}
			
			yield return null;
		}
		
		audioSource.Stop();
	}
}
