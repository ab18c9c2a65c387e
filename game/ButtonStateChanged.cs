/// <summary>
/// Callback signature that receives a button's new Up or Down state.
/// </summary>
public delegate void ButtonStateChanged( ButtonState state );
