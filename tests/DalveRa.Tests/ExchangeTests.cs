using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using DalveRa.Structs;
using Xunit;

public class ExchangeTests : IDisposable
{
	private readonly ServerStandIn server = new ServerStandIn();
	private readonly string home = Environment.GetEnvironmentVariable("HOME");
	private readonly string tempHome = Path.Combine(Path.GetTempPath(), "dalvera-home-" + Guid.NewGuid().ToString("N"));
	private readonly string files;

	public ExchangeTests()
	{
		files = Directory.CreateDirectory(Path.Combine(tempHome, "Documents")).FullName;
		Environment.SetEnvironmentVariable("HOME", tempHome);
		SessionState.Index = 12;
		SessionState.Offset = 3;
		SessionState.Code = "abc";
		SessionState.Revision = 7;
		SessionState.Level = 2;
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("HOME", home);
		Directory.Delete(tempHome, true);
		server.Dispose();
	}

	private static object[] Row(params object[] pairs)
	{
		return pairs;
	}

	/// <summary>Checks the last saved request: pairs of hidden-string id and the text sent.</summary>
	private void Sent(params object[] pairs)
	{
		ServerStandIn.Sent sent = server.LastRequest();
		for (int i = 0; i < pairs.Length; i += 2)
			Assert.Equal(pairs[i + 1].ToString(), sent[(int)pairs[i]]);
	}

	[Fact]
	public void ProductDetailsLoaderSendsTheSessionAndKeepsTheLastRow()
	{
		server.Answer(44781, Row(44642, 1, 44293, "OLD"),
			Row(44642, 9, 44293, "P1", 44445, 4, 44434, "desc", 44318, 22, 44537, "label", 44426, "unit", 44645, "bar",
				44498, "loc", 44422, "batch", 44468, "st", 44338, "ref", 44509, "notes", 44309, 5, 44322, 6, 44363, 8));
		ProductDetailsLoader loader = new ProductDetailsLoader();

		Assert.True(loader.LoadDetails());

		Sent(44789, 44781, 44639, 12, 44659, 3, 44651, "ABC");
		Assert.Equal(new object[] { 9, "P1", (short)4, "desc", 22, "label", "unit", "bar", "loc", "batch", "st", "ref", "notes", 5, 6, 8 },
			new object[] { loader.Flags, loader.Code, loader.Kind, loader.Description, loader.SecondNumber, loader.Label, loader.Unit, loader.Barcode,
				loader.Location, loader.Batch, loader.Status, loader.Reference, loader.Notes, loader.Count, loader.Sequence, loader.FifthNumber });
	}

	[Fact]
	public void ShipmentDataAsksForTheIdAndReadsItsFields()
	{
		server.Answer(44861, Row(44409, "S1", 46396, 2, 46572, "desc", 46446, 31, 44078, "label", 44106, "unit", 44179, "bar", 44054, "loc",
			46437, "batch", 44240, "st", 44406, "ref", 46532, "notes", 44056, "comment", 44272, 32, 44158, 33, 46227, 34));
		ShipmentData shipment = new ShipmentData();

		Assert.True(shipment.Load(77));

		Sent(44813, 44861, 44876, 12, 44868, 3, 44924, "ABC", 44636, 77);
		Assert.Equal(new object[] { "S1", (short)2, "desc", 31, "label", "unit", "bar", "loc", "batch", "st", "ref", "notes", "comment", 32, 33, 34 },
			new object[] { shipment.Code, shipment.Kind, shipment.Description, shipment.Number, shipment.Label, shipment.Unit, shipment.Barcode, shipment.Location,
				shipment.Batch, shipment.Status, shipment.Reference, shipment.Notes, shipment.Comment, shipment.SecondNumber, shipment.ThirdNumber, shipment.FourthNumber });
	}

	[Fact]
	public void ItemListLoaderReplacesTheListWithOneRecordPerRow()
	{
		server.Answer(44915, Row(47277, 1, 47541, "A"),
			Row(47277, 11, 47264, 12, 47541, "B", 47420, 13, 47285, "l2", 47486, 14, 47389, "l3", 47553, "l4", 47364, "l5", 47578, "l6",
				47239, "l7", 45248, "l8", 47613, "l9", 47597, "l10", 46873, "l14", 47380, 15, 47409, 16, 47250, 17));
		List<MappedRecord> items = new List<MappedRecord> { new MappedRecord() };

		Assert.True(new ItemListLoader().LoadItems(ref items));

		Sent(44821, 44915, 45454, 12, 45485, 3, 45477, "ABC", 45532, 2);
		Assert.Equal(new[] { "A", "B" }, items.Select(i => i.Code));
		MappedRecord item = items[1];
		Assert.Equal(new object[] { 11, 12, (short)13, "l2", 14, "l3", "l4", "l5", "l6", "l7", "l8", "l9", "l10", "l14", 15, 16, 17 },
			new object[] { item.ArticleId, item.CustomerArticleId, item.ArticleType, item.SecondLabel, item.ThirdNumber, item.ThirdLabel, item.FourthLabel, item.FifthLabel,
				item.SixthLabel, item.SeventhLabel, item.EighthLabel, item.NinthLabel, item.TenthLabel, item.FourteenthLabel, item.FourthNumber, item.FifthNumber, item.NodeColorMode });
	}

