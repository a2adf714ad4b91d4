/// <summary>
/// A type that can produce a copy of itself through clone.
/// </summary>
public interface IClonable
{
	IClonable clone();
}
