using System;
using System.Collections.Generic;

/// <summary>
/// The trip held in memory: its stops (Groups, Optimized) and their units (Units).
/// </summary>
static class AppFlow
{
	public class CodeInfo
	{
		public string b { get; set; } = "";
		public string c { get; set; } = "";
		public string d { get; set; } = "";
		public DateTime e { get; set; }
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
		public bool j { get; set; }
		public bool k { get; set; }
		public bool l { get; set; }
		public string m { get; set; } = "";
		public decimal n { get; set; }
		public decimal o { get; set; }
		public string x { get; set; } = "";
		public short y { get; set; }
		public string z { get; set; } = "";
		public short aa { get; set; }
		public string ab { get; set; } = "";
		public short ac { get; set; }
		public string ad { get; set; } = "";
		public short ae { get; set; }
		public List<string> ah { get; set; } = new List<string>();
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

	public static bool IsOraValorizzata(this TimeSpan Valore) { return Valore != TimeSpan.Zero; }

	public static ItemInfo GetItem(short number) { return Units.Find(u => u.Number == number); }

	public static OrderGroup GetGroup(short number) { return Groups.Find(g => g.Items.Exists(u => u.Number == number)); }

	public static bool CheckReady() { return true; }

	public static bool Commit(bool all) { return true; }

	public static void Reset()
	{
		Groups.Clear();
		Optimized.Clear();
		Units.Clear();
	}

	public static bool Initialize() { return true; }

	public static bool PreparaViaggio() { return true; }

	public static bool VerificaViaggio() { return true; }

	public static void AzzeraViaggio() { Reset(); }

	public static void Close(int number)
	{
		ItemInfo item = GetItem((short)number);
		if (item != null) item.Checked = true;
	}

	public static void Save() { }

	public static void Refresh() { }
}
