/// <summary>
/// Asks the server for the driver's trip and hands the reply to AppFlow, which checks it in
/// CheckReady and stores it in Commit.
/// </summary>
internal class ItemListFetcher
{
	public bool LoadEntries()
	{
		var writer = new RecordWriter();
		writer.DeclareText("Action", "ElencoViaggio");
		writer.DeclareInt32("IDSessione", SessionState.Index);
		writer.DeclareInt32("Utente", SessionState.Offset);
		writer.DeclareText("Password", SessionState.Code);

		var reply = new byte[0];
		if (!Dialogs.SendReceiveData(writer.ToFlagBytes(true), ref reply)) return false;

		AppFlow.Received = reply;
		return true;
	}
}
