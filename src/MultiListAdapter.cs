/*
 * Binds three kinds of rows to Android list views through BaseAdapter subclasses: DetailItem
 * parameter rows, NoteEntry title rows and DetailRow table rows. Each adapter stores the Activity
 * and the caller's List, reads items by position and uses the position as the item id. GetView
 * inflates a layout from the Activity's LayoutInflater only when the list passes no convertView,
 * then writes item fields into TextViews found by id. DetailRowAdapter and TableAdapter report
 * several view types, so a recycled view handed back to GetView was inflated for the same type of
 * row.
 */
using System.Collections.Generic;

using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Android.App;
using DalveRa.TableItems;
using DalveRa.Classi;
using Java.Util;
using DalveRa;

/// <summary>
/// Data row for DetailRowAdapter. Every field is a string, and Modo_Visualizzazione alone decides
/// which of the two row layouts is used.
/// </summary>
class DetailItem
{
	public string Modo_Visualizzazione;
	public string g_tipo_dato_html;
	public string Valore;
	public string Parametro;
	public string ParametroOpzionale;
	public string Parametro_Lpn;
	public string Parametro_Aggiuntivo;
}

class DetailRowAdapter : BaseAdapter<DetailItem>
{
	/// <summary>
	/// Holds the caller's list by reference, and Count and the indexer read it directly.
	/// </summary>
	List<DetailItem> items;
	Android.App.Activity context;

	public const int ViewTypeHeader = 0;
	public const int ViewTypeDetail = 1;

	public DetailRowAdapter(Android.App.Activity context, List<DetailItem> items) : base()
	{
		this.context = context;
		this.items = items;
	}
	public override long GetItemId(int position)
	{
		return position;
	}
	public override DetailItem this[int position]
	{
		get { return items[position]; }
	}
	public override int Count
	{
		get { return items.Count; }
	}

	/// <summary>
	/// A row whose Modo_Visualizzazione equals the string returned by StringResolver.Get(33246) is
	/// a header. Every other value, null included, gives a detail row.
	/// </summary>
	public override int GetItemViewType(int position)
	{
		return (items[position].Modo_Visualizzazione == StringResolver.Get(33246)) ? ViewTypeHeader : ViewTypeDetail;
	}

	/// <summary>
	/// Must stay at 2 and cover both constants. The list recycles views per type, and GetView
	/// relies on that when it reuses a convertView without checking which layout it came from.
	/// </summary>
	public override int ViewTypeCount
	{
		get { return 2; }
	}

