// Stand-in for the app's back-end (the real server is not available). One request at a time, in
// arrival order: the request is saved as DATADIR/requests/<sequence>-<action>.json and answered
// with the rows of DATADIR/<action>.json, or an empty body when there are none.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace DalveRaServer
{
	public class BackEnd
	{
		private static readonly JsonSerializerOptions SaveOptions = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		private readonly HttpListener listener = new HttpListener();
		private int sequence;
		private Thread serving;

		public BackEnd(int port, string dataFolder)
		{
			Address = "http://127.0.0.1:" + port + "/";
			DataFolder = Path.GetFullPath(dataFolder);
			RequestFolder = Path.Combine(DataFolder, "requests");
			Directory.CreateDirectory(RequestFolder);
			sequence = Directory.GetFiles(RequestFolder).Length;
			listener.Prefixes.Add(Address);
		}

		public string Address { get; }
		public string DataFolder { get; }
		public string RequestFolder { get; }
		public TextWriter Log { get; set; } = TextWriter.Null;

		public void Start()
		{
			listener.Start();
			serving = new Thread(Serve) { IsBackground = true };
			serving.Start();
		}

		public void Run()
		{
			listener.Start();
			Serve();
		}

		public void Stop()
		{
			listener.Close();
			// The exchange in progress ends before Stop returns, so it writes nothing after.
			serving?.Join();
		}

		private void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					// One exchange per connection, so a stopped server leaves no open connection behind.
					context.Response.KeepAlive = false;
					try
					{
						byte[] reply = Answer(ReadAll(context.Request.InputStream));
						context.Response.ContentLength64 = reply.Length;
						context.Response.OutputStream.Write(reply, 0, reply.Length);
					}
					catch (Exception e) when (listener.IsListening)
					{
						Log.WriteLine("[server] error: " + e.Message);
						context.Response.StatusCode = 500;
					}
					context.Response.Close();
				}
				catch (Exception)
				{
					// The server was stopped during the exchange, or its reply could not be sent: the next one is served.
				}
			}
		}

		private byte[] Answer(byte[] request)
		{
			List<Dictionary<string, object>> rows = Records.Read(request);
			string action = rows.Count != 0 && rows[0].Count != 0 ? new List<object>(rows[0].Values)[0] as string ?? "" : "";
			string name = (++sequence).ToString("D4") + "-" + string.Join("_", action.Split(Path.GetInvalidFileNameChars()));
			File.WriteAllText(Path.Combine(RequestFolder, name + ".json"), JsonSerializer.Serialize(rows, SaveOptions));

			string dataFile = Path.Combine(DataFolder, action + ".json");
			List<Dictionary<string, string>> answer = action.Length != 0 && File.Exists(dataFile)
				? JsonSerializer.Deserialize<List<Dictionary<string, string>>>(File.ReadAllText(dataFile))
				: new List<Dictionary<string, string>>();
			Log.WriteLine("[server] " + name + ": " + answer.Count + " row(s)");
			return Records.Write(answer);
		}

		private static byte[] ReadAll(Stream stream)
		{
			MemoryStream buffer = new MemoryStream();
			stream.CopyTo(buffer);
			return buffer.ToArray();
		}
	}
}
