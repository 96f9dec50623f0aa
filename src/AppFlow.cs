using System;
using System.Collections.Generic;
using System.Text;
using DalveRa.Classi;

/// <summary>
/// The driver's trip: its stops (Groups, and Optimized for those still to do) and their units
/// (Units). The trip is kept as the server sent it in the file FileDownloader writes, and the
/// progress of its units (closed, status) in the file SetupFragment checks before Initialize.
/// </summary>
static class AppFlow
{
	public class CodeInfo
	{
		public string Code { get; set; } = "";
		public string Description { get; set; } = "";
		public string Operator { get; set; } = "";
		public DateTime Date { get; set; }
	}

	public class ItemInfo
	{
		public short Number { get; set; }
		public string Code { get; set; } = "";
		public string Description { get; set; } = "";
		public bool Checked { get; set; }
		public string OperationType { get; set; } = "";
		public string ServiceCode { get; set; } = "";
		public string Reference { get; set; } = "";
		public TimeSpan StartTime { get; set; }
		public TimeSpan EndTime { get; set; }
		public int PackageCount { get; set; }
		public int PieceCount { get; set; }
		public decimal Volume { get; set; }
		public decimal LinearMeters { get; set; }
		public decimal Weight { get; set; }
		public decimal ExtraWeight { get; set; }
		public bool FirstFeature { get; set; }
		public bool SecondFeature { get; set; }
		public bool ThirdFeature { get; set; }
		public string Vehicle { get; set; } = "";
		public string Status { get; set; } = "";
		public bool IsCancelled { get; set; }
		public bool CashPayment { get; set; }
		public bool OtherPayment { get; set; }
		public bool DiscountPayment { get; set; }
		public string Currency { get; set; } = "";
		public decimal CashOnDelivery { get; set; }
		public decimal Contribution { get; set; }
		public string Code1 { get; set; } = "";
		public short Quantity1 { get; set; }
		public string Code2 { get; set; } = "";
		public short Quantity2 { get; set; }
		public string Code3 { get; set; } = "";
		public short Quantity3 { get; set; }
		public string Code4 { get; set; } = "";
		public short Quantity4 { get; set; }
		public List<string> ScanCodes { get; set; } = new List<string>();
		public List<CodeInfo> Codes { get; set; } = new List<CodeInfo>();
	}

	public class OrderGroup
	{
		public string TripNumber { get; set; } = "";
		public string DepotCode { get; set; } = "";
		public string DepotDescription { get; set; } = "";
		public string Key { get; set; } = "";
		public string Kind { get; set; } = "";
		public string OperationKind { get; set; } = "";
		public string StartTime { get; set; } = "";
		public string EndTime { get; set; } = "";
		public string Indirizzo { get; set; } = "";
		public string Localita { get; set; } = "";
		public string CAP { get; set; } = "";
		public string Riferimento { get; set; } = "";
		public string DataConsegna { get; set; } = "";
		public string OraConsegna { get; set; } = "";
		public int NumAC { get; set; }
		public int Presenza { get; set; }
		public List<ItemInfo> Items { get; set; } = new List<ItemInfo>();
	}

	public static List<OrderGroup> Groups { get; set; } = new List<OrderGroup>();
	public static List<OrderGroup> Optimized { get; set; } = new List<OrderGroup>();
	public static List<ItemInfo> Units { get; set; } = new List<ItemInfo>();

	internal static byte[] Received = new byte[0];

	public static bool IsOraValorizzata(this TimeSpan Valore) { return Valore != TimeSpan.Zero; }

	public static ItemInfo GetItem(short number) { return Units.Find(u => u.Number == number); }

	public static OrderGroup GetGroup(short number) { return Groups.Find(g => g.Items.Exists(u => u.Number == number)); }

	/// <summary>
	/// Checks that the trip the server sent can be read; false when it cannot. The units in memory,
	/// and their progress, stay as they are.
	/// </summary>
	public static bool CheckReady() { return Read(Received, false); }

	/// <summary>
	/// Stores the trip the server sent as the device's trip and reads it back with the progress
	/// saved on the device, which only AzzeraViaggio drops, at the end of the trip.
	/// </summary>
	public static bool Commit(bool keepState)
	{
		if (!FileRW.WriteAllBytes(StringResolver.Get(45993), Received)) return false;
		return Load();
	}

	public static void Reset()
	{
		Groups.Clear();
		Optimized.Clear();
		Units.Clear();
	}

	public static bool Initialize() { return WriteState(); }

	public static bool PreparaViaggio() { return Load(); }

	public static bool VerificaViaggio() { return Load(); }

	public static void AzzeraViaggio()
	{
		FileRW.Delete(StringResolver.Get(45993));
		FileRW.Delete(StringResolver.Get(43612));
		Reset();
	}

	public static void Close(int number)
	{
		ItemInfo item = GetItem((short)number);
		if (item != null) item.Checked = true;
	}

	public static void Save() { WriteState(); }

	/// <summary>
	/// Optimized holds the stops, in trip order, that still have a unit to do.
	/// </summary>
	public static void Refresh() { Optimized = Groups.FindAll(g => g.Items.Exists(u => !u.Checked)); }

