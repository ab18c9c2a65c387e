/// <summary>
/// Persistence contract: implementers write their state in save and read it back in load.
/// </summary>
public interface Storage {

	void save();

	void load();

}
