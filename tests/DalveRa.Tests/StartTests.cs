#pragma warning disable CS0612
using System;
using System.Linq;
using System.Threading;
using AndroidHost;
using Xunit;

/// <summary>
/// The app's start in the host stand-in: the launcher notice, MainActivity's start-up and the
/// screen it ends on.
/// </summary>
public class StartTests : IDisposable
{
	public StartTests()
	{
		Host.Reset();
		SessionState.IsLoginShown = false;
		SessionState.IsLogFileProcessorStarted = false;
		SessionState.IsPendingTripSenderStarted = false;
		SessionState.IsAlertNotifierStarted = false;
		SessionState.IsLocationWaiterStarted = false;
		SessionState.IsAlarmPlayerStarted = false;
	}

	public void Dispose()
	{
		Host.Reset();
	}

	static string WaitForScreen(string text, int seconds)
	{
		DateTime end = DateTime.UtcNow.AddSeconds(seconds);
		string screen = Host.Describe();
		while (!screen.Contains(text) && DateTime.UtcNow < end)
		{
			Thread.Sleep(200);
			screen = Host.Describe();
		}
		return screen;
	}

	static bool WorkersStarted()
	{
		return SessionState.IsLogFileProcessorStarted && SessionState.IsPendingTripSenderStarted && SessionState.IsAlertNotifierStarted && SessionState.IsLocationWaiterStarted && SessionState.IsAlarmPlayerStarted;
	}

	[Fact]
	public void WithTheServerUpTheLauncherEndsOnTheLoginScreen()
	{
		using ServerStandIn server = new ServerStandIn();

		Host.StartLauncher(typeof(SessionState).Assembly);
		string screen = WaitForScreen("#b_ok", 15);

		Assert.StartsWith("activity MainActivity", screen);
		foreach (string view in new[] { "EditText #et_user", "EditText #et_codice", "EditText #et_pass", "Button #b_ok", "Button #b_esci" })
		{
			Assert.Contains(view, screen);
		}
		Assert.IsType<SetupFragment>(Host.CurrentActivity.FragmentManager.FindFragmentById(Resource.Id.content));
		Assert.Contains(server.RequestFiles, f => f.EndsWith("-" + StringResolver.Get(48155) + ".json"));
		Assert.True(WorkersStarted());
		Assert.True(SessionState.IsLoginShown);
	}

	[Fact]
	public void WithTheServerDownTheStartTimesOutOnTheServerUnreachableFragment()
	{
		ServerStandIn server = new ServerStandIn();
		server.Dispose();

		Host.StartLauncher(typeof(SessionState).Assembly);
		string screen = WaitForScreen("FrameLayout #content", 25);

		Assert.StartsWith("activity MainActivity", screen);
		Assert.IsType<ServerUnreachableFragment>(Host.CurrentActivity.FragmentManager.FindFragmentById(Resource.Id.content));
		Assert.DoesNotContain("#et_user", screen);
		Assert.False(SessionState.IsLogFileProcessorStarted || SessionState.IsPendingTripSenderStarted || SessionState.IsAlertNotifierStarted || SessionState.IsLocationWaiterStarted || SessionState.IsAlarmPlayerStarted);
		Assert.False(SessionState.IsLoginShown);
	}

	[Fact]
	public void TheNoticeIsShownWhenAPermissionIsRefusedAndItsButtonOpensTheApp()
	{
		using ServerStandIn server = new ServerStandIn();
		Host.Settings.DeniedPermissions.Add(Android.Manifest.Permission.AccessFineLocation);

		Host.StartLauncher(typeof(SessionState).Assembly);
		string screen = Host.Describe();

		Assert.StartsWith("activity Disclosure", screen);
		Assert.Contains("TextView #message_title", screen);
		Assert.Contains("TextView #message_text", screen);
		Assert.Contains("Button #wizard_select", screen);

		Host.Tap(Resource.Id.wizard_select);
		screen = WaitForScreen("#b_ok", 15);

		Assert.StartsWith("activity MainActivity", screen);
		Assert.Contains("EditText #et_user", screen);
	}

	[Theory]
	[InlineData("am", "መቀበል")]
	[InlineData("et", "I Agree")]
	[InlineData("uk", "Приймаю")]
	public void TheNoticeIsInTheDeviceLanguage(string language, string button)
	{
		Host.Settings.Language = language;
		Host.Settings.DeniedPermissions.Add(Android.Manifest.Permission.Camera);

		Host.StartLauncher(typeof(SessionState).Assembly);

		Assert.Contains("Button #wizard_select (2131296364) \"" + button + "\"", Host.Describe());
	}

	[Fact]
	public void BeforeAndroid10TheNoticeDoesNotAskForBackgroundLocation()
	{
		using ServerStandIn server = new ServerStandIn();
		Host.Settings.SdkInt = 28;
		Host.Settings.DeniedPermissions.Add("android.permission.ACCESS_BACKGROUND_LOCATION");

		Host.StartLauncher(typeof(SessionState).Assembly);

		Assert.StartsWith("activity MainActivity", WaitForScreen("#b_ok", 15));
	}

	[Fact]
	public void AFixWithoutSpeedOrBearingGetsThemFromTheFixBefore()
	{
		int index = SessionState.Index;
		SessionState.Index = 1;
		try
		{
			DalveRa.MainActivity activity = new DalveRa.MainActivity();
			long time = new DateTimeOffset(2026, 1, 15, 10, 0, 0, TimeSpan.Zero).ToUnixTimeMilliseconds();

			activity.HandleLocation(new Android.Locations.Location("gps") { Latitude = 45, Longitude = 9, Speed = 10, HasSpeed = true, Bearing = 200, HasBearing = true, Time = time });

			Assert.Equal(36, SessionState.Speed);
			Assert.Equal(200, SessionState.Bearing);
			Assert.Equal(new DateTime(2026, 1, 15, 10, 0, 0), SessionState.PositionTimeUtc);
			Assert.Equal(new DateTime(2026, 1, 15, 11, 0, 0), SessionState.PositionTimeCet);

			Thread.Sleep(1000);
			activity.HandleLocation(new Android.Locations.Location("gps") { Latitude = 45, Longitude = 9.000127, Time = time + 1000 });

			Assert.InRange(SessionState.Speed, (short)20, (short)36);
			Assert.InRange(SessionState.Bearing, (short)89, (short)90);
		}
		finally
		{
			SessionState.Index = index;
		}
	}
}
