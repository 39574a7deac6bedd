/// <summary>
/// Holds a single ad unit id string.
/// </summary>
public struct MTGInterActiveInfo {
	public string adUnitId;
}