	[Fact]
	public void LocationListLoaderFillsItsLocations()
	{
		server.Answer(50892, Row(50747, 21, 50239, "L1", 51644, 22, 51696, "l2", 50692, 23, 50207, "l3", 50750, "l4", 51604, "l5", 51633, "l6",
			50772, "l7", 51487, "l8", 51596, "l9", 50703, "l10", 51672, 24, 50730, 25, 52009, 26));
		LocationListLoader loader = new LocationListLoader();

		Assert.True(loader.LoadLocations());

		Sent(50900, 50892, 50912, 12, 50712, 3, 50704, "ABC", 50711, 2);
		ShortRecord location = Assert.Single(loader.Locations);
		Assert.Equal(new object[] { 21, "L1", (short)22, "l2", 23, "l3", "l4", "l5", "l6", "l7", "l8", "l9", "l10", 24, 25, 26 },
			new object[] { location.LocationId, location.Code, location.TypeId, location.SecondLabel, location.MatchLocationId, location.ThirdLabel, location.FourthLabel,
				location.FifthLabel, location.SixthLabel, location.SeventhLabel, location.EighthLabel, location.NinthLabel, location.TenthLabel, location.ThirdNumber,
				location.FourthNumber, location.FifthNumber });
	}

	[Fact]
	public void CountLoaderAndCountReaderReadTheCountOfTheLevel()
	{
		server.Answer(46031, Row(47758, 4), Row(47758, 40));
		server.Answer(48974, Row(48851, 41));
		CountLoader loader = new CountLoader();
		CountReader reader = new CountReader();

		Assert.True(loader.Load());
		Sent(44062, 46031, 45846, 12, 47938, 3, 47775, "ABC", 47766, 2);
		Assert.True(reader.QueryCount());
		Sent(48982, 48974, 48820, 12, 48812, 3, 48804, "ABC", 48859, 2);
		Assert.Equal(new[] { 40, 41 }, new[] { loader.Count, reader.Count });
	}

	[Fact]
	public void StatusAndActiveFlagsFollowTheLastRow()
	{
		SessionState.Author = "me";
		SessionState.Status = 5;
		SessionState.Location = "depot";
		SessionState.Position = 9;
		server.Answer(46301, Row(46128, "0"), Row(46128, "S"));
		server.Answer(50374, Row(50254, "1"));
		StatusFlagLoader status = new StatusFlagLoader();
		ActiveFlagLoader active = new ActiveFlagLoader();

		Assert.True(status.Check());
		Sent(46245, 46301, 46321, 12, 46304, 3, 46104, "ABC", 46111, "me", 46092, 5, 46081, "depot", 46137, 9);
		Assert.True(active.Load());
		Sent(50384, 50374, 50407, 12, 50268, 3, 50260, "ABC", 50251, 7);
		Assert.True(status.IsEnabled);
		Assert.True(active.IsActive);

		server.Answer(46301, Row(46128, "N"));
		Assert.True(status.Check());
		Assert.False(status.IsEnabled);
	}

	[Fact]
	public void CodeLoaderAsksByRevisionOrById()
	{
		server.Answer(45838, Row(45797, "BY-REVISION"));
		server.Answer(45581, Row(45691, "BY-ID"));
		CodeLoader loader = new CodeLoader();

		Assert.True(loader.LoadCode());
		Sent(44093, 45838, 45868, 12, 45811, 3, 45803, "ABC", 45794, 7);
		Assert.Equal("BY-REVISION", loader.Code);

		Assert.True(loader.LoadCode(55));
		Sent(45589, 45581, 45609, 12, 45603, 3, 45659, "ABC", 45650, 55);
		Assert.Equal("BY-ID", loader.Code);
	}

	[Fact]
	public void AccountInfoReaderSubmitsTheRecordAndReadsTheAccount()
	{
		server.Answer(47324, Row(48933, 301, 48984, "account", 48990, 4500));
		AccountInfoReader reader = new AccountInfoReader();

		Assert.True(reader.SubmitRecord(6, "model-x", 1700));

		Sent(47268, 47324, 49067, 12, 49100, 3, 49092, "ABC", 49147, 6, 49136, "model-x", 49128, 1700);
		Assert.Equal(new object[] { 301, "account", 4500 }, new object[] { reader.Id, reader.Name, reader.Total });
	}

