using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

namespace DalveRa.Droid.Helpers
{
	/// <summary>
	/// List rows with a title over a subtitle.
	/// </summary>
	class TitleSubtitleAdapter : BaseAdapter<AccountEntry>
	{
		Activity context;
		List<AccountEntry> items;

		public TitleSubtitleAdapter(Activity context, List<AccountEntry> items)
		{
			this.context = context;
			this.items = items;
		}

		public override AccountEntry this[int position] => items[position];

		public override int Count => items.Count;

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.list_item_title_subtitle, null);

			view.FindViewById<TextView>(Resource.Id.row_title).Text = items[position].Title;
			view.FindViewById<TextView>(Resource.Id.row_subtitle).Text = items[position].Subtitle;

			return view;
		}
	}
}
