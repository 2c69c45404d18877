/*
 * Holds the plugin's settings as a ScriptableObject asset. These are the per-network enable
 * switches, a set of Is…Opened flags, and app IDs, keys, placement and zone names for each
 * platform, plus IAP products, achievements and leaderboards. AdManager.Init loads the asset with
 * Resources.Load under NAME and keeps it as _adids, from which the networks read their IDs. The
 * getters without a platform suffix return Android or platform-independent fields and never check
 * the running platform, so iOS and Amazon values are reachable only through their fields.
 */
using System.Collections.Generic;

using UnityEngine;



namespace PluginManager.Ads
{
	/// <summary>
	/// Unity serializes the public fields of a ScriptableObject, so values edited here are saved in
	/// the asset and restored when it loads.
	/// </summary>
	[System.Serializable]
	public class ADIDS : ScriptableObject
	{
		public bool pluginPathToAsset;

		/// <summary>
		/// Each enable flag is also exposed by a matching Enable… property that reads and writes
		/// this same field.
		/// </summary>
		public bool enableAdmob;
		public bool enableChartboost;
		public bool enableAdcolony;
		public bool enableInMobi;
		public bool enableUnityAds;
		public bool enableMobVista;
		public bool enableVungle;
		public bool enableAdapter;
		public bool enablePokkt;
		public bool enableStartApp;
		public bool enableMobfox;
		public bool enableZedo;
		public bool enableZapr;
		public bool enableFacebookAds;
		public bool enableIronSource;

		/// <summary>
		/// These flags are only stored and loaded with the asset, and no getter wraps them.
		/// </summary>
		public bool IsAdmobSettingsOpened;
		public bool IsAdmobIOSSettingsOpened;
		public bool IsAdmobANDROIDSettingsOpened;
		public bool IsUnityAdsSettingsOpened;
		public bool IsInmobiSettingsOpened;
		public bool IsInmobiIOSSettingsOpened;
		public bool IsInmobiANDROIDSettingsOpened;
		public bool IsChartboostSettingsOpened;
		public bool IsChartboostIOSSettingsOpened;
		public bool IsChartboostAndroidSettingsOpened;
		public bool IsADColonySettingsOpened;
		public bool IsADColonyIOSSettingsOpened;
		public bool IsADColonyAndroidSettingsOpened;
		public bool IsMobVistaSettingsOpened;
		public bool IsVungleSettingsOpened;
		public bool IsAdapterSettingsOpened;
		public bool IsPokktSettingsOpened;
		public bool IsPokktAndroidSettingsOpened;
		public bool IsPokktIOSSettingsOpened;
		public bool IsStartAppSettingOpened;
		public bool IsMobfoxSettingOpened;
		public bool IsZaprSettingOpened;
		public bool IsFacebookAdSettingOpened;
		public bool IsIronSourceSettingOpened;

		[SerializeField]
		public string ChartboostAppIdIOS;
		public string ChartboostAppSignatureIOS;
		public string ChartboostAppIdAndroid;
		public string ChartboostAppSignatureAndroid;
		public string ChartboostAppIdAmazon;
		public string ChartboostAppSignatureAmazon;

		public bool activateRegularInterstitial_ADCOLONY;
		public bool activateRewardedVideo_ADCOLONY;

		/// <summary>
		/// The iOS MobVista units have no platform-neutral getter. MobVistaInterstitialUnitId and
		/// MobVistaVideoInterstitialUnitId return the Android units.
		/// </summary>
		public string mobVistaInterstitialUnitIOS;
		public bool serveOnlyMVVideoInterstitial;
		public string mobVistaVideoInterstitialUnitIOS;

		/// <summary>
		/// NormetixAddappter compares incoming placement names against these IDs. If the
		/// interstitial and reward IDs are equal, the interstitial branch always wins.
		/// </summary>
		public string adapterBannerID;
		public string adapterInterstitialID;
		public string adapterRewardVideoID;

		/// <summary>
		/// Pokkt keeps an ID, a key and two screen names for each platform, and the Pokkt getters
		/// return the four Android values.
		/// </summary>
		public string pokktAppIdAndroid;
		public string pokktAppIdIOS;
		public string pokktSecurityKeyAndroid;
		public string pokktSecurityKeyIOS;
		public string pokktInterstitialScreenNameAndroid;
		public string pokktInterstitialScreenNameIOS;
		public string pokktVideoScreenNameAndroid;
		public string pokktVideoScreenNameIOS;

