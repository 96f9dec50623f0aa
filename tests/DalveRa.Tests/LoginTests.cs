using System;
using System.IO;
using System.Linq;
using System.Threading;
using AndroidHost;
using DalveRa;
using Xunit;

public class LoginTests : IDisposable
{
	private readonly ServerStandIn server = new ServerStandIn();
	private readonly string device = Path.Combine(Path.GetTempPath(), "dalvera-login-" + Guid.NewGuid().ToString("N"));

	public LoginTests()
	{
		Host.Reset();
		Host.Settings.DataDir = device;
		SessionState.Token = "";
		SessionState.ResetState();
		AppFlow.Reset();
	}

	public void Dispose()
	{
		Host.Reset();
		server.Dispose();
		Directory.Delete(device, true);
	}

	private static bool Shows(string text)
	{
		return Host.Describe().Contains(text) || Host.Output.Any(line => line.Contains(text));
	}

	private static void WaitFor(string text)
	{
		for (int i = 0; i < 200 && !Shows(text); i++)
			Thread.Sleep(100);
		Assert.True(Shows(text), text + " not shown:\n" + Host.Describe());
	}

	private static void StartApp()
	{
		Host.Start(typeof(MainActivity));
		WaitFor("#et_user");
	}

	private static void LogIn(string user, string code, string password)
	{
		Host.TypeText(Resource.Id.et_user, user);
		Host.TypeText(Resource.Id.et_codice, code);
		Host.TypeText(Resource.Id.et_pass, password);
		Host.Tap(Resource.Id.b_ok);
	}

	private static string Text(int id)
	{
		string text = null;
		Host.Run(() => text = Host.CurrentActivity.FindViewById<Android.Widget.TextView>(id).Text);
		return text;
	}

