using System;

/// <summary>
/// A fix from LocationTrackingService.
/// </summary>
internal class LocationChangedEventArgs : EventArgs
{
	public LocationChangedEventArgs(Android.Locations.Location location)
	{
		Location = location;
	}

	public Android.Locations.Location Location { get; }
}
