/*
 * Shows a frameless, non-cancelable yes/no dialog with a localized title, the constructor's
 * message and two localized buttons. The caller can set OnPositive and OnNegative before showing
 * it. Each button runs only its own callback, if that callback is set. The clicked button's
 * handler then detaches both click handlers, so no second press on either button is handled, and
 * dismisses the dialog. Dispose detaches the same handlers on the disposing path. SetupFragment
 * sets only OnPositive for its logout confirmation, so there the "no" button simply closes the
 * dialog.
 */
using System;

using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using SignaturePad;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Graphics.Fonts;
using DalveRa.Classi;

class MessageDialog : Android.App.DialogFragment
{

    #region variabili
    Android.Widget.Button btnNo;
    Android.Widget.Button btnYes;

    Android.App.Activity parentActivity;
    private Android.Views.View view = null;
    private string text;

    /// <summary>
    /// Both callbacks are optional. Each is null-checked before it is invoked.
    /// </summary>
    public PositiveCallback OnPositive;
    public NegativeCallback OnNegative;
    #endregion

    #region metodi
    public MessageDialog(Android.App.Activity activity, string message)
    {
        parentActivity = activity;
        text = message;
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        view = inflater.Inflate(Resource.Layout.message_dialog, container, true);
        SetStyle(Android.App.DialogFragmentStyle.NoFrame, 3);
        // Cancel and outside-touch dismissal are turned off, so the dialog closes only through one
        // of the two buttons.
        Dialog.SetCancelable(false);
        Dialog.SetCanceledOnTouchOutside(false);
        // The transparent background and wrap-content window size let the layout's own drawables
        // and dimensions define the look.
        Dialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Color.Transparent));
        Dialog.Window.SetLayout(Android.Views.ViewGroup.LayoutParams.WrapContent, Android.Views.ViewGroup.LayoutParams.WrapContent);

        view.FindViewById<TextView>(Resource.Id.message_title).Text = LocalizedText.GetTranslation(StringResolver.Get(44390));

        view.FindViewById<TextView>(Resource.Id.message_text).Text = text;

        btnYes = view.FindViewById<Button>(Resource.Id.btn_dialog_yes);
        btnYes.Text = LocalizedText.GetTranslation(StringResolver.Get(44372));
        btnYes.Click += new EventHandler(btnYes_Click);

        btnNo = view.FindViewById<Button>(Resource.Id.btn_dialog_no);
        btnNo.Text = LocalizedText.GetTranslation(StringResolver.Get(44221));
        btnNo.Click += new EventHandler(btnNo_Click);

        return view;
    }

    public override void OnResume()
    {
        base.OnResume();
    }

    void btnYes_Click(object sender, EventArgs e)
    {
        if (OnPositive != null)
        {
            OnPositive();
        }

        // Both handlers are removed, not only the clicked one, so a quick tap on the other button
        // before dismissal completes triggers nothing. A new delegate instance matches because
        // delegate equality compares the target and the method.
        btnYes.Click -= new EventHandler(btnYes_Click);
        btnNo.Click -= new EventHandler(btnNo_Click);

        Dismiss();
    }

    #endregion

    #region not open
    void btnNo_Click(object sender, EventArgs e)
    {
        // The negative callback runs before the handlers are removed and before Dismiss, mirroring
        // btnYes_Click.
        if (OnNegative != null)
        {
            OnNegative();
        }

        btnYes.Click -= new EventHandler(btnYes_Click);
        btnNo.Click -= new EventHandler(btnNo_Click);

        Dismiss();
    }

    #endregion

    #region dispose

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            // Repeats the detach for a dialog disposed without either button being pressed.
            btnYes.Click -= new EventHandler(btnYes_Click);
            btnNo.Click -= new EventHandler(btnNo_Click);
        }
    }
    #endregion

    #region delegates
    public delegate void PositiveCallback();

    public delegate void NegativeCallback();

    #endregion

}
