/// <summary>
/// Native ad settings: unit and placement ids, an image caching flag, a category and supported
/// templates.
/// </summary>
public struct MTGNativeInfo {
	public string adUnitId;
	public string fb_placement_id;
	public bool autoCacheImage;
	public MTGAdCategory adCategory;
	public MTGTemplate[] supportedTemplate;
}