		/// <summary>
		/// These are stored per platform with no getter, unlike most networks here.
		/// </summary>
		public string startAppIdAndroid;
		public string startAppIdIOS;

		/// <summary>
		/// Mobfox placements are stored as one hash string per format, and mobfoxBannerSize is a
		/// plain Vector4 with no getter.
		/// </summary>
		public string mobfoxBannerHash;
		public string mobfoxInterstitialHash;
		public string mobfoxNativeHash;
		public Vector4 mobfoxBannerSize;

		/// <summary>
		/// Zedo is configured by a single URL rather than by per-platform IDs.
		/// </summary>
		public string zedoAdConfigURL;

		public string zaprIntestitialUnitID;
		public string zaprVideoUnitID;

		/// <summary>
		/// NormetixFbAds reads these when it first builds its ad objects. Changing them later has
		/// no effect on objects already created.
		/// </summary>
		public string facebookRewardVideoAdId;
		public string facebookInterstitialAdId;

		/// <summary>
		/// One key with no platform variant.
		/// </summary>
		public string ironSourceAppKey;

		/// <summary>
		/// IAP settings are a public key string and two switches, one for Prime31 and one for Unity
		/// IAP, and ProductIAPList below lists the products.
		/// </summary>
		public string iapPublicKey;
		public bool EnablePrime31IAP;
		public bool EnableUnityIAP;
		public bool IsIAPSettingOpened;

		public bool enableGPGS;

		/// <summary>
		/// AdMob IDs start empty, and admobBannerID, admobInterstitialID and admobRewardedVideoID
		/// return the ANDROID set.
		/// </summary>
		public string AdmobBannerIdIOS = string.Empty;
		public string AdmobInterstitialIdIOS = string.Empty;
		public string AdmobRewardedVideoIdIOS = string.Empty;

		[SerializeField]
		public string AdmobBannerIdANDROID = string.Empty;
		public string AdmobInterstitialIdANDROID = string.Empty;
		public string AdmobRewardedVideoIdANDROID = string.Empty;

		/// <summary>
		/// inMobiAccountID has one value for both platforms, while the banner, interstitial and
		/// rewarded IDs come per platform. inMobiBannerID and its siblings return the ANDROID ones.
		/// </summary>
		public string inMobiAccountID = "YOUR_INMOBI_ACCOUNT_ID";
		public string InMobiBannerIdIOS = "YOUR_INMOBI_BANNER_ID_IOS";
		public string InMobiInterstitialIdIOS = "YOUR_INMOBI_INTERSTITIAL_ID_IOS";
		public string InMobiRewardedVideoIdIOS = "YOUR_INMOBI_REWARDED_VIDEO_ID_IOS";
		public string InMobiBannerIdANDROID = "YOUR_INMOBI_BANNER_ID_ANDROID";
		public string InMobiInterstitialIdANDROID = "YOUR_INMOBI_INTERSTITIAL_ID_ANDROID";
		public string InMobiRewardedVideoIdANDROID = "YOUR_INMOBI_REWARDED_VIDEO_ID_ANDROID";

		/// <summary>
		/// Zone names default to interstitial and rewardedVideo for both platforms, and
		/// unityAdsGameID returns gameIdAndroid.
		/// </summary>
		public string interstitialZoneUnityAds = "interstitial";
		public string rewardedVideoZoneUnityAds = "rewardedVideo";
		public string gameIdIOS = "YOUR_UNITY_ADS_GAME_ID_IOS";
		public string gameIdAndroid = "YOUR_UNITY_ADS_GAME_ID_ANDROID";

		public string version = "1.1";

		/// <summary>
		/// Each AdColony zone has a KEY and an ID per platform. The ADCOLONY_ getters return the
		/// ANDROID values, and the app ID follows the same rule.
		/// </summary>
		public string AdColonyAppID_iOS = "YOUR_ADCOLONY_APP_ID_IOS";
		public string AdColonyAppID_ANDROID = "YOUR_ADCOLONY_APP_ID_ANDROID";
		public string AdColonyInterstitialVideoZoneKEY_iOS = "VideoZone1";
		public string AdColonyInterstitialVideoZoneID_iOS = "YOUR_ADCOLONY_INTERSTITIAL_ZONE_ID_IOS";
		public string AdColonyInterstitialVideoZoneKEY_ANDROID = "VideoZone1";
		public string AdColonyInterstitialVideoZoneID_ANDROID = "YOUR_ADCOLONY_INTERSTITIAL_ZONE_ID_ANDROID";
		public string AdColonyRewardedVideoZoneKEY_iOS = "V4VCZone1";
		public string AdColonyRewardedVideoZoneID_iOS = "YOUR_ADCOLONY_REWARDED_ZONE_ID_IOS";
		public string AdColonyRewardedVideoZoneKEY_ANDROID = "V4VCZone1";
		public string AdColonyRewardedVideoZoneID_ANDROID = "YOUR_ADCOLONY_REWARDED_ZONE_ID_ANDROID";

