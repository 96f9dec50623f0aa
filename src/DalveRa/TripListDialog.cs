/*
 * Shows a non-cancellable window with a message and a list of trip changes. Each ModificaViaggio
 * becomes one row, with Azione as the title and Indirizzo as the subtitle. The constructor copies
 * the caller's list, and OnCreateView builds AccountEntry rows and hands them to
 * TitleSubtitleAdapter. The single button runs the optional OnConfirm before closing the window.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using DalveRa.Droid;
using DalveRa.Classi;
using DalveRa.Droid.Helpers;
using DalveRa.Structs;

namespace DalveRa
{
    class TripListDialog : DialogFragment
    {
        Activity context;
        View view;
        Button btnChiudi;
        string MessaggioLavoraNormale;
        List <ModificaViaggio> Azioni = new List<ModificaViaggio>();
        public delegate void TripConfirmHandler();
        public TripConfirmHandler OnConfirm = null;

        /// <summary>
        /// Copies each element into a new list, so later adds or removals on the caller's list do
        /// not change the rows shown. A null list throws when the foreach enumerates it.
        /// </summary>
        public TripListDialog(Activity context, string MessaggioLavoraNormale, List<ModificaViaggio> Azioni)
        {
            this.context = context;
            this.MessaggioLavoraNormale = "";
            this.Azioni = new List<ModificaViaggio>();

            this.Azioni = new List<ModificaViaggio>();
            this.MessaggioLavoraNormale = MessaggioLavoraNormale;

            foreach (ModificaViaggio Azione in Azioni)
            {
                this.Azioni.Add(Azione);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.viaggi_modificati_fragment, container, true);

            btnChiudi = view.FindViewById<Button>(Resource.Id.prosegui_btn);

            view.FindViewById<TextView>(Resource.Id.textView1).Text = MessaggioLavoraNormale;

            btnChiudi.Click += OnOkbtnClick;

            // Rows follow the order of Azioni. An empty list gives an empty ListView, with the
            // message and button still shown.
            List<AccountEntry> azioni = new List<AccountEntry>();
            foreach (ModificaViaggio Azione in Azioni)
            {
                azioni.Add(new AccountEntry { Title = Azione.Azione, Subtitle = Azione.Indirizzo });
            }

            view.FindViewById<ListView>(Resource.Id.listView).Adapter = new TitleSubtitleAdapter(context, azioni);

            btnChiudi.Text = LocalizedText.GetTranslation(StringResolver.Get(42755));

            view.FindViewById<TextView>(Resource.Id.textMessage).Text = LocalizedText.GetTranslation(StringResolver.Get(42814));

            // Sized to its content, as in OkMessageDialog, instead of from SessionState's screen
            // size.
            Dialog.Window.SetLayout(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

            Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

            SetStyle(DialogFragmentStyle.NoFrame, 3);

            this.Dialog.SetCancelable(false);

            this.Dialog.SetCanceledOnTouchOutside(false);

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

        }

        private void OnOkbtnClick(object sender, EventArgs eventArgs)
        {
            if (OnConfirm != null)
            {
                OnConfirm.Invoke();
            }
            // Detached here and again in Dispose; the second removal does nothing once the handler
            // is gone.
            btnChiudi.Click -= OnOkbtnClick;
            this.Dismiss();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                btnChiudi.Click -= OnOkbtnClick;
            }
        }
    }
}
