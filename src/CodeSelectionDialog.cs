/*
 * Shows a modal list of code/description pairs in a frameless, transparent dialog that neither
 * back nor an outside touch can cancel. Tapping a row hands that row's code to ItemSelected and
 * closes the dialog, while the button closes it with no choice. The constructor copies the
 * caller's list into NoteEntry items. SingleTextAdapter then renders each item as one TextView
 * showing only the description. Handlers are attached in OnCreateView and detached in Dispose.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Util;
using Android.Net;
using static Android.Views.View;
using DalveRa;
using DalveRa.Classi;
using MonkeyCache.FileStore;

internal class CodeSelectionDialog : DialogFragment
{
    private Activity _Activity;

    private View _View;
    private Button _button;
    private ListView _listView;
    private string _titolo;
    private List<NoteEntry> _lista = new List<NoteEntry>();

    /// <summary>
    /// Each entry is copied into a fresh list, so later additions or removals in the caller's list
    /// do not reach the dialog.
    /// </summary>
    public CodeSelectionDialog(Activity activity, string titolo, List<DalveRa.Structs.CodiceDescrizione> lista)
    {
        _Activity = activity;

        _titolo = titolo;

        _lista = new List<NoteEntry>();
        foreach (var item in lista)
            _lista.Add(new NoteEntry() { Codice = item.Codice, Descrizione = item.Descrizione });
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        _View = inflater.Inflate(Resource.Layout.toModal_DestinatarioSpedizioniere, container, true);

        _button = _View.FindViewById<Button>(Resource.Id.button);
        _listView = _View.FindViewById<ListView>(Resource.Id.listView);
        _listView.ItemClick += _listView_ItemClick;
        _View.FindViewById<TextView>(Resource.Id.labelTitolo).Text = _titolo;

        _listView.Adapter = new SingleTextAdapter(_Activity, _lista);

        _button.Click += _button_Click;

        return _View;
    }

    /// <summary>
    /// Subscribers receive the Codice of the tapped row. It must be assigned before a row can be
    /// tapped, because the click handler invokes it directly.
    /// </summary>
    public delegate void ItemSelectedHandler(string dato);
    public ItemSelectedHandler ItemSelected;

    public override void OnResume()
    {
        base.OnResume();

        // Size, style and background are applied on every resume, so the dialog wraps its content
        // and shows no frame or backdrop.
        Dialog.Window.SetLayout(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        SetStyle(DialogFragmentStyle.NoFrame, 3);
        Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

        //altre proprietà
        Dialog.SetCanceledOnTouchOutside(false);
        Dialog.SetCancelable(false);
    }

    private void _button_Click(object sender, EventArgs e)
    {
        Dismiss();
    }

    private void _listView_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
    {
        // This guards against an empty list. Otherwise e.Position indexes _lista, which lines up
        // with the rows because the adapter wraps this same list.
        if (_lista.Count == 0)
            return;

        ItemSelected(_lista[e.Position].Codice);
        this.Dismiss();
    }

    /// <summary>
    /// Unsubscribes both handlers only when disposing is true.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            _button.Click -= _button_Click;
            _listView.ItemClick -= _listView_ItemClick;
        }
    }
}

/// <summary>
/// A plain code/description pair, used as the row item by both selection dialogs and by
/// SingleTextAdapter.
/// </summary>
internal class NoteEntry
{
    public string Codice;
    public string Descrizione;
}

/// <summary>
/// One text a row: the entry's Descrizione.
/// </summary>
internal class SingleTextAdapter : BaseAdapter<NoteEntry>
{
    private Activity _Activity;
    private List<NoteEntry> _lista;

    public SingleTextAdapter(Activity activity, List<NoteEntry> lista)
    {
        _Activity = activity;
        _lista = lista;
    }

    /// <summary>
    /// The row position doubles as the item id.
    /// </summary>
    public override long GetItemId(int position)
    {
        return position;
    }

    public override NoteEntry this[int position]
    {
        get { return _lista[position]; }
    }

    public override int Count
    {
        get { return _lista.Count; }
    }

    /// <summary>
    /// Reuses convertView when it is already a TextView, otherwise builds a new one. The Codice is
    /// never shown.
    /// </summary>
    public override View GetView(int position, View convertView, ViewGroup parent)
    {
        TextView view = convertView as TextView ?? new TextView(_Activity);
        view.Text = _lista[position].Descrizione;
        return view;
    }
}
