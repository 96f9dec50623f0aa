using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using DalveRa.Classi;
using System.Collections.Generic;

/// <summary>
/// Adapter with a single row kind over ShortRecord items. Each row shows translated captions,
/// values, and groups hidden when their value is absent.
/// </summary>
class DetailItemAdapter : BaseAdapter<ShortRecord>
{
    List<ShortRecord> items;
    Activity context;
  
    public DetailItemAdapter(Activity context, 
        List<ShortRecord> items) : base()
	{
		this.context = context;
		this.items = items;
	}
	public override long GetItemId(int position)
	{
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
	public override View GetView(int position, View convertView, ViewGroup parent)
	{
        // re-use an existing view, if one is available
        // otherwise create a new one
        View view = convertView;
        ShortRecord vo = items[position];
        // There is only one layout, so any recycled view can be reused as it is.
        if (view == null)
            view = context.LayoutInflater.Inflate(
                2131492957, null);

        // Type and reference are each built by combining two labels into one display string.
        string Tipo = Dialogs.CombineText(vo.SixthLabel, vo.SeventhLabel);
        string Riferimento = Dialogs.CombineText(vo.EighthLabel, vo.NinthLabel);

        // The captions and values below are reassigned on every call so a recycled view shows no
        // leftover data from an earlier row.
        LocalizedText.SetText(view, 2131296574, StringResolver.Get(40303));
        LocalizedText.SetText(view, 2131296510, StringResolver.Get(40257));
        LocalizedText.SetText(view, 2131296560, StringResolver.Get(39682));
        LocalizedText.SetText(view, 2131296557, StringResolver.Get(39724));
        LocalizedText.SetText(view, 2131296507, StringResolver.Get(37325));
        LocalizedText.SetText(view, 2131296496, StringResolver.Get(32906));
        LocalizedText.SetText(view, 2131296527, StringResolver.Get(33871));
        LocalizedText.SetText(view, 2131296551, StringResolver.Get(37349));

        Dialogs.SetViewText(view, 2131296546, vo.ThirdLabel);
        Dialogs.SetViewText(view, 2131296535, vo.FourthLabel);
        Dialogs.SetViewText(view, 2131296545, vo.FifthNumber.ToString());
        Dialogs.SetViewText(view, 2131296544, vo.ThirdNumber.ToString());
        Dialogs.SetViewText(view, 2131296534, vo.FourthNumber.ToString());
        Dialogs.SetViewText(view, 2131296532, vo.FifthLabel);
        Dialogs.SetViewText(view, 2131296539, Tipo);
        Dialogs.SetViewText(view, 2131296543, Riferimento);

        // Only these four groups switch visibility. FifthLabel, the type and the reference are
        // always left visible.
        Dialogs.SetViewVisible(view, 2131296484, Extensions_Stringhe.IsValorizzata(vo.FourthLabel));
        Dialogs.SetViewVisible(view, 2131296491, Extensions_Int.IsValorizzato(vo.ThirdNumber));
        Dialogs.SetViewVisible(view, 2131296482, Extensions_Int.IsValorizzato(vo.FourthNumber));
        Dialogs.SetViewVisible(view, 2131296492, Extensions_Int.IsValorizzato(vo.FifthNumber));
		return view;
	}
}
