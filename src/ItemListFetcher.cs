/// <summary>
/// Asks the server for the driver's trip and hands the reply to AppFlow, which checks it in
/// CheckReady and stores it in Commit.
/// </summary>
internal class ItemListFetcher
{
	public bool LoadEntries()
	{
		var r = new RecordWriter();
		r.DeclareText("Action", "ElencoViaggio");
		r.DeclareInt32("IDSessione", SessionState.Index);
		r.DeclareInt32("Utente", SessionState.Offset);
		r.DeclareText("Password", SessionState.Code);

		var json = new byte[0];
		if (!Dialogs.SendReceiveData(r.ToFlagBytes(true), ref json)) return false;

		AppFlow.Received = json;
		return true;
	}
}
