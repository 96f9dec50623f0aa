/*
 * Shows a list of codes for one category, lets the user check a single row, and hands the chosen
 * code back through SelectionCallback. The constructor only stores the title, the menu flags, the
 * question and the preselected code. OnCreateView later uses them to choose the Header or Item
 * list, build one CodeItem per entry, and wire the buttons. Row clicks rewrite the check flags in
 * the shared items collection. Both select handlers read the first checked row from it, pop the
 * fragment, then call the callback with false (select) or true (confirm).
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DalveRa;
using DalveRa.Classi;
using DalveRa.Structs;

internal class CodePickerFragment : Android.App.Fragment
{
    /// <summary>
    /// The bool is true when the confirm button closed the picker and false when the select button
    /// did; the code may be an empty string.
    /// </summary>
    public delegate void CodeSelectedHandler(bool response, string codice);
    public CodeSelectedHandler SelectionCallback;

    private MainActivity activity;
    private Android.Views.View view;
    private string title = ""; //da scrivere nella label in alto
    private string question = ""; //richiesta che definisce la lista da caricare
    private string codice = ""; //codice da contrassegnare come check
    private int nFromMenu;
    private int nOpenMenu;
    /// <summary>
    /// Backs the list adapter. After any row click at most one item is checked. The initial fill
    /// checks each row whose code equals codice.
    /// </summary>
    private ObservableCollection<CodeItem> items = new ObservableCollection<CodeItem>();

    public CodePickerFragment(string title, int fromMenu, int openMenu, string question, string codice)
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

        // The cast throws if the host activity is not a MainActivity. The reference is kept for
        // the adapter, RunOnUiThread and the warning dialog.
        activity = (MainActivity)this.Activity;
    }

    public override void OnActivityCreated(Android.OS.Bundle savedInstanceState)
    {
        base.OnActivityCreated(savedInstanceState);
    }

    public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
    {
        view = inflater.Inflate(Resource.Layout.wizard_code_picker, container, false);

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
        // Only an exact match with this resolved string loads the Header category; any other
        // question, including an empty one, loads the Item list.
        if (question == StringResolver.Get(35904))
        {
            lista = Dialogs.GetCodeList(SessionState.Category.Header);
        }
        else
        {
            lista = Dialogs.GetCodeList(SessionState.Category.Item);
        }

        foreach (var voce in lista)
        {
            CodeItem item = new CodeItem();
            item.Codice = voce.Codice;
            item.Descrizione = voce.Descrizione;

            // Preselects rows matching the code passed to the constructor; if nothing matches, the
            // list starts with no row checked.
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

        // When fromMenu is 1 the confirm button is removed from the layout, so only select or back
        // can close the picker.
        if (nFromMenu == 1) btn_Conferma.Visibility = Android.Views.ViewStates.Gone;

        view.FindViewById<Android.Widget.TextView>(Resource.Id.wizard_header).Text = LocalizedText.GetTranslation(StringResolver.Get(35967));

        view.FindViewById<Android.Widget.TextView>(Resource.Id.wizard_title).Text = title;

        // Hands both menu flags to the helper, which decides which indicator images in this layout
        // get hidden.
        GridLayoutHelper.HideIndicatorImages(view, nFromMenu, nOpenMenu);

        //definisco funzioni di traduzione delle stringhe
        define_Strings();

        return view;
    }

    private void Btn_Indietro_Click(object sender, EventArgs e)
    {
        // Leaves without calling SelectionCallback, so the caller receives no result at all.
        FragmentNavigator.PopFragment();
    }

    private void Btn_Seleziona_Click(object sender, EventArgs e)
    {
        string selezione = "";

        // The first checked row wins; with flags false, true, false the second row's code is
        // taken.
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
            // Reached only when the list has rows and selezione fails IsValorizzato: the warning
            // is shown and the picker stays open. An empty list skips this and returns an empty
            // code.
            activity.RunOnUiThread(() => MostraAvviso());
            return;
        }

        // The pop is requested before the callback runs, so the caller's handler executes after
        // navigation back has started.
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

        // Confirm has no empty-selection check: with nothing checked it pops and passes an empty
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

        // Every flag is rewritten so only the clicked position stays checked; with three rows and
        // a click on position 2 the flags become false, false, true.
        for (int index = 0; index < items.Count; index++)
        {
            CodeItem item = items[index];
            item.Ischeked = index == e.Position;
            // Writing the item back through the indexer keeps the change when CodeItem is a value
            // type, and ObservableCollection raises a Replace notification for it.
            items[index] = item;
        }

        //notifico che la lista è stata cambiata
        ((StatusRowAdapter)view.FindViewById<Android.Widget.ListView>(Resource.Id.wizard_list).Adapter).NotifyDataSetChanged();
    }

    private void define_Strings()
    {
        // Captions are applied after the layout is filled, so these keys overwrite whatever text
        // the layout defines for both buttons.
        LocalizedText.SetButtonText(view, Resource.Id.wizard_select, StringResolver.Get(37725));
        LocalizedText.SetButtonText(view, Resource.Id.wizard_previous, StringResolver.Get(37741));
    }

    private void MostraAvviso()
    {
        Dialogs.ShowMessage(activity, LocalizedText.GetTranslation(StringResolver.Get(37521)));
    }
}
