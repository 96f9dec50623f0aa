using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

public class GettersTests : IDisposable
{
	private readonly ServerStandIn server = new ServerStandIn();
	private readonly string home = Environment.GetEnvironmentVariable("HOME");
	private readonly string tempHome = Path.Combine(Path.GetTempPath(), "dalvera-home-" + Guid.NewGuid().ToString("N"));

	public GettersTests()
	{
		Directory.CreateDirectory(Path.Combine(tempHome, "Documents"));
		Environment.SetEnvironmentVariable("HOME", tempHome);
		SessionState.Index = 12;
		SessionState.Offset = 3;
		SessionState.Code = "abc";
		SessionState.Revision = 7;
	}

	public void Dispose()
	{
		AppFlow.Reset();
		Environment.SetEnvironmentVariable("HOME", home);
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
		AppFlow.CheckReady();

		Assert.True(new ReportUploader().Upload());

		ServerStandIn.Sent sent = server.LastRequest();
		Assert.Equal(new[] { "48229", "12", "3", "7", "ABC" }, new[] { 48246, 50467, 50333, 48018, 50325 }.Select(id => sent[id]));
		Assert.Equal(new[] { "1|first|C1|55709", "2|second|C2|55707" }, sent.Table(50316).EnumerateArray()
			.Select(row => string.Join("|", new[] { 48018, 48728, 48651, 46203 }.Select(id => row.GetProperty(StringResolver.Get(id)).ToString()))));
		Assert.False(Offline(() => new ReportUploader().Upload()));
	}
}
