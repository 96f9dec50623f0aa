/*
 * Collects document photos into a list of Immagine entries from two sources: the camera, and new
 * files that appear in the public Pictures/DALVERA folder while the gallery app is open. For the
 * camera, Open_Documento_Click creates a unique file and content URI in mImageUri,
 * StartCameraCapture launches the capture intent, and OnActivityResult turns the saved photo into
 * an entry with a 96x96 thumbnail. For the gallery, GalleryButton_Click snapshots the folder's
 * file paths into currentfiles, opens the gallery app, locks the other buttons and starts a
 * two-second timer. OnTimedEvent then adds each path missing from the snapshot, until
 * Annulla_Documento_Click stops the timer and unlocks the buttons. Additions to list_Immagini are
 * followed by RefreshListImmagini, which rebuilds the list adapter, and Accept or Cancel pops the
 * fragment and hands the list to ResultCallback.
 */
using System;
using System.IO;
using System.Threading;

using System.Timers;

using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Net;
using Android.Provider;

using Android.Media;
using Android.Graphics;
using Android.Views;

using System.Collections.Generic;
using Uri = Android.Net.Uri;
using Java.IO;

using AndroidX.Core.Content;
using AndroidX.Core.App;
using AndroidX.Core.Graphics;
using ExifInterface = AndroidX.ExifInterface.Media.ExifInterface;


using DalveRa;
using DalveRa.Classi;
using DalveRa.Structs;
using DalveRa.Classi.Enum;

/// <summary>
/// Screen that gathers document photos from the camera or from a watched DALVERA pictures folder.
/// The list is returned through ResultCallback.
/// </summary>
[Obsolete]
class ImageCaptureFragment : Fragment
{
    /// <summary>
    /// cancelled is true when Cancel is pressed and false when Accept is; the list passed is the
    /// fragment's own list_Immagini instance.
    /// </summary>
    public delegate void ImagesSelectedHandler(bool cancelled, List<Immagine> _listImmagini);
    /// <summary>
    /// Invoked with no null check, so it must be assigned before Accept or Cancel is pressed.
    /// </summary>
    public ImagesSelectedHandler ResultCallback;

    private MainActivity mainActivity;
    private View view;
    /// <summary>
    /// Holds the URI created by the most recent Open_Documento_Click; OnActivityResult reads it to
    /// find the captured photo.
    /// </summary>
    private Uri mImageUri;
    private Java.IO.File mediaFolder;
    private string messaggio = "";
    private string requestText = "";
 
    private bool required;

    /// <summary>
    /// Working list: seeded from the constructor, added to by the camera and the folder watch, and
    /// reduced through the adapter's removal callback.
    /// </summary>
    private List<Immagine> list_Immagini = new List<Immagine>();

    /// <summary>
    /// Step index; position 1 hides Cancel, and position and count both go to HideIndicatorImages.
    /// </summary>
    private int position;
    private int count;

    /// <summary>
    /// Non-null only while a gallery watch is running.
    /// </summary>
    private System.Timers.Timer aTimer;
    /// <summary>
    /// Paths of the files already in the watched folder; OnTimedEvent treats any path not in it as
    /// a new photo.
    /// </summary>
    List<string> currentfiles = new List<string>();



    public ImageCaptureFragment(string messaggio, string tipo_di_richiesta, string requestText, int position, int count, bool required, List<Immagine> _immagini)
    {
        // Entries are copied into a new list, so adding or removing here does not change the
        // caller's list, though the Immagine objects are shared.
        list_Immagini = new List<Immagine>();
        currentfiles = new List<string>();

        this.required = required;
        // When IsValorizzato is false, the title ends with the translated required-document text
        // instead of tipo_di_richiesta.
        if (tipo_di_richiesta.IsValorizzato())
            this.messaggio = messaggio + StringsMessage.endchar + tipo_di_richiesta;
        else
            this.messaggio = messaggio + StringsMessage.endchar + LocalizedText.GetTranslation(StringsMessage.doc_obbligatoro);

        this.requestText = requestText;
        this.position = position;
        this.count = count;

        foreach (Immagine imm in _immagini)
        {
            list_Immagini.Add(imm);
        }
    }

