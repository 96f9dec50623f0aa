// The start: runs the app's launcher activity in the Android host stand-in and plays a user's hand from standard input.
using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using AndroidHost;

class Program
{
	static void Main(string[] args)
	{
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "noplay") Host.Settings.PlayServicesAvailable = false;
			else if (args[i] == "deny" && i + 1 < args.Length) Host.Settings.DeniedPermissions.Add(args[++i]);
			else { Console.WriteLine("start options: [noplay] [deny PERMISSION]..."); return; }
		}
		Host.StartLauncher(Assembly.Load("DalveRa"));
		Show();
		string line;
		while (!Host.ProcessEnded && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			try
			{
				switch (w[0])
				{
					case "tap": Host.Tap(Id(w[1])); break;
					case "type": Host.TypeText(Id(w[1]), w.Length > 2 ? w[2] : ""); break;
					case "row": Host.TapRow(Id(w[1]), int.Parse(w[2])); break;
					case "back": Host.Back(); break;
					case "sign": Host.Draw(Id(w[1]), new PointF(20, 60), new PointF(60, 20), new PointF(100, 70), new PointF(140, 30)); break;
					case "gps":
						string[] g = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
						Host.FeedLocation(D(g[1]), D(g[2]), g.Length > 3 ? (float?)D(g[3]) : null, g.Length > 4 ? (float?)D(g[4]) : null);
						break;
					case "scan": Host.FeedScan(line.Trim().Substring(5)); break;
					case "say": Host.FeedSpeech(line.Trim().Substring(4)); break;
					case "net": Host.Settings.Connected = w[1] != "off"; break;
					case "home": Lifecycle.Home(); break;
					case "return": Lifecycle.Return(); break;
					case "show": Host.WaitIdle(); break;
					case "quit": return;
					default: Console.WriteLine("commands: tap ID | type ID TEXT | row LISTID N | back | sign PADID | gps LAT LON [SPEED BEARING] | scan CODE | say PHRASE | net off|on | home | return | show | quit"); continue;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
			Show();
		}
	}

	static void Show()
	{
		try { Console.Write(Host.Describe()); }
		catch (Exception e) { Console.WriteLine("error: " + e.Message); }
	}

	static int Id(string s) => int.TryParse(s, out int n) ? n : Host.IdNumber(s);

	static double D(string s) => double.Parse(s, CultureInfo.InvariantCulture);
}
