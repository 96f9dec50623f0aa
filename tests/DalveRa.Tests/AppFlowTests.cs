using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using DalveRa.Classi;
using Xunit;

public class AppFlowTests : IDisposable
{
	private readonly ServerStandIn server = new ServerStandIn();
	private readonly string dataDir = AndroidHost.Host.Settings.DataDir;
	private readonly string tempHome = Path.Combine(Path.GetTempPath(), "dalvera-home-" + Guid.NewGuid().ToString("N"));

	public AppFlowTests()
	{
		AndroidHost.Host.Settings.DataDir = tempHome;
		SessionState.Index = 12;
		SessionState.Offset = 3;
		SessionState.Code = "abc";
		AppFlow.Reset();
	}

	public void Dispose()
	{
		AppFlow.Reset();
		AndroidHost.Host.Settings.DataDir = dataDir;
		Directory.Delete(tempHome, true);
		server.Dispose();
	}

	private static object BackEnd(ServerStandIn server)
	{
		return typeof(ServerStandIn).GetField("backEnd", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server);
	}

	private static string Folder(ServerStandIn server, string name)
	{
		object backEnd = BackEnd(server);
		return (string)backEnd.GetType().GetProperty(name).GetValue(backEnd);
	}

	/// <summary>Rows for an action named in plain text: pairs of field name and value.</summary>
	internal static void Answer(ServerStandIn server, string action, params string[][] rows)
	{
		List<Dictionary<string, string>> data = rows.Select(row => Enumerable.Range(0, row.Length / 2).ToDictionary(i => row[2 * i], i => row[2 * i + 1])).ToList();
		File.WriteAllText(Path.Combine(Folder(server, "DataFolder"), action + ".json"), JsonSerializer.Serialize(data));
	}

	internal static string[] Row(params string[] pairs)
	{
		return pairs;
	}

	/// <summary>The first row of the last saved request, by plain field name.</summary>
	internal static Dictionary<string, JsonElement> LastRequest(ServerStandIn server)
	{
		string file = Path.Combine(Folder(server, "RequestFolder"), server.RequestFiles.Last());
		return JsonSerializer.Deserialize<List<Dictionary<string, JsonElement>>>(File.ReadAllText(file))[0];
	}

	internal static void Sent(ServerStandIn server, params string[] pairs)
	{
		Dictionary<string, JsonElement> sent = LastRequest(server);
		for (int i = 0; i < pairs.Length; i += 2)
			Assert.Equal(pairs[i + 1], sent[pairs[i].ToUpperInvariant()].ToString());
	}

	private void AnswerTrip(string action)
	{
		Answer(server, action,
			Row("Key", "S1", "TripNumber", "T9", "Indirizzo", "Via Roma 1", "Localita", "Pisa", "Number", "1", "OperationType", "C", "Reference", "R1", "PackageCount", "2", "OraInizio", "8;30;0", "Codice", "C1"),
			Row("Key", "S1", "Number", "1", "Codice", "C2", "Staffa", "B1", "StaffaDescrizione", "first", "StaffaOperatore", "op", "StaffaData", "2026;3;5;14;30;0"),
			Row("Key", "S1", "Number", "2", "OperationType", "R", "PackageCount", "3", "Checked", "1"),
			Row("Key", "S2", "TripNumber", "T9", "Indirizzo", "Via Po 2", "Localita", "Lucca", "Number", "3", "OperationType", "C"));
	}

	[Fact]
	public void LoginTripIsReadCommittedClosedAndReloadedFromTheFiles()
	{
		AnswerTrip("ElencoViaggio");

		Assert.True(new ItemListFetcher().LoadEntries());
		Sent(server, "Action", "ElencoViaggio", "IDSessione", "12", "Utente", "3", "Password", "ABC");
		Assert.True(AppFlow.CheckReady());
		Assert.Empty(AppFlow.Units);
		Assert.True(AppFlow.Commit(false));

		Assert.Equal(new[] { "S1", "S2" }, AppFlow.Groups.Select(g => g.Key));
		Assert.Equal("S2", AppFlow.GetGroup(3).Key);
		Assert.Equal(new short[] { 1, 2 }, AppFlow.GetGroup(2).Items.Select(i => i.Number));
		AppFlow.ItemInfo first = AppFlow.GetItem(1);
		Assert.Equal(new[] { "C1", "C2" }, first.ScanCodes);
		Assert.Equal(new TimeSpan(8, 30, 0), first.StartTime);
		Assert.True(first.StartTime.IsOraValorizzata());
		Assert.False(first.EndTime.IsOraValorizzata());
		Assert.Equal(2, first.PackageCount);
		Assert.Equal("B1|first|op|05-03-2026 14:30", string.Join("|", first.Codes[0].Code, first.Codes[0].Description, first.Codes[0].Operator, first.Codes[0].Date.ToString("dd-MM-yyyy HH:mm")));
		Assert.Null(AppFlow.GetItem(4));
		Assert.Equal(new[] { "S1", "S2" }, AppFlow.Optimized.Select(g => g.Key));

		AppFlow.Close(1);
		AppFlow.Save();
		AppFlow.Refresh();
		Assert.Equal(new[] { "S2" }, AppFlow.Optimized.Select(g => g.Key));

		AppFlow.Reset();
		Assert.Null(AppFlow.GetItem(1));
		Assert.True(AppFlow.PreparaViaggio());
		Assert.True(AppFlow.GetItem(1).Checked);
		Assert.Equal("Via Po 2", AppFlow.Optimized.Single().Indirizzo);
	}

