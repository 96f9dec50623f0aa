using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using DalveRa.Structs;
using Xunit;

public class ServerRequestsTests : IDisposable
{
	private readonly ServerStandIn server = new ServerStandIn();
	private readonly string dataDir = AndroidHost.Host.Settings.DataDir;
	private readonly string tempHome = Path.Combine(Path.GetTempPath(), "dalvera-home-" + Guid.NewGuid().ToString("N"));

	public ServerRequestsTests()
	{
		AndroidHost.Host.Settings.DataDir = tempHome;
		SessionState.Index = 12;
		SessionState.Offset = 3;
		SessionState.Code = "abc";
		SessionState.Revision = 7;
	}

	public void Dispose()
	{
		AppFlow.Reset();
		AndroidHost.Host.Settings.DataDir = dataDir;
		Directory.Delete(tempHome, true);
		server.Dispose();
	}

	private static bool Offline(Func<bool> job)
	{
		string address = Dialogs.ServerAddress;
		Dialogs.ServerAddress = "http://127.0.0.1:1/";
		try
		{
			return job();
		}
		finally
		{
			Dialogs.ServerAddress = address;
		}
	}

	[Fact]
	public void ReportUploaderSendsTheCheckedStateOfEveryUnit()
	{
		AppFlowTests.Answer(server, "ElencoViaggio",
			AppFlowTests.Row("Key", "S1", "Number", "1", "Code", "C1", "Description", "first"),
			AppFlowTests.Row("Key", "S2", "Number", "2", "Code", "C2", "Description", "second", "Checked", "1"));
		new ItemListFetcher().LoadEntries();
		AppFlow.Commit(false);

		Assert.True(new ReportUploader().Upload());

		ServerStandIn.Sent sent = server.LastRequest();
		Assert.Equal(new[] { "48229", "12", "3", "7", "ABC" }, new[] { 48246, 50467, 50333, 48018, 50325 }.Select(id => sent[id]));
		Assert.Equal(new[] { "1|first|C1|55709", "2|second|C2|55707" }, sent.Table(50316).EnumerateArray()
			.Select(row => string.Join("|", new[] { 48018, 48728, 48651, 46203 }.Select(id => row.GetProperty(StringResolver.Get(id)).ToString()))));
		Assert.False(Offline(() => new ReportUploader().Upload()));
	}

	private readonly Android.App.Activity activity = new Android.App.Activity();

	private void Sent(params string[] pairs)
	{
		AppFlowTests.Sent(server, pairs);
	}

	private string[] Queued(string suffix)
	{
		return Directory.GetFiles(Path.Combine(tempHome, "files", "Documents"), "*" + suffix);
	}

	private static string[] Row(params string[] pairs)
	{
		return pairs;
	}

	private void LoadTrip()
	{
		AppFlowTests.Answer(server, "ElencoViaggio", Row("Key", "S1", "Number", "5"), Row("Key", "S2", "Number", "6"));
		new ItemListFetcher().LoadEntries();
		AppFlow.CheckReady();
		AppFlow.Commit(false);
	}

	private static bool Disconnected(Func<bool> job)
	{
		AndroidHost.Host.Settings.Connected = false;
		try
		{
			return job();
		}
		finally
		{
			AndroidHost.Host.Settings.Connected = true;
		}
	}

	[Fact]
	public void ItemSyncServiceReadsTheItemsAndKeepsThemOnAFailedExchange()
	{
		AppFlowTests.Answer(server, "Hnd120",
			Row("Descrizione", "D1", "CodiceRicerca", "N1", "CodiceRicerca2", "R1", "CodiceOggetto", "7", "Evento", "7", "LocazioneDipOrig2", "7", "DescEvento", "L1"),
			Row("Descrizione", "D2", "CodiceOggetto", "7", "Evento", "7", "LocazioneDipOrig2", "8"));
		ItemSyncService sync = new ItemSyncService();

		Assert.True(sync.SyncItems(44));

		Sent("Action", "Hnd120", "IDSessione", "12", "Utente", "3", "Password", "ABC", "Terminale", "44");
		ItemSyncService.ItemRecord first = sync.Items[0];
		Assert.Equal(new object[] { "D1", "N1", "R1", 7, 7, "L1", true, false }, new object[] { first.Code, first.Name, first.Reference, first.Quantity, first.Position, first.Label, first.IsMatched, sync.Items[1].IsMatched });
		Assert.False(Offline(() => sync.SyncItems(44)));
		Assert.Equal(2, sync.Items.Count);
	}

