// Stand-in for the Android host: Android.Locations (the fixes the run feeds in go to the registered listeners).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using AndroidHost;

namespace Android.Locations
{
	public enum Accuracy { NoRequirement = 0, Fine = 1, Coarse = 2, Low = 1, Medium = 2, High = 3 }

	public enum Power { NoRequirement = 0, Low = 1, Medium = 2, High = 3 }

	public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }

	public class Criteria : Java.Lang.Object
	{
		public Accuracy Accuracy { get; set; }
		public Accuracy BearingAccuracy { get; set; }
		public Accuracy SpeedAccuracy { get; set; }
		public bool BearingRequired { get; set; }
		public bool SpeedRequired { get; set; }
		public Power PowerRequirement { get; set; }
	}

	public class Location : Java.Lang.Object
	{
		public Location(string provider) { Provider = provider; }
		public string Provider { get; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public float Speed { get; set; }
		public float Bearing { get; set; }
		public bool HasSpeed { get; set; }
		public bool HasBearing { get; set; }
		public float Accuracy { get; set; }
		public long Time { get; set; }
	}

	public interface ILocationListener : Android.Runtime.IJavaObject
	{
		void OnLocationChanged(Location location);
		void OnProviderDisabled(string provider);
		void OnProviderEnabled(string provider);
		void OnStatusChanged(string provider, Availability status, Bundle extras);
	}

	public class LocationManager : Java.Lang.Object
	{
		public const string GpsProvider = "gps";
		readonly List<(ILocationListener listener, Looper looper)> listeners = new List<(ILocationListener, Looper)>();
		internal Location Last;

		internal static LocationManager Instance => Host.Locations;

		public string GetBestProvider(Criteria criteria, bool enabledOnly) => GpsProvider;

		public void RequestLocationUpdates(string provider, long minTimeMs, float minDistanceM, ILocationListener listener)
		{
			if (provider != GpsProvider) throw new Java.Lang.IllegalArgumentException("provider doesn't exist: " + provider);
			lock (listeners) listeners.Add((listener, Looper.MyLooper() ?? Looper.MainLooper));
		}

		internal void Deliver(Location location)
		{
			Last = location;
			lock (listeners)
				foreach (var (listener, looper) in listeners)
					new Handler(looper).Post(() => listener.OnLocationChanged(location));
		}
	}
}
