/// <summary>
/// Callback signature with no arguments, raised when a button is clicked.
/// </summary>
public delegate void ButtonClicked();
