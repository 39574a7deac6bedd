/// <summary>
/// Orientation modes: AutoRotate 0 and MatchVideo 1.
/// </summary>
public enum VungleAdOrientation {
	AutoRotate = 0,
	MatchVideo = 1
}
