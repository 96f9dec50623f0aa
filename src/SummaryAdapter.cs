/*
 * Binds SummaryItem rows to a list view, one row per item, each showing three texts and three
 * counts under translated labels. GetView inflates ListItemDocumentoNormale only when no recycled
 * view is given. It sets six labels by passing resolved string ids through
 * LocalizedText.GetTranslation and copies the item's texts and numbers. It then hides the block of
 * any number that is zero.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Java.Util;
using DalveRa;
using DalveRa.TableItems;

/// <summary>
/// Data row for SummaryAdapter. Standard selects the view type, and a Numero of 0 hides that
/// number's block.
/// </summary>
class SummaryItem
{
	public bool Standard;
	public string Testo1;
	public string Testo2;
	public string Testo3;
	public int Numero1;
	public int Numero2;
	public int Numero3;
}

class SummaryAdapter : BaseAdapter<SummaryItem>
{
	List<SummaryItem> items;
	Android.App.Activity context;

	public const int ViewTypeSummary = 0;
	public const int ViewTypeDetail = 1;

	public SummaryAdapter(Android.App.Activity context, List<SummaryItem> items) : base()
	{
		this.context = context;
		this.items = items;
	}
	public override long GetItemId(int position)
	{
		return position;
	}
	public override SummaryItem this[int position]
	{
		get { return items[position]; }
	}
	public override int Count
	{
		get { return items.Count; }
	}

	public override int GetItemViewType(int position)
	{
		// Standard true maps to ViewTypeSummary (0) and false to ViewTypeDetail (1), matching the
		// ViewTypeCount of 2.
		return items[position].Standard ? ViewTypeSummary : ViewTypeDetail;
	}

	public override int ViewTypeCount
	{
		get { return 2; }
	}

	public override View GetView(int position, View convertView, ViewGroup parent)
	{
		SummaryItem riga = items[position];
		int tipoRiga = GetItemViewType(position);
		View view = convertView;
		// Both view types inflate the same layout, so any recycled view contains every id looked
		// up below.
		if (view == null) // no view to re-use, create new
		{
			view = context.LayoutInflater.Inflate(Resource.Layout.ListItemDocumentoNormale, null);
		}

		// Labels are resolved and translated on every bind, so a recycled view shows whatever
		// LocalizedText returns for the current call.
		view.FindViewById<TextView>(Resource.Id.etichetta_titolo).Text = LocalizedText.GetTranslation(StringResolver.Get(33233));
		view.FindViewById<TextView>(Resource.Id.etichetta_1).Text = LocalizedText.GetTranslation(StringResolver.Get(33253));
		view.FindViewById<TextView>(Resource.Id.etichetta_2).Text = LocalizedText.GetTranslation(StringResolver.Get(33256));
		view.FindViewById<TextView>(Resource.Id.etichetta_3).Text = LocalizedText.GetTranslation(StringResolver.Get(33265));
		view.FindViewById<TextView>(Resource.Id.etichetta_4).Text = LocalizedText.GetTranslation(StringResolver.Get(33222));
		view.FindViewById<TextView>(Resource.Id.etichetta_5).Text = LocalizedText.GetTranslation(StringResolver.Get(33043));

		view.FindViewById<TextView>(Resource.Id.testo1).Text = riga.Testo1;

		view.FindViewById<TextView>(Resource.Id.testo2).Text = riga.Testo2;

		view.FindViewById<TextView>(Resource.Id.testo3).Text = riga.Testo3;

		// Numbers are written with int.ToString, so a 0 is still set as text even though its block
		// is hidden below.
		view.FindViewById<TextView>(Resource.Id.numero1).Text = riga.Numero1.ToString();

		view.FindViewById<TextView>(Resource.Id.numero2).Text = riga.Numero2.ToString();

		view.FindViewById<TextView>(Resource.Id.numero3).Text = riga.Numero3.ToString();

		// A zero count hides its LinearLayout. For example, Numero1 = 0 and Numero2 = 4 hides
		// layout_numero1 and shows layout_numero2 with 4. The Visible branch restores blocks left
		// hidden on a recycled view.
		if (riga.Numero1 == 0) { view.FindViewById<LinearLayout>(Resource.Id.layout_numero1).Visibility = Android.Views.ViewStates.Gone; } else { view.FindViewById<LinearLayout>(Resource.Id.layout_numero1).Visibility = Android.Views.ViewStates.Visible; }
		if (riga.Numero2 == 0) { view.FindViewById<LinearLayout>(Resource.Id.layout_numero2).Visibility = Android.Views.ViewStates.Gone; } else { view.FindViewById<LinearLayout>(Resource.Id.layout_numero2).Visibility = Android.Views.ViewStates.Visible; }
		if (riga.Numero3 == 0) { view.FindViewById<LinearLayout>(Resource.Id.layout_numero3).Visibility = Android.Views.ViewStates.Gone; } else { view.FindViewById<LinearLayout>(Resource.Id.layout_numero3).Visibility = Android.Views.ViewStates.Visible; }

		return view;
	}
}
