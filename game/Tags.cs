/// <summary>
/// Holds tag names as string constants for comparisons.
/// </summary>
public class Tags
{
	public const string
		Gate = "Gate",
		Zone = "Zone";
}
