/// <summary>
/// Serializable ad category: all 0, game 1, app 2.
/// </summary>
[System.Serializable]
public enum MTGAdCategory {
	MTGAD_CATEGORY_ALL = 0,
	MTGAD_CATEGORY_GAME = 1,
	MTGAD_CATEGORY_APP = 2
}
