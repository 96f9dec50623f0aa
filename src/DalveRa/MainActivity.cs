using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;

using Android;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Gms.Common;
using Android.Gms.Extensions;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AndroidX.Preference;
using AndroidX.LocalBroadcastManager.Content;

using MonkeyCache.FileStore;

using Xamarin.Essentials;

using Environment = System.Environment;

using DalveRa.Classi;
using DalveRa.Location.Services;

namespace DalveRa
{
    [Activity(Label = "DalveRa", MainLauncher = false, Icon = "@drawable/Logo", Theme = "@android:style/Theme.NoTitleBar", LaunchMode = Android.Content.PM.LaunchMode.SingleTop, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]

    internal class MainActivity : Activity, ISharedPreferencesOnSharedPreferenceChangeListener
    {
        private decimal lastSentLatitude;
        private decimal lastSentLongitude;
        private decimal lastLatitude;
        private decimal lastLongitude;
        private LocationBroadcastReceiver locationReceiver;
        private LocationUpdatesService locationService;
        private LocationUpdatesServiceConnection serviceConnection;
        private bool isBound = false;
        private DateTime lastSentTime = DataOra.Blank;
        private DateTime lastPositionTime = DataOra.Blank;

        [Obsolete]
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SessionState.AppContext = global::Android.App.Application.Context;

            Barrel.ApplicationId = StringResolver.Get(33026);

            locationReceiver = new LocationBroadcastReceiver() { Owner = this };

            serviceConnection = new LocationUpdatesServiceConnection() { Owner = this };

            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);

            Android.Util.DisplayMetrics displayMetrics = this.Resources.DisplayMetrics;
            int width = displayMetrics.WidthPixels;
            int height = displayMetrics.HeightPixels;
            float xdpi = displayMetrics.Xdpi;
            float ydpi = displayMetrics.Ydpi;

            float widthInches = width / xdpi;
            float heightInches = height / ydpi;

            SessionState.ScreenInches = Math.Sqrt(widthInches * widthInches + heightInches * heightInches);

            if (width > height)
            {
                RequestedOrientation = Android.Content.PM.ScreenOrientation.Landscape;
                SessionState.Orientation = StringResolver.Get(33024);
            }
            else
            {
                RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
                SessionState.Orientation = StringResolver.Get(33081);
            }

            SetContentView(Resource.Layout.splash);

            SessionState.XDpi = xdpi;
            SessionState.YDpi = ydpi;
            SessionState.ScreenWidth = width;
            SessionState.ScreenHeight = height;

            SessionState.IsLocationEnabled = false;
            SessionState.LocationEnabledTime = DataOra.Blank;
            SessionState.Secret = "";
            SessionState.StatusChangedTime = DataOra.Blank;

            int statusBarColor = SessionState.AppContext.GetColor(Resource.Color.status_bar);

            if (Android.OS.Build.VERSION.SdkInt > BuildVersionCodes.Lollipop)
            {
                // clear FLAG_TRANSLUCENT_STATUS flag:
                Window.ClearFlags(Android.Views.WindowManagerFlags.TranslucentStatus);
                // add FLAG_DRAWS_SYSTEM_BAR_BACKGROUNDS flag to the window
                Window.AddFlags(Android.Views.WindowManagerFlags.DrawsSystemBarBackgrounds);
                // finally change the color
                Window.SetStatusBarColor(new Android.Graphics.Color(statusBarColor));
            }

            if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.M)
            {
                ThreadPool.QueueUserWorkItem(StartupWorker);
                return;
            }

            List<string> vPermissions = new List<string>();

