using System;
using Android.Locations;
using Android.OS;

/// <summary>
/// A change in the location provider's availability.
/// </summary>
internal class StatusChangedEventArgs : EventArgs
{
	public StatusChangedEventArgs(string provider, Availability status, Bundle extras)
	{
		Provider = provider;
		Status = status;
		Extras = extras;
	}

	public string Provider { get; }

	public Availability Status { get; }

	public Bundle Extras { get; }
}
