#pragma warning disable CS0612
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Widget;
using AndroidHost;
using DalveRa.Structs;
using Xunit;

/// <summary>
/// The trip screens in the host stand-in, over the server stand-in: the app is started to its login
/// screen and each screen is opened on top of it through FragmentNavigator, as the home screens do.
/// </summary>
public class TripScreensTests : IDisposable
{
	private readonly ServerStandIn server = new ServerStandIn();
	private readonly string device = Path.Combine(Path.GetTempPath(), "dalvera-trip-" + Guid.NewGuid().ToString("N"));

	public TripScreensTests()
	{
		Host.Reset();
		Host.Settings.DataDir = device;
		AppFlow.Reset();
		Host.StartLauncher(typeof(SessionState).Assembly);
		WaitFor(() => Host.CurrentActivity?.FragmentManager.FindFragmentById(Resource.Id.content) is SetupFragment);
	}

	public void Dispose()
	{
		Host.Reset();
		AppFlow.Reset();
		SessionState.MenuEntries.Clear();
		server.Dispose();
		Directory.Delete(device, true);
	}

	private static void WaitFor(Func<bool> done)
	{
		DateTime end = DateTime.UtcNow.AddSeconds(20);
		bool ok = false;
		while (!(ok = Probe(done)) && DateTime.UtcNow < end) Thread.Sleep(100);
		Assert.True(ok);
	}

	private static bool Probe(Func<bool> done)
	{
		bool ok = false;
		Host.Run(() => ok = done());
		return ok;
	}

	private static T Open<T>(T screen) where T : Fragment
	{
		Activity activity = Host.CurrentActivity;
		Host.Run(() =>
		{
			FragmentNavigator.Initialize(activity.FragmentManager, activity.FragmentManager.FindFragmentById(Resource.Id.content));
			FragmentNavigator.ShowRootFragment();
			FragmentNavigator.ShowFragment(screen);
		});
		return screen;
	}

	private static Fragment Top()
	{
		return Host.CurrentActivity.FragmentManager.FindFragmentById(Resource.Id.content);
	}

	private static BaseAdapter Rows(Fragment screen, int listId)
	{
		return screen.View.FindViewById<ListView>(listId).Adapter;
	}

	private static List<string> Values(List<DetailRow> rows)
	{
		return rows.Select(r => r.Titolo + "=" + r.Valore).ToList();
	}

	private static List<string> Values(Fragment screen, int listId)
	{
		TableAdapter table = (TableAdapter)Rows(screen, listId);
		return Values(Enumerable.Range(0, table.Count).Select(i => table[i]).ToList());
	}

	private static string Row(int caption, string value, int suffix = 0)
	{
		return LocalizedText.GetTranslation(StringResolver.Get(caption)) + (suffix != 0 ? StringResolver.Get(suffix) : "") + "=" + value;
	}

	private void LoadTrip()
	{
		AppFlowTests.Answer(server, "ElencoViaggio",
			AppFlowTests.Row("Key", "S1", "TripNumber", "T9", "DepotCode", "D1", "Number", "1", "Code", "U1", "Description", "Boxes", "OperationType", StringResolver.Get(56609), "Reference", "R1", "PackageCount", "2", "Status", "late", "Codice", "C1"),
			AppFlowTests.Row("Key", "S1", "Number", "1", "Codice", "C2"),
			AppFlowTests.Row("Key", "S1", "Number", "2", "Code", "U2", "OperationType", StringResolver.Get(56609), "PackageCount", "3"));
		Assert.True(new ItemListFetcher().LoadEntries());
		Assert.True(AppFlow.Commit(false));
	}

