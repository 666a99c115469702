/// <summary>
/// The settings screen under the name the pause menu uses.
/// </summary>
public class SettingsFlow : OptionFlow {
}
