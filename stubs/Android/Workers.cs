// Stand-in for the Android host: the user leaving the app (Home) and coming back to it.
namespace AndroidHost
{
	public static class Lifecycle
	{
		public static void Home() => Host.Run(() => Host.CurrentActivity.MoveTo(0));

		public static void Return() => Host.Run(() => Host.CurrentActivity.MoveTo(2));
	}
}
