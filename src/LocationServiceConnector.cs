using System;
using Android.OS;
using DalveRa.Location.Services;
using Android.Runtime;

internal class LocationServiceConnector
{
    public event EventHandler<BinderEventArgs> ServiceConnected;

    protected LocationServiceConnection serviceConnection;
    public LocationTrackingService TrackingService
    {
        get
        {
            if (this.serviceConnection.ServiceBinder == null)
            {
                throw new Exception("The UpdatesService is still connection callback is null");
            }
            return this.serviceConnection.ServiceBinder.Service;
        }
    }

    private static LocationServiceConnector instance = new LocationServiceConnector();
    public static LocationServiceConnector Instance
    {
        get
        {
            return instance;
        }
    }
    //----------------------------------------------------------------
    //      Constructor
    //----------------------------------------------------------------
    protected LocationServiceConnector() : base()
    {
        if (this.ServiceConnected == null)
        {
            this.ServiceConnected = delegate (object sender, BinderEventArgs e) { };
        }

        // Avvio del Servizio Foreground
        System.Threading.Tasks.Task.Factory.StartNew(() => this.ThreadForegroundService());
    }
    //----------------------------------------------------------------
    //     Thread per Avvio del Servizio
    //----------------------------------------------------------------
    private void ThreadForegroundService()
    {
        // Avvio il Servizio
        if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
        {
            Android.App.Application.Context.StartForegroundService(new Android.Content.Intent(Android.App.Application.Context, typeof(LocationTrackingService)));
        }
        else
        {
            Android.App.Application.Context.StartService(new Android.Content.Intent(Android.App.Application.Context, typeof(LocationTrackingService)));
        }

        // Inizializzo il Task per LocationUpdate
        this.serviceConnection = new LocationServiceConnection(null);
        this.serviceConnection.BinderReceived += this.serviceConnection_BinderReceived;
        // Avvio il Binding
        Android.Content.Intent v_intentLocationServiceBinding = new Android.Content.Intent(Android.App.Application.Context, typeof(LocationTrackingService));
        Android.App.Application.Context.BindService(v_intentLocationServiceBinding, this.serviceConnection, Android.Content.Bind.AutoCreate);
    }
    private void serviceConnection_BinderReceived(
                        object sender,
                        BinderEventArgs e
                )
    {
        // Relay the event from the connection object.
        // Relay l'evento dall'oggetto di connessione.
        this.ServiceConnected(this, e);
    }
}
