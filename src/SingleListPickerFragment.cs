/*
 * Shows the codes of the Distance category, lets the user check one row, and returns the chosen
 * code through SelectionCallback. The constructor keeps only the title, the menu flags and the
 * preselected code, since the list source is fixed. OnCreateView builds one CodeItem per entry,
 * attaches the adapter and wires the buttons. Row clicks rewrite the check flags in the shared
 * items collection. Both select handlers then take the first checked row, pop the fragment and
 * report false (select) or true (confirm).
 */
using System;
using System.Collections.ObjectModel;
using DalveRa;
using DalveRa.Classi;

internal class SingleListPickerFragment : Android.App.Fragment
{
    /// <summary>
    /// The bool is true when confirm closed the picker and false for select; the code may be an
    /// empty string.
    /// </summary>
    public delegate void SingleSelectedHandler(bool response, string codice);
    public SingleSelectedHandler SelectionCallback;

    private MainActivity activity;
    private Android.Views.View view;
    private string title = ""; //da scrivere nella label in alto
    private string codice = ""; //codice da contrassegnare come check
    private int nFromMenu;
    private int nOpenMenu;
    /// <summary>
    /// Serves as the adapter's data, so the check flags stored here are exactly what the rows show.
    /// </summary>
    private ObservableCollection<CodeItem> items = new ObservableCollection<CodeItem>();

    public SingleListPickerFragment(string title, int fromMenu, int openMenu, string codice)
    {
        this.codice = codice;
        nFromMenu = fromMenu;
        nOpenMenu = openMenu;
        this.title = title;
    }

    public override void OnCreate(Android.OS.Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        // The cast throws if the host is not a MainActivity; the stored activity is later used by
        // the adapter and the warning.
        activity = (MainActivity)this.Activity;
    }

    public override void OnActivityCreated(Android.OS.Bundle savedInstanceState)
    {
        base.OnActivityCreated(savedInstanceState);
    }

    public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
    {
        view = inflater.Inflate(Resource.Layout.wizard_list_picker, container, false);

        //definisco i controlli
        Android.Widget.Button btn_Indietro = view.FindViewById<Android.Widget.Button>(Resource.Id.b_esci);
        Android.Widget.Button btn_Seleziona = view.FindViewById<Android.Widget.Button>(Resource.Id.wizard_select);
        Android.Widget.Button btn_Conferma = view.FindViewById<Android.Widget.Button>(Resource.Id.wizard_previous);
        Android.Widget.ListView listView = view.FindViewById<Android.Widget.ListView>(Resource.Id.wizard_list);

        btn_Indietro.Click += Btn_Indietro_Click;
        btn_Seleziona.Click += Btn_Seleziona_Click;
        btn_Conferma.Click += Btn_Conferma_Click;

        //evento se seleziono un item nella lista
        listView.ItemClick += ListView_ItemClick;

        // The list is always the Distance category; no question parameter exists to change it.
        foreach (var voce in Dialogs.GetCodeList(SessionState.Category.Distance))
        {
            CodeItem item = new CodeItem();
            item.Codice = voce.Codice;
            item.Descrizione = voce.Descrizione;

            // A row starts checked only when its code equals the constructor's codice; with no
            // match nothing is preselected.
            if (voce.Codice == codice)
            {
                item.Ischeked = true;
            }
            else
            {
                item.Ischeked = false;
            }

            items.Add(item);
        }

        //imposto e uso un adapter personalizzato
        listView.Adapter = new StatusRowAdapter(activity, items);

        // A fromMenu value of 1 hides the confirm button, so only select or back can leave.
        if (nFromMenu == 1) btn_Conferma.Visibility = Android.Views.ViewStates.Gone;

        view.FindViewById<Android.Widget.TextView>(Resource.Id.wizard_header).Text = LocalizedText.GetTranslation(StringResolver.Get(36086));

        view.FindViewById<Android.Widget.TextView>(Resource.Id.wizard_title).Text = title;

        // Passes both menu flags on; the helper decides which indicator images to hide.
        GridLayoutHelper.HideIndicatorImages(view, nFromMenu, nOpenMenu);

        //definisco funzioni di traduzione delle stringhe
        define_Strings();

        return view;
    }

    private void Btn_Indietro_Click(object sender, EventArgs e)
    {
        // Closes without calling SelectionCallback, so no result reaches the caller.
        FragmentNavigator.PopFragment();
    }

    private void Btn_Seleziona_Click(object sender, EventArgs e)
    {
        string selezione = "";

        // The first checked row wins; flags false, false, true give the third row's code.
        foreach (var item in items)
        {
            if (item.Ischeked)
            {
                selezione = item.Codice;
                break;
            }
        }

        //se non è stato selezionato niente avviso l'utente
        if (items.Count != 0 && !selezione.IsValorizzato())
        {
            // Only when the list has rows and selezione fails IsValorizzato: the warning appears
            // and the picker stays open. An empty list skips this and returns an empty code.
            activity.RunOnUiThread(() => MostraAvviso());
            return;
        }

        // Pop is requested before the callback, so the caller's code runs after navigation back
        // has started.
        FragmentNavigator.PopFragment();
        SelectionCallback(false, selezione);
    }

    private void Btn_Conferma_Click(object sender, EventArgs e)
    {
        string selezione = "";

        foreach (var item in items)
        {
            if (item.Ischeked)
            {
                selezione = item.Codice;
                break;
            }
        }

        // Confirm skips the empty check: with no row checked it pops and sends an empty string
        // with response true.
        FragmentNavigator.PopFragment();
        SelectionCallback(true, selezione);
    }

    private void ListView_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
    {
        if (items.Count == 0)
        {
            return;
        }

        // Every flag is rewritten so only the clicked position stays checked; clicking position 1
        // of three rows yields false, true, false.
        for (int index = 0; index < items.Count; index++)
        {
            CodeItem item = items[index];
            item.Ischeked = index == e.Position;
            // Writing back through the indexer preserves the change for a value-type CodeItem and
            // raises ObservableCollection's Replace notification.
            items[index] = item;
        }

        //notifico che la lista è stata cambiata
        ((StatusRowAdapter)view.FindViewById<Android.Widget.ListView>(Resource.Id.wizard_list).Adapter).NotifyDataSetChanged();
    }

    private void define_Strings()
    {
        // Applied at the end of OnCreateView, so these captions override the layout's own text for
        // both buttons.
        LocalizedText.SetButtonText(view, Resource.Id.wizard_select, StringResolver.Get(37772));
        LocalizedText.SetButtonText(view, Resource.Id.wizard_previous, StringResolver.Get(37808));
    }

    private void MostraAvviso()
    {
        Dialogs.ShowMessage(activity, LocalizedText.GetTranslation(StringResolver.Get(37805)));
    }
}
