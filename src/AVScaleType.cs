/// <summary>
/// Chooses which screen dimension drives scaling: width, height, both, or none.
/// </summary>
public enum AVScaleType {
	Width = 0,
	Height = 1,
	Both = 2,
	NoScale = 3
}
