using System;
using Xunit;

public class ExchangeTests : IDisposable
{
	private readonly ServerStandIn server = new ServerStandIn();

	public void Dispose()
	{
		server.Dispose();
	}

	[Fact]
	public void StatusRequestSendsHexSiteAndKeepsTheLastRow()
	{
		server.Answer(43542,
			new object[] { 43626, 1, 43618, 2, 43418, 3, 43288, "first", 43506, "x", 43286, "t1" },
			new object[] { 43626, 41, 43618, 7, 43418, 900, 43288, "hello", 43506, "detail", 43286, "tok" });
		StatusResponseReader reader = new StatusResponseReader();

		Assert.True(reader.SendStatusRequest("Milano", "secret", "ab", "dev-1"));

		ServerStandIn.Sent sent = server.LastRequest();
		Assert.Equal("43542", sent[43745]);
		Assert.Equal("Milano", sent[43523]);
		Assert.Equal("secret", sent[43575]);
		Assert.Equal("4142", sent[43566]);
		Assert.Equal("dev-1", sent[43641]);
		Assert.Equal(new object[] { 41, (short)7, 900, "hello", "detail", "tok" },
			new object[] { reader.UserCode, reader.CompanyCode, reader.SessionCode, reader.Message, reader.Detail, reader.Token });
	}
}
