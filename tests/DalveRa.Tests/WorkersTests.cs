#pragma warning disable CS0612
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using AndroidHost;
using DalveRa;
using Xunit;

/// <summary>
/// The background workers in the running app: GPS positions, the trip refresh, the office
/// messages and the queued log files. Each worker's pass runs once through its own method, so the
/// app's intervals stay as they are.
/// </summary>
public class WorkersTests : IDisposable
{
	private readonly ServerStandIn server = new ServerStandIn();
	private readonly string device = Path.Combine(Path.GetTempPath(), "dalvera-workers-" + Guid.NewGuid().ToString("N"));

	public WorkersTests()
	{
		Host.Reset();
		Host.Settings.DataDir = device;
		SessionState.Token = "";
		SessionState.ResetState();
		SessionState.IsLogFileProcessorStarted = SessionState.IsPendingTripSenderStarted = SessionState.IsAlertNotifierStarted = SessionState.IsLocationWaiterStarted = SessionState.IsAlarmPlayerStarted = true;
		AppFlow.Reset();
	}

	public void Dispose()
	{
		Host.Reset();
		server.Dispose();
		Directory.Delete(device, true);
	}

	private static string Personal
	{
		get { return Environment.GetFolderPath(Environment.SpecialFolder.Personal); }
	}

	private static bool Shows(string text)
	{
		return Host.Describe().Contains(text) || Host.Output.Any(line => line.Contains(text));
	}

	private static void WaitFor(Func<bool> done, string what)
	{
		for (int i = 0; i < 100 && !done(); i++)
			Thread.Sleep(100);
		Assert.True(done(), what + " did not happen:\n" + Host.Describe());
	}

	private static void WaitFor(string text)
	{
		WaitFor(() => Shows(text), text);
	}

	private static void Pass(object worker, string method)
	{
		const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
		worker.GetType().GetField("Main", flags).SetValue(worker, Host.CurrentActivity);
		worker.GetType().GetMethod(method, flags).Invoke(worker, null);
		Host.WaitIdle();
	}

	private Dictionary<string, JsonElement> Request(string action)
	{
		string name = server.RequestFiles.Last(f => f.EndsWith("-" + action + ".json"));
		return JsonSerializer.Deserialize<List<Dictionary<string, JsonElement>>>(File.ReadAllText(Path.Combine(server.DataFolder, "requests", name)))[0];
	}

	private static string[] Stop(string key, string number, string address, string town)
	{
		return AppFlowTests.Row("Key", key, "Number", number, "Code", "U-" + number, "Indirizzo", address, "Localita", town);
	}

	private void StartAndLogIn()
	{
		server.Answer(43542, new object[] { 43626, 41, 43288, "", 43506, "" });
		server.Answer(44781, new object[] { 44642, 5, 44293, "aut", 44445, 2 });
		Host.Start(typeof(MainActivity));
		WaitFor("#et_user");
		Host.TypeText(Resource.Id.et_user, "mario");
		Host.TypeText(Resource.Id.et_codice, "c1");
		Host.TypeText(Resource.Id.et_pass, "pw");
		Host.Tap(Resource.Id.b_ok);
		WaitFor(() => !Shows("#et_user"), "login");
	}

