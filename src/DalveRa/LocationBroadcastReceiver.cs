using Android.Content;
using DalveRa.Location.Services;

namespace DalveRa
{
	/// <summary>
	/// Hands each fix that LocationUpdatesService broadcasts to MainActivity.
	/// </summary>
	internal class LocationBroadcastReceiver : BroadcastReceiver
	{
		public MainActivity Owner { get; set; }

		public override void OnReceive(Context context, Intent intent)
		{
			Owner.HandleLocation((Android.Locations.Location)intent.GetParcelableExtra(LocationUpdatesService.ExtraLocation));
		}
	}
}
