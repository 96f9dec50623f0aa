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
			string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			try
			{
				switch (words[0])
				{
					case "tap": Host.Tap(Id(words[1])); break;
					case "type": Host.TypeText(Id(words[1]), words.Length > 2 ? words[2] : ""); break;
					case "row": Host.TapRow(Id(words[1]), int.Parse(words[2])); break;
					case "back": Host.Back(); break;
					case "sign": Host.Draw(Id(words[1]), new PointF(20, 60), new PointF(60, 20), new PointF(100, 70), new PointF(140, 30)); break;
					case "gps":
						string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
						Host.FeedLocation(Number(parts[1]), Number(parts[2]), parts.Length > 3 ? (float?)Number(parts[3]) : null, parts.Length > 4 ? (float?)Number(parts[4]) : null);
						break;
					case "scan": Host.FeedScan(line.Trim().Substring(5)); break;
					case "say": Host.FeedSpeech(line.Trim().Substring(4)); break;
					case "net": Host.Settings.Connected = words[1] != "off"; break;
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

	static double Number(string s) => double.Parse(s, CultureInfo.InvariantCulture);
}
