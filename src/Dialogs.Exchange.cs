using System;
using System.Net;
using System.Net.Http;
using System.Text;
using Android.App;
using Android.Content;
using Android.Net;

static partial class Dialogs
{
	private static readonly HttpClient exchangeClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

	/// <summary>
	/// The back-end the exchanges post to; DALVERA_SERVER overrides the default.
	/// </summary>
	public static string ServerAddress { get; set; } = Environment.GetEnvironmentVariable("DALVERA_SERVER") ?? "http://127.0.0.1:5080/";

	/// <summary>
	/// Posts the request bytes and hands back the reply body; false when the server cannot be
	/// reached, times out or does not answer 200.
	/// </summary>
	public static bool SendReceiveData(byte[] request, ref byte[] reply)
	{
		try
		{
			using (HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Post, ServerAddress) { Content = new ByteArrayContent(request) })
			using (HttpResponseMessage response = exchangeClient.Send(message))
			{
				if (response.StatusCode != HttpStatusCode.OK)
					return false;
				reply = response.Content.ReadAsByteArrayAsync().Result;
				return true;
			}
		}
		catch (Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// Whether the device has a connected network.
	/// </summary>
	public static bool CheckConnection(Activity activity)
	{
		NetworkInfo network = ((ConnectivityManager)activity.GetSystemService(Context.ConnectivityService)).ActiveNetworkInfo;
		return network != null && network.IsConnected;
	}

	public static string StringToHex(string text)
	{
		return Convert.ToHexString(Encoding.UTF8.GetBytes(text));
	}
}
