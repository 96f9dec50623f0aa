/*
 * Keeps one shared static list of per-key configuration records and answers single-field lookups
 * against it. Most lookups scan the list in order and return a field from the first entry whose
 * Key equals SessionState.Author. Three of them key on SessionState.Filter instead. When nothing
 * matches they fall back to a fixed default. A few lookups ignore the key and read only the first
 * entry. The whole list is replaced through Items, so every lookup sees whatever list was last
 * assigned there.
 */
using System.Collections.Generic;

internal class ConfigStore
{
	/// <summary>
	/// None is what every OptionLevel lookup returns when no entry qualifies.
	/// </summary>
	public enum OptionLevel
	{
		None,
		Primary,
		Secondary
	}

	public enum SwitchState
	{
		Off,
		On
	}

	public enum DisplayMode
	{
		Normal,
		Alternate
	}

	/// <summary>
	/// One record per key. A field that was never assigned reads as zero, false, None, Off or
	/// Normal, because those are the zero value of each type.
	/// </summary>
	public struct ConfigEntry
	{
		public string Key;

		public OptionLevel FirstMode;

		public OptionLevel PackagingMode;

		public OptionLevel MaterialMode;

		public OptionLevel FourthMode;

		public OptionLevel PaymentMode;

		public OptionLevel SixthMode;

		public OptionLevel SignatureMode;

		public OptionLevel PhotoMode;

		public bool IsEnabled;

		public bool IsVisible;

		public bool IsActive;

		public bool IsSendSuspended;

		public DisplayMode Display;

		public SwitchState Switch;

		public bool FlagP;

		public bool FlagQ;

		public short ShortR;

		public short MessageInterval;

		public short TripCheckInterval;

		public short ShortU;

		public short ShortV;

		public bool FlagW;

		public bool FlagX;

		public bool FlagY;

		public OptionLevel UpdateMode;

		public short ShortAa;

		public decimal DecimalValue;

		public int IntValue;
	}

	/// <summary>
	/// Starts empty, so every lookup returns its fallback until Items is assigned. If Items is set
	/// to null, each foreach below throws NullReferenceException.
	/// </summary>
	private static List<ConfigEntry> entries = new List<ConfigEntry>();

	/// <summary>
	/// Linear scan where the first match wins, so with duplicate keys the later entries are never
	/// read. String equality here is ordinal, and a null Author matches only an entry whose Key is
	/// null.
	/// </summary>
	public static OptionLevel FindPaymentMode()
	{
		foreach (ConfigEntry entry in entries)
		{
			if (entry.Key == SessionState.Author)
			{
				return entry.PaymentMode;
			}
		}
		return OptionLevel.None;
	}

	public static OptionLevel FindModeB()
	{
		foreach (ConfigEntry entry in entries)
		{
			if (entry.Key == SessionState.Author)
			{
				return entry.FirstMode;
			}
		}
		return OptionLevel.None;
	}

	public static OptionLevel FindMaterialMode()
	{
		foreach (ConfigEntry entry in entries)
		{
			if (entry.Key == SessionState.Author)
			{
				return entry.MaterialMode;
			}
		}
		return OptionLevel.None;
	}

	public static OptionLevel FindPackagingMode()
	{
		foreach (ConfigEntry entry in entries)
		{
			if (entry.Key == SessionState.Author)
			{
				return entry.PackagingMode;
			}
		}
		return OptionLevel.None;
	}

	public static OptionLevel FindModeE()
	{
		foreach (ConfigEntry entry in entries)
		{
			if (entry.Key == SessionState.Author)
			{
				return entry.FourthMode;
			}
		}
		return OptionLevel.None;
	}

	public static OptionLevel FindModeG()
	{
		foreach (ConfigEntry entry in entries)
		{
			if (entry.Key == SessionState.Author)
			{
				return entry.SixthMode;
			}
		}
		return OptionLevel.None;
	}

	public static OptionLevel FindSignatureMode()
	{
		foreach (ConfigEntry entry in entries)
		{
			if (entry.Key == SessionState.Author)
			{
				return entry.SignatureMode;
			}
		}
		return OptionLevel.None;
	}

	public static OptionLevel FindPhotoMode()
	{
		foreach (ConfigEntry entry in entries)
		{
			if (entry.Key == SessionState.Author)
			{
				return entry.PhotoMode;
			}
		}
		return OptionLevel.None;
	}

	public static SwitchState FindSwitch()
	{
		foreach (ConfigEntry entry in entries)
		{
			if (entry.Key == SessionState.Author)
			{
				return entry.Switch;
			}
		}
		return SwitchState.Off;
	}

	public static DisplayMode FindDisplayMode()
	{
		foreach (ConfigEntry entry in entries)
		{
			if (entry.Key == SessionState.Author)
			{
				return entry.Display;
			}
		}
		return DisplayMode.Normal;
	}

