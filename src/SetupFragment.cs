/*
 * Drives the login screen. On creation it marks the login as shown, restores the saved prefix,
 * user and code, refreshes the labels and wires the buttons. The OK button checks the inputs and
 * connectivity on the UI thread, then hands the login to a thread-pool worker behind a loading
 * overlay. verifica_accesso sends the status request, fills SessionState, loads regions and
 * details, and handles the update policy. It then runs a check chosen by SyncState. Only on
 * success is the login flag cleared and the fragment replaced by one of three fragments chosen by
 * SyncState. Every UI change from the worker is posted through RunOnUiThread.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using DalveRa;
using DalveRa.Classi;

[Obsolete]
class SetupFragment : Android.App.Fragment
{

    #region membri
    /// <summary>
    /// Holds base.Activity cast to MainActivity in OnCreate. The field hides the inherited Activity
    /// property, so every use in this class reads this cached value.
    /// </summary>
    MainActivity Activity = null;
    View view = null;
    #endregion

    [Obsolete]
    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        Activity = (MainActivity)base.Activity;
        // Set here and cleared in esegui_login only after verifica_accesso returns true.
        SessionState.IsLoginShown = true;
    }

    [Obsolete]
    public override void OnActivityCreated(Bundle savedInstanceState) => base.OnActivityCreated(savedInstanceState);

    [Obsolete]
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        view = inflater.Inflate(Resource.Layout.setup_fragment, container, false);

        EditText __et_user = view.FindViewById<EditText>(Resource.Id.et_user);
        EditText __et_codice = view.FindViewById<EditText>(Resource.Id.et_codice);
        EditText __et_pass = view.FindViewById<EditText>(Resource.Id.et_pass);
        Button __b_ok = view.FindViewById<Button>(Resource.Id.b_ok);
        Button __b_esci = view.FindViewById<Button>(Resource.Id.b_esci);
        ImageButton __ib_prefisso1 = view.FindViewById<ImageButton>(Resource.Id.ib_prefisso1);
        ImageButton __ib_prefisso2 = view.FindViewById<ImageButton>(Resource.Id.ib_prefisso2);
        ImageButton __ib_prefisso3 = view.FindViewById<ImageButton>(Resource.Id.ib_prefisso3);

        #region ricava da file
        string prefisso, user, codice;
        // All three out values stay empty when the file cannot be read or does not split into
        // exactly three parts.
        AreaParametri_Apri(out prefisso, out user, out codice);

        // A stored prefix is kept only if it equals one of six resolved values. Anything else,
        // including the empty default, falls back to a fixed resolved prefix.
        if (prefisso == StringResolver.Get(41613)
            || prefisso == StringResolver.Get(41637)
            || prefisso == StringResolver.Get(41688)
            || prefisso == StringResolver.Get(41691)
            || prefisso == StringResolver.Get(41694)
            || prefisso == StringResolver.Get(41681))
        {
            // imposta_prefisso writes SessionState.Prefix and calls aggiorna_testi, which looks up
            // views, so it must run after view is inflated.
            imposta_prefisso(prefisso);
        }
        else
        {
            imposta_prefisso(StringResolver.Get(41684));
        }
        #endregion

        #region gp - visualizzazione dati
        __et_user.Text = user;
        __et_codice.Text = codice;
        // The password is never restored, because the parameter file holds only the prefix, the
        // user and the code.
        __et_pass.Text = "";
        #endregion

        #region gp - esegui procedure
        __b_ok.Click += new EventHandler(B_ok_Click);
        __b_esci.Click += new EventHandler(B_esci_Click);
        __ib_prefisso1.Click += new EventHandler(B_prefisso1_Click);
        __ib_prefisso2.Click += new EventHandler(B_prefisso2_Click);
        __ib_prefisso3.Click += new EventHandler(B_prefisso3_Click);
        #endregion

        #region DEBUG
        // When a debugger is attached, all three fields are overwritten with fixed resolved values
        // after the stored ones were set.
        if (System.Diagnostics.Debugger.IsAttached)
        {
            __et_user.Text = StringResolver.Get(41687);
            __et_codice.Text = StringResolver.Get(41676);
            __et_pass.Text = StringResolver.Get(41664);
        }
        #endregion DEBUG

        return view;
    }

    #region gestisci menu a scomparsa
    /// <summary>
    /// Only OnPositive is set, so confirming logs out and declining just closes the dialog.
    /// </summary>
    private void B_esci_Click(object sender, EventArgs e) => new MessageDialog(Activity, LocalizedText.GetTranslation(StringResolver.Get(41706))) { OnPositive = comportamento_logout }.Show(base.FragmentManager, StringResolver.Get(41490));

    private void comportamento_logout()
    {
        // Feedback is sent first because KillProcess ends the app immediately afterwards.
        new FeedbackSender().SendFeedback();
        Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
    }

    private void B_prefisso1_Click(object sender, EventArgs e) => imposta_prefisso(StringResolver.Get(41473));

    private void B_prefisso2_Click(object sender, EventArgs e) => imposta_prefisso(StringResolver.Get(41478));

    private void B_prefisso3_Click(object sender, EventArgs e) => imposta_prefisso(StringResolver.Get(41521));
    #endregion

    #region login
    private void B_ok_Click(object sender, EventArgs e)
    {
        EditText __et_user = view.FindViewById<EditText>(Resource.Id.et_user);
        EditText __et_codice = view.FindViewById<EditText>(Resource.Id.et_codice);
        EditText __et_pass = view.FindViewById<EditText>(Resource.Id.et_pass);

        // The checks run in order and stop at the first failure, so each click shows at most one
        // message and starts no login.
        if (!Extensions_Stringhe.IsValorizzato(__et_user.Text))
        {
            Dialogs.ShowMessage(Activity, LocalizedText.GetTranslation(StringResolver.Get(41524)));
            return;
        }
        if (!Extensions_Stringhe.IsValorizzato(__et_codice.Text))
        {
            Dialogs.ShowMessage(Activity, LocalizedText.GetTranslation(StringResolver.Get(41562)));
            return;
        }
        if (!Extensions_Stringhe.IsValorizzato(__et_pass.Text))
        {
            Dialogs.ShowMessage(Activity, LocalizedText.GetTranslation(StringResolver.Get(41551)));
            return;
        }
        if (!Dialogs.CheckConnection(Activity))
        {
            Dialogs.ShowMessage(Activity, LocalizedText.GetTranslation(StringResolver.Get(41590)));
            return;
        }

        // The login makes blocking network calls, so it runs on a pool thread. Everything it does
        // to the UI is marshalled back with RunOnUiThread.
        ThreadPool.QueueUserWorkItem(new WaitCallback(LoginWorker));
    }

    private void LoginWorker(object state)
    {
        esegui_login();
    }

    private void esegui_login()
    {
        // The using block disposes the overlay on both exits, including the early return, so it is
        // gone before any fragment switch.
        using (new LoadingOverlay(Activity))
        {
            if (!verifica_accesso())
                return;
        }

        SessionState.IsLoginShown = false;

        // verifica_accesso set SyncState to one of these three values, and the matching fragment
        // is committed on the UI thread.
        switch (SessionState.SyncState)
        {
            case SessionState.SyncMode.Idle:
                Activity.RunOnUiThread(() => base.FragmentManager.BeginTransaction().Replace(Resource.Id.content, new SecondaryFragment()).Commit());
                break;

            case SessionState.SyncMode.Pending:
                Activity.RunOnUiThread(() => base.FragmentManager.BeginTransaction().Replace(Resource.Id.content, new TertiaryFragment()).Commit());
                break;

            case SessionState.SyncMode.Ready:
                Activity.RunOnUiThread(() => base.FragmentManager.BeginTransaction().Replace(Resource.Id.content, new PrimaryFragment()).Commit());
                break;
        }
    }

    private bool verifica_accesso()
    {
        EditText __et_user = view.FindViewById<EditText>(Resource.Id.et_user);
        EditText __et_codice = view.FindViewById<EditText>(Resource.Id.et_codice);
        EditText __et_pass = view.FindViewById<EditText>(Resource.Id.et_pass);
        // The version name is sent with the request and later compared as an integer with
        // risposta.Token.
        string versione = Activity.ApplicationContext.PackageManager.GetPackageInfo(Activity.ApplicationContext.PackageName, 0).VersionName;
        StatusResponseReader risposta = new StatusResponseReader();

        if (!risposta.SendStatusRequest(__et_user.Text, __et_codice.Text, __et_pass.Text, versione))
        {
            Activity.RunOnUiThread(() => Dialogs.ShowError(Activity));
            return false;
        }

        // A zero UserCode means the server refused the login, even though the request itself
        // succeeded.
        if (risposta.UserCode == 0)
        {
            Activity.RunOnUiThread(() => Dialogs.ShowMessage(Activity, LocalizedText.GetTranslation(StringResolver.Get(44604))));
            return false;
        }

        // The credentials are saved only after the server accepted the login, so a refused attempt
        // keeps the previously stored values.
        AreaParametri_Salva(SessionState.Prefix, __et_user.Text, __et_codice.Text);

        SessionState.Code = __et_codice.Text;
        SessionState.Index = risposta.UserCode;
        SessionState.Offset = risposta.CompanyCode;
        SessionState.Level = risposta.SessionCode;
        SessionState.Token = risposta.Detail;
        // SyncState is chosen as follows: a non-empty Detail gives Ready. Otherwise a Message
        // equal to a resolved value gives Pending, and anything else gives Idle. For example, an
        // empty Detail with a different Message gives Idle, so verifica_stato_attesa runs below.
        SessionState.IsEnabled = false;

        if (Extensions_Stringhe.IsValorizzato(risposta.Detail))
            SessionState.SyncState = SessionState.SyncMode.Ready;
        else if (risposta.Message == StringResolver.Get(41386))
            SessionState.SyncState = SessionState.SyncMode.Pending;
        else
            SessionState.SyncState = SessionState.SyncMode.Idle;

        // Regions and then details are loaded in sequence, and either failure aborts the login
        // with a generic error.
        RegionListFetcher regioni = new RegionListFetcher();
        if (!regioni.LoadRegions())
        {
            Activity.RunOnUiThread(() => Dialogs.ShowError(Activity));
            return false;
        }

        DetailsLoader dettagli = new DetailsLoader();
        if (!dettagli.LoadDetails())
        {
            Activity.RunOnUiThread(() => Dialogs.ShowError(Activity));
            return false;
        }

        // Applies only when the update mode is not None and the app version is lower. For example,
        // if ToInt gives 3 for versione and 5 for Token, then 3 < 5 and a notice is shown. In
        // Secondary mode the login also stops and an intent is started. Otherwise the login
        // continues after the notice.
        if (ConfigStore.FindUpdateMode() != ConfigStore.OptionLevel.None && Extensions_Stringhe.ToInt(versione) < Extensions_Stringhe.ToInt(risposta.Token))
        {
            if (ConfigStore.FindUpdateMode() == ConfigStore.OptionLevel.Secondary)
            {
                Activity.RunOnUiThread(() => Dialogs.ShowNotice(Activity, LocalizedText.GetTranslation(StringResolver.Get(44631))));
                // The pause runs on the worker thread. It gives the posted notice time to appear
                // before the intent starts.
                Thread.Sleep(2000);
                Android.Net.Uri indirizzo = Android.Net.Uri.Parse(StringResolver.Get(41458));
                Intent intent = new Intent(StringResolver.Get(41390), indirizzo);
                StartActivity(intent);
                return false;
            }

            Activity.RunOnUiThread(() => Dialogs.ShowNotice(Activity, LocalizedText.GetTranslation(StringResolver.Get(44528))));
        }

        // Runs the follow-up check for the chosen state. Any other value counts as success.
        switch (SessionState.SyncState)
        {
            case SessionState.SyncMode.Ready:
                return verifica_stato_pronto();
            case SessionState.SyncMode.Idle:
                return verifica_stato_attesa();
            case SessionState.SyncMode.Pending:
                return verifica_stato_parziale();
            default:
                return true;
        }
    }

    private bool verifica_stato_pronto()
    {
        return true;
    }

    /// <summary>
    /// Loads the item list, checks readiness and loads product details, then reconciles
    /// dettaglio.Flags with SessionState.Revision. If both are 0, nothing changes. If only Revision
    /// is 0, the detail is stored and committed. If only Flags is 0, the flow is reset. If they are
    /// equal, nothing changes. Otherwise the flow is reset, then the detail is stored and
    /// committed. For example, Revision 4 and Flags 7 lead to reset, store (Revision becomes 7) and
    /// commit.
    /// </summary>
    private bool verifica_stato_attesa()
    {
        ItemListFetcher elenco = new ItemListFetcher();
        if (!elenco.LoadEntries())
        {
            Activity.RunOnUiThread(() => Dialogs.ShowError(Activity));
            return false;
        }

        if (!AppFlow.CheckReady())
        {
            Activity.RunOnUiThread(() => Dialogs.ShowError(Activity));
            return false;
        }

        ProductDetailsLoader dettaglio = new ProductDetailsLoader();
        if (!dettaglio.LoadDetails())
        {
            Activity.RunOnUiThread(() => Dialogs.ShowError(Activity));
            return false;
        }

        if (SessionState.Revision == 0)
        {
            if (dettaglio.Flags == 0)
                return true;

            salva_dettaglio(dettaglio);
            if (!AppFlow.Commit(false))
            {
                // A failed commit resets SessionState before the error is shown, and the login
                // fails.
                SessionState.ResetState();
                Activity.RunOnUiThread(() => Dialogs.ShowError(Activity));
                return false;
            }
            return true;
        }

        if (dettaglio.Flags == 0)
        {
            AppFlow.Reset();
            return true;
        }

        if (dettaglio.Flags == SessionState.Revision)
            return true;

        AppFlow.Reset();
        salva_dettaglio(dettaglio);
        if (!AppFlow.Commit(false))
        {
            SessionState.ResetState();
            Activity.RunOnUiThread(() => Dialogs.ShowError(Activity));
            return false;
        }

        // Because of short-circuiting, Initialize runs only when the file at the resolved path is
        // missing, and only its failure aborts the login.
        if (!FileRW.Exists(StringResolver.Get(43612)) && !AppFlow.Initialize())
        {
            Activity.RunOnUiThread(() => Dialogs.ShowError(Activity));
            return false;
        }

        return true;
    }

    private void salva_dettaglio(ProductDetailsLoader dettaglio)
    {
        // Storing Flags as Revision is what later logins compare against to decide whether a reset
        // and a new commit are needed.
        SessionState.Revision = dettaglio.Flags;
        SessionState.Author = dettaglio.Code;
        SessionState.Status = dettaglio.Kind;
        SessionState.Location = dettaglio.Description;
        SessionState.Position = dettaglio.SecondNumber;
        SessionState.Plate = dettaglio.Label;
        SessionState.Vehicle = dettaglio.Unit;
        SessionState.Driver = dettaglio.Barcode;
        SessionState.Route = dettaglio.Location;
        SessionState.Origin = dettaglio.Batch;
        SessionState.Destination = dettaglio.Status;
        SessionState.Customer = dettaglio.Reference;
        SessionState.Reference = dettaglio.Notes;
    }

    private bool verifica_stato_parziale()
    {
        AppFlow.Reset();
        return true;
    }
    #endregion

    #region parametri
    /// <summary>
    /// Writes the prefix, user and code joined by a resolved separator.
    /// </summary>
    private void AreaParametri_Salva(string prefisso, string user, string codice) => FileRW.WriteAllText(StringResolver.Get(43010), prefisso + StringResolver.Get(43068) + user + StringResolver.Get(43068) + codice);

    private void AreaParametri_Apri(out string prefisso, out string user, out string codice)
    {
        prefisso = "";
        user = "";
        codice = "";
        string val = "";

        // The content must split on ';' into exactly three parts. Otherwise all three outputs
        // remain empty.
        if (FileRW.ReadAllText(StringResolver.Get(43094), ref val) && Extensions_Stringhe.IsValorizzato(val) && val.Split(';').Length == 3)
        {
            prefisso = val.Split(';')[0];
            user = val.Split(';')[1];
            codice = val.Split(';')[2];
        }
    }

    private void imposta_prefisso(string prefisso)
    {
        SessionState.Prefix = prefisso;
        aggiorna_testi();
    }

    /// <summary>
    /// Resets every label from localized resources and builds the version line from a localized
    /// label, a resolved separator and the package version name.
    /// </summary>
    private void aggiorna_testi()
    {
        view.FindViewById<TextView>(Resource.Id.tv_setup_title).Text = StringResolver.Get(44973);
        view.FindViewById<TextView>(Resource.Id.tv_setup_label1).Text = LocalizedText.GetTranslation(StringResolver.Get(45016));
        view.FindViewById<TextView>(Resource.Id.tv_setup_label2).Text = LocalizedText.GetTranslation(StringResolver.Get(45012));
        view.FindViewById<TextView>(Resource.Id.tv_setup_label3).Text = LocalizedText.GetTranslation(StringResolver.Get(44824));
        view.FindViewById<Button>(Resource.Id.b_ok).Text = LocalizedText.GetTranslation(StringResolver.Get(45051));

        string versione = LocalizedText.GetTranslation(StringResolver.Get(45033)) + StringResolver.Get(45030) + Activity.ApplicationContext.PackageManager.GetPackageInfo(Activity.ApplicationContext.PackageName, 0).VersionName;
        // Appends a resolved suffix to the version text when Dialogs.Options contains a resolved
        // value.
        if (Dialogs.Options.Contains(StringResolver.Get(45007)))
            versione += StringResolver.Get(44794);

        view.FindViewById<TextView>(Resource.Id.tv_setup_version).Text = versione;
    }
    #endregion
}
