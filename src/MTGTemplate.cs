/// <summary>
/// Serializable template choice paired with an int ad count.
/// </summary>
[System.Serializable]
public struct MTGTemplate {
	public MTGAdTemplateType templateType;
	public int adsNum;
}