	/// <summary>
	/// Ignores the key. The loop returns on its first pass, so this is IsVisible of the first
	/// entry, or false when the list is empty.
	/// </summary>
	public static bool HasVisibleEntry()
	{
		foreach (ConfigEntry entry in entries)
		{
			return entry.IsVisible;
		}
		return false;
	}

	/// <summary>
	/// Same pattern as above: IsActive of the first entry, whatever its key.
	/// </summary>
	public static bool HasActiveEntry()
	{
		foreach (ConfigEntry entry in entries)
		{
			return entry.IsActive;
		}
		return false;
	}

	public static bool IsEnabledEntry()
	{
		foreach (ConfigEntry entry in entries)
		{
			if (entry.Key == SessionState.Author)
			{
				return entry.IsEnabled;
			}
		}
		return false;
	}

	public static bool FindFlagP()
	{
		foreach (ConfigEntry entry in entries)
		{
			if (entry.Key == SessionState.Author)
			{
				return entry.FlagP;
			}
		}
		return false;
	}

	public static bool FindFlagQ()
	{
		foreach (ConfigEntry entry in entries)
		{
			if (entry.Key == SessionState.Author)
			{
				return entry.FlagQ;
			}
		}
		return false;
	}

	public static bool FindSendSuspended()
	{
		foreach (ConfigEntry entry in entries)
		{
			if (entry.Key == SessionState.Author)
			{
				return entry.IsSendSuspended;
			}
		}
		return false;
	}

	public static short FindShortR()
	{
		foreach (ConfigEntry entry in entries)
		{
			if (entry.Key == SessionState.Author)
			{
				return entry.ShortR;
			}
		}
		return 0;
	}

	public static short FindTripCheckInterval()
	{
		foreach (ConfigEntry entry in entries)
		{
			if (entry.Key == SessionState.Author)
			{
				return entry.TripCheckInterval;
			}
		}
		return 0;
	}

	public static short FindMessageInterval()
	{
		foreach (ConfigEntry entry in entries)
		{
			if (entry.Key == SessionState.Author)
			{
				return entry.MessageInterval;
			}
		}
		return 0;
	}

	/// <summary>
	/// The fallback is 60 rather than 0. A matching entry whose ShortU is 0 still returns 0, so 60
	/// appears only when no key matches.
	/// </summary>
	public static short FindShortU()
	{
		foreach (ConfigEntry entry in entries)
		{
			if (entry.Key == SessionState.Author)
			{
				return entry.ShortU;
			}
		}
		return 60;
	}

	public static short FindShortV()
	{
		foreach (ConfigEntry entry in entries)
		{
			if (entry.Key == SessionState.Author)
			{
				return entry.ShortV;
			}
		}
		return 60;
	}

	/// <summary>
	/// Keys on SessionState.Filter rather than Author, as FindFlagX and FindFlagY do.
	/// </summary>
	public static bool FindFlagW()
	{
		foreach (ConfigEntry entry in entries)
		{
			if (entry.Key == SessionState.Filter)
			{
				return entry.FlagW;
			}
		}
		return false;
	}

	public static bool FindFlagX()
	{
		foreach (ConfigEntry entry in entries)
		{
			if (entry.Key == SessionState.Filter)
			{
				return entry.FlagX;
			}
		}
		return false;
	}

	public static bool FindFlagY()
	{
		foreach (ConfigEntry entry in entries)
		{
			if (entry.Key == SessionState.Filter)
			{
				return entry.FlagY;
			}
		}
		return false;
	}

	/// <summary>
	/// Ignores the key and returns UpdateMode of the first entry.
	/// </summary>
	public static OptionLevel FindUpdateMode()
	{
		foreach (ConfigEntry entry in entries)
		{
			return entry.UpdateMode;
		}
		return OptionLevel.None;
	}

	/// <summary>
	/// Widens ShortAa of the first entry to int, and returns 90 when the list is empty.
	/// </summary>
	public static int FindShortAa()
	{
		foreach (ConfigEntry entry in entries)
		{
			return entry.ShortAa;
		}
		return 90;
	}

	/// <summary>
	/// DecimalValue of the first entry, or 1.0m when the list is empty.
	/// </summary>
	public static decimal FindDecimal()
	{
		foreach (ConfigEntry entry in entries)
		{
			return entry.DecimalValue;
		}
		return 1.0m;
	}

	/// <summary>
	/// Does not look at entry contents. It returns 2 when the list holds at least one entry and 1
	/// when it is empty.
	/// </summary>
	public static long HasAnyEntry()
	{
		foreach (ConfigEntry entry in entries)
		{
			return 2L;
		}
		return 1L;
	}

	/// <summary>
	/// The getter hands out the live list instance, so an Add on it changes what the lookups see.
	/// The setter swaps the list wholesale.
	/// </summary>
	public static List<ConfigEntry> Items
	{
		get
		{
			return entries;
		}
		set
		{
			entries = value;
		}
	}
}
