// Stand-in for the Tune SDK's Tune class (outside library, install attribution): records each call
// in the log instead of reporting it.
using UnityEngine;

namespace TuneSDK
{
	public static class Tune
	{
		static string advertiser;

		public static void Init(string advertiserId, string conversionKey)
		{
			advertiser = advertiserId;
			Debug.Log("Tune: initialised for advertiser " + advertiserId);
		}

		public static void MeasureSession()
		{
			Debug.Log(advertiser == null ? "Tune: session not measured before Init" : "Tune: session measured for advertiser " + advertiser);
		}
	}
}
