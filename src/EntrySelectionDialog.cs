/*
 * Shows a modal list built from SessionState.TextRecords, keeping only records whose Subtitle
 * equals SessionState.Prefix. It passes the chosen record's Footer to EntryChosen and then closes.
 * Each row shows the record's Body through SingleTextAdapter. Styling, non-cancellable settings
 * and handler wiring follow the same pattern as the code selection dialog.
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

internal class EntrySelectionDialog : DialogFragment
{
    private Activity _Activity;

    private View _View;
    private Button _button;
    private ListView _listView;

    /// <summary>
    /// Holds the filtered rows. It is filled by OnCreateView, which appends to it.
    /// </summary>
    private List<NoteEntry> _Filtrati = new List<NoteEntry>();

    public EntrySelectionDialog(Activity activity)
    {
        _Activity = activity;
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        _View = inflater.Inflate(Resource.Layout.toModal_TipoSaldo, container, true);

        _button = _View.FindViewById<Button>(Resource.Id.button);
        _listView = _View.FindViewById<ListView>(Resource.Id.listView);

        _button.Click += _button_Click;
        _listView.ItemClick += _listView_ItemClick;

        // Each kept record becomes a row: Body is the displayed description, and Footer is the
        // code returned on selection.
        foreach (SessionState.TextRecord item in SessionState.TextRecords)
        {
            if (item.Subtitle != SessionState.Prefix)
                continue;
            _Filtrati.Add(new NoteEntry() { Descrizione = item.Body, Codice = item.Footer });
        }

        _listView.Adapter = new SingleTextAdapter(_Activity, _Filtrati);

        return _View;
    }

    public override void OnResume()
    {
        base.OnResume();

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
        // This guards against an empty list. Otherwise e.Position indexes _Filtrati, the same list
        // the adapter shows.
        if (_Filtrati.Count == 0)
            return;

        EntryChosen(_Filtrati[e.Position].Codice);
        this.Dismiss();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            _button.Click -= _button_Click;
            _listView.ItemClick -= _listView_ItemClick;
        }
    }

    /// <summary>
    /// Receives the Footer of the chosen record. It must be assigned before a row can be tapped.
    /// </summary>
    public delegate void EntryChosenHandler(string dato);
    public EntryChosenHandler EntryChosen;
}
