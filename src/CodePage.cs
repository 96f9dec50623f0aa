using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

/// <summary>
/// Wizard step for a free code. Next and previous pop the page and hand the text to ResultCallback; close
/// pops it without a result.
/// </summary>
class CodePage : Fragment
{
	public delegate void CodeEnteredHandler(bool back, string code);
	public CodeEnteredHandler ResultCallback;

	private View view;
	private string caption;
	private int position;
	private int count;
	private string code;

	public CodePage(string caption, int position, int count, string code)
	{
		this.caption = caption;
		this.position = position;
		this.count = count;
		this.code = code;
	}

	public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
	{
		view = inflater.Inflate(Resource.Layout.wizard_code, container, false);
		view.FindViewById<TextView>(Resource.Id.wizard_title).Text = caption;
		view.FindViewById<EditText>(Resource.Id.entry_value).Text = code;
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
		string value = view.FindViewById<EditText>(Resource.Id.entry_value).Text;
		FragmentNavigator.PopFragment();
		ResultCallback(back, value);
	}
}
