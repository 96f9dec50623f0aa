/*
 * Shows a frameless, non-cancelable dialog with one button. It displays a localized title, the
 * message passed to the constructor and a localized close button. The caller can set OnOk before
 * showing the dialog. A click runs OnOk if it is set, unhooks the click handler and dismisses the
 * dialog. Dispose unhooks the handler again when the dialog is torn down.
 */
using System;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Net;
using Android.Graphics;
using Android.Graphics.Fonts;
using DalveRa.Classi;

class ConfirmDialog : Android.App.DialogFragment
{
    #region membri
    Android.App.Activity parentActivity;
    private Android.Views.View view = null;
    private string text;
    Android.Widget.Button btnclose;
    /// <summary>
    /// Optional callback. It is checked for null before it is invoked, so leaving it unset only
    /// closes the dialog.
    /// </summary>
    public OkCallback OnOk;
    #endregion

    #region metodi
    public ConfirmDialog(Android.App.Activity activity, string message)
    {
        parentActivity = activity;
        text = message;
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        view = inflater.Inflate(Resource.Layout.confirm_dialog, container, true);

        SetStyle(Android.App.DialogFragmentStyle.NoFrame, 3);
        // Back-press cancel and outside touches are both disabled, so the close button is the only
        // way this code dismisses the dialog.
        Dialog.SetCancelable(false);
        Dialog.SetCanceledOnTouchOutside(false);
        // A transparent window background with wrap-content sizing leaves the inflated layout to
        // supply the visible frame and the size.
        Dialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Color.Transparent));
        Dialog.Window.SetLayout(Android.Views.ViewGroup.LayoutParams.WrapContent, Android.Views.ViewGroup.LayoutParams.WrapContent);

        view.FindViewById<TextView>(Resource.Id.message_title).Text = LocalizedText.GetTranslation(StringResolver.Get(42760));

        view.FindViewById<TextView>(Resource.Id.message_text).Text = this.text;

        btnclose = view.FindViewById<Button>(Resource.Id.close_button);
        btnclose.Text = LocalizedText.GetTranslation(StringResolver.Get(42781));
        btnclose.Click += new EventHandler(btnclose_Click);

        return view;
    }

    public override void OnResume()
    {
        base.OnResume();
    }

    void btnclose_Click(object sender, EventArgs e)
    {
        // The callback runs before Dismiss, so it executes while the dialog is still showing.
        if (OnOk != null)
        {
            OnOk();
        }

        // Removing a newly created delegate works because C# delegate equality compares the target
        // and the method, not the instance.
        btnclose.Click -= new EventHandler(btnclose_Click);
        Dismiss();

    }
    #endregion


    #region dispose

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            // Unhooks the handler on the disposing path as well, which covers a dialog disposed
            // without the button ever being clicked.
            btnclose.Click -= new EventHandler(btnclose_Click);
        }
    }
    #endregion

    #region delegates
    public delegate void OkCallback();
    #endregion
}
