/// <summary>
/// Four texture variants after Unassigned, which is zero and the default; One equals 1.
/// </summary>
public enum TextureVariant
{
	Unassigned,
	One,
	Two,
	Three,
	Four
}
