/// <summary>
/// The session's last report, sent when the user leaves the app.
/// </summary>
class FeedbackSender
{
	public void SendFeedback()
	{
		new LogSender().SendLog();
	}
}
