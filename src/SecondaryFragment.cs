using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

/// <summary>
/// The home screen of a driver with a trip (SyncMode.Idle): the trip's units, where a tap marks a
/// unit, and the menu of what can be done with the marked units.
/// </summary>
class SecondaryFragment : Fragment
{
	View view;
	List<short> selected = new List<short>();

	public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
	{
		view = inflater.Inflate(Resource.Layout.secondary_fragment, container, false);
		FragmentNavigator.Initialize(FragmentManager, this);

		ListView units = view.FindViewById<ListView>(Resource.Id.lv_home_units);
		units.ItemClick += Units_ItemClick;
		view.FindViewById<Button>(Resource.Id.btn_home_actions).Click += Actions_Click;
		view.FindViewById<Button>(Resource.Id.btn_home_voice).Click += (s, e) => new DalveRa.VoiceInputDialog(Activity).Show(FragmentManager, null);
		view.FindViewById<Button>(Resource.Id.btn_home_logout).Click += (s, e) => FragmentNavigator.ShowSetupFragment();
		GridLayoutHelper.LayoutButtonGrid(view);
		ShowUnits();
		return view;
	}

	private void Units_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
	{
		short number = AppFlow.Units[e.Position].Number;
		if (!selected.Remove(number))
			selected.Add(number);
		ShowUnits();
	}

	private void Actions_Click(object sender, System.EventArgs e)
	{
		if (selected.Count == 0)
			return;
		FragmentNavigator.ShowFragment(new ItemActionsFragment(new List<short>(selected)) { Refresh = Reload });
	}

	private void Reload()
	{
		selected.Clear();
		ShowUnits();
	}

	private void ShowUnits()
	{
		List<string> rows = new List<string>();
		foreach (AppFlow.ItemInfo unit in AppFlow.Units)
			rows.Add((selected.Contains(unit.Number) ? "[x] " : "[ ] ") + Dialogs.FormatUnitTitle(unit));
		view.FindViewById<ListView>(Resource.Id.lv_home_units).Adapter = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleSpinnerItem, rows);
	}
}
