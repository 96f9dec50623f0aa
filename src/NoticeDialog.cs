/*
 * Shows a scrollable message under a fixed title in a modal dialog with a single confirm button
 * that closes it. The title and button text are looked up through LocalizedText, while the message
 * comes from the constructor. Window size, background, frameless style and non-cancellable
 * settings are applied once in OnCreateView, not in OnResume.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using MonkeyCache.FileStore;
using DalveRa;
using static Android.Views.View;

internal class NoticeDialog : DialogFragment
{
    private Activity _Activity;

    private View _View;
    private Button _button;
    private string _messaggio = "";

    public NoticeDialog(Activity activity, string messaggio)
    {
        _Activity = activity;

        _messaggio = messaggio;

    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        _View = inflater.Inflate(Resource.Layout.toModal_ParolaChiave, container, true);

        _button = _View.FindViewById<Button>(Resource.Id.button_conferma);

        _button.Text = LocalizedText.GetTranslation(StringResolver.Get(43688));
        _View.FindViewById<TextView>(Resource.Id.labelTitolo).Text = LocalizedText.GetTranslation(StringResolver.Get(43742));
        _View.FindViewById<TextView>(Resource.Id.labelMessaggio).Text = _messaggio;

        _button.Click += _button_Click;

        // ScrollingMovementMethod lets a long message scroll inside its TextView.
        _View.FindViewById<TextView>(Resource.Id.labelMessaggio).MovementMethod = new ScrollingMovementMethod();

        Dialog.Window.SetLayout(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
        SetStyle(DialogFragmentStyle.NoFrame, 3);
        // With both cancel paths off, the confirm button is the only way this dialog closes
        // itself.
        Dialog.SetCancelable(false);
        Dialog.SetCanceledOnTouchOutside(false);

        return _View;
    }

    public override void OnResume()
    {
        base.OnResume();
    }

    private void _button_Click(object sender, EventArgs e)
    {
        // Detaches itself before dismissing, so a further tap arriving before the dialog closes
        // runs nothing.
        _button.Click -= _button_Click;

        Dismiss();
    }
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            _button.Click -= _button_Click;
        }
    }
}
