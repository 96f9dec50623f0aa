using System.Threading.Tasks;

/// <summary>
/// Background worker that MainActivity starts once (guard SessionState.IsAlarmPlayerStarted).
/// </summary>
class AlarmPlayer
{
	Android.App.Activity Main;

	public void Start(Android.App.Activity main)
	{
		Main = main;

		Task.Factory.StartNew(BackGround);
	}

	void BackGround()
	{
		SessionState.IsAlarmPlayerStarted = true;
	}
}
