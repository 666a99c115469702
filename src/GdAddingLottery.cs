/// <summary>
/// A draw whose chance of winning grows by addRate with each loss, up to maxRate, and starts again
/// after a win.
/// </summary>
public class GdAddingLottery {



	public float addRate;
	public float maxRate = 1f;

	float rate;	// the chance of the last draw



	// The first draw wins with addRate.
	public bool Lot() {
		rate = System.Math.Min( rate + addRate, maxRate );
		if ( UnityEngine.Random.Range( 0f, 1f ) < rate ) {
			rate = 0f;
			return true;
		}
		return false;
	}
}