    [Obsolete]
    public override void OnCreate(Bundle savedInstanceState)
    {
        // Installs a VM policy built with no detections, replacing whatever policy the process had
        // before.
        StrictMode.SetVmPolicy(new StrictMode.VmPolicy.Builder().Build());
        base.OnCreate(savedInstanceState);
        // The host activity must be a MainActivity, or this cast throws.
        mainActivity = (MainActivity)Activity;
    }

    [Obsolete]
    public override void OnActivityCreated(Bundle savedInstanceState)
    {
        base.OnActivityCreated(savedInstanceState);
    }

    [Obsolete]
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        view = inflater.Inflate(Resource.Layout.FragmentRichiestaDocumento, container, false);

        Button Chiudi_Button = view.FindViewById<Button>(Resource.Id.Chiudi_button);
        Button Cancel_Button = view.FindViewById<Button>(Resource.Id.Cancel_button);
        Button Accept_Button = view.FindViewById<Button>(Resource.Id.salva_button);
        Button Open_Documento = view.FindViewById<Button>(Resource.Id.open_documento);
        Button Annulla_Documento = view.FindViewById<Button>(Resource.Id.Annulla_documento);
        Button Open_Gallery = view.FindViewById<Button>(Resource.Id.open_gallery);

        ListView Lista_Foto_documeni = view.FindViewById<ListView>(Resource.Id.lista_immagini_documenti);

        Chiudi_Button.Click += Chiudi_Button_Click;
        Cancel_Button.Click += Cancel_Button_Click;
        Accept_Button.Click += Accept_Button_Click;
        Open_Documento.Click += Open_Documento_Click;
        Annulla_Documento.Click += Annulla_Documento_Click;
        Open_Gallery.Click += GalleryButton_Click;


        // The stop-watching button is shown only while the gallery watch runs.
        Annulla_Documento.Visibility = ViewStates.Gone;


        if (position == 1)
        {
            Cancel_Button.Visibility = ViewStates.Gone;
        }

        // Called after view is assigned, because RefreshListImmagini looks up the list view
        // through it.
        RefreshListImmagini();


        view.FindViewById<TextView>(Resource.Id.text_titolo).Text = messaggio;
        view.FindViewById<TextView>(Resource.Id.text_richiesta).Text = requestText;

        GridLayoutHelper.HideIndicatorImages(view, position, count);

        TraduciStringhe();

