/// <summary>
/// Loads the reference data of the session: the code lists of each category into
/// SessionState.MenuEntries, the texts of each language into SessionState.TextRecords, and the
/// option table of every user profile into ConfigStore, one entry per row.
/// </summary>
internal class DetailsLoader
{
	public bool LoadDetails()
	{
		var reply = new byte[0];
		if (!Dialogs.SendReceiveData(Request("ElencoCodici"), ref reply)) return false;

		SessionState.MenuEntries.Clear();
		var codes = new RecordSetReader(reply);
		while (codes.MoveNext())
		{
			SessionState.MenuEntries.Add(new SessionState.MenuEntry { Kind = (SessionState.Category)codes.GetInt32("Kind"), Label = codes.GetText("Label"), Hint = codes.GetText("Hint"), Unit = codes.GetText("Unit"), Note = codes.GetText("Note") });
		}

		if (!Dialogs.SendReceiveData(Request("ElencoTesti"), ref reply)) return false;

		SessionState.TextRecords.Clear();
		var texts = new RecordSetReader(reply);
		while (texts.MoveNext())
		{
			SessionState.TextRecords.Add(new SessionState.TextRecord { Title = texts.GetText("Title"), Subtitle = texts.GetText("Subtitle"), Body = texts.GetText("Body"), Footer = texts.GetText("Footer") });
		}

		if (!Dialogs.SendReceiveData(Request("DettagliOpzioni"), ref reply)) return false;

		ConfigStore.Items.Clear();
		var reader = new RecordSetReader(reply);
		while (reader.MoveNext())
		{
			var entry = new ConfigStore.ConfigEntry();
			entry.Key = reader.GetText("Key");
			entry.FirstMode = (ConfigStore.OptionLevel)reader.GetInt32("FirstMode");
			entry.PackagingMode = (ConfigStore.OptionLevel)reader.GetInt32("SecondMode");
			entry.MaterialMode = (ConfigStore.OptionLevel)reader.GetInt32("ThirdMode");
			entry.FourthMode = (ConfigStore.OptionLevel)reader.GetInt32("FourthMode");
			entry.PaymentMode = (ConfigStore.OptionLevel)reader.GetInt32("FifthMode");
			entry.SixthMode = (ConfigStore.OptionLevel)reader.GetInt32("SixthMode");
			entry.SignatureMode = (ConfigStore.OptionLevel)reader.GetInt32("SeventhMode");
			entry.PhotoMode = (ConfigStore.OptionLevel)reader.GetInt32("EighthMode");
			entry.IsEnabled = reader.GetFlag("IsEnabled");
			entry.IsVisible = reader.GetFlag("IsVisible");
			entry.IsActive = reader.GetFlag("IsActive");
			entry.IsSendSuspended = reader.GetFlag("IsLocked");
			entry.Display = (ConfigStore.DisplayMode)reader.GetInt32("Display");
			entry.Switch = (ConfigStore.SwitchState)reader.GetInt32("Switch");
			entry.FlagP = reader.GetFlag("FlagP");
			entry.FlagQ = reader.GetFlag("FlagQ");
			entry.ShortR = reader.GetInt16("ShortR");
			entry.MessageInterval = reader.GetInt16("ShortS");
			entry.TripCheckInterval = reader.GetInt16("ShortT");
			entry.ShortU = reader.GetInt16("ShortU");
			entry.ShortV = reader.GetInt16("ShortV");
			entry.FlagW = reader.GetFlag("FlagW");
			entry.FlagX = reader.GetFlag("FlagX");
			entry.FlagY = reader.GetFlag("FlagY");
			entry.UpdateMode = (ConfigStore.OptionLevel)reader.GetInt32("ModeZ");
			entry.ShortAa = reader.GetInt16("ShortAa");
			entry.DecimalValue = reader.GetDecimal("DecimalValue");
			entry.IntValue = reader.GetInt32("IntValue");
			ConfigStore.Items.Add(entry);
		}

		return true;
	}

	private static byte[] Request(string action)
	{
		var writer = new RecordWriter();
		writer.DeclareText("Action", action);
		writer.DeclareInt32("IDSessione", SessionState.Index);
		writer.DeclareInt32("Utente", SessionState.Offset);
		writer.DeclareText("Password", SessionState.Code);
		return writer.ToFlagBytes(true);
	}
}