	[Fact]
	public void JobReportExporterSendsOrQueuesTheReportAndClosesTheStep()
	{
		LoadTrip();

		Assert.True(new JobReportExporter().ExportReport(activity, 5, "J1", "F1", "note", "reel", new List<Immagine>(), new List<Immagine>()));

		Sent("Action", "Hnd283", "PalmareAttivita", "5", "CodiceLavoro", "J1", "CodiceFinito", "F1", "Note", "note", "Bobina", "reel");
		Assert.True(AppFlow.GetItem(5).Checked);
		Assert.Equal(new[] { "S2" }, AppFlow.Optimized.Select(g => g.Key));
		Assert.True(Disconnected(() => new JobReportExporter().ExportReport(activity, 6, "J2", "F2", "", "", new List<Immagine>(), new List<Immagine>())));
		Assert.Single(Queued("_SpostaLavoro.sydalor"));
		AppFlow.Reset();
		Assert.True(AppFlow.PreparaViaggio());
		Assert.Empty(AppFlow.Optimized);
		Assert.False(Offline(() => new JobReportExporter().ExportReport(activity, 5, "", "", "", "", new List<Immagine>(), new List<Immagine>())));
	}

	[Fact]
	public void ShipmentExporterSendsTheSlotsSignatureRowsAndAttachments()
	{
		LoadTrip();
		List<ImballaggioSupporto> packaging = new List<ImballaggioSupporto>
		{
			new ImballaggioSupporto { ConsegnatiRitirati = "C", Codice = "P1", Stato = "OK", Quantita = 2 },
			new ImballaggioSupporto { ConsegnatiRitirati = "R", Codice = "P2", Stato = "KO", Quantita = 3, Buono = "V2" },
		};
		Android.Graphics.Bitmap signature = Android.Graphics.Bitmap.CreateBitmap(4, 4, Android.Graphics.Bitmap.Config.Argb8888);
		string photo = Path.Combine(tempHome, "photo.jpg");
		File.WriteAllBytes(photo, Dialogs.CompressJpeg(signature));
		List<Immagine> photos = new List<Immagine> { new Immagine { Key = "p1", FileReferenceType = StringResolver.Get(55567), FilePath = photo } };

		Assert.True(new ShipmentExporter().ExportShipment(activity, 5, "K", "REF", 1m, 2m, 3m, true, "info", null, signature, photos, new List<Immagine>(), packaging, new List<string> { "1,2", "3,4" }, 9, "Ann"));

		Sent("Action", "Hnd24", "CodProdOgg", "P1", "CodStatoOgg", "OK", "Proprieta1", "2", "SegnaPosto", "P2", "CodTipoVoceBolla", "KO", "CodTipoVoceBolla2", "3", "Buono", "V2", "IstifFirmatario", "Ann");
		Dictionary<string, JsonElement> sent = AppFlowTests.LastRequest(server);
		Assert.Equal(new[] { "1,2", "3,4" }, sent["LISTAPUNTIFIRMA"].EnumerateArray().Select(row => row.GetProperty("PUNTIFIRMA").GetString()));
		List<Dictionary<string, JsonElement>> attachments = ServerStandIn.Decode(Convert.FromBase64String(sent["DESCBUONO2"].GetString()));
		Assert.Equal(new[] { "0|", "1|p1" }, attachments.Select(row => row["TIPO"].GetString() + "|" + row["NOME"].GetString()));
		Assert.False(File.Exists(photo));
		Assert.True(AppFlow.GetItem(5).Checked);
		Assert.True(Disconnected(() => new ShipmentExporter().ExportShipment(activity, 6, "", "", 0m, 0m, 0m, false, "", null, null, new List<Immagine>(), new List<Immagine>(), packaging, new List<string>(), 0, "")));
		Assert.Single(Queued("_IstifLavoroFineRm.sydalor"));
		Assert.True(AppFlow.GetItem(6).Checked);
	}

	[Fact]
	public void ProductAndActivityListReadersReadTheSameRequest()
	{
		string note = new string('n', 120);
		AppFlowTests.Answer(server, "Hnd63", Row(StringResolver.Get(53571), "V1", "PalmareCenario", "4", "DigitatoDa", "me", "Note", note, "Longitudine", "L",
			"Istruzioni", "do", "CodiceScioperante", "C7", "Scioperante", "S7"));
		ProductListReader products = new ProductListReader();
		ActivityListReader activities = new ActivityListReader();

		Assert.True(products.ReadProducts());
		Assert.True(activities.ReadActivities());

		Sent("Action", "Hnd63", "IDSessione", "12", "Utente", "3", "Password", "ABC");
		DatedRecord product = products.Products.Single();
		Assert.Equal(new object[] { "V1", 4, "me", note, new string('n', 100) + "...", "L" }, new object[] { product.ScannedValue, product.PalmareCenario, product.DigitatoDa, product.Note, product.ShortNote, product.Longitudine });
		ValueRecord activity = activities.Activities.Single();
		Assert.Equal(new[] { "do", "C7", "S7" }, new[] { activity.Istruzioni, activity.CodiceScioperante, activity.Scioperante });
		Assert.False(Offline(() => products.ReadProducts()));
		Assert.Single(products.Products);
	}

