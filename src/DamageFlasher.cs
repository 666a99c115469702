/*
 * Flashes a Spine model on each hit. OnDamage, subscribed to EnemyBody in Awake, sets the flash
 * colour with damageAlpha; Update clears the alpha once flashSec has passed, and every new hit
 * restarts the timer.
 */
using System;
using UnityEngine;

public class DamageFlasher : GdMonoBehaviour
{
	[SerializeField]
	private Color flashColor = new Color(1, 1, 1, 0);
	[SerializeField] [Range(0,1)]
	private float damageAlpha = 0.8f;
	[SerializeField]
	private float flashSec = 0.1f;

	[SerializeField]
	private bool _deadStop = true;
	public bool deadStop
	{
		get{return _deadStop;}
	}

	private GdSpineFlash flash;
	private EnemyBody enemyBody;
	
	private float curSec;
	
	/// ColorはアルファをaddtiveBlendのダウンコンバートってことで使います */
	public void SetColor( Color col )
	{
		flashColor = col;
		flashColor.a = 0;	// addtive
	}

	public void SetDamageAlpha(float a)
	{
		damageAlpha = a;
	}
	
	void Awake()
	{
		flash = GetComponent<GdSpineFlash>();
		enemyBody = GetComponent<EnemyBody>();
		enemyBody.eventOnDamage += OnDamage;
	}
	
	void OnDamage( DamageInfo info )
	{
		curSec = flashSec;
		flash.flashColor = flashColor;
		flash.flashColor.a = damageAlpha;
	}
	
	
    void Update()
    {
		// Between hits curSec stays at or below 0, so the alpha is cleared only once per flash.
		if( 0 < curSec )
		{
			curSec -= Time.deltaTime;
			if( curSec <= 0)
			{
				flash.flashColor.a = 0;
			}
		}
    }
}
