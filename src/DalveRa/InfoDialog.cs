/*
 * Shows a non-cancellable window with a title, a scrollable message and one button. The caller
 * builds it with the two texts, may set OnConfirm, and shows it. OnCreateView fills the layout,
 * and OnResume sizes the window from SessionState's screen size. The button runs OnConfirm and
 * then closes the window.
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
using Android.Text.Method;

namespace DalveRa
{
    class InfoDialog : DialogFragment
    {
        Activity context;
        View view;
        Button btnClose;
        string Title;
        string Messaggio;
        public delegate void InfoConfirmHandler();
        /// <summary>
        /// Optional callback for the button; if it is left null, the button only closes the window.
        /// </summary>
        public InfoConfirmHandler OnConfirm = null;

        public InfoDialog(Activity context, string Title, string Messaggio)
        {
            this.context = context;
            this.Title = "";
            this.Messaggio = "";

            this.Title = Title;
            this.Messaggio = Messaggio;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.cu_fragment, container, true);

            view.FindViewById<TextView>(Resource.Id.textMessage).Text = Title;

            btnClose = view.FindViewById<Button>(Resource.Id.button1);

            view.FindViewById<TextView>(Resource.Id.textDocName).Text = Messaggio;

            // A ScrollingMovementMethod lets a message longer than the text view scroll inside it
            // instead of being cut off.
            view.FindViewById<TextView>(Resource.Id.textDocName).MovementMethod = new ScrollingMovementMethod();

            btnClose.Click += OnOkbtnClick;

            return view;
        }

        public override void OnResume()
        {
            // Up to a ScreenWidth of 1024 the window fills ScreenWidth less 40 by ScreenHeight less 80, e.g.
            // 720 and 1280 give 680 by 1200; above that it is fixed at 1000 wide and 90% of ScreenHeight
            // high.
            if (SessionState.ScreenWidth <= 1024)
            {
                Dialog.Window.SetLayout(SessionState.ScreenWidth - 40, SessionState.ScreenHeight - 80);
            }
            else
            {
                Dialog.Window.SetLayout(1000, (int) (SessionState.ScreenHeight * 0.9));
            }

            Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

            base.OnResume();

            // Together with SetCancelable(false), neither a tap outside nor the back key closes
            // the window; only the button does.
            this.Dialog.SetCanceledOnTouchOutside(false);

            this.Dialog.SetCancelable(false);

            SetStyle(DialogFragmentStyle.NoFrame, 3);
        }

        private void OnOkbtnClick(object sender, EventArgs eventArgs)
        {
            if (OnConfirm != null)
            {
                OnConfirm.Invoke();
            }
            // OnConfirm runs before Dismiss, so the callback runs while the window is still up.
            Dismiss();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // Detaches the handler that OnCreateView attached, so the button no longer calls
                // into this fragment.
                btnClose.Click -= OnOkbtnClick;
            }
        }
    }
}
