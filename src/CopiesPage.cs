using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using DalveRa.Classi;

/// <summary>
/// Wizard step for the number of copies. Next and previous pop the page and hand the number to
/// ResultCallback; close pops it without a result.
/// </summary>
class CopiesPage : Fragment
{
	public delegate void CopiesEnteredHandler(bool back, int copies);
	public CopiesEnteredHandler ResultCallback;

	private View view;
	private string caption;
	private int position;
	private int count;
	private int copies;

	public CopiesPage(string caption, int position, int count, int copies)
	{
		this.caption = caption;
		this.position = position;
		this.count = count;
		this.copies = copies;
	}

	public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
	{
		view = inflater.Inflate(Resource.Layout.wizard_copies, container, false);
		view.FindViewById<TextView>(Resource.Id.wizard_title).Text = caption;
		view.FindViewById<EditText>(Resource.Id.entry_value).Text = copies.ToString();
		if (position == 1)
			view.FindViewById<Button>(Resource.Id.wizard_previous).Visibility = ViewStates.Gone;
		view.FindViewById<Button>(Resource.Id.b_esci).Click += (sender, e) => FragmentNavigator.PopFragment();
		view.FindViewById<Button>(Resource.Id.wizard_previous).Click += (sender, e) => Close(true);
		view.FindViewById<Button>(Resource.Id.wizard_select).Click += (sender, e) => Close(false);
		GridLayoutHelper.HideIndicatorImages(view, position, count);
		return view;
	}

	private void Close(bool back)
	{
		int value = view.FindViewById<EditText>(Resource.Id.entry_value).Text.ToInt();
		FragmentNavigator.PopFragment();
		ResultCallback(back, value);
	}
}
