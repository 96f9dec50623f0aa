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

/// <summary>
/// This is a two-button dialog. The confirm button runs OnPositive and the other button runs
/// OnNegative; both callbacks are optional and may be null.
/// </summary>
class MessageDialog : Android.App.DialogFragment
{

    #region variabili
    Android.Widget.Button b_close;
    Android.Widget.Button d_close;

    Android.App.Activity As;
    private Android.Views.View view = null;
    private string text;

    public PositiveCallback OnPositive;
    public NegativeCallback OnNegative;
    #endregion

    #region metodi
    public MessageDialog(Android.App.Activity a, string s)
    {
        As = a;
        text = s;
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        view = inflater.Inflate(Resource.Layout.message_dialog, container, true);
        // The dialog cannot be dismissed by back or an outside tap, so one of the two buttons
        // always has to be pressed.
        SetStyle(Android.App.DialogFragmentStyle.NoFrame, 3);
        Dialog.SetCancelable(false);
        Dialog.SetCanceledOnTouchOutside(false);
        Dialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Color.Transparent));
        Dialog.Window.SetLayout(Android.Views.ViewGroup.LayoutParams.WrapContent, Android.Views.ViewGroup.LayoutParams.WrapContent);

        view.FindViewById<TextView>(Resource.Id.message_title).Text = LocalizedText.GetTranslation(StringResolver.Get(44390));

        view.FindViewById<TextView>(Resource.Id.message_text).Text = text;

        d_close = view.FindViewById<Button>(Resource.Id.btn_dialog_yes);
        ((TextView)d_close).Text = LocalizedText.GetTranslation(StringResolver.Get(44372));
        d_close.Click += new EventHandler(d_close_Click);

        b_close = view.FindViewById<Button>(Resource.Id.btn_dialog_no);
        ((TextView)b_close).Text = LocalizedText.GetTranslation(StringResolver.Get(44221));
        b_close.Click += new EventHandler(b_close_Click);

        return view;
    }

    public override void OnResume()
    {
        base.OnResume();
    }

    /// <summary>
    /// The callback runs before the handlers are detached and the dialog is dismissed, so it still
    /// executes while the dialog is showing.
    /// </summary>
    void d_close_Click(object sender, EventArgs e)
    {
        if (OnPositive != null)
        {
            OnPositive();
        }

        d_close.Click -= new EventHandler(d_close_Click);
        b_close.Click -= new EventHandler(b_close_Click);

        Dismiss();
    }

    #endregion

    #region not open
    void b_close_Click(object sender, EventArgs e)
    {
        if (OnNegative != null)
        {
            OnNegative();
        }

        d_close.Click -= new EventHandler(d_close_Click);
        b_close.Click -= new EventHandler(b_close_Click);

        Dismiss();
    }

    #endregion

    #region dispose

    /// <summary>
    /// The handlers are detached again here in case the dialog is disposed without a button press;
    /// removing a handler that is already gone does nothing.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            d_close.Click -= new EventHandler(d_close_Click);
            b_close.Click -= new EventHandler(b_close_Click);
        }
    }
    #endregion

    #region delegates
    public delegate void PositiveCallback();

    public delegate void NegativeCallback();

    #endregion

}