	[Fact]
	public void AmountReaderReadsTheAmountOfTheTheme()
	{
		SessionState.Theme = 8;
		server.Answer(43062, Row(45046, "1250"));
		AmountReader reader = new AmountReader();

		Assert.True(reader.LoadAmount());

		Sent(43070, 43062, 43079, 12, 44947, 3, 44939, "ABC", 44964, 8);
		Assert.Equal(1250, reader.Amount);
	}

	[Fact]
	public void RecordReaderLoadsTheRecordById()
	{
		server.Answer(43410, Row(43345, 3, 43350, "desc", 44281, 10, 44212, "R1", 44256, 990));
		RecordReader reader = new RecordReader();

		Assert.True(reader.LoadRecords(64));

		Sent(43634, 43410, 43488, 12, 43311, 3, 43303, "ABC", 43358, 64);
		Assert.Equal(new object[] { (short)3, "desc", 10, "R1", 990 }, new object[] { reader.Category, reader.Description, reader.Quantity, reader.Code, reader.Amount });
	}

	[Fact]
	public void ResponseReaderAnswersTheCarrierOfTheIdentifier()
	{
		server.Answer(47064, Row(47456, "carrier", 47461, 4, 47258, "van", 47232, 1800));

		Assert.True(new ResponseReader().ParseResponse("88", out string name, out short carrier, out string model, out int timestamp));

		Sent(47008, 47064, 47073, 12, 46949, 3, 47477, "ABC", 47468, 88);
		Assert.Equal(new object[] { "carrier", (short)4, "van", 1800 }, new object[] { name, carrier, model, timestamp });
	}

	[Fact]
	public void StatusRequestSendsTheHexSiteAndKeepsTheLastRow()
	{
		server.Answer(43542, Row(43626, 1, 43618, 2, 43418, 3, 43288, "first", 43506, "x", 43286, "t1"),
			Row(43626, 41, 43618, 7, 43418, 900, 43288, "hello", 43506, "detail", 43286, "tok"));
		StatusResponseReader reader = new StatusResponseReader();

		Assert.True(reader.SendStatusRequest("Milano", "secret", "ab", "dev-1"));

		Sent(43745, 43542, 43523, "Milano", 43575, "secret", 43566, "4142", 43641, "dev-1");
		Assert.Equal(new object[] { 41, (short)7, 900, "hello", "detail", "tok" },
			new object[] { reader.UserCode, reader.CompanyCode, reader.SessionCode, reader.Message, reader.Detail, reader.Token });
	}

	[Fact]
	public void SendersPostTheirFieldsAndIgnoreTheReply()
	{
		SessionState.Latitude = 1.5m;
		SessionState.Longitude = 20m;
		server.Answer(52851, Row(52657, "ignored"));

		Assert.True(new AlertSender().SendAlert("A-7"));
		Sent(52920, 52851, 52628, 12, 52620, 3, 52612, "ABC", 52667, 7, 52657, "A-7");
		Assert.True(new LogSender().SendLog());
		Sent(48880, 48155, 48254, 12, 50087, 3, 50143, "ABC", 50464, 7, 51545, "1.5", 51540, "20");
		Assert.StartsWith(DateTime.Now.Year.ToString(), server.LastRequest()[51488]);
		Assert.True(new DeviceLogSender().SendLog());
		Sent(48659, 48640, 48536, 12, 48528, 3, 48520, "ABC", 48637, 7, 50861, "1.5", 50904, "20");
		Assert.True(new DeviceStatusSender().SendStatus());
		Sent(47792, 47784, 47827, 12, 47819, 3, 47811, "ABC", 47871, 7, 48837, "1.5", 48872, "20");
	}

	[Fact]
	public void SequenceUploaderSendsTheRowsAsAnInnerTable()
	{
		List<DettaglioSequenza> rows = new List<DettaglioSequenza>
		{
			new DettaglioSequenza { Id = 1, RitiroConsegna = "R" },
			new DettaglioSequenza { Id = 2, RitiroConsegna = "C" },
		};

		Assert.True(new SequenceUploader().UploadSequence(rows));

		Sent(51359, 51351, 51437, 12, 53244, 3, 53219, "ABC", 53039, 7);
		JsonElement table = server.LastRequest().Table(53082);
		Assert.Equal(new[] { "1:R", "2:C" }, table.EnumerateArray().Select(r => r.GetProperty("51568").GetString() + ":" + r.GetProperty("51567").GetString()));
	}

