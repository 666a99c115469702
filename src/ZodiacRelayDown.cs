/*
 * Drops the object with gravity g while falling is true.
 */
using UnityEngine;

public class ZodiacRelayDown : GdMonoBehaviour
{
	[SerializeField]
	float			initSpd;
	[SerializeField]
	float			g;

	float	curSpd;
	bool	_falling;

	#region public property
	
	/// <summary>
	/// Setting falling resets the speed to 0. Start runs later and sets initSpd, so only the first
	/// fall starts at initSpd.
	/// </summary>
	public bool falling { 
		get { return _falling; }
		set {
			curSpd = 0.0f;
			_falling = value;
		}
	}

	#endregion

	#region private method

	void Start() {
		curSpd = initSpd;
	}

	void Update() {
		if (falling) {
			curSpd += g * Time.deltaTime;
			transform.Translate(-Vector2.up * curSpd * Time.deltaTime);
		}
	}

	#endregion
}