		/// <summary>
		/// MobVistaAppID and MobVistaAPIKey return the Android app ID and API key.
		/// </summary>
		public string mobVistaIOSAppID = "YOUR_MOBVISTA_APP_ID";
		public string mobVistaAndroidAppID = "YOUR_MOBVISTA_APP_ID";
		public string mobVistaIOSApiKey = "YOUR_MOBVISTA_API_KEY";
		public string mobVistaAndroidApiKey = "YOUR_MOBVISTA_API_KEY";
		public string mobVistaRewardUnitIDForAndroid = "YOUR_MOBVISTA_REWARD_UNIT_ID_ANDROID";
		public string mobVistaRewardIDForAndroid = "YOUR_MOBVISTA_REWARD_ID_ANDROID";
		public string mobVistaRewardUnitIDForIOS = "YOUR_MOBVISTA_REWARD_UNIT_ID_IOS";
		public string mobVistaRewardIDForIOS = "YOUR_MOBVISTA_REWARD_ID_IOS";
		public string mobVistaInterstitialUnitAndroid = "YOUR_MOBVISTA_INTERSTITIAL_UNIT_ANDROID";
		public string mobVistaVideoInterstitialUnitAndroid = "YOUR_MOBVISTA_VIDEO_INTERSTITIAL_UNIT_ANDROID";

		/// <summary>
		/// Vungle has one app ID, which VungleAppID returns on every platform.
		/// </summary>
		public string vungleAppID = string.Empty;

		/// <summary>
		/// Inline initialization means a newly created instance starts with empty lists, not null
		/// ones.
		/// </summary>
		public List<ProductIAP> ProductIAPList = new List<ProductIAP>();
		public List<NonIncremantalAchievement> NonIncrementalAchievementList = new List<NonIncremantalAchievement>();
		public List<IncremantalAchievement> IncrementalAchievementList = new List<IncremantalAchievement>();
		public List<LeaderBoard> LeaderboardList = new List<LeaderBoard>();

		/// <summary>
		/// NAME is the key that AdManager passes to Resources.Load, and PATH and NAME together form
		/// PathToAsset.
		/// </summary>
		public static readonly string PATH = "Assets/PluginManager/";
		public static readonly string NAME = "PluginManagerSettings";

		/// <summary>
		/// The field and this property change the same stored value, so the asset records whichever
		/// was set last.
		/// </summary>
		public bool EnableAdmob {
			get {
				return enableAdmob;
			}
			set {
				enableAdmob = value;
			}
		}

		public bool EnableChartboost {
			get {
				return enableChartboost;
			}
			set {
				enableChartboost = value;
			}
		}

		public bool EnableAdcolony {
			get {
				return enableAdcolony;
			}
			set {
				enableAdcolony = value;
			}
		}

		public bool EnableInMobi {
			get {
				return enableInMobi;
			}
			set {
				enableInMobi = value;
			}
		}

		public bool EnableUnityAds {
			get {
				return enableUnityAds;
			}
			set {
				enableUnityAds = value;
			}
		}

		public bool EnableMobVista {
			get {
				return enableMobVista;
			}
			set {
				enableMobVista = value;
			}
		}

		public bool EnableVungle {
			get {
				return enableVungle;
			}
			set {
				enableVungle = value;
			}
		}

		public bool EnableAdapter {
			get {
				return enableAdapter;
			}
			set {
				enableAdapter = value;
			}
		}

		public bool EnablePokkt {
			get {
				return enablePokkt;
			}
			set {
				enablePokkt = value;
			}
		}

		public bool EnableStartApp {
			get {
				return enableStartApp;
			}
			set {
				enableStartApp = value;
			}
		}

		public bool EnableMobfox {
			get {
				return enableMobfox;
			}
			set {
				enableMobfox = value;
			}
		}

