using System.Collections.Generic;
using Android.App;
using Android.Widget;

/// <summary>
/// Messages to the user: the message, the notice dialog, the error after a failed exchange and
/// toasts.
/// </summary>
static partial class Dialogs
{
	/// <summary>
	/// The option flags the screens test with Contains.
	/// </summary>
	public static List<string> Options { get; } = new List<string>();

	public static void ShowMessage(Activity activity, string text)
	{
		activity.RunOnUiThread(() => new DalveRa.OkMessageDialog(activity, text).Show(activity.FragmentManager, null));
	}

	public static void ShowNotice(Activity activity, string text)
	{
		activity.RunOnUiThread(() => new NoticeDialog(activity, text).Show(activity.FragmentManager, null));
	}

	public static void ShowError(Activity activity)
	{
		Toast(activity, "Errore di comunicazione con il server");
	}

	public static void Toast(Activity activity, string text)
	{
		activity.RunOnUiThread(() => Android.Widget.Toast.MakeText(activity, text, ToastLength.Long).Show());
	}
}
