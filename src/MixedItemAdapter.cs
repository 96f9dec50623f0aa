/*
 * Feeds TextRecord items to an Android list view as three kinds of row: header, plain item and
 * footer. GetItemViewType classifies each record. GetView uses that type to choose the layout to
 * inflate when no view can be reused, and then fills the row. Footers get their own captions,
 * values and eight visibility toggles. Headers and items share one binding branch with six
 * captions, six values and three toggles.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using DalveRa.Classi;
using System.Collections.Generic;

class MixedItemAdapter : BaseAdapter<TextRecord>
{
    List<TextRecord> items;
    Activity context;
    /// <summary>
    /// GetItemViewType returns these values, and the list view uses them as indexes into its
    /// recycling pools, so they must stay between 0 and ViewTypeCount - 1.
    /// </summary>
    public const int ViewTypeHeader = 0;
    public const int ViewTypeItem = 1;
    public const int ViewTypeFooter = 2;

 

    public MixedItemAdapter(Activity context, List<TextRecord> items) : base()
	{
		this.context = context;
		this.items = items;
	}
	public override long GetItemId(int position)
	{
		return position;
	}
	public override TextRecord this[int position]
	{
		get { return items[position]; }
	}
	public override int Count
	{
		get { return items.Count; }
	}
    public override int GetItemViewType(int position)
    {
        // A FirstText of exactly "-1" marks the footer and is tested first, so such a record is a
        // footer even when IsHeader is true. Any other record is a header if IsHeader is set,
        // otherwise an item.
        if (items[position].FirstText == "-1")
            return ViewTypeFooter;
        if (items[position].IsHeader)
            return ViewTypeHeader;
        return ViewTypeItem;
    }
    /// <summary>
    /// Must match the number of distinct types above. With a matching count, the list view only
    /// passes GetView a convertView built for the same type, which is why a reused view is filled
    /// without checking its layout.
    /// </summary>
    public override int ViewTypeCount
    {
        get { return 3; }
    }
    public override View GetView(int position, View convertView, ViewGroup parent)
	{
        // re-use an existing view, if one is available
        // otherwise create a new one
        View view = convertView;
        int TipoElemento = ViewTypeHeader;
        TextRecord item = items[position];
        TipoElemento = GetItemViewType(position);

        // The layout is picked only when inflating; a reused view already has the layout of its
        // type through per-type recycling.
        if (view == null)
        {
            if (TipoElemento == ViewTypeFooter)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.list_item_mixed_footer, null);
            }
            else
            if (TipoElemento == ViewTypeHeader)
                view = context.LayoutInflater.Inflate(Resource.Layout.list_item_mixed_header, null);
            else
                view = context.LayoutInflater.Inflate(Resource.Layout.list_item_mixed_item, null);
        }

        // Footer binding fills captions from StringResolver and the record's texts and counts. It
        // also fills value_540 with LocalizedText.GetTranslation of a resolved string, not with
        // record data.
        if (TipoElemento == ViewTypeFooter)
        {
            LocalizedText.SetText(view, Resource.Id.label_510, StringResolver.Get(32768));
            LocalizedText.SetText(view, Resource.Id.label_560, StringResolver.Get(32833));
            LocalizedText.SetText(view, Resource.Id.label_557, StringResolver.Get(32854));
            LocalizedText.SetText(view, Resource.Id.label_507, StringResolver.Get(32890));
            LocalizedText.SetText(view, Resource.Id.label_530, StringResolver.Get(34737));
            LocalizedText.SetText(view, Resource.Id.label_496, StringResolver.Get(34693));
            LocalizedText.SetText(view, Resource.Id.label_527, StringResolver.Get(34775));
            LocalizedText.SetText(view, Resource.Id.label_551, StringResolver.Get(34755));

            Dialogs.SetViewText(view, Resource.Id.value_535, item.SecondText);
            Dialogs.SetViewText(view, Resource.Id.value_545, item.FirstCount.ToString());
            Dialogs.SetViewText(view, Resource.Id.value_544, item.SecondCount.ToString());
            Dialogs.SetViewText(view, Resource.Id.value_534, item.ThirdCount.ToString());
            Dialogs.SetViewText(view, Resource.Id.value_532, item.ThirdText);
            Dialogs.SetViewText(view, Resource.Id.value_539, item.FourthText);
            Dialogs.SetViewText(view, Resource.Id.value_543, item.FifthText);
            Dialogs.SetViewText(view, Resource.Id.value_540, LocalizedText.GetTranslation(StringResolver.Get(34730)));

            // All eight toggles are rewritten on each call, so a recycled footer never keeps
            // groups hidden for the previous footer's record.
            Dialogs.SetViewVisible(view, Resource.Id.group_484, Extensions_Stringhe.IsValorizzata(item.SecondText));
            Dialogs.SetViewVisible(view, Resource.Id.group_491, Extensions_Int.IsValorizzato(item.SecondCount));
            Dialogs.SetViewVisible(view, Resource.Id.group_482, Extensions_Int.IsValorizzato(item.ThirdCount));
            Dialogs.SetViewVisible(view, Resource.Id.group_492, Extensions_Int.IsValorizzato(item.FirstCount));
            Dialogs.SetViewVisible(view, Resource.Id.group_488, Extensions_Stringhe.IsValorizzato(item.SixthText));
            Dialogs.SetViewVisible(view, Resource.Id.group_477, Extensions_Stringhe.IsValorizzato(item.ThirdText));
            Dialogs.SetViewVisible(view, Resource.Id.group_487, Extensions_Stringhe.IsValorizzata(item.FourthText));
            Dialogs.SetViewVisible(view, Resource.Id.group_490, Extensions_Stringhe.IsValorizzata(item.FifthText));
        }
        else
        {
            // Headers and items are bound identically, so the only difference between the two row
            // kinds is the layout inflated for them.
            LocalizedText.SetText(view, Resource.Id.label_549, StringResolver.Get(34801));
            LocalizedText.SetText(view, Resource.Id.label_518, StringResolver.Get(34617));
            LocalizedText.SetText(view, Resource.Id.label_523, StringResolver.Get(34628));
            LocalizedText.SetText(view, Resource.Id.label_522, StringResolver.Get(34637));
            LocalizedText.SetText(view, Resource.Id.label_557, StringResolver.Get(32854));
            LocalizedText.SetText(view, Resource.Id.label_507, StringResolver.Get(32890));

            // Counts are written with ToString whatever their value; whether their group is
            // visible is decided separately by the toggles below.
            Dialogs.SetViewText(view, Resource.Id.value_542, item.SeventhCount.ToString());
            Dialogs.SetViewText(view, Resource.Id.value_536, item.EighthText);
            Dialogs.SetViewText(view, Resource.Id.value_538, item.NinthText);
            Dialogs.SetViewText(view, Resource.Id.value_537, item.FourthCount.ToString());
            Dialogs.SetViewText(view, Resource.Id.value_544, item.FifthCount.ToString());
            Dialogs.SetViewText(view, Resource.Id.value_534, item.SixthCount.ToString());

            Dialogs.SetViewVisible(view, Resource.Id.group_485, Extensions_Int.IsValorizzato(item.FourthCount));
            Dialogs.SetViewVisible(view, Resource.Id.group_491, Extensions_Int.IsValorizzato(item.FifthCount));
            Dialogs.SetViewVisible(view, Resource.Id.group_482, Extensions_Int.IsValorizzato(item.SixthCount));
        }
        return view;
	}
}
