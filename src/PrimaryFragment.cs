using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

/// <summary>
/// The home screen when the login brings no trip of one's own (SyncMode.Ready): the menu that
/// opens the location list, and the way back to the login screen.
/// </summary>
class PrimaryFragment : Fragment
{
	public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
	{
		View view = inflater.Inflate(Resource.Layout.primary_fragment, container, false);
		FragmentNavigator.Initialize(FragmentManager, this);

		view.FindViewById<Button>(Resource.Id.btn_home_browse).Click += (s, e) => FragmentNavigator.ShowFragment(new ItemBrowserFragment());
		view.FindViewById<Button>(Resource.Id.btn_home_logout).Click += (s, e) => FragmentNavigator.ShowSetupFragment();
		GridLayoutHelper.LayoutButtonGrid(view);
		return view;
	}
}
