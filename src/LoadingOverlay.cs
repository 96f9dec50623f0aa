using System;
using Android.App;
using AndroidHUD;

/// <summary>
/// The busy overlay shown while a job runs on a pool thread; it is shown and dismissed on the UI
/// thread.
/// </summary>
class LoadingOverlay : IDisposable
{
	private readonly Activity activity;

	public LoadingOverlay(Activity activity)
	{
		this.activity = activity;
		activity.RunOnUiThread(() => AndHUD.Shared.Show(activity));
	}

	public void Dispose()
	{
		activity.RunOnUiThread(() => AndHUD.Shared.Dismiss(activity));
	}
}
