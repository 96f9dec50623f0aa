/*
 * Shows an action menu for one or more units given by their ids. Building the view inflates the
 * layout and fills the title and list in one of two ways, depending on whether one id or several
 * were given. It then disables buttons based on the session menu entries and the unit's codes,
 * wires the click handlers and sets the localized button texts. The return, load and status
 * buttons either start a PageEditor wizard when the ConfigStore switch is On, or open a dedicated
 * fragment. When the wizard finishes, this fragment is popped and the Refresh callback runs.
 */
using Android.App;
using Android.OS;
using Android.Views;
using System.Collections.Generic;
using Android.Widget;
using System;
using DalveRa;

[Obsolete]
class ItemActionsFragment : Fragment
{
    private const int LayoutSearch = Resource.Layout.item_actions;
    private const int IdCancel = Resource.Id.b_esci;
    private const int IdTitle = Resource.Id.tv_actions_title;
    private const int IdList = Resource.Id.lv_actions_rows;
    private const int IdSearchLabel = Resource.Id.wizard_header;
    private const int IdReturn = Resource.Id.btn_actions_return;
    private const int IdLoad = Resource.Id.btn_actions_load;
    private const int IdChangeStatus = Resource.Id.btn_actions_status;
    private const int IdClone = Resource.Id.btn_actions_clone;
    private const int IdPhoto = Resource.Id.btn_actions_photo;
    private const int IdExit = Resource.Id.btn_actions_exit;

    /// <summary>
    /// Set by the screen that opens this fragment. _wizardDone invokes it without a null check, so
    /// it must be assigned before any wizard completes.
    /// </summary>
    public RefreshCallback Refresh;
    private MainActivity activity;
    private View rootView;
    /// <summary>
    /// Replaced by the constructor's list. The view code reads unitIds[0] unconditionally, so the
    /// list needs at least one id.
    /// </summary>
    private List<Int16> unitIds = new List<Int16>();
    //CONSTRUCTORS
    public ItemActionsFragment(List<Int16> ids) { unitIds = ids; }

