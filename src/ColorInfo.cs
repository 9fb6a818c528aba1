/// <summary>
/// How a flower group shows one colour: the tint, as "#RRGGBB[AA]", given to the parts of its
/// prefabs that take that colour.
/// </summary>
public class ColorInfo {
	/// <summary>
	/// Which colour of the flower a ColorizablePart shows: the primary or the secondary one.
	/// </summary>
	public enum Part {
		Primary,
		Secondary
	}
	
	public string color;
}
