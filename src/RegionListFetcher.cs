/// <summary>
/// Loads the texts of the app in every language: one row per text, with its key (Ordine), its
/// language prefix (Lingua) and the text (Testo).
/// </summary>
internal class RegionListFetcher
{
	public bool LoadRegions()
	{
		var r = new RecordWriter();
		r.DeclareText("Action", "ElencoTraduzioni");
		r.DeclareInt32("IDSessione", SessionState.Index);
		r.DeclareInt32("Utente", SessionState.Offset);
		r.DeclareText("Password", SessionState.Code);

		var json = new byte[0];
		if (!Dialogs.SendReceiveData(r.ToFlagBytes(true), ref json)) return false;

		LocalizedText.ClearTranslations();
		var reader = new RecordReader2(json);
		while (reader.MoveNext())
		{
			LocalizedText.AddTranslation(reader.GetText("Ordine"), reader.GetText("Lingua"), reader.GetText("Testo"));
		}

		return true;
	}
}
