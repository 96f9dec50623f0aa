/*
 * Delivers a location and description either to a bound service through a Messenger or, with no
 * live binding, by starting an activity on a URI built from resolved strings. FindLocationService
 * first records the package of the first service answering a resolved action. BindToService then
 * binds to a named class in that package. BoundServiceConnection flips isBound once the system
 * connects. SendLocation sends open, begin, location and end messages in that order.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using DalveRa.Classi;

internal class LocationShareClient
{
	/// <summary>
	/// The what-codes for the four messages are assigned in the static constructor.
	/// </summary>
	private static int MessageLocation;

	private static int MessageBegin;

	private static int MessageEnd;

	private static int MessageOpen;

	private Messenger messenger;

	private bool isBound;

	private BoundServiceConnection connection;

	/// <summary>
	/// Cleared at the start of every FindLocationService call, so a failed query leaves it empty.
	/// </summary>
	private string servicePackage = "";

	public void SendLocation(Activity activity, double latitude, double longitude, string description)
	{
		Message message = default(Message);
		// If the open or begin send throws, the method returns at once, so neither the location
		// message nor the activity fallback happens.
		if (isBound)
		{
			try
			{
				messenger.Send(Message.Obtain(null, MessageOpen, 0, 0));
			}
			catch
			{
				return;
			}
		}
		if (isBound)
		{
			try
			{
				messenger.Send(Message.Obtain(null, MessageBegin, 0, 0));
			}
			catch
			{
				return;
			}
		}
		if (isBound)
		{
			// The description and coordinates travel in the message's Data bundle under resolved
			// keys.
			Bundle data = new Bundle();
			data.PutString(StringResolver.Get(54828), description);
			data.PutDouble(StringResolver.Get(55036), longitude);
			data.PutDouble(StringResolver.Get(54989), latitude);
			message = Message.Obtain(null, MessageLocation, 0, 0);
			message.Data = data;
			try
			{
				messenger.Send(message);
			}
			catch
			{
			}
		}
		else
		{
			try
			{
				// Coordinates go through culture-dependent ToString, and one resolved substring is
				// replaced by another before they are joined. The description is URI-encoded.
				Intent intent = new Intent(StringResolver.Get(54817), Android.Net.Uri.Parse(StringResolver.Get(54887) + latitude.ToString().Replace(StringResolver.Get(54674), StringResolver.Get(54676)) + StringResolver.Get(54674) + longitude.ToString().Replace(StringResolver.Get(54674), StringResolver.Get(54676)) + StringResolver.Get(54678) + Android.Net.Uri.Encode(description) + StringResolver.Get(54664)));
				intent.AddFlags(ActivityFlags.ReorderToFront);
				intent.AddFlags(ActivityFlags.NewTask);
				activity.StartActivity(intent);
			}
			catch
			{
			}
		}
		// A failed location send is swallowed, so the end message is still attempted.
		if (isBound)
		{
			try
			{
				messenger.Send(Message.Obtain(null, MessageEnd, 0, 0));
			}
			catch
			{
			}
		}
	}

	public void FindLocationService(Activity activity)
	{
		servicePackage = "";
		try
		{
			// Only the first matching service is used. An empty result or an exception leaves
			// servicePackage empty.
			System.Collections.Generic.IList<ResolveInfo> list = activity.ApplicationContext.PackageManager.QueryIntentServices(new Intent(StringResolver.Get(54697)), 0);
			if (list.Count != 0)
			{
				servicePackage = list[0].ServiceInfo.ApplicationInfo.PackageName;
			}
		}
		catch
		{
		}
	}

	public void BindToService(Activity activity)
	{
		if (Extensions_Stringhe.IsValorizzato(servicePackage))
		{
			try
			{
				Intent intent = new Intent();
				intent.SetClassName(servicePackage, StringResolver.Get(54728));
				connection = new BoundServiceConnection(this);
				// Binding completes asynchronously, so isBound stays false until
				// OnServiceConnected runs. A SendLocation call before then takes the activity
				// fallback.
				activity.BindService(intent, connection, Bind.AutoCreate);
			}
			catch
			{
			}
		}
	}

	public void UnbindFromService(Activity activity)
	{
		// The binding stays registered after OnServiceDisconnected clears isBound, so it is
		// released whenever a connection was made.
		if (connection != null)
		{
			try
			{
				activity.UnbindService(connection);
			}
			catch
			{
			}
			isBound = false;
			connection = null;
		}
	}

	static LocationShareClient()
	{
		MessageLocation = 100;
		MessageBegin = 101;
		MessageEnd = 300;
		MessageOpen = 305;
	}

	private class BoundServiceConnection : Java.Lang.Object, IServiceConnection
	{
		private LocationShareClient owner;

		public BoundServiceConnection(LocationShareClient owner)
		{
			this.owner = owner;
		}

		public void OnServiceConnected(ComponentName name, IBinder service)
		{
			owner.messenger = new Messenger(service);
			owner.isBound = true;
		}

		public void OnServiceDisconnected(ComponentName name)
		{
			// After this, SendLocation sees isBound false and uses the activity path until a new
			// connection arrives.
			owner.messenger.Dispose();
			owner.messenger = null;
			owner.isBound = false;
		}
	}
}