	[Fact]
	public void PhotoUploaderSendsTheTextOrQueuesIt()
	{
		Assert.True(new PhotoUploader().UploadPhoto(activity, "LOG-1"));
		Sent("Action", "Hnd311", StringResolver.Get(49032), "LOG-1");

		Assert.True(Offline(() => new PhotoUploader().UploadPhoto(activity, "LOG-2")));
		Assert.True(Disconnected(() => new PhotoUploader().UploadPhoto(activity, "LOG-3")));
		Assert.Equal(2, Queued("_SpedisciPosizioneGps.sydalor").Length);
		Assert.Single(server.RequestFiles);
	}

	[Fact]
	public void NoteListReaderReadsTheMessages()
	{
		string message = new string('m', 101);
		AppFlowTests.Answer(server, "Hnd87", Row("SaiMessaggio", message, "PalmareOperazione", "8", "Username", "bob", "DataOraMessaggio", "2026;3;5;14;30;0"));
		NoteListReader reader = new NoteListReader();

		Assert.True(reader.ReadNotes());

		Sent("Action", "Hnd87");
		VisibleRecord note = reader.Notes.Single();
		Assert.Equal(new object[] { 8, message, new string('m', 100) + "...", new DateTime(2026, 3, 5, 14, 30, 0).ToShortDateString() + " " + new DateTime(2026, 3, 5, 14, 30, 0).ToShortTimeString() },
			new object[] { note.PalmareOperazione, note.Message, note.ShortMessage, note.DataOraMessaggio });
		Assert.EndsWith(", bob", note.Description);
		Assert.False(Offline(() => reader.ReadNotes()));
	}

	[Fact]
	public void TimestampAndSnapshotAndDiagnosticsSendersSendOrFail()
	{
		Assert.True(new TimestampSender().SendTimestamp(31, new DateTime(2026, 3, 5, 14, 30, 0)));
		Sent("Action", "Hnd169", "Proprieta1", "31", "CodCenarioInst", string.Join(StringResolver.Get(55823), 2026, 3, 5, 14, 30, 0));
		SessionState.Speed = 50;
		SessionState.Bearing = 90;
		Assert.True(new SnapshotSender().SendSnapshot());
		Sent("Action", "Hnd41", "TipoPal", "50", "TipoOperaz", "90", "InviaSempreIMEI", "7");
		SessionState.Token = "cell";
		Assert.True(new DiagnosticsSender().SendDiagnostics(3, 222));
		Sent("Action", "Hnd88", "WSAuthToken", StringResolver.Get(47183), "SaiCellId", "CELL", "TimingAdvance", "3", "MobileCountryCode", "222");

		Assert.False(Offline(() => new TimestampSender().SendTimestamp(1, DateTime.Now)));
		Assert.False(Offline(() => new SnapshotSender().SendSnapshot()));
		Assert.False(Offline(() => new DiagnosticsSender().SendDiagnostics(0, 0)));
	}

	[Fact]
	public void ResultInfoKeepsTheLastRecord()
	{
		AppFlowTests.Answer(server, "Hnd100", Row("Cenario", "1", "Area", "old"), Row("Cenario", "2", "Area", "A2", "Attività", "do it", "DataCenario", "2026;3;5;8;0;0"));
		ResultInfo result = new ResultInfo();

		Assert.True(result.ParseResult());

		Sent("Action", "Hnd100");
		Assert.Equal(new object[] { 2, "A2", "do it", new DateTime(2026, 3, 5, 8, 0, 0) }, new object[] { result.Number, result.Area, result.Detail, result.Date });
		Assert.False(Offline(() => result.ParseResult()));
		Assert.Equal(2, result.Number);
	}

	[Fact]
	public void ImageUploaderOnlyQueuesThePicture()
	{
		Android.Graphics.Bitmap image = Android.Graphics.Bitmap.CreateBitmap(4, 4, Android.Graphics.Bitmap.Config.Argb8888);

		Assert.True(new ImageUploader().UploadImage(activity, image, "bob"));

		Assert.Empty(server.RequestFiles);
		string file = Queued("_SegnalazioneCollo.sydalor").Single();
		Dictionary<string, JsonElement> queued = ServerStandIn.Decode(File.ReadAllBytes(file))[0];
		Assert.Equal(new[] { "Hnd175", "bob" }, new[] { queued["ACTION"].GetString(), queued["NOMEUTENTE"].GetString() });
		Assert.StartsWith("DPC\\SegnalazioneCollo\\Pictures\\", Path.GetFileName(file));
	}

	[Fact]
	public void NotificationSenderSendsOrQueues()
	{
		Assert.True(new NotificationSender().SendNotification(activity, "T1", "p=1"));
		Sent("Action", "Hnd351", "TerminalID", "T1", "PArametri", "p=1", "InviaSempreIMEI", "7");

		Assert.True(Offline(() => new NotificationSender().SendNotification(activity, "T2", "")));
		string file = Queued("_LogaDati.sydalor").Single();
		Assert.Equal("T2", ServerStandIn.Decode(File.ReadAllBytes(file)).Single()["TERMINALID"].GetString());
	}
}