	private static bool Load()
	{
		byte[] trip = new byte[0];
		if (!FileRW.ReadAllBytes(StringResolver.Get(45993), ref trip) || !Read(trip)) return false;

		string state = "";
		if (FileRW.ReadAllText(StringResolver.Get(43612), ref state))
		{
			foreach (string line in state.Split('\n'))
			{
				string[] parts = line.Split(';');
				ItemInfo item = parts.Length == 3 ? GetItem(parts[0].ToShort()) : null;
				if (item == null) continue;
				item.Checked = parts[1].ToBool();
				item.Status = parts[2];
			}
		}
		Refresh();
		return true;
	}

	private static bool WriteState()
	{
		StringBuilder state = new StringBuilder();
		foreach (ItemInfo item in Units) state.Append(item.Number).Append(';').Append(item.Checked ? "1" : "0").Append(';').Append(item.Status).Append('\n');
		return FileRW.WriteAllText(StringResolver.Get(43612), state.ToString());
	}

	/// <summary>
	/// One row per unit, with its stop's fields; further rows of the same unit add a code to scan
	/// (Codice) or a bracket record (Staffa).
	/// </summary>
	private static bool Read(byte[] trip, bool apply = true)
	{
		List<OrderGroup> groups = new List<OrderGroup>();
		List<ItemInfo> units = new List<ItemInfo>();
		try
		{
			RecordSetReader reader = new RecordSetReader(trip);
			while (reader.MoveNext())
			{
				string key = reader.GetText("Key");
				OrderGroup group = groups.Find(g => g.Key == key);
				if (group == null)
				{
					group = new OrderGroup
					{
						Key = key,
						TripNumber = reader.GetText("TripNumber"),
						DepotCode = reader.GetText("DepotCode"),
						DepotDescription = reader.GetText("DepotDescription"),
						Kind = reader.GetText("Kind"),
						OperationKind = reader.GetText("OperationKind"),
						StartTime = reader.GetText("StartTime"),
						EndTime = reader.GetText("EndTime"),
						Indirizzo = reader.GetText("Indirizzo"),
						Localita = reader.GetText("Localita"),
						CAP = reader.GetText("CAP"),
						Riferimento = reader.GetText("Riferimento"),
						DataConsegna = reader.GetText("DataConsegna"),
						OraConsegna = reader.GetText("OraConsegna"),
						NumAC = reader.GetInt32("NumAC"),
						Presenza = reader.GetInt32("Presenza"),
					};
					groups.Add(group);
				}

				short number = reader.GetInt16("Number");
				ItemInfo item = units.Find(u => u.Number == number);
				if (item == null)
				{
					item = new ItemInfo
					{
						Number = number,
						Code = reader.GetText("Code"),
						Description = reader.GetText("Description"),
						Checked = reader.GetFlag("Checked"),
						OperationType = reader.GetText("OperationType"),
						ServiceCode = reader.GetText("ServiceCode"),
						Reference = reader.GetText("Reference"),
						StartTime = reader.GetTimeSpan("OraInizio"),
						EndTime = reader.GetTimeSpan("OraFine"),
						PackageCount = reader.GetInt32("PackageCount"),
						PieceCount = reader.GetInt32("PieceCount"),
						Volume = reader.GetDecimal("Volume"),
						LinearMeters = reader.GetDecimal("LinearMeters"),
						Weight = reader.GetDecimal("Weight"),
						ExtraWeight = reader.GetDecimal("ExtraWeight"),
						FirstFeature = reader.GetFlag("FirstFeature"),
						SecondFeature = reader.GetFlag("SecondFeature"),
						ThirdFeature = reader.GetFlag("ThirdFeature"),
						Vehicle = reader.GetText("Vehicle"),
						Status = reader.GetText("Status"),
						IsCancelled = reader.GetFlag("IsCancelled"),
						CashPayment = reader.GetFlag("Contanti"),
						OtherPayment = reader.GetFlag("AltriPagamenti"),
						DiscountPayment = reader.GetFlag("Sconto"),
						Currency = reader.GetText("Tariffa"),
						CashOnDelivery = reader.GetDecimal("Contrassegno"),
						Contribution = reader.GetDecimal("Contributo"),
						Code1 = reader.GetText("Codice1"),
						Quantity1 = reader.GetInt16("Quantita1"),
						Code2 = reader.GetText("Codice2"),
						Quantity2 = reader.GetInt16("Quantita2"),
						Code3 = reader.GetText("Codice3"),
						Quantity3 = reader.GetInt16("Quantita3"),
						Code4 = reader.GetText("Codice4"),
						Quantity4 = reader.GetInt16("Quantita4"),
					};
					units.Add(item);
					group.Items.Add(item);
				}

				if (reader.GetText("Codice").IsValorizzato()) item.ScanCodes.Add(reader.GetText("Codice"));
				if (reader.GetText("Staffa").IsValorizzato())
				{
					item.Codes.Add(new CodeInfo { Code = reader.GetText("Staffa"), Description = reader.GetText("StaffaDescrizione"), Operator = reader.GetText("StaffaOperatore"), Date = reader.GetDateTime("StaffaData") });
				}
			}
		}
		catch (Exception)
		{
			return false;
		}
		if (!apply) return true;
		Groups = groups;
		Units = units;
		Refresh();
		return true;
	}
}