	[Fact]
	public void AFailedExchangeOrAMissingFileLeavesTheStoreFalse()
	{
		AnswerTrip("ElencoViaggio");
		Assert.True(new ItemListFetcher().LoadEntries());
		Assert.True(AppFlow.Commit(false));

		string address = Dialogs.ServerAddress;
		Dialogs.ServerAddress = "http://127.0.0.1:1/";
		try
		{
			Assert.False(new ItemListFetcher().LoadEntries());
		}
		finally
		{
			Dialogs.ServerAddress = address;
		}
		Assert.Equal(3, AppFlow.Units.Count);

		Assert.True(AppFlow.Commit(false));
		AppFlow.AzzeraViaggio();
		Assert.Empty(AppFlow.Groups);
		Assert.False(FileRW.Exists(StringResolver.Get(45993)));
		Assert.False(AppFlow.PreparaViaggio());
		Assert.False(AppFlow.VerificaViaggio());

		FileRW.WriteAllBytes(StringResolver.Get(45993), new byte[] { 1, 0, 0, 0, 99, 0, 0, 0 });
		Assert.False(AppFlow.VerificaViaggio());
	}

	[Fact]
	public void RefreshReadsTheDownloadedTripAndKeepsTheClosedUnits()
	{
		AnswerTrip("ElencoViaggio");
		new ItemListFetcher().LoadEntries();
		AppFlow.CheckReady();
		AppFlow.Commit(false);
		AppFlow.Close(3);
		AppFlow.Save();
		Assert.True(AppFlow.PreparaViaggio());
		List<AppFlow.OrderGroup> before = AppFlow.Optimized;

		Answer(server, StringResolver.Get(44128),
			Row("Key", "S2", "Number", "3", "Indirizzo", "Via Po 2"),
			Row("Key", "S4", "Number", "7", "Indirizzo", "Via Arno 4"));
		Assert.True(new FileDownloader().DownloadFile());
		Assert.True(AppFlow.VerificaViaggio());

		Assert.Equal(new[] { "S1" }, before.Select(g => g.Key));
		Assert.True(AppFlow.GetItem(3).Checked);
		Assert.Equal(new[] { "S4" }, AppFlow.Optimized.Select(g => g.Key));
		Assert.Null(AppFlow.GetItem(1));
	}

	[Fact]
	public void DetailsLoaderFillsTheCodeListsTextsAndOptionTable()
	{
		Answer(server, "ElencoCodici", Row("Kind", "9", "Label", "F1", "Hint", "Photo report"), Row("Kind", "3", "Label", "T1", "Hint", "Paid"));
		Answer(server, "ElencoTesti", Row("Title", "Booklet 7", "Subtitle", "IT"));
		Answer(server, "DettagliOpzioni",
			Row("Key", "A1", "ModeZ", "2", "FirstMode", "1", "ShortT", "45", "FlagP", "1"),
			Row("Key", "B2", "FirstMode", "2"));

		Assert.True(new DetailsLoader().LoadDetails());

		Sent(server, "Action", "DettagliOpzioni", "IDSessione", "12", "Utente", "3", "Password", "ABC");
		SessionState.Author = "A1";
		Assert.Equal(ConfigStore.OptionLevel.Secondary, ConfigStore.FindUpdateMode());
		Assert.Equal(45, ConfigStore.FindTripCheckInterval());
		Assert.True(ConfigStore.FindFlagP());
		Assert.Equal(ConfigStore.OptionLevel.Primary, ConfigStore.FindModeB());
		SessionState.Author = "B2";
		Assert.Equal(ConfigStore.OptionLevel.Secondary, ConfigStore.FindModeB());
		ConfigStore.Items.Clear();
		Assert.Equal(new[] { "T1" }, Dialogs.GetCodeList(SessionState.Category.Total).Select(c => c.Codice));
		Assert.Equal("Booklet 7", Assert.Single(SessionState.TextRecords).Title);
		SessionState.MenuEntries.Clear();
		SessionState.TextRecords.Clear();
	}

	[Fact]
	public void RegionListFetcherFillsTheTranslationsOfEachLanguage()
	{
		Answer(server, "ElencoTraduzioni",
			Row("Ordine", "41524", "Lingua", "IT", "Testo", "Utente mancante"),
			Row("Ordine", "41524", "Lingua", "EN", "Testo", "User missing"));
		string prefix = SessionState.Prefix;

		Assert.True(new RegionListFetcher().LoadRegions());

		Sent(server, "Action", "ElencoTraduzioni", "IDSessione", "12", "Utente", "3", "Password", "ABC");
		SessionState.Prefix = "en";
		Assert.Equal("User missing", LocalizedText.GetTranslation("41524"));
		SessionState.Prefix = "it";
		Assert.Equal("Utente mancante", LocalizedText.GetTranslation("41524"));
		Assert.Equal("NOT FOUND:41525", LocalizedText.GetTranslation("41525"));
		SessionState.Prefix = prefix;
		LocalizedText.ClearTranslations();
	}
}
