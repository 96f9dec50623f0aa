using Android.App;
using Android.OS;
using Android.Views;

/// <summary>
/// The page MainActivity shows when the server cannot be reached at start-up.
/// </summary>
class ServerUnreachableFragment : Fragment
{
	public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
	{
		return inflater.Inflate(Resource.Layout.first_fragment, container, false);
	}
}
