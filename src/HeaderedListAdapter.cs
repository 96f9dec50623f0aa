using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

/// <summary>
/// One expected code of a check-off list, ticked once scanned.
/// </summary>
class HeaderItem
{
	public bool Checked { get; set; }
	public string Text { get; set; }
}

/// <summary>
/// Rows of a check-off list: a tick that shows whether the code is scanned, and the code.
/// </summary>
class HeaderedListAdapter : BaseAdapter<HeaderItem>
{
	List<HeaderItem> items;
	Activity context;

	public HeaderedListAdapter(Activity context, List<HeaderItem> items) : base()
	{
		this.context = context;
		this.items = items;
	}
	public override long GetItemId(int position)
	{
		return position;
	}
	public override HeaderItem this[int position]
	{
		get { return items[position]; }
	}
	public override int Count
	{
		get { return items.Count; }
	}
	public override View GetView(int position, View convertView, ViewGroup parent)
	{
		View view = convertView;
		if (view == null)
			view = context.LayoutInflater.Inflate(Resource.Layout.list_item_header, null);
		CheckBox tick = view.FindViewById<CheckBox>(Resource.Id.cb_header_item);
		tick.Checked = items[position].Checked;
		tick.Enabled = false;
		view.FindViewById<TextView>(Resource.Id.tv_header_item).Text = items[position].Text;
		return view;
	}
}
