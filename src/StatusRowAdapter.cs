using System.Collections.ObjectModel;
using Android.App;
using Android.Views;
using Android.Widget;

/// <summary>
/// Rows of a single-choice code list: the description and a check mark on the checked entry.
/// </summary>
class StatusRowAdapter : BaseAdapter<CodeItem>
{
	private Activity context;
	private ObservableCollection<CodeItem> items;

	public StatusRowAdapter(Activity context, ObservableCollection<CodeItem> items)
	{
		this.context = context;
		this.items = items;
	}

	public override CodeItem this[int position]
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
		View view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.list_item_code, null);
		view.FindViewById<TextView>(Resource.Id.code_description).Text = items[position].Descrizione;
		view.FindViewById<CheckBox>(Resource.Id.code_checked).Checked = items[position].Ischeked;
		return view;
	}
}