	[Fact]
	public void TheLocationListIsShownAndATappedRowOpensItsDetail()
	{
		server.Answer(50892,
			new object[] { 50747, 7, 50239, "L7", 51644, 2, 51696, "second", 50692, 9, 50207, "third", 50750, "fourth", 51604, "fifth", 51633, "sixth", 50772, "seventh", 51487, "eighth", 51596, "ninth", 50703, "tenth", 51672, 4, 50730, 5, 52009, 6 },
			new object[] { 50747, 8, 50239, "L8", 50207, "other" });
		ItemBrowserFragment browser = Open(new ItemBrowserFragment());
		WaitFor(() => Rows(browser, Resource.Id.lv_locations)?.Count == 2);

		Host.TapRow(Resource.Id.lv_locations, 0);

		Assert.Equal(new object[] { 7, "L7", (short)2, "second", 9, "third", "tenth", 4, 5, 6 },
			new object[] { SessionState.Attempts, SessionState.Email, SessionState.Flags, SessionState.Server, SessionState.Port, SessionState.Username, SessionState.Footer, SessionState.Version, SessionState.Build, SessionState.Limit });
		ItemDetailFragment detail = Assert.IsType<ItemDetailFragment>(Top());
		Assert.Equal(new[] { Row(40303, "third"), Row(40257, "fourth"), Row(39682, "6"), Row(39724, "4"), Row(37325, "5"), Row(32906, "fifth"), Row(33871, "sixth seventh"), Row(37349, "eighth ninth") }, Values(detail, Resource.Id.lv_detail_rows));

		Host.Tap(Resource.Id.b_esci);
		Assert.Same(browser, Top());
	}

	[Fact]
	public void AFailedLocationLoadShowsTheErrorAndLeavesTheListEmpty()
	{
		server.Stop();
		ItemBrowserFragment browser = Open(new ItemBrowserFragment());
		WaitFor(() => Host.Output.Contains("[toast] Errore di comunicazione con il server"));

		Assert.Null(Rows(browser, Resource.Id.lv_locations));
		Assert.Same(browser, Top());
	}

	[Fact]
	public void AScanOfAnExpectedCodeChecksItOffAndAnUnknownOrRepeatedCodeDoesNot()
	{
		LoadTrip();
		List<string> scanned = new List<string>();
		List<string> finished = null;
		ScanFragment scan = Open(new ScanFragment(1, scanned) { SelectionCallback = items => finished = items });

		foreach (string code in new[] { "C2", "ZZ", "C2" })
		{
			Host.Tap(Resource.Id.btDelete);
			Host.FeedScan(code);
		}

		Assert.Equal(new[] { "C2" }, scanned);
		HeaderedListAdapter rows = (HeaderedListAdapter)Rows(scan, Resource.Id.ltItems);
		Assert.Equal(new[] { "C1:False", "C2:True" }, Enumerable.Range(0, rows.Count).Select(i => rows[i].Text + ":" + rows[i].Checked));
		Assert.True(scan.View.FindViewById<ListView>(Resource.Id.ltItems).GetChildAt(1).FindViewById<CheckBox>(Resource.Id.cb_header_item).Checked);

		Host.Tap(Resource.Id.wo_finish);
		Assert.Same(scanned, finished);
		Assert.IsType<SetupFragment>(Top());
	}

