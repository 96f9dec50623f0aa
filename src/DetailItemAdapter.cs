/*
 * Feeds a list of ShortRecord items to an Android list view, one row per record in list order.
 * Each row is inflated from list_item_detail or reused. It then gets fixed captions from
 * StringResolver and the record's values as text. Four groups are shown or hidden depending on
 * whether the matching value is set.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using DalveRa.Classi;
using System.Collections.Generic;

class DetailItemAdapter : BaseAdapter<ShortRecord>
{
    List<ShortRecord> items;
    Activity context;
  
    /// <summary>
    /// Stores the caller's list reference, not a copy, so later edits to that list are what Count,
    /// the indexer and GetView read.
    /// </summary>
    public DetailItemAdapter(Activity context, 
        List<ShortRecord> items) : base()
	{
		this.context = context;
		this.items = items;
	}
	public override long GetItemId(int position)
	{
		// The position doubles as the row id, so an id follows the slot, not the record, if the
		// list is reordered.
		return position;
	}
	public override ShortRecord this[int position]
	{
		get { return items[position]; }
	}
	public override int Count
	{
		get { return items.Count; }
	}
	/// <summary>
	/// Every caption, value and toggled visibility is set on each call, because a recycled
	/// convertView still carries the previous row's content.
	/// </summary>
	public override View GetView(int position, View convertView, ViewGroup parent)
	{
        // re-use an existing view, if one is available
        // otherwise create a new one
        View view = convertView;
        ShortRecord item = items[position];
        if (view == null)
            view = context.LayoutInflater.Inflate(
                Resource.Layout.list_item_detail, null);

        // Tipo and Riferimento each join a pair of labels through Dialogs.CombineText before being
        // shown.
        string Tipo = Dialogs.CombineText(item.SixthLabel, item.SeventhLabel);
        string Riferimento = Dialogs.CombineText(item.EighthLabel, item.NinthLabel);

        LocalizedText.SetText(view, Resource.Id.label_574, StringResolver.Get(40303));
        LocalizedText.SetText(view, Resource.Id.label_510, StringResolver.Get(40257));
        LocalizedText.SetText(view, Resource.Id.label_560, StringResolver.Get(39682));
        LocalizedText.SetText(view, Resource.Id.label_557, StringResolver.Get(39724));
        LocalizedText.SetText(view, Resource.Id.label_507, StringResolver.Get(37325));
        LocalizedText.SetText(view, Resource.Id.label_496, StringResolver.Get(32906));
        LocalizedText.SetText(view, Resource.Id.label_527, StringResolver.Get(33871));
        LocalizedText.SetText(view, Resource.Id.label_551, StringResolver.Get(37349));

        Dialogs.SetViewText(view, Resource.Id.value_546, item.ThirdLabel);
        Dialogs.SetViewText(view, Resource.Id.value_535, item.FourthLabel);
        Dialogs.SetViewText(view, Resource.Id.value_545, item.FifthNumber.ToString());
        Dialogs.SetViewText(view, Resource.Id.value_544, item.ThirdNumber.ToString());
        Dialogs.SetViewText(view, Resource.Id.value_534, item.FourthNumber.ToString());
        Dialogs.SetViewText(view, Resource.Id.value_532, item.FifthLabel);
        Dialogs.SetViewText(view, Resource.Id.value_539, Tipo);
        Dialogs.SetViewText(view, Resource.Id.value_543, Riferimento);

        // Only these four groups are toggled, each from the value it holds; the visibility of the
        // other fields is never changed here.
        Dialogs.SetViewVisible(view, Resource.Id.group_484, Extensions_Stringhe.IsValorizzata(item.FourthLabel));
        Dialogs.SetViewVisible(view, Resource.Id.group_491, Extensions_Int.IsValorizzato(item.ThirdNumber));
        Dialogs.SetViewVisible(view, Resource.Id.group_482, Extensions_Int.IsValorizzato(item.FourthNumber));
        Dialogs.SetViewVisible(view, Resource.Id.group_492, Extensions_Int.IsValorizzato(item.FifthNumber));
		return view;
	}
}
