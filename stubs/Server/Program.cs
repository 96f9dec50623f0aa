// Stand-in for the app's back-end (the real server is not available): listens on 127.0.0.1,
// saves each request under DATADIR/requests/ and answers from DATADIR/<action>.json.
using System;

namespace DalveRaServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length != 2 || !int.TryParse(args[0], out int port))
			{
				Console.Error.WriteLine("usage: dotnet run --project stubs/Server -- PORT DATADIR");
				return 2;
			}
			BackEnd server = new BackEnd(port, args[1]);
			server.Log = Console.Out;
			Console.WriteLine("[server] listening on " + server.Address + ", data in " + server.DataFolder);
			server.Run();
			return 0;
		}
	}
}
