/// <summary>
/// Contract for objects that react to being struck through one parameterless Hit call.
/// </summary>
public interface AsteroidLaserReceive
{
	void Hit();
}
