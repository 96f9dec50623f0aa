using System;
using Android.OS;
using Android.Util;

namespace DalveRa.Location.Services
{
    public class LocationUpdatesServiceBinder : Binder
    {
        private readonly LocationUpdatesService _LocationUpdatesService;
        public LocationUpdatesServiceBinder(LocationUpdatesService service)
        {
            _LocationUpdatesService = service;
        }
        //
        public LocationUpdatesService GetLocationUpdatesService()
        { return _LocationUpdatesService; }
    }
    public class GetLastLocationOnCompleteListener : Java.Lang.Object, 
                                    Android.Gms.Tasks.IOnCompleteListener
    {
        public LocationUpdatesService Service { get; set; }

        public void OnComplete(Android.Gms.Tasks.Task task)
        {
            // Quando va a buon fine ritorno la Posizione
            if (task.IsSuccessful && task.Result != null)
            {
                Service.Location = (Android.Locations.Location)task.Result;
            }
            else
            {
                // Quando no vado nel LOG
                Log.Warn(  Service.Tag, 
                            "Failed to get location."
                        );
            }
        }
    }
}
