using System.Collections.Generic;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using DalveRa.Structs;

/// <summary>
/// The delivery wizard's helpers: the code lists of the session, the stop's category, the
/// keyboard and the camera's prerequisites.
/// </summary>
static partial class Dialogs
{
	/// <summary>
	/// The session's menu entries of one kind, as code (Label) and description (Hint), in menu order.
	/// </summary>
	public static List<CodiceDescrizione> GetCodeList(SessionState.Category kind)
	{
		List<CodiceDescrizione> list = new List<CodiceDescrizione>();
		foreach (SessionState.MenuEntry entry in SessionState.MenuEntries)
		{
			if (entry.Kind == kind)
				list.Add(new CodiceDescrizione { Codice = entry.Label, Descrizione = entry.Hint });
		}
		return list;
	}

	/// <summary>
	/// The kind of the stop that holds the unit.
	/// </summary>
	public static string GetStopKind(short unit)
	{
		return AppFlow.GetGroup(unit).Kind;
	}

	public static void HideKeyboard(Activity activity)
	{
		View focus = activity.CurrentFocus;
		if (focus != null)
			((InputMethodManager)activity.GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(focus.WindowToken, HideSoftInputFlags.None);
	}

	/// <summary>
	/// True when the app may use the camera and store pictures; otherwise asks for both (request
	/// 110, camera first) and returns false.
	/// </summary>
	public static bool CheckCameraPermissions(Activity activity)
	{
		string[] permissions = { Manifest.Permission.Camera, Manifest.Permission.WriteExternalStorage };
		if (ContextCompat.CheckSelfPermission(activity, permissions[0]) == Permission.Granted && ContextCompat.CheckSelfPermission(activity, permissions[1]) == Permission.Granted)
			return true;
		ActivityCompat.RequestPermissions(activity, permissions, 110);
		return false;
	}

	/// <summary>
	/// True when the app's picture folder has room for a photo (10 MB).
	/// </summary>
	public static bool CheckExternalStorageMemory(Activity activity)
	{
		return new StatFs(activity.GetExternalFilesDir(null).AbsolutePath).AvailableBytes >= 10L * 1024 * 1024;
	}
}
