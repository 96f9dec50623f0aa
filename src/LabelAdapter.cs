using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

/// <summary>
/// List rows showing each item's description.
/// </summary>
class LabelAdapter : BaseAdapter<TitleItem>
{
	Activity context;
	List<TitleItem> items;

	public LabelAdapter(Activity context, List<TitleItem> items)
	{
		this.context = context;
		this.items = items;
	}

	public override TitleItem this[int position] => items[position];

	public override int Count => items.Count;

	public override long GetItemId(int position)
	{
		return position;
	}

	public override View GetView(int position, View convertView, ViewGroup parent)
	{
		View view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.list_item_label, null);

		view.FindViewById<TextView>(Resource.Id.row_title).Text = items[position].Descrizione;

		return view;
	}
}