            if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.Q)
            {
                if (CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) != Android.Content.PM.Permission.Granted)
                {
                    vPermissions.Add(Manifest.Permission.WriteExternalStorage);
                }

                if (CheckSelfPermission(Android.Manifest.Permission.Camera) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.Camera);
                }

                if (CheckSelfPermission(Manifest.Permission.AccessCoarseLocation) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.AccessCoarseLocation);
                }

                if (CheckSelfPermission(Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.AccessFineLocation);
                }

                if (CheckSelfPermission(Manifest.Permission.AccessNetworkState) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.AccessNetworkState);
                }

                if (CheckSelfPermission(Manifest.Permission.AccessWifiState) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.AccessWifiState);
                }

                if (CheckSelfPermission(Manifest.Permission.ReadPhoneState) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.ReadPhoneState);
                }
            }

            if (Android.OS.Build.VERSION.SdkInt == BuildVersionCodes.Q)
            {
                if (CheckSelfPermission(Manifest.Permission.WriteExternalStorage) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.WriteExternalStorage);
                }

                if (CheckSelfPermission(Manifest.Permission.AccessCoarseLocation) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.AccessCoarseLocation);
                }

                if (CheckSelfPermission(Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.AccessFineLocation);
                }

                if (CheckSelfPermission(Manifest.Permission.AccessNetworkState) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.AccessNetworkState);
                }

                if (CheckSelfPermission(Manifest.Permission.AccessWifiState) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.AccessWifiState);
                }

                if (CheckSelfPermission(Manifest.Permission.ReadPhoneState) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.ReadPhoneState);
                }

                if (CheckSelfPermission(StringResolver.Get(32887)) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(StringResolver.Get(32887));
                }
            }

            if ((int)Android.OS.Build.VERSION.SdkInt > 29 && (int)Android.OS.Build.VERSION.SdkInt < 33)
            {
                if (CheckSelfPermission(Manifest.Permission.WriteExternalStorage) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.WriteExternalStorage);
                }

                if (CheckSelfPermission(Manifest.Permission.AccessCoarseLocation) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.AccessCoarseLocation);
                }

                if (CheckSelfPermission(Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.AccessFineLocation);
                }

                if (CheckSelfPermission(Manifest.Permission.AccessNetworkState) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.AccessNetworkState);
                }

                if (CheckSelfPermission(Manifest.Permission.AccessWifiState) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.AccessWifiState);
                }

                if (CheckSelfPermission(Manifest.Permission.ReadPhoneState) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.ReadPhoneState);
                }
            }

            if ((int)Android.OS.Build.VERSION.SdkInt >= 33)
            {
                if (CheckSelfPermission(Manifest.Permission.WriteExternalStorage) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.WriteExternalStorage);
                }

                if (CheckSelfPermission(Manifest.Permission.AccessCoarseLocation) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.AccessCoarseLocation);
                }

                if (CheckSelfPermission(Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.AccessFineLocation);
                }

                if (CheckSelfPermission(Manifest.Permission.AccessNetworkState) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.AccessNetworkState);
                }

                if (CheckSelfPermission(Manifest.Permission.AccessWifiState) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.AccessWifiState);
                }

                if (CheckSelfPermission(Manifest.Permission.ReadMediaAudio) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.ReadMediaAudio);
                }

                if (CheckSelfPermission(Manifest.Permission.ReadMediaImages) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(Manifest.Permission.ReadMediaImages);
                }
            }

            if (vPermissions.Count > 0)
            {
                ActivityCompat.RequestPermissions(this, vPermissions.ToArray(), 0);
            }
            else
            {
                ThreadPool.QueueUserWorkItem(StartupAfterChecksWorker);
            }
        }

        [Obsolete]
        private void Startup()
        {
            DateTime vStart = DateTime.Now;

            LogUploader vUploader = new LogUploader();

            while (Dialogs.CheckConnection(this) == false || vUploader.UploadLogs() == false)
            {
                Thread.Sleep(1000);

                DateTime vStop = DateTime.Now;
                TimeSpan vTempo = vStop.Subtract(vStart);

                if (vTempo.TotalSeconds > 10)
                {
                    RunOnUiThread(ShowTimeoutLayout);
                    RunOnUiThread(ShowServerUnreachableFragment);

                    return;
                }
            }

            if (SessionState.IsLogFileProcessorStarted == false)
            {
                new LogFileProcessor().Start(this);
            }

            if (SessionState.IsPendingTripSenderStarted == false)
            {
                new PendingTripSender().Start(this);
            }

            if (SessionState.IsAlertNotifierStarted == false)
            {
                new AlertNotifier().Start(this);
            }

            if (SessionState.IsLocationWaiterStarted == false)
            {
                new LocationWaiter().Start(this);
            }

            if (SessionState.IsAlarmPlayerStarted == false)
            {
                new AlarmPlayer().Start(this);
            }

            if (IsGooglePlayServicesAvailable() == true)
            {
                ThreadPool.QueueUserWorkItem(LocationUpdatesWorker);

                SessionState.LocationSource = StringResolver.Get(34237);
                SessionState.Secret = StringResolver.Get(34237);
            }

            SessionState.IsLoginShown = true;

            while (true)
            {
                DateTime vStop = DateTime.Now;
                TimeSpan vTempo = vStop.Subtract(vStart);

                if (vTempo.TotalSeconds >= 3)
                {
                    break;
                }

                Thread.Sleep(100);
            }

            RunOnUiThread(ShowMainLayout);

            RunOnUiThread(ShowSetupFragment);

            if (IsGooglePlayServicesAvailable() == false)
            {
                // The connector's service connection arrives on the UI thread, so subscribing there,
                // where the connector is first made, cannot miss it.
                RunOnUiThread(() => LocationServiceConnector.Instance.ServiceConnected += this.OnLocationServiceConnected);

                SessionState.LocationSource = StringResolver.Get(34242);
                SessionState.Secret = StringResolver.Get(34242);
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            if (requestCode == 110)
            {
                // The camera request of a photo page goes back to the page on top.
                int[] granted = Array.ConvertAll(grantResults, g => (int)g);
                Fragment page = FragmentManager.FindFragmentById(Resource.Id.content);
                (page as ImageAttachFragment)?.OnRequestPermissionsResult(requestCode, permissions, granted);
                (page as ImageCaptureFragment)?.HandlePermissionResult(requestCode, permissions, granted);
                return;
            }
            if (Android.OS.Build.VERSION.SdkInt > BuildVersionCodes.Q)
            {
                List<string> vPermissions = new List<string>();

                if (CheckSelfPermission(StringResolver.Get(34011)) == Android.Content.PM.Permission.Denied)
                {
                    vPermissions.Add(StringResolver.Get(34011));
                }

                if (vPermissions.Count > 0)
                {
                    ActivityCompat.RequestPermissions(this, vPermissions.ToArray(), 0);
                }
                else
                {
                    ThreadPool.QueueUserWorkItem(StartupAfterPermissionWorker);
                }
            }
            else
            {
                ThreadPool.QueueUserWorkItem(StartupLegacyWorker);
            }
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
        }

        protected override void OnStart()
        {
            base.OnStart();

            PreferenceManager.GetDefaultSharedPreferences(this).RegisterOnSharedPreferenceChangeListener(this);

            BindService(new Intent(this, typeof(LocationUpdatesService)), serviceConnection, Bind.AutoCreate);
        }

        [Obsolete]
        protected override void OnResume()
        {
            base.OnResume();

            SessionState.IsInBackground = false;
            SessionState.IsBackgroundNotified = false;

            LocalBroadcastManager.GetInstance(this).UnregisterReceiver(locationReceiver);
            LocalBroadcastManager.GetInstance(this).RegisterReceiver(locationReceiver, new IntentFilter(StringResolver.Get(33797)));

            if (SessionState.HasParkedMessage == true)
            {
                RunOnUiThread(ShowSyncModeFragment);

                if ((DalveRa.Classi.Extensions_Stringhe.IsValorizzato(SessionState.ParkedMessage) == false) && (SessionState.TripChanges.Count == 0))
                {
                    // Nessun movimento
                }
                else
                {
                    if (SessionState.TripChanges.Count == 0)
                    {
                        Dialogs.ShowMessage(this, SessionState.ParkedMessage);
                    }
                    else
                    {
                        Dialogs.ShowTripChanges(this, SessionState.TripChanges);
                    }

                    SessionState.HasParkedMessage = false;
                    SessionState.ParkedMessage = "";
                    SessionState.TripChanges = new List<Structs.ModificaViaggio>();
                }
            }
        }

        protected override void OnPause()
        {
            base.OnPause();

            SessionState.IsInBackground = true;
            SessionState.IsBackgroundNotified = false;
            SessionState.HasParkedMessage = false;
            SessionState.ParkedMessage = "";
            SessionState.TripChanges = new List<Structs.ModificaViaggio>();
        }

        [Obsolete]
        protected override void OnStop()
        {
            SessionState.IsInBackground = true;
            SessionState.IsBackgroundNotified = false;
            SessionState.HasParkedMessage = false;
            SessionState.ParkedMessage = "";
            SessionState.TripChanges = new List<Structs.ModificaViaggio>();

            if (isBound == true)
            {
                UnbindService(serviceConnection);
                isBound = false;
            }

            PreferenceManager.GetDefaultSharedPreferences(this).UnregisterOnSharedPreferenceChangeListener(this);

            base.OnStop();
        }

        [Obsolete]
        public override void OnBackPressed()
        {
            if (SessionState.IsLoginShown == true)
            {
                base.OnBackPressed();
            }
        }

        /// <summary>Metodo per la cattura delle eccezioni assolutamente non gestite</summary>
        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            Exception vErrore = (Exception)args.ExceptionObject;
            string vMessaggio = vErrore.Message;
            string vSorgente = vErrore.Source + StringResolver.Get(33911) + vErrore.TargetSite;

            string vStackTrace = vErrore.StackTrace;
            Exception vErroreInterno = vErrore.InnerException;

            while (vErroreInterno != null)
            {
                vMessaggio += StringResolver.Get(33911) + vErroreInterno.Message;

                vSorgente += StringResolver.Get(33911) + vErroreInterno.Source + StringResolver.Get(33911) + vErroreInterno.TargetSite;

                vStackTrace += StringResolver.Get(33911) + vErroreInterno.StackTrace;

                vErroreInterno = vErroreInterno.InnerException;
            }

            new CrashReportSender().SendCrashReport(StringResolver.Get(35518) + SessionState.Code, StringResolver.Get(35317), StringResolver.Get(35136) + vMessaggio + StringResolver.Get(35194) + vSorgente + StringResolver.Get(35190) + vStackTrace);
        }

        /// <summary>Metodo x la ricezione della posizione</summary>
        public void OnLocationChanged(object sender, LocationChangedEventArgs e)
        {
            this.HandleLocation(e.Location);
        }

        /// <summary>Metodo chiamato quando il provider si disattiva (es. disabilitata localizzazione)</summary>
        public void OnProviderDisabled(object sender, ProviderDisabledEventArgs e)
        {
            SessionState.IsLocationEnabled = false;
            SessionState.LocationEnabledTime = DateTime.Now;
        }

        /// <summary>Metodo chiamato quando il provider si attiva (es. riabilitata localizzazione)</summary>
        public void OnProviderEnabled(object sender, ProviderEnabledEventArgs e)
        {
            SessionState.IsLocationEnabled = true;
            SessionState.LocationEnabledTime = DateTime.Now;
        }

        /// <summary>Metodo chiamato ogni volta che lo stato del provider cambia</summary>
        public void OnStatusChanged(object sender, StatusChangedEventArgs e)
        {
            SessionState.StatusChangedTime = DateTime.Now;

            SessionState.Secret = SessionState.LocationSource;
        }

        /// <summary>Metodo x la gestione della posizione</summary>
        public void HandleLocation(Android.Locations.Location location)
        {
            short vVelocita = 0;

            if (SessionState.Index == 0)
            {
                return;
            }

            if (location.Latitude == 0 && location.Longitude == 0)
            {
                return;
            }

            SessionState.Latitude = (decimal)location.Latitude;
            SessionState.Longitude = (decimal)location.Longitude;
            SessionState.PositionTimeUtc = Dialogs.GetUtcDateTime(location.Time);
            SessionState.PositionTimeCet = Dialogs.GetCetDateTime(location.Time);
            SessionState.IsLocationEnabled = true;
            SessionState.LocationEnabledTime = SessionState.PositionTimeUtc;

            if (location.HasSpeed == true)
            {
                vVelocita = Dialogs.SpeedToKmh(location.Speed);
            }
            else
            {
                if (SessionState.Latitude == 0 || SessionState.Longitude == 0 || lastLatitude == 0 || lastLongitude == 0)
                {
                    // Nessuna velocita disponibile
                }
                else
                {
                    DateTime vAdesso = DateTime.Now.ToUniversalTime();

                    TimeSpan vElapsed = vAdesso.Subtract(lastPositionTime);

                    double vTempoUltimaPosizione = vElapsed.TotalSeconds;

                    if (vTempoUltimaPosizione != 0)
                    {
                        try
                        {
                            vVelocita = (Int16)Dialogs.CalculateSpeed((double)SessionState.Latitude, (double)SessionState.Longitude, (double)lastLatitude, (double)lastLongitude, vTempoUltimaPosizione);
                        }
                        catch
                        {
                        }
                    }
                }
            }

            if (vVelocita >= 0 && vVelocita <= 150)
            {
                SessionState.Speed = vVelocita;
            }

            if (location.HasBearing == true)
            {
                SessionState.Bearing = (Int16)location.Bearing;
            }
            else
            {
                if (SessionState.Latitude == 0 || SessionState.Longitude == 0 || lastLatitude == 0 || lastLongitude == 0)
                {
                    // Nessun bearing disponibile
                }
                else
                {
                    try
                    {
                        SessionState.Bearing = (Int16)Dialogs.CalculateBearing((double)lastLatitude, (double)lastLongitude, (double)SessionState.Latitude, (double)SessionState.Longitude);
                    }
                    catch
                    {
                    }
                }
            }

            lastLatitude = SessionState.Latitude;
            lastLongitude = SessionState.Longitude;
            lastPositionTime = DateTime.Now.ToUniversalTime();

            if (Dialogs.IsSendSuspended() == true && SessionState.Revision == 0)
            {
                return;
            }

            SendPosition();
        }

        /// <summary>Metodo x la geolocalizzazione</summary>
        private void SendPosition()
        {
            if ((Extensions_Stringhe.IsValorizzato(SessionState.Token)) == true)
            {
                return;
            }

            ReportExporter vGeo = new ReportExporter();

            if (vGeo.ExportReport(this) == false)
            {
                return;
            }

            lastSentTime = DateTime.UtcNow;

            lastSentLatitude = SessionState.Latitude;
            lastSentLongitude = SessionState.Longitude;
        }

        /// <summary>Metodo x la gestione della posizione in background</summary>
        private void RequestLocationUpdates()
        {
            Looper.Prepare();

            while (locationService == null)
            {
                Thread.Sleep(100);
            }

            locationService.RequestLocationUpdates();

            Looper.Loop();
        }

        /// <summary>Metodo x la verifica dei servizi Google Play</summary>
        private bool IsGooglePlayServicesAvailable()
        {
            int vGoogleConnection = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);

            if (vGoogleConnection != ConnectionResult.Success)
            {
                if (GoogleApiAvailability.Instance.IsUserResolvableError(vGoogleConnection))
                {
                    GoogleApiAvailability.Instance.GetErrorString(vGoogleConnection);
                }

                return false;
            }

            return true;
        }

        public void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key)
        {
            if (key.Equals(StringResolver.Get(34962)) == true)
            {
            }
        }

        protected override void OnDestroy()
        {
            LocalBroadcastManager.GetInstance(this).UnregisterReceiver(locationReceiver);

            if (locationService != null)
            {
                locationService.RemoveLocationUpdates();

                locationService.StopSelf();
            }

            base.OnDestroy();
        }

        private class LocationUpdatesServiceConnection : Java.Lang.Object, IServiceConnection
        {
            private MainActivity owner;

            public MainActivity Owner
            {
                get
                {
                    return owner;
                }
                set
                {
                    owner = value;
                }
            }

            public void OnServiceConnected(Android.Content.ComponentName name, Android.OS.IBinder service)
            {
                LocationUpdatesServiceBinder vBinder = (LocationUpdatesServiceBinder)service;

                this.Owner.locationService = vBinder.GetLocationUpdatesService();
                this.Owner.isBound = true;
            }

            public void OnServiceDisconnected(Android.Content.ComponentName name)
            {
                this.Owner.locationService = null;
                this.Owner.isBound = false;
            }
        }

        private void StartupWorker(object state)
        {
            this.Startup();
        }

        private void StartupAfterChecksWorker(object state)
        {
            this.Startup();
        }

        private void ShowTimeoutLayout()
        {
            SetContentView(Resource.Layout.main);
        }

        private void ShowServerUnreachableFragment()
        {
            FragmentManager.BeginTransaction().Replace(Resource.Id.content, new ServerUnreachableFragment()).SetTransition(FragmentTransit.FragmentFade).Commit();
        }

        private void LocationUpdatesWorker(object state)
        {
            RequestLocationUpdates();
        }

        private void ShowMainLayout()
        {
            SetContentView(Resource.Layout.main);
        }

        private void ShowSetupFragment()
        {
            FragmentManager.BeginTransaction().Replace(Resource.Id.content, new SetupFragment()).SetTransition(FragmentTransit.FragmentFade).Commit();
        }

        private void OnLocationServiceConnected(object sender, BinderEventArgs e)
        {
            LocationServiceConnector.Instance.TrackingService.LocationChanged += this.OnLocationChanged;
            LocationServiceConnector.Instance.TrackingService.StatusChanged += this.OnStatusChanged;
            LocationServiceConnector.Instance.TrackingService.ProviderDisabled += this.OnProviderDisabled;
            LocationServiceConnector.Instance.TrackingService.ProviderEnabled += this.OnProviderEnabled;
        }

        private void StartupAfterPermissionWorker(object state)
        {
            this.Startup();
        }

        private void StartupLegacyWorker(object state)
        {
            this.Startup();
        }

        private void ShowSyncModeFragment()
        {
            switch (SessionState.SyncState)
            {
                case SessionState.SyncMode.Ready:
                    {
                        RunOnUiThread(ShowPrimaryFragment);
                    }
                    break;

                case SessionState.SyncMode.Idle:
                    {
                        RunOnUiThread(ShowSecondaryFragment);
                    }
                    break;

                case SessionState.SyncMode.Pending:
                    {
                        RunOnUiThread(ShowTertiaryFragment);
                    }
                    break;

                default:
                    break;
            }
        }

        private void ShowPrimaryFragment()
        {
            FragmentManager.BeginTransaction().Replace(Resource.Id.content, new PrimaryFragment()).Commit();
        }

        private void ShowSecondaryFragment()
        {
            FragmentManager.BeginTransaction().Replace(Resource.Id.content, new SecondaryFragment()).Commit();
        }

        private void ShowTertiaryFragment()
        {
            FragmentManager.BeginTransaction().Replace(Resource.Id.content, new TertiaryFragment()).Commit();
        }
    }
}
