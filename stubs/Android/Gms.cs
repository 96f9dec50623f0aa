// Stand-in for the Android host: Google Play services (availability from the host settings, tasks, the fused location provider).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using AndroidHost;

namespace Android.Gms.Common
{
	public class ConnectionResult : Java.Lang.Object
	{
		public const int Success = 0;
		public const int ServiceMissing = 1;
	}

	public class GoogleApiAvailability : Java.Lang.Object
	{
		public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();
		public int IsGooglePlayServicesAvailable(Context context) => Host.Settings.PlayServicesAvailable ? ConnectionResult.Success : ConnectionResult.ServiceMissing;
		public bool IsUserResolvableError(int errorCode) => errorCode == ConnectionResult.ServiceMissing;
		public string GetErrorString(int errorCode) => errorCode == ConnectionResult.Success ? "SUCCESS" : "SERVICE_MISSING";
	}
}

namespace Android.Gms.Tasks
{
	public interface IOnCompleteListener : Android.Runtime.IJavaObject
	{
		void OnComplete(Task task);
	}

	public class Task : Java.Lang.Object
	{
		internal Task(Java.Lang.Object result, bool successful) { Result = result; IsSuccessful = successful; }
		public bool IsSuccessful { get; }
		public bool IsComplete => true;
		public Java.Lang.Object Result { get; }

		public Task AddOnCompleteListener(IOnCompleteListener listener)
		{
			new Handler(Looper.MainLooper).Post(() => listener.OnComplete(this));
			return this;
		}
	}
}

namespace Android.Gms.Extensions
{
	public static class TasksExtensions
	{
		public static System.Threading.Tasks.Task<T> AsAsync<T>(this Android.Gms.Tasks.Task task) where T : Java.Lang.Object
			=> task.IsSuccessful ? System.Threading.Tasks.Task.FromResult(task.Result as T) : System.Threading.Tasks.Task.FromException<T>(new Java.Lang.Exception("task failed"));
	}
}

namespace Android.Gms.Location
{
	public static class LocationServices
	{
		public static FusedLocationProviderClient GetFusedLocationProviderClient(Context context) => Host.Fused;
	}

	public class LocationRequest : Java.Lang.Object
	{
		public const int PriorityHighAccuracy = 100;
		public static LocationRequest Create() => new LocationRequest();
		public long Interval { get; private set; }
		public int Priority { get; private set; }
		public LocationRequest SetInterval(long millis) { Interval = millis; return this; }
		public LocationRequest SetPriority(int priority) { Priority = priority; return this; }
	}

	public class LocationResult : Java.Lang.Object
	{
		internal LocationResult(IList<Android.Locations.Location> locations) { Locations = locations; }
		public IList<Android.Locations.Location> Locations { get; }
		public Android.Locations.Location LastLocation => Locations.Count > 0 ? Locations[Locations.Count - 1] : null;
	}

	public class LocationCallback : Java.Lang.Object
	{
		public virtual void OnLocationResult(LocationResult result) { }
	}

	public class FusedLocationProviderClient : Java.Lang.Object
	{
		readonly List<(LocationCallback callback, Looper looper)> callbacks = new List<(LocationCallback, Looper)>();

		public Android.Gms.Tasks.Task LastLocation => new Android.Gms.Tasks.Task(Host.Locations.Last, Host.Settings.PlayServicesAvailable);

		public Android.Gms.Tasks.Task RequestLocationUpdates(LocationRequest request, LocationCallback callback, Looper looper)
		{
			lock (callbacks) callbacks.Add((callback, looper ?? Looper.MainLooper));
			return new Android.Gms.Tasks.Task(null, true);
		}

		public Android.Gms.Tasks.Task RemoveLocationUpdates(LocationCallback callback)
		{
			lock (callbacks) callbacks.RemoveAll(c => c.callback == callback);
			return new Android.Gms.Tasks.Task(null, true);
		}

		internal void Deliver(Android.Locations.Location location)
		{
			lock (callbacks)
				foreach (var (callback, looper) in callbacks)
					new Handler(looper).Post(() => callback.OnLocationResult(new LocationResult(new[] { location })));
		}
	}
}