	public override View GetView(int position, View convertView, ViewGroup parent)
	{
		DetailItem riga = items[position];
		int tipoRiga = GetItemViewType(position);
		View view = convertView;
		if (view == null) // no view to re-use, create new
		{
			if (tipoRiga == ViewTypeHeader)
			{
				view = context.LayoutInflater.Inflate(Resource.Layout.ListItemParametriNormale, null);
			}
			else
			{
				view = context.LayoutInflater.Inflate(Resource.Layout.ListItemParametriEvidenziato, null);
			}
		}

		// Header rows fill only param_1 to param_3 and never change visibility.
		if (tipoRiga == ViewTypeHeader)
		{
			view.FindViewById<TextView>(Resource.Id.param_1).Text = riga.g_tipo_dato_html;
			view.FindViewById<TextView>(Resource.Id.param_2).Text = riga.Valore;
			view.FindViewById<TextView>(Resource.Id.param_3).Text = riga.Parametro;
		}
		else
		{
			view.FindViewById<TextView>(Resource.Id.param_1).Text = riga.g_tipo_dato_html;
			view.FindViewById<TextView>(Resource.Id.param_2).Text = riga.Valore;
			view.FindViewById<TextView>(Resource.Id.param_3).Text = riga.Parametro;
			view.FindViewById<TextView>(Resource.Id.param_4).Text = riga.ParametroOpzionale;
			view.FindViewById<TextView>(Resource.Id.param_5).Text = riga.Parametro_Lpn;
			view.FindViewById<TextView>(Resource.Id.param_6).Text = riga.Parametro_Aggiuntivo;

			// Each optional field hides its TextView when IsValorizzata returns false and shows it
			// otherwise. The explicit Visible branch matters because a recycled detail view may
			// still have that field hidden from an earlier row. param_1 is never hidden.
			if (!riga.Valore.IsValorizzata()) { view.FindViewById<TextView>(Resource.Id.param_2).Visibility = Android.Views.ViewStates.Gone; } else { view.FindViewById<TextView>(Resource.Id.param_2).Visibility = Android.Views.ViewStates.Visible; }
			if (!riga.Parametro.IsValorizzata()) { view.FindViewById<TextView>(Resource.Id.param_3).Visibility = Android.Views.ViewStates.Gone; } else { view.FindViewById<TextView>(Resource.Id.param_3).Visibility = Android.Views.ViewStates.Visible; }
			if (!riga.ParametroOpzionale.IsValorizzata()) { view.FindViewById<TextView>(Resource.Id.param_4).Visibility = Android.Views.ViewStates.Gone; } else { view.FindViewById<TextView>(Resource.Id.param_4).Visibility = Android.Views.ViewStates.Visible; }
			if (!riga.Parametro_Lpn.IsValorizzata()) { view.FindViewById<TextView>(Resource.Id.param_5).Visibility = Android.Views.ViewStates.Gone; } else { view.FindViewById<TextView>(Resource.Id.param_5).Visibility = Android.Views.ViewStates.Visible; }
			if (!riga.Parametro_Aggiuntivo.IsValorizzata()) { view.FindViewById<TextView>(Resource.Id.param_6).Visibility = Android.Views.ViewStates.Gone; } else { view.FindViewById<TextView>(Resource.Id.param_6).Visibility = Android.Views.ViewStates.Visible; }
		}

		return view;
	}
}


/// <summary>
/// Single-layout adapter that shows each entry's Codice as the title and Descrizione as the
/// description.
/// </summary>
class TitleAdapter : BaseAdapter<NoteEntry>
{
	List<NoteEntry> items;
	Android.App.Activity context;

	public TitleAdapter(Android.App.Activity context, List<NoteEntry> items) : base()
	{
		this.context = context;
		this.items = items;
	}
	public override long GetItemId(int position)
	{
		return position;
	}
	public override NoteEntry this[int position]
	{
		get { return items[position]; }
	}
	public override int Count
	{
		get { return items.Count; }
	}

	public override View GetView(int position, View convertView, ViewGroup parent)
	{
		NoteEntry item = items[position];
		View view = convertView;
		if (view == null) // no view to re-use, create new
			view = context.LayoutInflater.Inflate(Resource.Layout.ListItemMenuNormale, null);
		// The TextViews are filled on every call, so a recycled view always shows the current
		// entry's Codice and Descrizione.
		view.FindViewById<TextView>(Resource.Id.menu_title).Text = item.Codice;
		view.FindViewById<TextView>(Resource.Id.menu_description).Text = item.Descrizione;
		return view;
	}
}

/// <summary>
/// Adapter for DetailRow lists with four row types, each with its own layout. The two column widths
/// given to the constructor size the tv_addr column.
/// </summary>
class TableAdapter : BaseAdapter<DetailRow>
{
	List<DetailRow> items;
	Android.App.Activity context;

	/// <summary>
	/// Both widths are stored in dp and are converted to pixels only when a row is bound.
	/// </summary>
	int larghezza_colonna_1;
	int larghezza_colonna_x;

	public const int ViewTypeNormal = 0;
	public const int ViewTypeHighlighted = 1;
	public const int ViewTypeSeparator = 2;
	public const int ViewTypeEmpty = 3;

	public TableAdapter(Android.App.Activity context, List<DetailRow> items, int larghezza_colonna_1, int larghezza_colonna_x) : base()
	{
		this.context = context;
		this.items = items;
		this.larghezza_colonna_1 = larghezza_colonna_1;
		this.larghezza_colonna_x = larghezza_colonna_x;
	}
	public override long GetItemId(int position)
	{
		return position;
	}
	public override DetailRow this[int position]
	{
		get { return items[position]; }
	}
	public override int Count
	{
		get { return items.Count; }
	}

