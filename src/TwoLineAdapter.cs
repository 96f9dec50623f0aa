using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

/// <summary>
/// Code rows in two lines: the code and its description, then the detail line.
/// </summary>
class TwoLineAdapter : BaseAdapter<CodeListItem>
{
	private Activity context;
	private List<CodeListItem> items;

	public TwoLineAdapter(Activity context, List<CodeListItem> items)
	{
		this.context = context;
		this.items = items;
	}

	public override CodeListItem this[int position]
	{
		get { return items[position]; }
	}

	public override int Count
	{
		get { return items.Count; }
	}

	public override long GetItemId(int position)
	{
		return position;
	}

	public override View GetView(int position, View convertView, ViewGroup parent)
	{
		View view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.list_item_two_line, null);
		CodeListItem item = items[position];
		view.FindViewById<TextView>(Resource.Id.two_line_code).Text = item.Codice;
		view.FindViewById<TextView>(Resource.Id.two_line_description).Text = item.Descrizione;
		view.FindViewById<TextView>(Resource.Id.two_line_detail).Text = item.Dettaglio;
		return view;
	}
}
