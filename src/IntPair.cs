/// <summary>
/// Internal value type holding two ints, both 0 in a default instance.
/// </summary>
internal struct IntPair
{
	public int First;
	public int Second;
}