	/// <summary>
	/// A Tipo value outside the four listed cases falls back to ViewTypeNormal. That keeps the
	/// result inside the range that ViewTypeCount of 4 declares.
	/// </summary>
	public override int GetItemViewType(int position)
	{
		if (items[position].Tipo == TipoRigaDettaglio.Normale) return ViewTypeNormal;
		if (items[position].Tipo == TipoRigaDettaglio.Evidenziata) return ViewTypeHighlighted;
		if (items[position].Tipo == TipoRigaDettaglio.Separazione) return ViewTypeSeparator;
		if (items[position].Tipo == TipoRigaDettaglio.Vuota) return ViewTypeEmpty;
		return ViewTypeNormal;
	}

	public override int ViewTypeCount
	{
		get { return 4; }
	}

	public override View GetView(int position, View convertView, ViewGroup parent)
	{
		DetailRow riga = items[position];
		int tipoRiga = GetItemViewType(position);
		View view = convertView;
		if (view == null) // no view to re-use, create new
		{
			if (tipoRiga == ViewTypeNormal)
			{
				view = context.LayoutInflater.Inflate(Resource.Layout.ListItemDettaglioNormale, null);
			}
			else
			{
				if (tipoRiga == ViewTypeHighlighted)
				{
					view = context.LayoutInflater.Inflate(Resource.Layout.ListItemDettaglioEvidenziato, null);
				}
				else
				{
					// Any type other than 0, 1 and 3 falls to the final else. Separazione rows get
					// type 2 from GetItemViewType, so they land on the separator layout.
					if (tipoRiga == ViewTypeEmpty)
					{
						view = context.LayoutInflater.Inflate(Resource.Layout.ListItemDettaglioSeparazioneVuota, null);
					}
					else
					{
						view = context.LayoutInflater.Inflate(Resource.Layout.ListItemDettaglioSeparazione, null);
					}
				}
			}
		}

		// The switches below branch on riga.Tipo rather than tipoRiga. An unlisted Tipo
		// still gets a view through the default of 0 but skips both switches.
		TipoRigaDettaglio rigaTipo = riga.Tipo;

		// All four listed types set the width, so each of the four layouts is expected to contain
		// a TextView with id tv_addr. The width is set on every bind, so a recycled view takes the
		// width for the current screen size.
		switch (rigaTipo)
		{
			case TipoRigaDettaglio.Normale:
			case TipoRigaDettaglio.Evidenziata:
			case TipoRigaDettaglio.Separazione:
			case TipoRigaDettaglio.Vuota:
				// When SessionState.ScreenInches is 9.0 or more, larghezza_colonna_1 is used; below
				// that, larghezza_colonna_x. The widths are converted from dp to pixels, so
				// passing 120 gives 120 dp on any screen density.
				if (SessionState.ScreenInches >= 9.0)
				{
					view.FindViewById<TextView>(Resource.Id.tv_addr).LayoutParameters.Width = GridLayoutHelper.DpToPixels(larghezza_colonna_1);
				}
				else
				{
					view.FindViewById<TextView>(Resource.Id.tv_addr).LayoutParameters.Width = GridLayoutHelper.DpToPixels(larghezza_colonna_x);
				}
				break;
		}

		// Only Normale and Evidenziata rows get text. Separator and empty rows keep what their
		// layout shows, and a recycled view of those types never had text written into it.
		switch (rigaTipo)
		{
			case TipoRigaDettaglio.Normale:
			case TipoRigaDettaglio.Evidenziata:
				view.FindViewById<TextView>(Resource.Id.tv_addr).Text = riga.Titolo;
				view.FindViewById<TextView>(Resource.Id.dest_1).Text = riga.Valore;
				// Lets the user select the value text. It is applied again on every bind.
				view.FindViewById<TextView>(Resource.Id.dest_1).SetTextIsSelectable(true);
				break;
		}
		return view;
	}
}