    //FRAGMENT EVENTS
    [Obsolete]
    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // Kept for the TableAdapter instances built in OnCreateView. The cast requires the host
        // activity to be a MainActivity.
        activity = (MainActivity)Activity;
    }

    [Obsolete]
    public override void OnActivityCreated(Bundle savedInstanceState)
    {
        base.OnActivityCreated(savedInstanceState);
    }

    [Obsolete]
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        rootView = inflater.Inflate(LayoutSearch, container, false);

        TextView titolo = rootView.FindViewById<TextView>(IdTitle);

        Button btn_annulla = rootView.FindViewById<Button>(IdCancel);
        Button btn_rientra = rootView.FindViewById<Button>(IdReturn);
        Button btn_carica = rootView.FindViewById<Button>(IdLoad);
        Button btn_cambia_stato = rootView.FindViewById<Button>(IdChangeStatus);
        Button btn_clona = rootView.FindViewById<Button>(IdClone);
        Button btn_foto = rootView.FindViewById<Button>(IdPhoto);
        Button btn_esci = rootView.FindViewById<Button>(IdExit);

        // One id gives a title for that item. With several ids, only the first item's
        // OperationType and the count are used; for example, three ids give a title built from
        // unitIds[0]'s type and 3.
        if (unitIds.Count == 1) titolo.Text = Dialogs.FormatUnitTitle(AppFlow.GetItem(unitIds[0]));
        else titolo.Text = Dialogs.FormatUnitsTitle(AppFlow.GetItem(unitIds[0]).OperationType, unitIds.Count);

        ListView list_view = rootView.FindViewById<ListView>(IdList);
        // A single unit gets order lines for that unit, built with ReportKind.None and empty or
        // zero filters. Several units get pick lines for the whole list. Both adapters are given
        // the same 140 and 108 values.
        if (unitIds.Count == 1) list_view.Adapter = new TableAdapter(activity, LabelReportBuilder.BuildOrderLines(unitIds[0], LabelReportBuilder.ReportKind.None, null, "", "", 0, 0, "", 0, "", "", 0, "", "", 0, "", "", 0, "", "", 0, ""), 140, 108);
        else list_view.Adapter = new TableAdapter(activity, LabelReportBuilder.BuildPickLines(unitIds, LabelReportBuilder.ReportKind.None, "", "", "", ""), 140, 108);

        //Abilitazione pulsante
        bool Abilitazione_Foto = false;
        // The photo button stays enabled only if at least one session menu entry has
        // Category.Other. The loop stops at the first match.
        foreach (SessionState.MenuEntry _r in SessionState.MenuEntries) if (_r.Kind == SessionState.Category.Other) { Abilitazione_Foto = true; break; }
        if (!Abilitazione_Foto) btn_foto.Enabled = false;
        bool Abilitazione_Uscita = false;
        // The exit button follows the same rule but needs a Fuel entry.
        foreach (SessionState.MenuEntry _r in SessionState.MenuEntries) if (_r.Kind == SessionState.Category.Fuel) { Abilitazione_Uscita = true; break; }
        if (!Abilitazione_Uscita) btn_esci.Enabled = false;

        //Clausole di blocco
        if (unitIds.Count > 1) btn_clona.Enabled = false;
        else
        {
            // Cloning stays enabled only for a single unit that has at least one code, since
            // CodeListFragment receives just unitIds[0].
            if (AppFlow.GetItem(unitIds[0]).Codes.Count == 0) btn_clona.Enabled = false;
        }

        //Funzioni
        btn_annulla.Click += new EventHandler(this._btnAnnulla);
        btn_rientra.Click += new EventHandler(this._btnRientra);
        btn_carica.Click += new EventHandler(this._btnCarica);
        btn_cambia_stato.Click += new EventHandler(_btnCambiaStato);
        btn_clona.Click += new EventHandler(this._btnClona);
        btn_foto.Click += new EventHandler(this._btnFoto);
        btn_esci.Click += new EventHandler(this._btnEsci);

        rootView.FindViewById<TextView>(IdSearchLabel).Text = LocalizedText.GetTranslation(StringResolver.Get(42442));

        // Button texts are set after inflation because __refresh reads them through rootView,
        // which is null until the layout is inflated.
        __refresh();

        return rootView;
    }

    private void _btnAnnulla(object sender, EventArgs e) { FragmentNavigator.PopFragment(); }

    private void _btnRientra(object sender, EventArgs e)
    {
        // With the switch On, the wizard handles the return in place and control comes back
        // through _wizardDone. Otherwise UnitReturnFragment gets the same id list.
        if (ConfigStore.FindSwitch() == ConfigStore.SwitchState.On)
        {
            new PageEditor() { Changed = _wizardDone }.BeginLoad(unitIds);
            return;
        }
        FragmentNavigator.ShowFragment(new UnitReturnFragment(unitIds));
    }

    private void _btnCarica(object s, EventArgs e)
    {
        // Same choice as the return button, but with the extended load wizard or UnitLoadFragment.
        if (ConfigStore.FindSwitch() == ConfigStore.SwitchState.On)
        {
            new PageEditor() { Changed = _wizardDone }.BeginLoadExtended(unitIds);
            return;
        }
        FragmentNavigator.ShowFragment(new UnitLoadFragment(unitIds));
    }

    private void _btnCambiaStato(object s, EventArgs e)
    {
        // Same choice again, with the alternate wizard or UnitStatusFragment.
        if (ConfigStore.FindSwitch() == ConfigStore.SwitchState.On)
        {
            new PageEditor() { Changed = _wizardDone }.BeginLoadAlternate(unitIds);
            return;
        }
        FragmentNavigator.ShowFragment(new UnitStatusFragment(unitIds));
    }

    /// <summary>
    /// The wizard has submitted the units: back to the screen that opened this one, which reloads.
    /// </summary>
    private void _wizardDone()
    {
        // This fragment is removed first, and the opener's callback runs after that.
        FragmentNavigator.PopFragment();
        Refresh();
    }

    /// <summary>
    /// The clone and photo handlers act only on unitIds[0]. Photo can be enabled with several ids
    /// selected, and it still uses just the first one.
    /// </summary>
    private void _btnClona(object s, EventArgs e) { FragmentNavigator.ShowFragment(new CodeListFragment(unitIds[0])); }
    private void _btnEsci(object sender, EventArgs e) { FragmentNavigator.ShowFragment(new UnitExitFragment()); }
    private void _btnFoto(object sender, EventArgs e) { FragmentNavigator.ShowFragment(new ImageAttachFragment(unitIds[0])); }

    //PRIVATE SUB
    private void __refresh()
    {
        //Testi
        LocalizedText.SetButtonText(rootView, IdReturn, StringResolver.Get(43834));
        // Each call looks up the button by id inside rootView and sets its translated text from
        // the resolved string.
        LocalizedText.SetButtonText(rootView, IdLoad, StringResolver.Get(43735));
        LocalizedText.SetButtonText(rootView, IdChangeStatus, StringResolver.Get(43891));
        LocalizedText.SetButtonText(rootView, IdClone, StringResolver.Get(43867));
        LocalizedText.SetButtonText(rootView, IdPhoto, StringResolver.Get(43773));
        LocalizedText.SetButtonText(rootView, IdExit, StringResolver.Get(43850));
    }

    /// <summary>
    /// Parameterless callback type used for the Refresh field.
    /// </summary>
    public delegate void RefreshCallback();
}
