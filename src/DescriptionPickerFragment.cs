/*
 * Shows a list of codes from either the Total or the Date category, lets the user check a single
 * row, and returns the chosen code through SelectionCallback. The constructor stores the title,
 * the menu flags, the question and the preselected code. OnCreateView reads the question three
 * times: to pick the list, to pick the header text and, indirectly, to match the select handler's
 * warnings. The items collection is the shared state: row clicks rewrite its check flags, and both
 * select handlers take the first checked row, pop the fragment and report false (select) or true
 * (confirm).
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DalveRa;
using DalveRa.Classi;
using DalveRa.Structs;

internal class DescriptionPickerFragment : Android.App.Fragment
{
    /// <summary>
    /// The bool is true for the confirm button and false for the select button; the code can be
    /// empty.
    /// </summary>
    public delegate void DescriptionSelectedHandler(bool response, string codice);
    public DescriptionSelectedHandler SelectionCallback;

    private MainActivity activity;
    private Android.Views.View view;
    private string title = ""; //da scrivere nella label in alto
    private string question = ""; //richiesta che definisce la lista da caricare
    private string codice = ""; //codice da contrassegnare come check
    private int nFromMenu;
    private int nOpenMenu;
    /// <summary>
    /// One CodeItem per listed entry, used directly as the adapter's data, so flag changes here are
    /// what the rows display.
    /// </summary>
    private ObservableCollection<CodeItem> items = new ObservableCollection<CodeItem>();

    public DescriptionPickerFragment(string title, int fromMenu, int openMenu, string question, string codice)
    {
        this.question = question;
        this.codice = codice;
        nFromMenu = fromMenu;
        nOpenMenu = openMenu;
        this.title = title;
    }

    public override void OnCreate(Android.OS.Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        // The cast throws unless the host is a MainActivity; the activity feeds the adapter,
        // RunOnUiThread and the warning dialogs.
        activity = (MainActivity)this.Activity;
    }

    public override void OnActivityCreated(Android.OS.Bundle savedInstanceState)
    {
        base.OnActivityCreated(savedInstanceState);
    }

    public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
    {
        view = inflater.Inflate(Resource.Layout.wizard_description_picker, container, false);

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

        //carico la lista in base alla richiesta
        List<CodiceDescrizione> lista;
        // An exact match with this resolved string loads the Total category; every other question,
        // empty included, loads Date.
        if (question == StringResolver.Get(36039))
        {
            lista = Dialogs.GetCodeList(SessionState.Category.Total);
        }
        else
        {
            lista = Dialogs.GetCodeList(SessionState.Category.Date);
        }

        foreach (var voce in lista)
        {
            CodeItem item = new CodeItem();
            item.Codice = voce.Codice;
            item.Descrizione = voce.Descrizione;

            // A row starts checked only if its code equals the constructor's codice; no match
            // leaves every row unchecked.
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

        // With fromMenu equal to 1 the confirm button is gone, leaving select and back as the only
        // exits.
        if (nFromMenu == 1) btn_Conferma.Visibility = Android.Views.ViewStates.Gone;

        // The header is set only for the two recognised questions; a question matching neither
        // leaves the header text from the layout.
        if (question == StringResolver.Get(36084))
        {
            view.FindViewById<Android.Widget.TextView>(Resource.Id.wizard_header).Text = LocalizedText.GetTranslation(StringResolver.Get(35864));
        }

        // Same string as the Total branch above, so whenever the Total list loads it gets this
        // header.
        if (question == StringResolver.Get(36039))
        {
            view.FindViewById<Android.Widget.TextView>(Resource.Id.wizard_header).Text = LocalizedText.GetTranslation(StringResolver.Get(35888));
        }

        view.FindViewById<Android.Widget.TextView>(Resource.Id.wizard_title).Text = title;

        // Both menu flags go to the helper, which chooses the indicator images to hide in this
        // layout.
        GridLayoutHelper.HideIndicatorImages(view, nFromMenu, nOpenMenu);

        //definisco funzioni di traduzione delle stringhe
        define_Strings();

        return view;
    }

    private void Btn_Indietro_Click(object sender, EventArgs e)
    {
        // Closes without calling SelectionCallback, so the caller gets no result.
        FragmentNavigator.PopFragment();
    }

    private void Btn_Seleziona_Click(object sender, EventArgs e)
    {
        string selezione = "";

        // The first checked row wins; flags true, false, true yield the first row's code.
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
            // The warning depends on the question. These strings are compared independently of the
            // ones that chose the list. A question matching neither falls through, so the picker
            // closes and reports an empty code even with nothing checked.
            if (question == StringResolver.Get(37648))
            {
                activity.RunOnUiThread(() => MostraAvvisoPrimo());
                return;
            }

            if (question == StringResolver.Get(37704))
            {
                activity.RunOnUiThread(() => MostraAvvisoSecondo());
                return;
            }
        }

        // The pop is requested before the callback, so the caller's handler runs after navigation
        // back has started.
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

        // No empty-selection check: confirming with nothing checked still pops and passes an empty
        // string with response true.
        FragmentNavigator.PopFragment();
        SelectionCallback(true, selezione);
    }

    private void ListView_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
    {
        if (items.Count == 0)
        {
            return;
        }

        // Rewrites all flags so only the tapped position remains checked; a tap on position 0 of
        // three rows gives true, false, false.
        for (int index = 0; index < items.Count; index++)
        {
            CodeItem item = items[index];
            item.Ischeked = index == e.Position;
            // Assigning back through the indexer keeps the update if CodeItem is a value type and
            // raises ObservableCollection's Replace notification.
            items[index] = item;
        }

        //notifico che la lista è stata cambiata
        ((StatusRowAdapter)view.FindViewById<Android.Widget.ListView>(Resource.Id.wizard_list).Adapter).NotifyDataSetChanged();
    }

    private void define_Strings()
    {
        // Runs last in OnCreateView, so these captions replace whatever the layout defines for
        // both buttons.
        LocalizedText.SetButtonText(view, Resource.Id.wizard_select, StringResolver.Get(37389));
        LocalizedText.SetButtonText(view, Resource.Id.wizard_previous, StringResolver.Get(37434));
    }

    private void MostraAvvisoPrimo()
    {
        // Shown through RunOnUiThread when the first recognised question has no checked row.
        Dialogs.ShowMessage(activity, LocalizedText.GetTranslation(StringResolver.Get(37450)));
    }

    private void MostraAvvisoSecondo()
    {
        // Shown through RunOnUiThread when the second recognised question has no checked row.
        Dialogs.ShowMessage(activity, LocalizedText.GetTranslation(StringResolver.Get(37476)));
    }
}
