using Android.App;
using Android.Content;
using Android.Gms.Location;
using Android.OS;
using AndroidX.LocalBroadcastManager.Content;

namespace DalveRa.Location.Services
{
	/// <summary>
	/// Fused-location service that MainActivity binds when Google Play services are present: each fix
	/// is kept in Location and broadcast locally to MainActivity's LocationBroadcastReceiver.
	/// </summary>
	[Service]
	public class LocationUpdatesService : Service
	{
		public const string ExtraLocation = "location";

		private FusedLocationProviderClient fusedLocationClient;
		private UpdatesCallback locationCallback;

		public Android.Locations.Location Location { get; set; }

		public string Tag { get; } = nameof(LocationUpdatesService);

		public override void OnCreate()
		{
			base.OnCreate();

			fusedLocationClient = LocationServices.GetFusedLocationProviderClient(this);
			locationCallback = new UpdatesCallback { Service = this };

			fusedLocationClient.LastLocation.AddOnCompleteListener(new GetLastLocationOnCompleteListener { Service = this });
		}

		public override IBinder OnBind(Intent intent)
		{
			return new LocationUpdatesServiceBinder(this);
		}

		public void RequestLocationUpdates()
		{
			LocationRequest request = LocationRequest.Create().SetInterval(120 * 1000).SetPriority(LocationRequest.PriorityHighAccuracy);

			fusedLocationClient.RequestLocationUpdates(request, locationCallback, Looper.MyLooper());
		}

		public void RemoveLocationUpdates()
		{
			fusedLocationClient.RemoveLocationUpdates(locationCallback);
		}

		private void OnNewLocation(Android.Locations.Location location)
		{
			Location = location;

			Intent intent = new Intent(StringResolver.Get(33797));
			intent.PutExtra(ExtraLocation, location);
			LocalBroadcastManager.GetInstance(this).SendBroadcast(intent);
		}

		private class UpdatesCallback : LocationCallback
		{
			public LocationUpdatesService Service { get; set; }

			public override void OnLocationResult(LocationResult result)
			{
				Service.OnNewLocation(result.LastLocation);
			}
		}
	}
}
