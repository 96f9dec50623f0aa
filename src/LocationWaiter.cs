using System.Threading.Tasks;

/// <summary>
/// Background worker that MainActivity starts once (guard SessionState.IsLocationWaiterStarted).
/// </summary>
class LocationWaiter
{
	Android.App.Activity Main;

	public void Start(Android.App.Activity main)
	{
		Main = main;

		Task.Factory.StartNew(BackGround);
	}

	void BackGround()
	{
		SessionState.IsLocationWaiterStarted = true;
	}
}
