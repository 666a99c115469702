/// <summary>
/// Declares no members; all behaviour comes from the GdSingleton base class.
/// </summary>
public class GameCanvasUpper : GdSingleton<GameCanvasUpper> {
	
}
