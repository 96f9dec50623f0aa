extern alias server;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the back-end stand-in on a free 127.0.0.1 port with a temp data folder and points the
/// app's exchange at it.
/// </summary>
internal sealed class ServerStandIn : IDisposable
{
	private readonly server::DalveRaServer.BackEnd backEnd;

	public ServerStandIn()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		backEnd = new server::DalveRaServer.BackEnd(port, Path.Combine(Path.GetTempPath(), "dalvera-server-" + Guid.NewGuid().ToString("N")));
		backEnd.Start();
		Dialogs.ServerAddress = backEnd.Address;
	}

	public string DataFolder
	{
		get { return backEnd.DataFolder; }
	}


	/// <summary>Rows for an action: each row is pairs of hidden-string id and value.</summary>
	public void Answer(int action, params object[][] rows)
	{
		List<Dictionary<string, string>> data = rows.Select(row => Enumerable.Range(0, row.Length / 2)
			.ToDictionary(i => StringResolver.Get((int)row[2 * i]), i => row[2 * i + 1].ToString())).ToList();
		File.WriteAllText(Path.Combine(backEnd.DataFolder, StringResolver.Get(action) + ".json"), JsonSerializer.Serialize(data));
	}

	public string[] RequestFiles
	{
		get { return Directory.GetFiles(backEnd.RequestFolder).Select(Path.GetFileName).OrderBy(f => f).ToArray(); }
	}

	/// <summary>The first row of the last saved request, by hidden-string id.</summary>
	public Sent LastRequest()
	{
		string file = Path.Combine(backEnd.RequestFolder, RequestFiles.Last());
		return new Sent(JsonSerializer.Deserialize<List<Dictionary<string, JsonElement>>>(File.ReadAllText(file))[0]);
	}

	public static List<Dictionary<string, JsonElement>> Decode(byte[] request)
	{
		return JsonSerializer.Deserialize<List<Dictionary<string, JsonElement>>>(JsonSerializer.Serialize(server::DalveRaServer.Records.Read(request)));
	}

	public void Stop()
	{
		backEnd.Stop();
	}

	public void Dispose()
	{
		backEnd.Stop();
		Directory.Delete(backEnd.DataFolder, true);
	}

	internal sealed class Sent
	{
		private readonly Dictionary<string, JsonElement> fields;

		public Sent(Dictionary<string, JsonElement> fields)
		{
			this.fields = fields;
		}

		public string this[int id]
		{
			get { return fields[StringResolver.Get(id)].ToString(); }
		}

		public JsonElement Table(int id)
		{
			return fields[StringResolver.Get(id)];
		}
	}
}