		public bool EnableZedo {
			get {
				return enableZedo;
			}
			set {
				enableZedo = value;
			}
		}

		public bool EnableZapr {
			get {
				return enableZapr;
			}
			set {
				enableZapr = value;
			}
		}

		public bool EnableFacebookAds {
			get {
				return enableFacebookAds;
			}
			set {
				enableFacebookAds = value;
			}
		}

		public bool EnableIronSource {
			get {
				return enableIronSource;
			}
			set {
				enableIronSource = value;
			}
		}

		/// <summary>
		/// From here down to PokktVideoScreenName, each property is read-only and returns a stored
		/// field without checking the running platform.
		/// </summary>
		public string ChartboostAppId {
			get {
				return ChartboostAppIdAndroid;
			}
		}

		public string ChartboostAppSignature {
			get {
				return ChartboostAppSignatureAndroid;
			}
		}

		public string admobBannerID {
			get {
				return AdmobBannerIdANDROID;
			}
		}

		public string admobInterstitialID {
			get {
				return AdmobInterstitialIdANDROID;
			}
		}

		public string admobRewardedVideoID {
			get {
				return AdmobRewardedVideoIdANDROID;
			}
		}

		public string inMobiBannerID {
			get {
				return InMobiBannerIdANDROID;
			}
		}

		public string inMobiInterstitialID {
			get {
				return InMobiInterstitialIdANDROID;
			}
		}

		public string inMobiRewardedVideoID {
			get {
				return InMobiRewardedVideoIdANDROID;
			}
		}

		public string unityAdsGameID {
			get {
				return gameIdAndroid;
			}
		}

		public string ADCOLONY_appId {
			get {
				return AdColonyAppID_ANDROID;
			}
		}

		public string ADCOLONY_InterstitialVideoZoneKEY {
			get {
				return AdColonyInterstitialVideoZoneKEY_ANDROID;
			}
		}

		public string ADCOLONY_InterstitialVideoZoneID {
			get {
				return AdColonyInterstitialVideoZoneID_ANDROID;
			}
		}

		public string ADCOLONY_RewardedVideoZoneID {
			get {
				return AdColonyRewardedVideoZoneID_ANDROID;
			}
		}

		public string ADCOLONY_RewardedVideoZoneKEY {
			get {
				return AdColonyRewardedVideoZoneKEY_ANDROID;
			}
		}

		/// <summary>
		/// The video getters use the reward fields: MobVistaVideoUnitId is
		/// mobVistaRewardUnitIDForAndroid and MobVistaVideoRewardId is mobVistaRewardIDForAndroid,
		/// not the video-interstitial unit.
		/// </summary>
		public string MobVistaVideoUnitId {
			get {
				return mobVistaRewardUnitIDForAndroid;
			}
		}

		public string MobVistaVideoRewardId {
			get {
				return mobVistaRewardIDForAndroid;
			}
		}

		public string MobVistaAppID {
			get {
				return mobVistaAndroidAppID;
			}
		}

		public string MobVistaAPIKey {
			get {
				return mobVistaAndroidApiKey;
			}
		}

		public string MobVistaInterstitialUnitId {
			get {
				return mobVistaInterstitialUnitAndroid;
			}
		}

		public string MobVistaVideoInterstitialUnitId {
			get {
				return mobVistaVideoInterstitialUnitAndroid;
			}
		}

		public string VungleAppID {
			get {
				return vungleAppID;
			}
		}

		public string PokktAppId {
			get {
				return pokktAppIdAndroid;
			}
		}

		public string PokktSecurityKey {
			get {
				return pokktSecurityKeyAndroid;
			}
		}

		public string PokktInterstitialScreenName {
			get {
				return pokktInterstitialScreenNameAndroid;
			}
		}

		public string PokktVideoScreenName {
			get {
				return pokktVideoScreenNameAndroid;
			}
		}

		/// <summary>
		/// EnableGPGS is the one read-write property after the getters, and it wraps enableGPGS.
		/// </summary>
		public bool EnableGPGS {
			get {
				return enableGPGS;
			}
			set {
				enableGPGS = value;
			}
		}

		/// <summary>
		/// Evaluates to Assets/PluginManager/PluginManagerSettings.asset with the current PATH and
		/// NAME.
		/// </summary>
		private static string PathToAsset {
			get {
				return PATH + NAME + ".asset";
			}
		}
	}
}
