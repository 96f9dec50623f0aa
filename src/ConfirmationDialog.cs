/*
 * Wraps a MessageDialog so callers can set onPositive and onNegative and then call ShowDialog. The
 * dialog's buttons are routed to private handlers, which call whichever delegate is set.
 */
using Android.App;
using Android.Content;

internal class ConfirmationDialog
{
    public delegate void PositiveCallback();
    public delegate void NegativeCallback();

    public PositiveCallback onPositive;
    public NegativeCallback onNegative;

    public void ShowDialog(Activity activity, string Messaggio)
    {
        MessageDialog dialog = new MessageDialog(activity, Messaggio);
        dialog.OnPositive = new MessageDialog.PositiveCallback(Positivo);
        dialog.OnNegative = new MessageDialog.NegativeCallback(Negativo);
        // The dialog is shown through RunOnUiThread, so ShowDialog may be called from a background
        // thread. The "confirmation" string is the fragment tag.
        activity.RunOnUiThread(() => dialog.Show(activity.FragmentManager, "confirmation"));
    }

    private void Positivo()
    {
        // A null delegate means that answer is ignored.
        if (onPositive != null)
            onPositive();
    }

    private void Negativo()
    {
        if (onNegative != null)
            onNegative();
    }

    private void Positivo(object sender, DialogClickEventArgs e)
    {
        if (onPositive != null)
            onPositive();
    }

    private void Negativo(object sender, DialogClickEventArgs e)
    {
        if (onNegative != null)
            onNegative();
    }
}
