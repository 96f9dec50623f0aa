/*
 * Shows a non-cancellable message window. Its title and button text come from LocalizedText, and
 * the body shows the message passed to the constructor. Window setup happens in OnCreateView and
 * sizes the window to its content. Pressing the button runs the optional OnConfirm, detaches the
 * handler and closes the window.
 */
using System;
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

namespace DalveRa
{
    class OkMessageDialog : DialogFragment
    {
        Activity context;
        View view;
        String message;
        Button btnChiudi;
        public delegate void MessageConfirmHandler();
        public MessageConfirmHandler OnConfirm = null;

        public OkMessageDialog(Activity context, String message)
        {
            this.context = context;
            this.message = message;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.message_fragment, container, true);

            btnChiudi = view.FindViewById<Button>(Resource.Id.prosegui_btn);

            TextView msgText = view.FindViewById<TextView>(Resource.Id.textView1);

            msgText.Text = message;

            btnChiudi.Click += OnOkbtnClick;

            btnChiudi.Text = LocalizedText.GetTranslation(StringResolver.Get(42824));

            view.FindViewById<TextView>(Resource.Id.textMessage).Text = LocalizedText.GetTranslation(StringResolver.Get(42789));

            // WrapContent on both axes sizes the window to its layout, unlike the sizes the other
            // windows compute from SessionState.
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
            // The handler is removed here and again in Dispose. Removing a handler that is no
            // longer attached has no effect, so the second removal changes nothing.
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
