/*
 * Two fragments work on one location chosen by a short id, which AppFlow.GetItem resolves for the
 * title and for the list of codes. ImageAttachFragment keeps a location code, notes, a signature
 * and camera photos in its fields. After each change it redraws the summary text, the photo list
 * and the button colours, and the send button passes everything to PhotoSubmitter before popping
 * the fragment. Photos return through OnActivityResult, which reads the uri field set by the photo
 * button before the camera starts, so that handler must run first. CodeListFragment builds the
 * location's code rows on a thread-pool thread and binds them to the list on the UI thread.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using DalveRa;
using DalveRa.Classi;
using Structs = DalveRa.Structs;

/// <summary>
/// Nothing is sent until btnInvia_Click passes its checks; the ConfigStore modes decide whether the
/// photo and signature buttons are shown and whether they are required.
/// </summary>
internal class ImageAttachFragment : Fragment
{
    #region Oggetti, Variabili, Costanti

    /// <summary>
    /// Set in OnCreate from the host activity and used for dialogs, permission checks and UI-thread
    /// posting, so every handler relies on OnCreate having run.
    /// </summary>
    private MainActivity mainActivity;
    private View view;
    /// <summary>
    /// Content URI of the file the camera is asked to write; btnPhotoCalata_Click sets it and
    /// OnActivityResult reads it, so only the most recently prepared file can be picked up.
    /// </summary>
    private Android.Net.Uri uri;
    private Java.IO.File cache;

    private short _idLocazione;
    /// <summary>
    /// These three signature fields are replaced together by set_Staffa_gestioneFirma; an empty
    /// point array means no signature, which AbilitaPulsanti and btnInvia_Click both test with
    /// Length == 0.
    /// </summary>
    private Bitmap _firmaBmp;
    private string _firmaBtm = "";
    private System.Drawing.PointF[] _puntiFirma = { };
    private string _ubicazione = "";
    private string _motivoStaffa = "";
    /// <summary>
    /// Photos in capture order; each carries a fresh Guid key that RimuoviFotoStaffa matches on.
    /// </summary>
    private List<Structs.Immagine> _immaginiStaffa = new List<Structs.Immagine> { };

    #endregion

    public ImageAttachFragment(short idLocazione)
    {
        _idLocazione = idLocazione;
    }

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // Create your fragment here
        mainActivity = (MainActivity)Activity;
    }

    public override void OnActivityCreated(Bundle savedInstanceState)
    {
        base.OnActivityCreated(savedInstanceState);
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        // The refresh helpers below all look up controls through this field, so they must not run
        // before this inflation.
        view = inflater.Inflate(Resource.Layout.appCalata, container, false);

        TextView txtStr;

        txtStr = view.FindViewById<TextView>(Resource.Id.txtLocationName);
        ListView lstViewStaffa = view.FindViewById<ListView>(Resource.Id.lstFotoStaffa);
        Button btnBack = view.FindViewById<Button>(Resource.Id.btnBackTabellaCalate);
        Button btnInvia = view.FindViewById<Button>(Resource.Id.btnInviaStaffa);
        Button btnUbicazione = view.FindViewById<Button>(Resource.Id.btnUbicazioneStaffa);
        Button btnPhotoStaffa = view.FindViewById<Button>(Resource.Id.btnPhotoStaffa);
        Button btnMotivazione = view.FindViewById<Button>(Resource.Id.btnMotivazioneStaffa);
        Button btnSign = view.FindViewById<Button>(Resource.Id.btnSign);

        txtStr.Text = Dialogs.FormatUnitTitle(AppFlow.GetItem(_idLocazione));

        btnBack.Click += new EventHandler(btnBack_Click);
        btnInvia.Click += new EventHandler(btnInvia_Click);
        btnUbicazione.Click += new EventHandler(btnUbicazioneStaffa_Click);
        btnPhotoStaffa.Click += btnPhotoCalata_Click;
        btnMotivazione.Click += new EventHandler(btnMotivazioneStaffa_Click);
        btnSign.Click += btnSign_Click;
        // OnClick per la lista delle foto
        lstViewStaffa.ItemClick += LstViewStaffa_ItemClick;

        LinearLayout lnlPulsanti1 = view.FindViewById<LinearLayout>(Resource.Id.lnlPulsanti1);
        LinearLayout lnlPulsanti2 = view.FindViewById<LinearLayout>(Resource.Id.lnlPulsanti2);
        GridLayoutHelper.DistributeChildren(lnlPulsanti1, lnlPulsanti2, null);

        // These refreshes run on every rebuild of the view, for example when returning from the
        // signature or notes fragment, so the screen shows the state kept in the fields.
        AggiornaUbicazioneStaffa();
        AggiornaFotoStaffa();

        // Abilita o disabilita i pulsanti Firma, Foto e Motivazione   17-09-2024
        AbilitaPulsanti();

        view.FindViewById<TextView>(Resource.Id.txtTitolo).Text = LocalizedText.GetTranslation(StringResolver.Get(45595));

        ImpostaTestiPulsanti();

        return view;
    }

    /// <summary>
    /// The request code is not checked, so any result other than Canceled is treated as a capture
    /// into the current uri; a photo is added only when BitmapHelpers.GetBitmap returns a bitmap
    /// for it.
    /// </summary>
    public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
    {
        base.OnActivityResult(requestCode, resultCode, data);

        if (resultCode != Result.Canceled)
        {
            if (BitmapHelpers.GetBitmap(uri) != null)
            {
                //Carica la foto nella lista
                Structs.Immagine img = new Structs.Immagine();
                // A new Guid per photo lets removal by key hit just this entry.
                img.Key = Guid.NewGuid().ToString();
                img.FileReferenceType = "Staffa";
                img.FileUri = uri;
                // A 96 by 96 thumbnail is kept for the list rows; the full image stays at FileUri.
                img.BmpThumbNail = BitmapHelpers.GetThumbnail(uri, 96, 96);
                _immaginiStaffa.Add(img);

                AggiornaUbicazioneStaffa();

                //Abilita il Pulsante del motivo     19-09-2024
                AbilitaPulsanti();

                //Aggiorna la lista delle foto per l'utente
                AggiornaFotoStaffa();
            }
        }
    }

    private void btnBack_Click(object sender, EventArgs e)
    {
        FragmentNavigator.PopFragment();
    }

    private void btnSign_Click(object sender, EventArgs e)
    {
        // The current title, signature name and points are passed in so the capture screen can
        // start from the existing signature; the callback ignores its first argument.
        FragmentNavigator.ShowFragment(new SignatureCaptureFragment(view.FindViewById<TextView>(Resource.Id.txtLocationName).Text, 1, 1, false, _firmaBtm, _puntiFirma)
        {
            SubmitCallback = (indietro, nome, puntiFirma, bitmap) => set_Staffa_gestioneFirma(nome, puntiFirma, bitmap)
        });
    }

    /// <summary>
    /// Steps run in order: permission check, directory, file, URI, storage check, camera. Any
    /// failing step returns without launching, though the uri field may already hold the new file's
    /// URI when the storage check fails.
    /// </summary>
    private void btnPhotoCalata_Click(object sender, EventArgs e)
    {
        //Ritorna TRUE se c'erano permessi per fotografare e memorizzare le immagini
        if (!Dialogs.CheckCameraPermissions(mainActivity))
        {
            return;
        }

        // In pictures dell' App
        cache = new Java.IO.File(Android.App.Application.Context.GetExternalFilesDir(null), Android.OS.Environment.DirectoryPictures);

        //Ritorna TRUE se il percorso passato nel File esiste
        //se quella dir non esiste viene creata
        if (!cache.Exists()) cache.Mkdirs();

        //Istanzia un nuovo file aggiungendo al percorso un Guid che rappresenta il nome univoco del file da scattare,
        //in seguito sarà aggiunto il suffisso jpg.
        Java.IO.File file = new Java.IO.File(cache, string.Format("{0}.jpg", System.Guid.NewGuid()));

        //Richiede l'URI del file appena creato
        try
        {
            // The authority string must match the FileProvider declared for the app. If the call
            // throws, the camera is not started, so no earlier photo's file is written over.
            uri = AndroidX.Core.Content.FileProvider.GetUriForFile(Android.App.Application.Context, "it.sydalor.srpod.fileprovider", file);
        }
        catch (Java.Lang.IllegalArgumentException caught)
        {
            string msgCatch = caught.Message + StringResolver.Get(47022) + caught.StackTrace;
            return;
        }

        if (!Dialogs.CheckExternalStorageMemory(mainActivity))
        {
            return;
        }

        try
        {
            LaunchCamera();
        }
        catch (Exception)
        {
        }
    }

    public void LaunchCamera()
    {
        // ACTION_IMAGE_CAPTURE with EXTRA_OUTPUT asks the camera app to write the full image into
        // uri; the result arrives in OnActivityResult with request code 22.
        Intent intent = new Intent(Android.Provider.MediaStore.ActionImageCapture);

        intent.PutExtra(Android.Provider.MediaStore.ExtraOutput, uri);

        this.StartActivityForResult(intent, 22);
    }

    /// <summary>
    /// Not an override of the fragment method; it handles request code 110 and, when permissions
    /// are granted, launches the camera with whatever uri currently holds.
    /// </summary>
    public void OnRequestPermissionsResult(int requestCode, string[] permissions, int[] grantResults)
    {
        if (requestCode == 110)
        {
            if (grantResults.Length > 0 && grantResults[0] == (int)Permission.Granted && grantResults[1] == (int)Permission.Granted)
            {
                LaunchCamera();
            }
        }
    }

    private void btnUbicazioneStaffa_Click(object sender, EventArgs e)
    {
        // The dialog lists the codes of category Other, the same list AggiornaUbicazioneStaffa
        // searches for the description, and hands the chosen code to
        // set_Staffa_gestioneUbicazione.
        new CodeSelectionDialog(mainActivity, LocalizedText.GetTranslation(StringResolver.Get(45446)), Dialogs.GetCodeList(SessionState.Category.Other))
        {
            ItemSelected = new CodeSelectionDialog.ItemSelectedHandler(set_Staffa_gestioneUbicazione)
        }.Show(FragmentManager, StringResolver.Get(45566));
    }

    private void set_Staffa_gestioneUbicazione(string codice)
    {
        // Any code from the dialog is stored as is; the description is looked up again on each
        // summary refresh.
        _ubicazione = codice;

        AggiornaUbicazioneStaffa();
        AbilitaPulsanti();
    }

    private void btnMotivazioneStaffa_Click(object sender, EventArgs e)
    {
        // The notes editor opens with the current text and reports the edited text through
        // set_Staffa_gestioneNote.
        FragmentNavigator.ShowFragment(new NotesFragment(_motivoStaffa)
        {
            ResultCallback = new NotesFragment.NotesChangedHandler(set_Staffa_gestioneNote)
        });
    }

    private void set_Staffa_gestioneNote(string nota)
    {
        _motivoStaffa = nota;

        AggiornaUbicazioneStaffa();
        AbilitaPulsanti();
    }

    /// <summary>
    /// Checks run in order and the first failure shows a message and stops: the location is always
    /// required, photos only when photo mode is Secondary, the signature only when signature mode
    /// is Secondary. With photo mode Secondary and no photos, "foto non valorizzate" is shown and
    /// nothing is submitted.
    /// </summary>
    private void btnInvia_Click(object sender, EventArgs e)
    {
        PhotoSubmitter datiStaffa = new PhotoSubmitter();

        if (!_ubicazione.IsValorizzato())
        {
            Dialogs.ShowMessage(mainActivity, LocalizedText.GetTranslation("ubicazione non valorizzata"));
            return;
        }

        if (ConfigStore.FindPhotoMode() == ConfigStore.OptionLevel.Secondary)
            if (_immaginiStaffa.Count == 0)
            {
                Dialogs.ShowMessage(mainActivity, LocalizedText.GetTranslation("foto non valorizzate"));
                return;
            }

        if (ConfigStore.FindSignatureMode() == ConfigStore.OptionLevel.Secondary)
            if (_puntiFirma.Length == 0)
            {
                Dialogs.ShowMessage(mainActivity, LocalizedText.GetTranslation("firma non valorizzata"));
                return;
            }

        // On false an error is shown and the fragment stays with its state, so the user can send
        // again; on true it is popped.
        if (!datiStaffa.SubmitPhoto(mainActivity, _idLocazione, _ubicazione, _motivoStaffa, _firmaBtm, _puntiFirma, _firmaBmp, _immaginiStaffa))
        {
            Dialogs.ShowError(mainActivity);
        }
        else
        {
            FragmentNavigator.PopFragment();
        }
    }

    /// <summary>
    /// Builds the two-line summary: the location code with its description, then the state of the
    /// notes. The description stays empty when the code is not in the list returned by Dialogs.GetCodeList.
    /// </summary>
    private void AggiornaUbicazioneStaffa()
    {
        string descrizione = "";

        //Raccoglie l'elenco delle ubicazioni e lo scorre alla ricerca dell'ubicazione testata
        var UbicazioniStaffe = Dialogs.GetCodeList(SessionState.Category.Other);

        // Linear search; the first entry whose code matches wins, and the description stays empty
        // when none matches.
        foreach (var ubicazione in UbicazioniStaffe)
        {
            if (ubicazione.Codice == _ubicazione)
            {
                //Aggiorna la variabile che contiene la descrizione dell'ubicazione
                descrizione = ubicazione.Descrizione;

                //Esce dal loop
                break;
            }
        }

        //Aggiorna la variabile che contiene l'ubicazione
        string testoUbicazione = "";

        if (_ubicazione.IsValorizzato())
        {
            // The first line joins the translated label, two separators, the code and its
            // description.
            testoUbicazione = LocalizedText.GetTranslation(StringResolver.Get(46967)) + StringResolver.Get(46749) + _ubicazione + StringResolver.Get(46736) + descrizione;
        }
        else
        {
            testoUbicazione = LocalizedText.GetTranslation("Ubicazione non rilevata");
        }

        //Aggiorna il motivo
        if (_motivoStaffa.IsValorizzato())
        {
            // The second line only tells whether notes exist; their text is not shown.
            testoUbicazione = testoUbicazione + System.Environment.NewLine + LocalizedText.GetTranslation(StringResolver.Get(46783));
        }
        else
        {
            testoUbicazione = testoUbicazione + System.Environment.NewLine + LocalizedText.GetTranslation("Motivo non rilevato");
        }

        //Aggiorna la TextView del layout
        view.FindViewById<TextView>(Resource.Id.txtStaffe).Text = testoUbicazione;
    }

    /// <summary>
    /// For signature and photo, mode None hides the button; otherwise the background is bottone
    /// while empty and bottoneok once filled. The location and notes buttons are always shown and
    /// coloured the same way.
    /// </summary>
    private void AbilitaPulsanti()
    {
        Button btnUbicazione = view.FindViewById<Button>(Resource.Id.btnUbicazioneStaffa);
        Button btnPhoto = view.FindViewById<Button>(Resource.Id.btnPhotoStaffa);
        Button btnMotivo = view.FindViewById<Button>(Resource.Id.btnMotivazioneStaffa);
        Button btnFirma = view.FindViewById<Button>(Resource.Id.btnSign);

        //Se è previsto lasciare Firmare
        if (ConfigStore.FindSignatureMode() == ConfigStore.OptionLevel.None)
        {
            btnFirma.Visibility = ViewStates.Gone;
        }
        else
        {
            //Controlla se la firma dell'utente esiste, la variabile _puntiFirma è struttura di punti firma dell'autografo
            //Se l'array non è vuoto allora setta il drawable verde se vuoto il drawable giallo
            if (_puntiFirma.Length == 0)
            {
                btnFirma.SetBackgroundResource(Resource.Drawable.bottone);
            }
            else
            {
                btnFirma.SetBackgroundResource(Resource.Drawable.bottoneok);
            }
        }

        if (ConfigStore.FindPhotoMode() == ConfigStore.OptionLevel.None)
        {
            btnPhoto.Visibility = ViewStates.Gone;
        }
        else
        {
            //Controlla se sono presenti le FOTO, la variabile _immaginiStaffa è struttura di immagini delle foto
            if (_immaginiStaffa.Count == 0)
            {
                btnPhoto.SetBackgroundResource(Resource.Drawable.bottone);
            }
            else
            {
                btnPhoto.SetBackgroundResource(Resource.Drawable.bottoneok);
            }
        }

        if (!_motivoStaffa.IsValorizzata())
        {
            btnMotivo.SetBackgroundResource(Resource.Drawable.bottone);
        }
        else
        {
            btnMotivo.SetBackgroundResource(Resource.Drawable.bottoneok);
        }

        if (!_ubicazione.IsValorizzata())
        {
            btnUbicazione.SetBackgroundResource(Resource.Drawable.bottone);
        }
        else
        {
            btnUbicazione.SetBackgroundResource(Resource.Drawable.bottoneok);
        }
    }

    /// <summary>
    /// Each button label comes from StringResolver and is passed to LocalizedText.SetButtonText
    /// together with the view and button id.
    /// </summary>
    private void ImpostaTestiPulsanti()
    {
        LocalizedText.SetButtonText(view, Resource.Id.btnUbicazioneStaffa, StringResolver.Get(46638));
        LocalizedText.SetButtonText(view, Resource.Id.btnPhotoStaffa, StringResolver.Get(46122));
        LocalizedText.SetButtonText(view, Resource.Id.btnMotivazioneStaffa, StringResolver.Get(46146));
        LocalizedText.SetButtonText(view, Resource.Id.btnSign, StringResolver.Get(46714));
        LocalizedText.SetButtonText(view, Resource.Id.btnInviaStaffa, StringResolver.Get(46115));
    }

    /// <summary>
    /// Called by the signature fragment's SubmitCallback; the name, points and bitmap replace the
    /// previous signature entirely.
    /// </summary>
    private void set_Staffa_gestioneFirma(string nome, System.Drawing.PointF[] puntiFirma, Bitmap bitmap)
    {
        _firmaBtm = nome;
        _puntiFirma = puntiFirma;
        _firmaBmp = bitmap;

        AggiornaUbicazioneStaffa();
        AbilitaPulsanti();
    }

    void LstViewStaffa_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
    {
    }

    /// <summary>
    /// RemoveAll drops every photo with this key, then recolours the buttons so the photo button
    /// returns to bottone when the last photo goes.
    /// </summary>
    private void RimuoviFotoStaffa(string key)
    {
        _immaginiStaffa.RemoveAll(foto => foto.Key == key);

        AbilitaPulsanti();
    }

    /// <summary>
    /// Each photo becomes an ImageItem with its thumbnail and key; the adapter's Callback is
    /// RimuoviFotoStaffa, so a row action removes the photo by that key.
    /// </summary>
    private void AggiornaFotoStaffa()
    {
        ListView listViewFoto = view.FindViewById<ListView>(Resource.Id.lstFotoStaffa);

        List<ImageItem> fotostaffa = new List<ImageItem>();

        foreach (var foto in _immaginiStaffa)
        {
            ImageItem staffafoto = new ImageItem();
            staffafoto.Thumbnail = foto.BmpThumbNail;
            staffafoto.Key = foto.Key;

            fotostaffa.Add(staffafoto);
        }

        // The adapter is assigned inside RunOnUiThread.
        mainActivity.RunOnUiThread(() =>
        {
            listViewFoto.Adapter = new ActionButtonAdapter(mainActivity, fotostaffa) { Callback = RimuoviFotoStaffa };
        });
    }
}

// STAFFA

internal class CodeListFragment : Fragment
{
    /// <summary>
    /// Filled from Activity in OnCreate and needed later by ElencaStaffe to post back to the UI
    /// thread.
    /// </summary>
    private MainActivity mainActivity;
    private View view;
    private short _idLocazione;

    public CodeListFragment(short idLocazione)
    {
        _idLocazione = idLocazione;
    }

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // Create your fragment here
        mainActivity = (MainActivity)Activity;
    }

    public override void OnActivityCreated(Bundle savedInstanceState)
    {
        base.OnActivityCreated(savedInstanceState);
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        // The inflated view is kept in a field because ElencaStaffe finds the list through it
        // after this method returns.
        view = inflater.Inflate(Resource.Layout.appTabellaCalate, container, false);

        TextView txtStr = view.FindViewById<TextView>(Resource.Id.txtLocationName);
        Button btnBack = view.FindViewById<Button>(Resource.Id.btnBackTabellaCalate);

        txtStr.Text = Dialogs.FormatUnitTitle(AppFlow.GetItem(_idLocazione));
        btnBack.Click += new EventHandler(btnBack_Click);

        //Carica elenco Calate
        System.Threading.ThreadPool.QueueUserWorkItem(ElencaStaffe);

        return view;
    }

    private void btnBack_Click(object sender, EventArgs e)
    {
        FragmentNavigator.PopFragment();
    }

    /// <summary>
    /// Runs on a thread-pool thread; it reads the location's Codes, builds one CodeListItem per
    /// code, and touches views only inside RunOnUiThread.
    /// </summary>
    private void ElencaStaffe(Object state)
    {
        var listaStaffa = new List<CodeListItem>();

        foreach (var FileStaffa in AppFlow.GetItem(_idLocazione).Codes)
        {
            CodeListItem staffa = new CodeListItem();

            // Code and description fill the first two lines of the row.
            staffa.Codice = FileStaffa.Code;
            staffa.Descrizione = FileStaffa.Description;
            // The third line is the operator, then a separator, then the timestamp in day-month-year
            // 24-hour form, for example "05-03-2024 14:30".
            staffa.Dettaglio = FileStaffa.Operator + StringResolver.Get(37906) + FileStaffa.Date.ToString("dd-MM-yyyy HH:mm");

            listaStaffa.Add(staffa);
        }

        mainActivity.RunOnUiThread(
           () =>
           {
               // The list control in this layout uses the id lstFotoStaffa; TwoLineAdapter shows
               // the rows built above.
               view.FindViewById<ListView>(Resource.Id.lstFotoStaffa).Adapter = new TwoLineAdapter(mainActivity, listaStaffa);
           }
        );
    }
}
