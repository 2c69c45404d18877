/*
 * Provides one shared instance, created on the first read of Instance. Its interstitial methods do
 * nothing and IsInterstitialAvailable always returns false, so callers never get an interstitial.
 */
using UnityEngine;


namespace MeldeLia
{
	public class NormetixAppnext 
	{
		private static NormetixAppnext instance;

		public static NormetixAppnext Instance
		{

			get
			{
				if (instance == null)
				{
					instance = new NormetixAppnext();


				}

				return instance;
			}
		}

		



		void OnDisable()
		{
			


		}

		
		public void InitInterstitial(string placementID)
		{

			
		}

        

        private void LoadInterstital()
		{
			


		}

		
		public bool IsInterstitialAvailable
		{
			get
			{
				


				return false;
			}
		}

		public void ShowInterstitial()
		{


		}

	
	}
}