        return view;
    }


    [Obsolete]
    public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
    {
        base.OnActivityResult(requestCode, resultCode, data);

        // requestCode is not checked, so any result other than Canceled goes on to read mImageUri.
        if (resultCode == Result.Canceled)
            return;


        // If no bitmap can be read from the URI, the list is left unchanged.
        if (BitmapHelpers.GetBitmap(mImageUri) == null)
            return;

        // A fresh GUID key lets RimuoviImmagine find this entry later.
        var set_immagine = new Immagine
        {
            Key = System.Guid.NewGuid().ToString(),
            FileReferenceType = ImageReferenceType.Uri.ToString(),
            FileUri = mImageUri,
            BmpThumbNail = BitmapHelpers.GetThumbnail(mImageUri, 96, 96)
        };

        list_Immagini.Add(set_immagine);
        RefreshListImmagini();

    }


    private void Chiudi_Button_Click(object sender, EventArgs e)
    {
        FragmentNavigator.PopFragment();
    }


    private void Open_Documento_Click(object sender, EventArgs e)
    {
        if (!Dialogs.CheckCameraPermissions(mainActivity))
            return;         

        // Pictures subfolder of the app-specific external files directory; Mkdirs also creates
        // missing parent folders.
        mediaFolder = new Java.IO.File(global::Android.App.Application.Context.GetExternalFilesDir(null), Android.OS.Environment.DirectoryPictures);
        if (!mediaFolder.Exists())
        {
            mediaFolder.Mkdirs();
        }

        // A GUID in the name gives each shot its own file, so earlier photos are not overwritten.
        Java.IO.File _file = new Java.IO.File(mediaFolder, String.Format("PhotoDoc_{0}.jpg", System.Guid.NewGuid())); 
        try
        {
          // If FileProvider rejects the file, the exception is caught and mImageUri keeps its
          // previous value.
          mImageUri = FileProvider.GetUriForFile(Android.App.Application.Context, "it.sydalor.srpod.fileprovider", _file);

        }
        catch (Java.Lang.IllegalArgumentException ex)
        {
            string _str = ex.Message + " - " + ex.StackTrace;
        }

      


        if (!Dialogs.CheckExternalStorageMemory(mainActivity))
            return;

        try
        {
            this.StartCameraCapture();
        }
        catch (Exception)
        {
        }

    }

    public  void StartCameraCapture()
    {
        // ExtraOutput makes the camera app write the full-size photo to mImageUri; request code 22
        // comes back through OnActivityResult.
        Intent intent = new Intent(MediaStore.ActionImageCapture);

        intent.PutExtra(MediaStore.ExtraOutput, mImageUri);

        StartActivityForResult(intent, 22);
    }

    /// <summary>
    /// Starts the capture for request code 110 only when the first two result entries are both
    /// Granted.
    /// </summary>
    public void HandlePermissionResult(int requestCode, string[] permission, int[] granted)
    {
        if (requestCode == 110)
        {
            if (granted.Length > 0)
            {
                if (granted[0] == (int)Android.Content.PM.Permission.Granted
                    && granted[1] == (int)Android.Content.PM.Permission.Granted)
                {
                    {
                        StartCameraCapture();
                    }
                }
            }
        }
    }

    private void Annulla_Documento_Click(object sender, EventArgs e)
    {
        // The null check lets this run when no watch is active; nulling the field marks the watch
        // as stopped.
        if (aTimer != null)
        {
            aTimer.Stop();
            aTimer = null;
        }


        Button Chiudi_Button = view.FindViewById<Button>(Resource.Id.Chiudi_button);
        Button Accept_Button = view.FindViewById<Button>(Resource.Id.salva_button);

        Button Cancel_Button = view.FindViewById<Button>(Resource.Id.Cancel_button);
        Button Annulla_Documento = view.FindViewById<Button>(Resource.Id.Annulla_documento);
        Button Open_Documento = view.FindViewById<Button>(Resource.Id.open_documento);
        Button Open_Gallery = view.FindViewById<Button>(Resource.Id.open_gallery);


        // Reverses the lock-down done by GalleryButton_Click.
        Open_Gallery.Visibility = ViewStates.Visible;
        Annulla_Documento.Visibility = ViewStates.Gone;
        Chiudi_Button.Enabled = true;
        Open_Documento.Enabled = true;

        Accept_Button.Enabled = true;

        // Cancel is re-enabled only for position above 1, since at position 1 it is hidden.
        if (position > 1)
        {
            Cancel_Button.Enabled = true;
        }
    }



    private void Cancel_Button_Click(object sender, EventArgs arg)
    {
        FragmentNavigator.PopFragment();

        // Runs after the pop and passes the current list, including any images added here, with
        // cancelled set to true.
        ResultCallback(true, list_Immagini);
    }



    private void Accept_Button_Click(object sender, EventArgs arg)
    {
        // The empty-list check applies only when required is true. Otherwise Accept may
        // return an empty list.
        if (required)
        {
            if (list_Immagini.Count == 0)
            {
                // Shows the message and keeps the fragment open so more photos can be added.
                mainActivity.RunOnUiThread(() => Dialogs.ShowMessage(mainActivity, LocalizedText.GetTranslation(StringResolver.Get(39170))));
                return;
            }
        }

        FragmentNavigator.PopFragment();

        ResultCallback(false, list_Immagini);


    }

    private void GalleryButton_Click(object sender, EventArgs e)
    {
        // The same folder is rebuilt by path on every OnTimedEvent tick.
        Java.IO.File directory_immagini = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), "DALVERA");

        if (!directory_immagini.Exists())
        {
            try
            {
                // If the folder cannot be created, a message is shown and the gallery is not
                // opened.
                System.IO.Directory.CreateDirectory(directory_immagini.Path);

            }
            catch
            {
                Dialogs.ShowMessage(mainActivity, LocalizedText.GetTranslation(StringsMessage.cartella_inesistente));
                return;
            }

        }

        // Launch intent for a fixed gallery package; if StartActivity fails, the catch below runs
        // and returns before the watch starts.
        Android.Content.Intent _intent_app = global::Android.App.Application.Context.PackageManager.GetLaunchIntentForPackage("com.android.gallery3d");

        try
        {
            StartActivity(_intent_app);
        }
        catch (Exception)
        {
            mainActivity.RunOnUiThread(() =>
            {
                Toast.MakeText(mainActivity, LocalizedText.GetTranslation(StringResolver.Get(39401)), ToastLength.Long).Show();

            });

            // The next activity opens one second later, so the toast is visible first and the UI
            // thread is not blocked meanwhile.
            Uri _store_uri = Uri.Parse(StringResolver.Get(38255));
            Intent _store_intent = new Intent(StringResolver.Get(38080), _store_uri);
            new Handler(Looper.MainLooper).PostDelayed(() => mainActivity.StartActivity(_store_intent), 1000);
            return;
        }

        Button Chiudi_Button = view.FindViewById<Button>(Resource.Id.Chiudi_button);
        Button Open_Documento = view.FindViewById<Button>(Resource.Id.open_documento);
        Button Open_Gallery = view.FindViewById<Button>(Resource.Id.open_gallery);
        Button Annulla_Documento = view.FindViewById<Button>(Resource.Id.Annulla_documento);
        Button Accept_Button = view.FindViewById<Button>(Resource.Id.salva_button);
        Button Cancel_Button = view.FindViewById<Button>(Resource.Id.Cancel_button);

        // Only the stop-watching button stays usable while the watch runs; Cancel is disabled only
        // when it is visible (position above 1).
        Open_Gallery.Visibility = ViewStates.Gone;
        Annulla_Documento.Visibility = ViewStates.Visible;
        Chiudi_Button.Enabled = false;
        Open_Documento.Enabled = false;
        Accept_Button.Enabled = false;

        if (position > 1)
        {
            Cancel_Button.Enabled = false;
        }

        // The snapshot is taken before the timer starts, so files already in the folder are never
        // imported.
        currentfiles.Clear();
        Java.IO.File[] _file_contenuti = directory_immagini.ListFiles();

        // Subdirectories are skipped; only plain files enter the snapshot.
        for (int i = 0; i < _file_contenuti.Length; i++)
        {
            Java.IO.File _singolo_file = _file_contenuti[i];

            if (_singolo_file.IsFile)
                currentfiles.Add(_singolo_file.Path);
        }

        // System.Timers.Timer raises Elapsed on a thread-pool thread and, with its default
        // AutoReset, repeats every 2000 ms until stopped.
        aTimer = new System.Timers.Timer();
        aTimer.Elapsed += OnTimedEvent;
        aTimer.Interval = 2000;
        aTimer.Enabled = true;
        aTimer.Start();
    }



    /// <summary>
    /// Runs on a timer thread, so all UI and list changes are posted to the UI thread. If the
    /// folder is missing, the tick is skipped and the snapshot is kept.
    /// </summary>
    private void OnTimedEvent(object sender, ElapsedEventArgs e)
    {
        Java.IO.File directory_immagini = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), "DALVERA");

        if (!directory_immagini.Exists())
            return;

        // This tick's listing of plain files in the folder.
        List<string> contenutotimer = new List<string>();



        try
        {
            Java.IO.File[] _file_contenuti = directory_immagini.ListFiles();

            for (int i = 0; i < _file_contenuti.Length; i++)
            {
                Java.IO.File _singlo_file = _file_contenuti[i];
                if (_singlo_file.IsFile)
                    contenutotimer.Add(_singlo_file.Path);
            }

        }

        catch (Exception)
        {
            // A failed listing skips the tick and leaves the snapshot unchanged.
            return;
        }




        // Every file is checked against the snapshot, so a file added while another was deleted
        // between ticks is picked up too.
        if (contenutotimer.Count != 0)
        {
            foreach (var item in contenutotimer)
            {
                if (!currentfiles.Contains(item))
                {
                    try
                    {
                        Immagine nuova = new Immagine
                        {
                            Key = System.Guid.NewGuid().ToString(),
                            FileReferenceType = ImageReferenceType.File.ToString(),
                            FilePath = item,
                            BmpThumbNail = BitmapHelpers.GetThumbnail(item, 96, 96)
                        };

                        // The list is added to on the UI thread, where it is also refreshed,
                        // trimmed and accepted.
                        mainActivity.RunOnUiThread(() => { list_Immagini.Add(nuova); RefreshListImmagini(); });
                        // Marks the path as seen right away, so a later failure in this loop does
                        // not import it twice.
                        currentfiles.Add(item);

                    }
                    catch (Exception)
                    {
                        // When a thumbnail fails, the method returns before the snapshot is
                        // replaced. The files added so far are already in it, and the remaining
                        // new files are still seen as new on the next tick.
                        return;
                    }
                }

            }
        }

        // The snapshot becomes this tick's listing, which drops deleted files. Example: snapshot
        // {a, b} and listing {b, c} import c and leave the snapshot as {b, c}.
        currentfiles.Clear();
        foreach (String f in contenutotimer)
        {
            currentfiles.Add(f);
        }
    }

    /// <summary>
    /// Rebuilds the adapter from scratch on each call, with one ImageItem holding the key and
    /// thumbnail per entry in list order.
    /// </summary>
    private void RefreshListImmagini()
    {
        List<ImageItem> Lista_item_foto = new List<ImageItem>();

        foreach (Immagine _immagine in list_Immagini)
        {

            ImageItem item = null;

            item = new ImageItem
            {
                Key = _immagine.Key,
                Thumbnail = _immagine.BmpThumbNail

            };

            Lista_item_foto.Add(item);

           
        }

        ActionButtonAdapter ListaDocs = new ActionButtonAdapter(mainActivity, Lista_item_foto);
        // The adapter reports removals by key to RimuoviImmagine.
        ListaDocs.Callback = new ActionButtonAdapter.ImageRemovedHandler(RimuoviImmagine);

        mainActivity.RunOnUiThread(() =>
        {
            // Posted to the UI thread so this method can be called from any thread.
            view.FindViewById<ListView>(Resource.Id.lista_immagini_documenti).Adapter = ListaDocs;
        });
    }

    private void RimuoviImmagine(string key)
    {
        // Removes only the first entry with a matching key; an unknown key leaves the list
        // unchanged.
        for (int i = 0; i < list_Immagini.Count; i++)
        {
            if (list_Immagini[i].Key == key)
            {
                list_Immagini.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Sets translated captions on five buttons; the close button's text is not set here.
    /// </summary>
    private void TraduciStringhe()
    {
        LocalizedText.SetButtonText(view, Resource.Id.Cancel_button, StringsMessage.annulla);
        LocalizedText.SetButtonText(view, Resource.Id.salva_button, StringsMessage.accetta);
        LocalizedText.SetButtonText(view, Resource.Id.open_gallery, StringsMessage.menu_usa_galleria);
        LocalizedText.SetButtonText(view, Resource.Id.Annulla_documento, StringsMessage.menu_usa_galleria_disabilitata);
        LocalizedText.SetButtonText(view, Resource.Id.open_documento, StringsMessage.scatta_un_foto);
 
    }

}
