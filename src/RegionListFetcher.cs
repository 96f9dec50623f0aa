/// <summary>
/// Loads the texts of the app in every language: one row per text, with its key (Ordine), its
/// language prefix (Lingua) and the text (Testo).
/// </summary>
internal class RegionListFetcher
{
	public bool LoadRegions()
	{
		var writer = new RecordWriter();
		writer.DeclareText("Action", "ElencoTraduzioni");
		writer.DeclareInt32("IDSessione", SessionState.Index);
		writer.DeclareInt32("Utente", SessionState.Offset);
		writer.DeclareText("Password", SessionState.Code);

		var reply = new byte[0];
		if (!Dialogs.SendReceiveData(writer.ToFlagBytes(true), ref reply)) return false;

		LocalizedText.ClearTranslations();
		var reader = new RecordSetReader(reply);
		while (reader.MoveNext())
		{
			LocalizedText.AddTranslation(reader.GetText("Ordine"), reader.GetText("Lingua"), reader.GetText("Testo"));
		}

		return true;
	}
}