	[Fact]
	public void TheStopDetailShowsTheRowsOfEachReportKind()
	{
		LoadTrip();
		ItemActionsFragment actions = Open(new ItemActionsFragment(new List<short> { 1 }));

		Assert.Equal("U1 Boxes", actions.View.FindViewById<TextView>(Resource.Id.tv_actions_title).Text);
		List<string> none = Values(actions, Resource.Id.lv_actions_rows);
		Assert.Equal(new[] { Row(57123, "T9"), Row(57149, "D1"), Row(57174, "S1"), "=", Row(56982, "R1"), "=", Row(57030, "2"), "=", Row(56616, "late") }, none);
		Assert.False(actions.View.FindViewById<Button>(Resource.Id.btn_actions_clone).Enabled);

		List<ImballaggioSupporto> packagings = new List<ImballaggioSupporto> { new ImballaggioSupporto { ConsegnatiRitirati = StringResolver.Get(56609), Quantita = 3 }, new ImballaggioSupporto { ConsegnatiRitirati = "x", Quantita = 4 } };
		List<string> detailed = Values(LabelReportBuilder.BuildOrderLines(1, LabelReportBuilder.ReportKind.Detailed, packagings, "", "", 0, 0, "", 0, "", "A", 5, "n1", "", 0, "", "", 0, "", "", 0, ""));
		List<string> transfer = Values(LabelReportBuilder.BuildOrderLines(1, LabelReportBuilder.ReportKind.Transfer, packagings, "K9", "", 0, 0, "", 0, "", "A", 5, "", "", 0, "", "", 0, "", "", 0, ""));
		List<string> complete = Values(LabelReportBuilder.BuildOrderLines(1, LabelReportBuilder.ReportKind.Complete, packagings, "", "", 0, 0, "", 0, "new", "A", 5, "", "", 0, "", "", 0, "", "", 0, ""));

		Assert.Equal(none.Concat(new[] { "=", Row(56611, "3"), Row(56662, "4"), Row(56518, "A" + StringResolver.Get(57004) + "5", 56562), Row(56566, "n1", 56550) }), detailed);
		Assert.Equal(none.Concat(new[] { "=", Row(56699, "K9") }), transfer);
		Assert.Equal(none.Concat(new[] { "=", Row(56611, "3"), Row(56662, "4"), Row(56457, LocalizedText.GetTranslation(StringResolver.Get(56679))), Row(56518, "A" + StringResolver.Get(57004) + "5", 56562), Row(59401, "new") }), complete);
	}

	[Fact]
	public void TheUnitPagesReturnLoadAndChangeTheStatusOfTheChosenUnitsAndListTheFuelCodes()
	{
		LoadTrip();
		SessionState.MenuEntries.Add(new SessionState.MenuEntry { Kind = SessionState.Category.Fuel, Label = "F1", Hint = "Full" });
		Open(new ItemActionsFragment(new List<short> { 1, 2 }));

		Host.Tap(Resource.Id.btn_actions_status);
		Host.TypeText(Resource.Id.et_unit_status, "damaged");
		Host.Tap(Resource.Id.btn_unit_confirm);
		Assert.Equal(new[] { "damaged", "damaged" }, new[] { AppFlow.GetItem(1).Status, AppFlow.GetItem(2).Status });
		Assert.IsType<ItemActionsFragment>(Top());

		Host.Tap(Resource.Id.btn_actions_load);
		Host.TapRow(Resource.Id.lv_unit_rows, 0);
		Host.Tap(Resource.Id.btDelete);
		Host.FeedScan("C1");
		Host.Tap(Resource.Id.wo_finish);
		Host.Tap(Resource.Id.btn_unit_confirm);
		Assert.False(AppFlow.GetItem(1).Checked);
		Assert.True(AppFlow.GetItem(2).Checked);

		Host.Tap(Resource.Id.btn_actions_return);
		Host.Tap(Resource.Id.btn_unit_confirm);
		Assert.True(AppFlow.GetItem(1).Checked);
		Assert.Empty(AppFlow.Optimized);

		Host.Tap(Resource.Id.btn_actions_exit);
		Assert.Equal(new[] { "F1=Full" }, Values(Top(), Resource.Id.lv_detail_rows));
	}

	[Fact]
	public void WithTheWizardSwitchOnAnActionGoesThroughTheWizardAndBackToTheOpener()
	{
		LoadTrip();
		SessionState.Author = "OP";
		ConfigStore.Items = new List<ConfigStore.ConfigEntry> { new ConfigStore.ConfigEntry { Key = "OP", Switch = ConfigStore.SwitchState.On } };
		int refreshed = 0;
		try
		{
			Open(new ItemActionsFragment(new List<short> { 2 }) { Refresh = () => refreshed++ });

			Host.Tap(Resource.Id.btn_actions_return);
			Host.TypeText(Resource.Id.entry_value, "W7");
			Host.Tap(Resource.Id.wizard_select);
			Assert.IsType<SummaryPage>(Top());
			Host.Tap(Resource.Id.wizard_select);
		}
		finally
		{
			ConfigStore.Items = new List<ConfigStore.ConfigEntry>();
		}

		Assert.True(AppFlow.GetItem(2).Checked);
		Assert.Equal(1, refreshed);
		Assert.IsType<SetupFragment>(Top());
	}
}
