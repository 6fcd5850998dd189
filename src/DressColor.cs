/// <summary>
/// The princess's dress colour, saved as an int; 0 is the default dress.
/// </summary>
public enum DressColor
{
	Default = 0
}
