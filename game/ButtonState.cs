/// <summary>
/// Pressed state of a button: Up when released, Down when held.
/// </summary>
public enum ButtonState {
	Up,
	Down
}
