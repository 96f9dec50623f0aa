/*
 * Shows a non-cancellable window where a value can be typed, picked through EntrySelectionDialog,
 * or filled from an activity started by btnVoce, and then submitted to PhotoUploader.UploadPhoto.
 * btnVoce starts that activity for result with request code VOICE, and OnActivityResult appends
 * the first returned match to the text field. A successful upload runs the optional OnResult and
 * closes the window. btnSi closes the window without uploading or calling back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Speech;
using Android.Graphics;
using DalveRa.Droid;
using DalveRa.Classi;
using DalveRa.Droid.Helpers;
using Android.Graphics.Drawables;
using Android.Database;

namespace DalveRa
{
    class VoiceInputDialog : DialogFragment
    {
        Activity context;
        View view;
        Button btnSi;
        Button btnNo;
        Button btnLibrettoFoto;
        Button btnVoce;
        public delegate void VoiceResultHandler();
        public VoiceResultHandler OnResult = null;

        /// <summary>
        /// Request code passed to StartActivityForResult. OnActivityResult acts only on results
        /// that carry the same value.
        /// </summary>
        private readonly int VOICE = 10;

        public VoiceInputDialog(Activity context)
        {
            this.context = context;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.da_fragment, container, true);

            btnSi = view.FindViewById<Button>(Resource.Id.button1);

            btnNo = view.FindViewById<Button>(Resource.Id.button2);

            btnLibrettoFoto = view.FindViewById<Button>(Resource.Id.btnLibrettoFoto);

            btnVoce = view.FindViewById<Button>(Resource.Id.btnVoce);

            // btnSi is wired to the handler that only dismisses, and btnNo to the one that
            // validates and uploads.
            btnSi.Click += OnNObtnClick;

            btnNo.Click += btnInserisci_OnClick;

            btnLibrettoFoto.Click += btnLibrettoFoto_OnClick;

            btnVoce.Click += btnVoce_OnClick;

            // As in InputDialog, the selection button is shown only when SessionState.TextRecords
            // has entries, checked once when the view is built.
            if ((SessionState.TextRecords.Count) == 0)
                btnLibrettoFoto.Visibility = ViewStates.Gone;
            else
                btnLibrettoFoto.Visibility = ViewStates.Visible;

            view.FindViewById<TextView>(Resource.Id.textMessage).Text = LocalizedText.GetTranslation(StringResolver.Get(42681));
            
            return view;
        }

        public override void OnResume()
        {

            // Same sizing as the other windows, except the large-screen height is 80% of ScreenHeight.
            if (SessionState.ScreenWidth <= 1024)
            {
                Dialog.Window.SetLayout(SessionState.ScreenWidth - 40, SessionState.ScreenHeight - 80);
            }
            else
            {
                Dialog.Window.SetLayout(1000, (int)(SessionState.ScreenHeight * 0.8));
            }
            Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

            base.OnResume();

            this.Dialog.SetCanceledOnTouchOutside(false);

            SetStyle(DialogFragmentStyle.NoFrame, 3);

            this.Dialog.SetCancelable(false);
        }

        private void OnNObtnClick(object sender, EventArgs eventArgs)
        {
            Dismiss();
        }

        private void btnInserisci_OnClick(object sender, EventArgs eventArgs)
        {
            EditText editTextLibretto = view.FindViewById<EditText>(Resource.Id.edit_text_inserisci_ev);
            // If IsValorizzato finds the field empty, a toast is shown and the window stays open;
            // no upload is tried.
            if (!editTextLibretto.Text.IsValorizzato())
            {
                Dialogs.Toast(context, "Numero libretto non inserito");
                return;
            }

            PhotoUploader photoUploader = new PhotoUploader();
            // On a failed upload an error is shown and OnResult is not called, so the field can be
            // corrected and submitted again.
            if (!photoUploader.UploadPhoto(context, editTextLibretto.Text))
            {
                Dialogs.ShowError(context);
                return;
            }

            if(OnResult != null)
            {
                OnResult.Invoke();
            }

            Dismiss();
        }

        private void btnLibrettoFoto_OnClick(object sender, EventArgs eventArgs)
        {
            new EntrySelectionDialog(context)
            {
                EntryChosen = new EntrySelectionDialog.EntryChosenHandler(OnEntryChosen)
            }.Show(FragmentManager, StringResolver.Get(42562));
        }

        private void OnEntryChosen(string value)
        {
            // Replaces the field's text, whereas a result from OnActivityResult is appended to it.
            view.FindViewById<EditText>(Resource.Id.edit_text_inserisci_ev).Text = value;
        }

        private void btnVoce_OnClick(object sender, EventArgs eventArgs)
        {
            // The action and all extra keys come from StringResolver. Any exception from
            // StartActivityForResult, such as no activity able to handle the intent, is caught and
            // ignored, so the tap then does nothing.
            Intent voiceIntent = new Intent(StringResolver.Get(42240));
            voiceIntent.PutExtra(StringResolver.Get(41999), StringResolver.Get(42019));
            voiceIntent.PutExtra(StringResolver.Get(42279), LocalizedText.GetTranslation(StringResolver.Get(42307)));
            voiceIntent.PutExtra(StringResolver.Get(42353), 1500);
            voiceIntent.PutExtra(StringResolver.Get(42163), 1500);
            voiceIntent.PutExtra(StringResolver.Get(42077), 15000);
            voiceIntent.PutExtra(StringResolver.Get(42222), 1);
            voiceIntent.PutExtra(StringResolver.Get(42086), Java.Util.Locale.Default);
            try
            {
                StartActivityForResult(voiceIntent, VOICE);
            }
            catch
            {
            }
        }

        public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Results with other request codes, and results that are not Ok, are ignored after the
            // base call. Only the first match is used, and it is appended to the current text, so
            // two rounds add both results: "12" then "34" gives "1234".
            if (requestCode == VOICE)
            {
                if (resultCode == Result.Ok)
                {
                    IList<string> matches = data.GetStringArrayListExtra(StringResolver.Get(43908));
                    if (matches.Count != 0)
                    {
                        EditText editText = view.FindViewById<EditText>(Resource.Id.edit_text_inserisci_ev);
                        editText.Text += matches[0];
                    }

                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // Removes all four handlers attached in OnCreateView, each from the button it was
                // attached to.
                btnSi.Click -= OnNObtnClick;
                btnNo.Click -= btnInserisci_OnClick;
                btnLibrettoFoto.Click -= btnLibrettoFoto_OnClick;
                btnVoce.Click -= btnVoce_OnClick;
            }
        }
    }
}
