using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

/// <summary>
/// Photo rows, each with its thumbnail and a remove button. Remove drops the row from the list
/// shown and hands its key to Callback.
/// </summary>
class ActionButtonAdapter : BaseAdapter<ImageItem>
{
	public delegate void ImageRemovedHandler(string key);
	public ImageRemovedHandler Callback;

	private Activity context;
	private List<ImageItem> items;

	public ActionButtonAdapter(Activity context, List<ImageItem> items)
	{
		this.context = context;
		this.items = items;
	}

	public override ImageItem this[int position]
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
		View view = context.LayoutInflater.Inflate(Resource.Layout.list_item_image, null);
		ImageItem item = items[position];
		view.FindViewById<ImageView>(Resource.Id.image_thumb).SetImageBitmap(item.Thumbnail);
		view.FindViewById<Button>(Resource.Id.image_remove).Click += (sender, e) =>
		{
			items.Remove(item);
			NotifyDataSetChanged();
			if (Callback != null)
				Callback(item.Key);
		};
		return view;
	}
}
