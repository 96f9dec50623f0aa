using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

/// <summary>
/// The home screen while the trip is still to come (SyncMode.Pending); PendingTripSender puts the
/// trip screen in its place once the trip arrives.
/// </summary>
class TertiaryFragment : Fragment
{
	public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
	{
		View view = inflater.Inflate(Resource.Layout.tertiary_fragment, container, false);
		FragmentNavigator.Initialize(FragmentManager, this);

		view.FindViewById<Button>(Resource.Id.btn_home_logout).Click += (s, e) => FragmentNavigator.ShowSetupFragment();
		GridLayoutHelper.LayoutButtonGrid(view);
		return view;
	}
}