	[Fact]
	public void FileDownloaderSavesTheReplyAndFailsOnAnEmptyOne()
	{
		server.Answer(44128, Row(44000, "content"));

		Assert.True(new FileDownloader().DownloadFile());

		Sent(44102, 44128, 45967, 12, 45959, 3, 46015, "ABC", 46006, 7);
		RecordSetReader saved = new RecordSetReader(File.ReadAllBytes(Path.Combine(files, StringResolver.Get(45993))));
		Assert.True(saved.MoveNext());
		Assert.Equal("content", saved.GetText(StringResolver.Get(44000)));

		server.Answer(44128);
		File.Delete(Path.Combine(files, StringResolver.Get(45993)));
		Assert.False(new FileDownloader().DownloadFile());
		Assert.False(File.Exists(Path.Combine(files, StringResolver.Get(45993))));
	}

	[Fact]
	public void ExportersWriteTheRequestToANewFileInsteadOfSending()
	{
		SessionState.Latitude = 2.25m;
		SessionState.Speed = 4;
		SessionState.Bearing = 1;

		Assert.True(new DataExporter().ExportData(null, "D-1"));
		Assert.True(new ReportExporter().ExportReport(null));
		Assert.True(new ReportExporter().ExportReport(null));

		Assert.Empty(server.RequestFiles);
		Dictionary<string, JsonElement> data = ServerStandIn.Decode(File.ReadAllBytes(Assert.Single(Directory.GetFiles(files, "*" + StringResolver.Get(45069)))))[0];
		Assert.Equal(new[] { "45273", "12", "3", "ABC", "D-1", "2.25", "7" },
			new[] { 45819, 43135, 43127, 43072, 44954, 43119, 45775 }.Select(id => data[StringResolver.Get(id)].GetString()));
		string[] reports = Directory.GetFiles(files, "*" + StringResolver.Get(44740));
		Assert.Equal(2, reports.Length);
		Dictionary<string, JsonElement> report = ServerStandIn.Decode(File.ReadAllBytes(reports[0]))[0];
		Assert.Equal(new[] { "44762", "12", "3", "ABC", "2.25", "4", "1", "7" },
			new[] { 44706, 44714, 44805, 43214, 43219, 43226, 43168, 44737 }.Select(id => report[StringResolver.Get(id)].GetString()));
	}

	[Fact]
	public void AnEmptyReplyFailsOnlyWhereTheClassAsksForData()
	{
		ProductDetailsLoader details = new ProductDetailsLoader();
		server.Answer(44781, Row(44293, "KEPT"));
		Assert.True(details.LoadDetails());
		server.Answer(44781);
		List<MappedRecord> items = new List<MappedRecord> { new MappedRecord() };

		Assert.True(details.LoadDetails());
		Assert.Equal("KEPT", details.Code);
		Assert.True(new ItemListLoader().LoadItems(ref items));
		Assert.Empty(items);
		Assert.True(new ResponseReader().ParseResponse("1", out string name, out short carrier, out string model, out int timestamp));
		Assert.Equal("", name);
		Assert.False(new RecordReader().LoadRecords(1));
		Assert.False(new StatusFlagLoader().Check());
	}

	[Fact]
	public void AFailedExchangeReturnsFalse()
	{
		File.WriteAllText(Path.Combine(server.DataFolder, StringResolver.Get(46031) + ".json"), "not rows");
		Assert.False(new CountLoader().Load());

		LocationListLoader locations = new LocationListLoader();
		server.Answer(50892, Row(50239, "L1"));
		Assert.True(locations.LoadLocations());
		List<MappedRecord> items = new List<MappedRecord> { new MappedRecord() };
		server.Stop();

		Assert.False(locations.LoadLocations());
		Assert.Single(locations.Locations);
		Assert.False(new ItemListLoader().LoadItems(ref items));
		Assert.Empty(items);
		Assert.False(new ProductDetailsLoader().LoadDetails());
		Assert.False(new ShipmentData().Load(1));
		Assert.False(new StatusResponseReader().SendStatusRequest("a", "b", "c", "d"));
		Assert.False(new AccountInfoReader().SubmitRecord(1, "m", 1));
		Assert.False(new AlertSender().SendAlert("x"));
		Assert.False(new SequenceUploader().UploadSequence(new List<DettaglioSequenza>()));
		Assert.False(new FileDownloader().DownloadFile());
		Assert.False(new CountReader().QueryCount());
		Assert.False(new StatusFlagLoader().Check());
		Assert.False(new ActiveFlagLoader().Load());
		Assert.False(new CodeLoader().LoadCode());
		Assert.False(new CodeLoader().LoadCode(1));
		Assert.False(new AmountReader().LoadAmount());
		Assert.False(new RecordReader().LoadRecords(1));
		Assert.False(new ResponseReader().ParseResponse("1", out string name, out short carrier, out string model, out int timestamp));
		Assert.False(new LogSender().SendLog());
		Assert.False(new DeviceLogSender().SendLog());
		Assert.False(new DeviceStatusSender().SendStatus());
	}
}
