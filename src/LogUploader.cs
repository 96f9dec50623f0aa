/// <summary>
/// The start-up exchange: MainActivity opens the login screen only once the log request reaches
/// the server.
/// </summary>
class LogUploader : LogSender
{
	public bool UploadLogs()
	{
		return SendLog();
	}
}
