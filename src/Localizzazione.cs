using System;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Runtime;

/// <summary> 
/// Questo servizio serve ad aggiornare la posizione 
/// </summary>
[Service]
class LocationTrackingService : Service, ILocationListener
{

    #region"Eventi"

    public event EventHandler<LocationChangedEventArgs> LocationChanged = delegate { };
    public event EventHandler<ProviderDisabledEventArgs> ProviderDisabled = delegate { };
    public event EventHandler<ProviderEnabledEventArgs> ProviderEnabled = delegate { };
    public event EventHandler<StatusChangedEventArgs> StatusChanged = delegate { };

    #endregion

    #region "Proprieta'"

    protected LocationManager SystemLocationManager;
    private IBinder oBinder;
	private string idChannel = "locationUpdatesChannel";
	private string nameCHannel = "locationUpdatesChannel";

	#endregion
	/// <summary> 
	/// Costruttore 
	/// </summary>
	public LocationTrackingService()
    {
        SystemLocationManager = Android.App.Application.Context.GetSystemService(Android.Content.Context.LocationService) as LocationManager;
    }

    [Obsolete]
    public override void OnCreate()
    {
        base.OnCreate();
        if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
        {
            ((NotificationManager)GetSystemService(NotificationService)).CreateNotificationChannel(CreateNotificationChannel());
            StartForeground(1, CreateNotification());
        }
    }

	private NotificationChannel CreateNotificationChannel()
	{
		return new NotificationChannel(idChannel, nameCHannel, NotificationImportance.None) { LightColor = 17170459, LockscreenVisibility = NotificationVisibility.Public };
	}

	private Android.App.Notification CreateNotification()
    {
		return new Android.App.Notification.Builder(this, idChannel).Build();
	}

	/// <summary> 
	/// Intercetta lo start del servireo 
	/// </summary>
	/// <param name="intent"></param>
	/// <param name="flags"></param>
	/// <param name="startId"></param>
	/// <returns></returns>
	public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
    {
        return  StartCommandResult.Sticky;
    }

    /// <summary> 
    /// Intercetta il bind da parte del service manager 
    /// </summary>
    /// <param name="intent"></param>
    /// <returns></returns>
    public override Android.OS.IBinder OnBind(Intent intent)
    {
        oBinder = new LocationServiceBinder(this);
        return oBinder;
    }


    /// <summary> 
    /// Attiva il servizio di localizzazione 
    /// </summary>
    public void StartLocationUpdates()
    {
        float minDistance = 0;

        // quale tipo di Provider usare GPS o telefonico ? 
        Criteria criteria = new Criteria()
        {
            Accuracy = Accuracy.NoRequirement,
            BearingAccuracy = Accuracy.NoRequirement,
            BearingRequired = true,
            PowerRequirement = Power.NoRequirement,
            SpeedAccuracy = Accuracy.NoRequirement,
            SpeedRequired = true
        };

        string provider = SystemLocationManager.GetBestProvider(criteria, true);

        try
        {
            int updateIntervalInSecs = 120;
            SystemLocationManager.RequestLocationUpdates(provider, updateIntervalInSecs * 1000, minDistance, this);
        }
        catch
        {
        }
    }

    public void Unused()
    {

    }

    /// <summary> 
    /// Distrugge il servizio 
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary> 
    /// intercetta il cambiamento della localizzazione 
    /// </summary>
    /// <param name="location"></param>
    public void OnLocationChanged(Android.Locations.Location location)
    {
        LocationChanged(this, new LocationChangedEventArgs(location));
       
	}

    /// <summary> 
    /// intercetta la disattivazione del provider 
    /// </summary>
    /// <param name="provider"></param>
    public void OnProviderDisabled(string provider)
    {
        ProviderDisabled(this, new ProviderDisabledEventArgs(provider));
    }

    /// <summary> 
    /// intercetta l'attivazione del provider 
    /// </summary>
    /// <param name="provider"></param>
    public void OnProviderEnabled(string provider)
    {
        ProviderEnabled(this, new ProviderEnabledEventArgs(provider));
    }

    /// <summary> 
    /// intercetta il cambiamento di stato del provider 
    /// </summary>
    /// <param name="provider"></param>
    /// <param name="status"></param>
    /// <param name="extras"></param>
    public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
    {
        StatusChanged(this, new StatusChangedEventArgs(provider, status, extras));
    }
}


internal class LocationServiceBinder : Binder
{
    public LocationServiceBinder(LocationTrackingService service)
    {
        this.Owner = service;
    }

    protected LocationTrackingService Owner;

    public LocationTrackingService Service
    {
        get { return Owner; }
    }

    private bool m_isBound;
    public bool IsConnected
    {
        get { return m_isBound; }
        set { m_isBound = value; }
    }

}

/// <summary> 
/// Gestore della connessione di un servizio 
/// </summary>
internal class LocationServiceConnection : Java.Lang.Object, IServiceConnection
{
    public event EventHandler<BinderEventArgs> BinderReceived = delegate { };

    protected LocationServiceBinder BoundService;

    public LocationServiceBinder ServiceBinder
    {
        get { return BoundService; }
        set { BoundService = value; }
    }

    public LocationServiceConnection(LocationServiceBinder binder)
    {
        if (binder != null)
        {
            this.BoundService = binder;
        }
    }

    /// <summary> 
    /// Intercetta la connessione del servizio 
    /// </summary>
    /// <param name="name"></param>
    /// <param name="service"></param>
    public void OnServiceConnected(ComponentName name, IBinder service)
    {
        LocationServiceBinder serviceBinder = service as LocationServiceBinder;
        if (serviceBinder != null)
        {
            this.BoundService = serviceBinder;
            this.BoundService.IsConnected = true;
            // trasmette la notizia 
            this.BinderReceived(this, new BinderEventArgs() { Binder = service });
            // attiva il servizio di localizzazione 
            serviceBinder.Service.StartLocationUpdates();
        }
    }

    /// <summary> 
    /// Intercetta la disconnessione del servizio 
    /// </summary>
    /// <param name="name"></param>
    public void OnServiceDisconnected(ComponentName name)
    {
        this.BoundService.IsConnected = false;
    }
}

/// <summary> 
/// Per la notizia della connessione del service alla Activity 
/// </summary>
internal class BinderEventArgs : EventArgs
{
    public IBinder Binder { get; set; }
}
