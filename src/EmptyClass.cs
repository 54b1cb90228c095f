/// <summary>
/// Internal class holding nothing but an empty public constructor.
/// </summary>
internal class EmptyClass
{
	public EmptyClass ()
	{
	}
}
