/// <summary>
/// Sends the crash report that MainActivity builds for an unhandled exception: the subject, the
/// handler it is addressed to, and the body with the messages, sources and stack traces.
/// </summary>
class CrashReportSender
{
	public bool SendCrashReport(string subject, string handler, string body)
	{
		RecordWriter writer = new RecordWriter();
		writer.DeclareText("Action", handler);
		writer.DeclareText("Oggetto", subject);
		writer.DeclareText("Testo", body);

		byte[] reply = new byte[0];
		return Dialogs.SendReceiveData(writer.ToFlagBytes(true), ref reply);
	}
}
