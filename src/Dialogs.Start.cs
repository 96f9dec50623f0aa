using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using DalveRa;
using DalveRa.Structs;
using Xamarin.Essentials;

static partial class Dialogs
{
	private const string NotificationChannelId = "messages";

	/// <summary>
	/// A fix's time, in milliseconds since 1970-01-01 UTC, as a UTC date.
	/// </summary>
	public static DateTime GetUtcDateTime(long milliseconds)
	{
		return DateTimeOffset.FromUnixTimeMilliseconds(milliseconds).UtcDateTime;
	}

	/// <summary>
	/// A fix's time as the local time of Central Europe (CET/CEST).
	/// </summary>
	public static DateTime GetCetDateTime(long milliseconds)
	{
		return TimeZoneInfo.ConvertTimeFromUtc(GetUtcDateTime(milliseconds), TimeZoneInfo.FindSystemTimeZoneById("Europe/Rome"));
	}

	public static short SpeedToKmh(float metersPerSecond)
	{
		return (short)Math.Round(metersPerSecond * 3.6);
	}

	/// <summary>
	/// Speed in km/h over the distance from the last fix to this one.
	/// </summary>
	public static double CalculateSpeed(double latitude, double longitude, double lastLatitude, double lastLongitude, double seconds)
	{
		return Xamarin.Essentials.Location.CalculateDistance(lastLatitude, lastLongitude, latitude, longitude, Xamarin.Essentials.DistanceUnits.Kilometers) / seconds * 3600;
	}

	/// <summary>
	/// Initial bearing in degrees (0-360, clockwise from north) from the first point to the second.
	/// </summary>
	public static double CalculateBearing(double fromLatitude, double fromLongitude, double toLatitude, double toLongitude)
	{
		double lat1 = UnitConverters.DegreesToRadians(fromLatitude), lat2 = UnitConverters.DegreesToRadians(toLatitude);
		double dLon = UnitConverters.DegreesToRadians(toLongitude - fromLongitude);
		double y = Math.Sin(dLon) * Math.Cos(lat2);
		double x = Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(dLon);

		return (UnitConverters.RadiansToDegrees(Math.Atan2(y, x)) + 360) % 360;
	}

	/// <summary>
	/// The user's option that holds positions back while no trip is loaded.
	/// </summary>
	public static bool IsSendSuspended()
	{
		return ConfigStore.FindSendSuspended();
	}

	/// <summary>
	/// Shows the trip's added and removed stops under the parked message (SessionState.ParkedMessage).
	/// </summary>
	public static void ShowTripChanges(Activity activity, List<ModificaViaggio> changes)
	{
		TripListDialog dialog = new TripListDialog(activity, SessionState.ParkedMessage, changes);

		activity.RunOnUiThread(() => dialog.Show(activity.FragmentManager, nameof(TripListDialog)));
	}

	/// <summary>
	/// Compresses data with DeflateCompression; false when the compressor fails.
	/// </summary>
	public static bool Deflate(byte[] data, ref byte[] compressed)
	{
		try
		{
			MemoryStream output = new MemoryStream();
			using (DeflateCompression.DeflateStreamWriter writer = new DeflateCompression.DeflateStreamWriter(output, true))
			{
				writer.Write(data, 0, data.Length);
			}
			compressed = output.ToArray();
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// Posts a system notification while the app is in the background.
	/// </summary>
	public static void NotificaLiberoOConfermaAzione(Activity activity, string title, string text, int id)
	{
		NotificationManager manager = (NotificationManager)activity.GetSystemService(Context.NotificationService);

		if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
		{
			manager.CreateNotificationChannel(new NotificationChannel(NotificationChannelId, NotificationChannelId, NotificationImportance.Default));
		}

		manager.Notify(id, new Notification.Builder(activity, NotificationChannelId).SetContentTitle(title).SetContentText(text).Build());
	}
}