	private static string[] Positions()
	{
		return Directory.GetFiles(Personal, "*" + StringResolver.Get(44740));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void AFixFromEitherLocationServiceIsQueuedOnceAsAPositionAlsoInTheBackground(bool playServices)
	{
		Host.Settings.PlayServicesAvailable = playServices;
		Host.Start(typeof(MainActivity));
		WaitFor("#et_user");
		SessionState.Index = 41;
		WaitFor(() => { Host.FeedLocation(45.1, 9.1); return Positions().Length > 0; }, "the first position");
		Thread.Sleep(500);
		Host.WaitIdle();
		string[] before = Positions();

		Lifecycle.Home();
		Lifecycle.Return();
		Lifecycle.Home();
		Host.FeedLocation(45.5, 9.25);
		WaitFor(() => Positions().Length > before.Length, "the position");
		Thread.Sleep(300);
		Host.WaitIdle();

		Dictionary<string, JsonElement> position = ServerStandIn.Decode(File.ReadAllBytes(Assert.Single(Positions().Except(before))))[0];
		Assert.Equal(new[] { "41", "45.5", "9.25" }, new[] { 44714, 43219, 44734 }.Select(id => position[StringResolver.Get(id)].GetString()));
		if (!playServices)
		{
			Host.Run(() => LocationServiceConnector.Instance.TrackingService.OnProviderDisabled(Android.Locations.LocationManager.GpsProvider));
			Assert.False(SessionState.IsLocationEnabled);
		}
	}

	[Fact]
	public void AChangedTripShowsItsAddedAndRemovedStopsAndAlertsTheServer()
	{
		AppFlowTests.Answer(server, "ElencoViaggio", Stop("S1", "1", "Via Roma 1", "Pisa"), Stop("S2", "2", "Via Po 2", "Lucca"));
		StartAndLogIn();
		server.Answer(46301, new object[] { 46128, "1" });
		server.Answer(50374, new object[] { 50254, "1" });
		AppFlowTests.Answer(server, StringResolver.Get(44128), Stop("S1", "1", "Via Roma 1", "Pisa"), Stop("S3", "3", "Via Nuova 3", "Siena"));

		Pass(new PendingTripSender(), "NotificaClienti");

		string screen = Host.Describe();
		Assert.Contains("dialog TripListDialog", screen);
		Assert.Contains("\"Via Nuova 3 Siena\"", screen);
		Assert.Contains("\"Via Po 2 Lucca\"", screen);
		Assert.DoesNotContain("\"Via Roma 1 Pisa\"", screen);
		Assert.Equal(StringResolver.Get(54964), Request(StringResolver.Get(52851))[StringResolver.Get(52657)].GetString());

		Host.Back();
		Assert.Contains("dialog TripListDialog", Host.Describe());
		Host.Tap(Resource.Id.prosegui_btn);
		Assert.DoesNotContain("dialog TripListDialog", Host.Describe());
	}

	[Fact]
	public void InTheBackgroundTheTripChangeIsANotificationAndItsListWaitsForTheReturn()
	{
		AppFlowTests.Answer(server, "ElencoViaggio", Stop("S1", "1", "Via Roma 1", "Pisa"));
		StartAndLogIn();
		server.Answer(46301, new object[] { 46128, "1" });
		server.Answer(50374, new object[] { 50254, "1" });
		AppFlowTests.Answer(server, StringResolver.Get(44128), Stop("S1", "1", "Via Roma 1", "Pisa"), Stop("S3", "3", "Via Nuova 3", "Siena"));

		Lifecycle.Home();
		Pass(new PendingTripSender(), "NotificaClienti");

		Assert.Contains(Host.Output, line => line.StartsWith("[notification] " + LocalizedText.GetTranslation(StringResolver.Get(55876))));
		Assert.DoesNotContain("TripListDialog", Host.Describe());
		Lifecycle.Return();
		WaitFor("\"Via Nuova 3 Siena\"");
	}

	[Fact]
	public void AnOfficeMessageOpensItsDialogAndTheAnswerIsSent()
	{
		StartAndLogIn();
		AppFlowTests.Answer(server, "Hnd100", AppFlowTests.Row("Cenario", "7", "Area", "Ufficio", "Attività", "Passa in sede"));

		Pass(new AlertNotifier(), "Messaggi");

		Assert.Contains("dialog InputDialog", Host.Describe());
		Assert.Contains("\"Passa in sede\"", Host.Describe());
		Host.TypeText(Resource.Id.edit_text_inserisci_ev, "AB123");
		Host.Tap(Resource.Id.button2);

		Assert.DoesNotContain("InputDialog", Host.Describe());
		Assert.Equal("7", Request("Hnd169")["PROPRIETA1"].GetString());
		Assert.Equal("AB123", Request("Hnd311")[StringResolver.Get(49032).ToUpper()].GetString());
	}

	[Fact]
	public void AQueuedLogFileIsSentCompressedAndRemovedOnlyOnceSent()
	{
		Host.Start(typeof(MainActivity));
		WaitFor("#et_user");
		string file = Path.Combine(Personal, "DaComunicare", "giro.abd");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		byte[] content = System.Text.Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("riga di log;", 50)));
		File.WriteAllBytes(file, content);
		byte[] compressed = new byte[0];
		Dialogs.Deflate(content, ref compressed);

		server.Stop();
		Pass(new LogFileProcessor(), "ConsegnaInTerminal");
		Assert.True(File.Exists(file));

		using ServerStandIn up = new ServerStandIn();
		Pass(new LogFileProcessor(), "ConsegnaInTerminal");

		Assert.False(File.Exists(file));
		Assert.True(up.RequestFiles.Length == 1, string.Join(", ", up.RequestFiles));
		Dictionary<string, JsonElement> sent = JsonSerializer.Deserialize<List<Dictionary<string, JsonElement>>>(File.ReadAllText(Path.Combine(up.DataFolder, "requests", up.RequestFiles.Single())))[0];
		Assert.Equal(StringResolver.Get(48640), sent[StringResolver.Get(48659)].GetString());
		Assert.Equal(Convert.ToBase64String(compressed), sent["GIRO.ABD"].GetString());
		Assert.True(compressed.Length < content.Length);
	}
}
