/// <summary>
/// Gender values where None is -1, so Male holds the default value 0.
/// </summary>
public enum VungleGender {
	None = -1,
	Male = 0,
	Female = 1
}
