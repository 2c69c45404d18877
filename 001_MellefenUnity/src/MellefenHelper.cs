/*
 * Bridges Unity to an Android native plugin for parking detection. StartService takes the current
 * Unity activity, gets the plugin's singleton and initializes it with that activity. Each public
 * call then sends a native request and reads back a comma-separated stats string, which is split
 * into a ParkingData record. StartService must run before either public call.
 */
using UnityEngine;

namespace Mellefen.Unity
{
    public class MellefenHelper
    {
        AndroidJavaObject mellefenRef;
        AndroidJavaObject activityContext;
        static MellefenHelper _instance;

        #region Construction
        public MellefenHelper()
        {
        }

        /// <summary>
        /// Creates the helper on first access and returns the same object afterwards.
        /// </summary>
        public static MellefenHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MellefenHelper();
                }

                return _instance;
            }
        }
        #endregion

        #region Start and private functions

        public void StartService()
        {
            // Setup runs only while no plugin reference is held, so repeated calls do nothing.
            if (mellefenRef == null)
            {
                using (var pluginClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    activityContext = pluginClass.GetStatic<AndroidJavaObject>("currentActivity");
                }

                using (var pluginClass = new AndroidJavaClass("com.privador.anagogintegrationwraffer.PluginHelper"))
                {
                    if (pluginClass != null)
                    {
                        mellefenRef = pluginClass.CallStatic<AndroidJavaObject>("instance");
                        // Init receives the activity fetched just above, so the two blocks must
                        // stay in this order.
                        mellefenRef.Call("Init", activityContext);
                    }
                }
            }

        }

        ParkingData GetParkingDataStats()
        {
            string _data = mellefenRef.Call<string>("GetParkingDataStats");
            ParkingData parkingData = new ParkingData();
            // Expects at least four fields; for "a,b,c,d", latitude is "a" and duration is "d",
            // and any extra fields are ignored.
            if (!string.IsNullOrEmpty(_data))
            {
                string[] fields = _data.Split(',');
                parkingData.latitude = fields[0];
                parkingData.longitude = fields[1];
                parkingData.accuracy = fields[2];
                parkingData.duration = fields[3];
                return parkingData;
            }
            else
                Debug.LogError("Mellefen SDK : Parking data is Empty or Null");

            // With an empty or null string, all four fields of the returned record stay null.
            return parkingData;
        }
        #endregion

        #region Public methods

        public ParkingData GetParkingUpdate()
        {
            // The native request runs first, so the stats read afterwards reflect this update.
            // StartService must have run, or mellefenRef is still null.
            mellefenRef.Call("GetParkingUpdate");
            return GetParkingDataStats();
        }

        public ParkingData GetFakeParking()
        {
            // Same request-then-read order as GetParkingUpdate, but asks the plugin for a fake
            // parking event.
            mellefenRef.Call("GetFakeParking");
            return GetParkingDataStats();
        }
        #endregion

        #region Helper classes

        /// <summary>
        /// Holds the raw text of each field, with no parsing into numbers.
        /// </summary>
        public class ParkingData
        {
            public string latitude;
            public string longitude;
            public string accuracy;
            public string duration;
        }

        #endregion

    }
}
