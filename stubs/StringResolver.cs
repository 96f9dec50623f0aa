// Stand-in for the app's hidden-strings table. The real table is not decoded and no text is
// put in its place: each id answers with its own digits, so every call site keeps a distinct,
// stable value (Get(41613) is "41613").
public static class StringResolver
{
	public static string Get(int id)
	{
		return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}
}
