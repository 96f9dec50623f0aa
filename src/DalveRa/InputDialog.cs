/*
 * Shows a non-cancellable window with a title, a scrollable message, a text field and two buttons.
 * A third button, which can fill the field through EntrySelectionDialog, appears only when
 * SessionState.TextRecords is not empty. btnSi needs only the timestamp send to succeed before it
 * runs OnConfirm. btnNo also needs a filled field, whose text it passes to
 * PhotoUploader.UploadPhoto, before it runs OnConfirm. Each failure shows an error or a toast and
 * leaves the window open. Click handlers are attached in OnCreateView and removed in Dispose.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using DalveRa.Droid;
using DalveRa.Classi;
using DalveRa.Droid.Helpers;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Text.Method;

namespace DalveRa
{
    /// <summary>
    /// Confirmation window for a message. Unless forzaDataSincro is set, either button first sends
    /// the current time for CenarioId and stops if that send fails.
    /// </summary>
    class InputDialog : DialogFragment
    {
        Activity activity;
        View view;
        Button btnNo;
        Button btnSi;
        Button btnLibrettoFoto;
        /// <summary>
        /// Identifier that both buttons pass to TimestampSender.SendTimestamp.
        /// </summary>
        int CenarioId;
        string Title;
        string Messaggio;
        Boolean forzaDataSincro;
        public delegate void InputConfirmHandler();
        public InputConfirmHandler OnConfirm = null;

        public InputDialog(Activity activity, int CenarioId,  string Title, string Messaggio, Boolean forzaDataSincro)
        {
            this.Title = "";
            this.Messaggio = "";

            this.activity = activity;
            this.Title = Title;
            this.forzaDataSincro = forzaDataSincro; 
            this.CenarioId = CenarioId;
            this.Messaggio = Messaggio;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.cv_fragment, container, true);

            btnSi = view.FindViewById<Button>(Resource.Id.button1);

            btnNo = view.FindViewById<Button>(Resource.Id.button2);

            btnLibrettoFoto = view.FindViewById<Button>(Resource.Id.btnLibrettoFoto);

            // The check runs once, when the view is built, so later changes to TextRecords do not
            // show or hide the button.
            if ((SessionState.TextRecords.Count) == 0)
                btnLibrettoFoto.Visibility = ViewStates.Gone;
            else
                btnLibrettoFoto.Visibility = ViewStates.Visible;

            btnLibrettoFoto.Click += btnLibrettoFoto_OnClick;

            view.FindViewById<TextView>(Resource.Id.textMessage).Text = this.Title;

            btnNo.Click += OnNObtnClick;

            btnSi.Click += OnSBtnClick;

            view.FindViewById<TextView>(Resource.Id.textDocMessage).Text = Messaggio;

            view.FindViewById<TextView>(Resource.Id.textDocMessage).MovementMethod = new ScrollingMovementMethod();

            return view;
        }

        public override void OnResume()
        {
            // Up to a ScreenWidth of 1024 the window fills ScreenWidth less 40 by ScreenHeight less 80; above
            // that it is 1000 wide and 90% of ScreenHeight high.
            if (SessionState.ScreenWidth <= 1024)
            {
                Dialog.Window.SetLayout(SessionState.ScreenWidth - 40, SessionState.ScreenHeight - 80);
            }
            else
            {
                Dialog.Window.SetLayout(1000, (int)(SessionState.ScreenHeight * 0.9));
            }

            Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

            SetStyle(DialogFragmentStyle.NoFrame, 3);

            base.OnResume();

            this.Dialog.SetCanceledOnTouchOutside(false);

            this.Dialog.SetCancelable(false);
        }

        private void OnSBtnClick(object sender, EventArgs eventArgs)
        {
            if (!this.forzaDataSincro)
            {
                TimestampSender timestampSender = new TimestampSender();
                // On a false result the error is posted through RunOnUiThread and the method
                // returns, so OnConfirm is not called and the window stays open.
                if (!timestampSender.SendTimestamp(CenarioId, DateTime.Now))
                {
                    activity.RunOnUiThread(ShowCancelModal);
                    return;
                }
            }

            if (OnConfirm != null)
            {
                OnConfirm.Invoke();
            }

            Dismiss();
        }

        private void btnLibrettoFoto_OnClick(object sender, EventArgs eventArgs)
        {
            // Opens EntrySelectionDialog on the same FragmentManager. The value it reports through
            // EntryChosen is written into the text field by OnEntryChosen.
            new EntrySelectionDialog(activity)
            {
                EntryChosen = new EntrySelectionDialog.EntryChosenHandler(OnEntryChosen)
            }.Show(FragmentManager, "BottoneLibretto");
        }

        private void OnEntryChosen(string value)
        {
            // Overwrites whatever the field already holds rather than appending to it.
            view.FindViewById<EditText>(Resource.Id.edit_text_inserisci_ev).Text = value;
        }

        private void OnNObtnClick(object sender, EventArgs eventArgs)
        { 
            if (!this.forzaDataSincro)
            {
                TimestampSender timestampSender = new TimestampSender();
                if (!timestampSender.SendTimestamp(CenarioId, DateTime.Now))
                {
                    this.activity.RunOnUiThread(this.ShowMessModal);
                    return;
                }
            }
            // The field is read only for its Text, so holding it as a TextView is enough. By this
            // point the timestamp has already been sent, so an empty field shows the toast after
            // the send has happened.
            TextView Pass = view.FindViewById<EditText>(Resource.Id.edit_text_inserisci_ev);
            if (!Pass.Text.IsValorizzato())
            {
                Dialogs.Toast(activity, "La password non è stata inserita");
                return;
            }

            PhotoUploader photoUploader = new PhotoUploader();

            // UploadPhoto gets the activity and the field text. On false an error is shown and the
            // window stays open without OnConfirm.
            if (!photoUploader.UploadPhoto(this.activity, Pass.Text))
            {
                Dialogs.ShowError(this.activity);
                return;
            }

            if (OnConfirm != null)
            {
                OnConfirm.Invoke();
            }

            Dismiss();
        }

        /// <summary>
        /// ShowMessModal and ShowCancelModal both show the same error. Each is the UI-thread action
        /// for one button's failed timestamp send.
        /// </summary>
        private void ShowMessModal()
        {
            Dialogs.ShowError(this.activity);
        }


        private void ShowCancelModal()
        {
            Dialogs.ShowError(this.activity);
        }


        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // Removes the three handlers attached in OnCreateView.
                btnSi.Click -= OnSBtnClick;
                btnNo.Click -= OnNObtnClick;
                btnLibrettoFoto.Click -= btnLibrettoFoto_OnClick;
            }
        }
    }
}
