/// <summary>
/// Native draws straight to the screen; the other modes draw into a render texture.
/// </summary>
public enum ScreenMode {
	Native,
	PixelPerfect
}
