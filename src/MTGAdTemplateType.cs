/// <summary>
/// Template kinds have the values 2 and 3, so 0 has no named member.
/// </summary>
public enum MTGAdTemplateType {
	MTGAD_TEMPLATE_BIG_IMAGE = 2,
	MTGAD_TEMPLATE_ONLY_ICON = 3
}