	private static string SettingsFile(int name)
	{
		return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), StringResolver.Get(name));
	}

	[Fact]
	public void EmptyFieldShowsItsMessageAndSendsNothing()
	{
		StartApp();
		int sent = server.RequestFiles.Length;

		LogIn("mario", "", "pw");

		WaitFor(LocalizedText.GetTranslation(StringResolver.Get(41562)));
		Thread.Sleep(300);
		Assert.Equal(sent, server.RequestFiles.Length);
		Assert.Contains("#et_user", Host.Describe());
	}

	[Fact]
	public void RefusedLoginShowsItsMessageAndStaysOnTheLoginScreen()
	{
		server.Answer(43542, new object[] { 43626, 0, 43288, "" });
		StartApp();

		LogIn("mario", "c1", "pw");

		WaitFor(LocalizedText.GetTranslation(StringResolver.Get(44604)));
		Assert.Equal("mario", server.LastRequest()[43523]);
		Assert.False(File.Exists(SettingsFile(43010)));
		Assert.Contains("#et_user", Host.Describe());
	}

	[Fact]
	public void FailedExchangeShowsTheErrorAndStaysOnTheLoginScreen()
	{
		StartApp();
		server.Stop();

		LogIn("mario", "c1", "pw");

		WaitFor("[toast] Errore di comunicazione con il server");
		Assert.Contains("#et_user", Host.Describe());
		Assert.False(File.Exists(SettingsFile(43010)));
	}

	[Theory]
	[InlineData("D1", "", "#btn_home_browse")]
	[InlineData("", "41386", "#tv_home_message")]
	public void AcceptedLoginOpensTheHomeScreenOfItsModeAndSavesTheSettings(string detail, string message, string home)
	{
		server.Answer(43542, new object[] { 43626, 41, 43618, 7, 43418, 900, 43288, message, 43506, detail, 43286, "" });
		StartApp();

		LogIn("mario", "c1", "pw");

		WaitFor(home);
		Assert.DoesNotContain("#et_user", Host.Describe());
		Assert.Equal(new object[] { 41, (short)7, 900, "C1" }, new object[] { SessionState.Index, SessionState.Offset, SessionState.Level, SessionState.Code });
		string separator = StringResolver.Get(43068);
		Assert.Equal(SessionState.Prefix + separator + "mario" + separator + "c1", File.ReadAllText(SettingsFile(43010)));

		Host.Tap(Resource.Id.btn_home_logout);
		Assert.Contains("#et_user", Host.Describe());
	}

	[Fact]
	public void TheLocationListOpensOverTheHomeScreenAndGoesBackToIt()
	{
		server.Answer(43542, new object[] { 43626, 41, 43506, "D1" });
		StartApp();
		LogIn("mario", "c1", "pw");
		WaitFor("#btn_home_browse");

		Host.Tap(Resource.Id.btn_home_browse);
		Assert.Contains("#lv_locations", Host.Describe());
		Assert.DoesNotContain("#btn_home_browse", Host.Describe());

		Host.Tap(Resource.Id.b_esci);
		Assert.DoesNotContain("#lv_locations", Host.Describe());
		Assert.Contains("#btn_home_browse", Host.Describe());
	}

	[Fact]
	public void AcceptedLoginWithATripKeepsItsDetailAndOpensTheActionsOfTheMarkedUnits()
	{
		server.Answer(43542, new object[] { 43626, 41, 43288, "", 43506, "" });
		AppFlowTests.Answer(server, "ElencoViaggio", AppFlowTests.Row("Key", "S1", "Number", "1", "Code", "U-ONE", "Description", "first"));
		server.Answer(44781, new object[] { 44642, 5, 44293, "aut", 44445, 2, 44434, "loc", 44318, 9, 44537, "pl", 44426, "vh" });
		StartApp();

		LogIn("mario", "c1", "pw");

		WaitFor("U-ONE");
		Assert.Equal(new object[] { 5, "aut", (short)2, "loc", 9, "pl", "vh" },
			new object[] { SessionState.Revision, SessionState.Author, SessionState.Status, SessionState.Location, SessionState.Position, SessionState.Plate, SessionState.Vehicle });

		Host.Tap(Resource.Id.btn_home_actions);
		Assert.DoesNotContain("#tv_actions_title", Host.Describe());
		Host.TapRow(Resource.Id.lv_home_units, 0);
		Host.Tap(Resource.Id.btn_home_actions);
		Assert.Contains("#tv_actions_title (2131296558) \"U-ONE first\"", Host.Describe());
		Host.Tap(Resource.Id.b_esci);
		Assert.Contains("[x] U-ONE first", Host.Describe());
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ADoneUnitStaysDoneAfterANewLogInOrARestart(bool restart)
	{
		server.Answer(43542, new object[] { 43626, 41, 43288, "", 43506, "" });
		AppFlowTests.Answer(server, "ElencoViaggio", AppFlowTests.Row("Key", "S1", "Number", "1"), AppFlowTests.Row("Key", "S1", "Number", "2"));
		server.Answer(44781, new object[] { 44642, 5 });
		StartApp();
		LogIn("mario", "c1", "pw");
		WaitFor("#lv_home_units");
		AppFlow.Close(2);
		AppFlow.Save();

		if (restart)
		{
			Host.Reset();
			Host.Settings.DataDir = device;
			SessionState.ResetState();
			AppFlow.Reset();
			StartApp();
		}
		else
			Host.Tap(Resource.Id.btn_home_logout);
		LogIn("mario", "c1", "pw");
		WaitFor("#lv_home_units");

		Assert.Equal(new[] { false, true }, AppFlow.Units.Select(u => u.Checked));
	}

	[Fact]
	public void TheNextStartFillsTheFieldsFromTheSettingsFile()
	{
		File.WriteAllText(SettingsFile(43094), StringResolver.Get(41637) + ";anna;k7");

		StartApp();

		Assert.Equal(new[] { "anna", "k7" }, new[] { Text(Resource.Id.et_user), Text(Resource.Id.et_codice) });
		Assert.Equal(StringResolver.Get(41637).ToUpper(), SessionState.Prefix);
	}

	[Fact]
	public void PrefixButtonRelabelsTheScreen()
	{
		LocalizedText.ClearTranslations();
		LocalizedText.AddTranslation(StringResolver.Get(45016), StringResolver.Get(41478), "Utente");
		StartApp();
		Assert.NotEqual("Utente", Text(Resource.Id.tv_setup_label1));

		Host.Tap(Resource.Id.ib_prefisso2);

		Assert.Equal("Utente", Text(Resource.Id.tv_setup_label1));
	}

	[Fact]
	public void ConfirmedExitSendsFeedbackAndEndsTheProcess()
	{
		StartApp();

		Host.Tap(Resource.Id.b_esci);
		Assert.False(Host.ProcessEnded);
		Host.Tap(Resource.Id.btn_dialog_yes);

		Assert.True(Host.ProcessEnded);
		Assert.Equal(StringResolver.Get(48155), server.LastRequest()[48880]);
	}
}
