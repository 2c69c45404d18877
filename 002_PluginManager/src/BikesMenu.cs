/*
 * Drives a bike-selection screen that stays locked until a remote asset bundle is present, then
 * lets the player browse, inspect and buy bikes. OnEnable either shows the download button or,
 * when a bundle URL was saved earlier, starts DownloadAssetBundle, which may first run ReadLinks
 * to fetch the bundle URL and version from a JSON config. If the bundle is already cached the UI
 * unlocks at once; otherwise GameManager downloads it and reports progress through
 * OnDowlingBundle, which unlocks the UI on completion and saves the URL. Once unlocked, Update
 * polls the circular scroll and refreshes the title, stats, image and buttons when the selection
 * changes.
 */
using System;
using System.Collections;
using UnityEngine;
using Privador;
using UnityEngine.UI;
using Privador.UI;
using System.Text;
using SimpleJSON;
using static Privador.UI.UIEnums;

public class BikesMenu : MonoBehaviour
{
    CircularScroll bikeScroll;
    CircularItem selectedItem;
    Image selectedBikeImage;
    Text bikeTitle;
    bool _isBikeModeDownloaded;

    /// <summary>
    /// Static, so it is shared by every instance of the menu; Awake reads it to reattach the
    /// progress callback when a new instance appears while a download is still running.
    /// </summary>
    private static bool _isDlownloadingBundle = false;
    private WWW _www;
    private Button _downloadButton;
    private GameObject _downloadErrorMsg, _downloadProgress;
    private Image _progressFiller;
    private Text _progressPercentTxt;
    Text _bikeTitle;
    GameObject _bikeModeLockedObj, _bikeModeUnlockedObj, _verifyingGO;
    string _configURL = "http://static.example/game/config.json";
    JSONNode _assetBundleData;
    Button _bikePlay;
    Button _bikeBuy;
    string _bundleURL = string.Empty;
    int _bundleVersion = -1;
    /// <summary>
    /// Key under which the progress callback is registered, so a later instance can swap in its own
    /// handler through UpdateCallBack.
    /// </summary>
    string _assetBundleDownloadCallbackKey = "B@M@Download";

    /// <summary>
    /// Bot names for ranks 1 to 10 of the bots panel; entry i-1 is shown in the row for rank i.
    /// </summary>
    private string[] bikers = { "DADA", "VEERU", "GOPI", "YUVI", "DHAM", "RINTU", "BITTU", "GORI", "RAKHI", "ABHI" };
    void Awake()
    {
        _bikeModeLockedObj = GlobalHelper.FindChildGameObject(transform, "BikeModeLocked", true);
        _bikeModeUnlockedObj = GlobalHelper.FindChildGameObject(transform, "BikeModeUnlocked", true);
        _downloadButton = GlobalHelper.FindChildGameObject(transform, "DownloadDragRaceBundle", true).GetComponent<Button>();
        _downloadErrorMsg = GlobalHelper.FindChildGameObject(transform, "DownloadErrorTxt", true);
        _downloadProgress = GlobalHelper.FindChildGameObject(transform, "DownloadProgress", true);
        _progressFiller = GlobalHelper.FindChildGameObject(transform, "DownloadFill", true).GetComponent<Image>();
        _verifyingGO = GlobalHelper.FindChildGameObject(transform, "Verifying", true);
        _progressPercentTxt = GlobalHelper.FindChildGameObject(transform, "DownloadProgressTxt", true).GetComponent<Text>();
        _bikeTitle = GlobalHelper.FindChildGameObject(transform, "bikeTitle", true).GetComponent<Text>();
        _bikePlay = GlobalHelper.FindChildGameObject(transform, "BikePlay", true).GetComponent<Button>();
        _bikeBuy = GlobalHelper.FindChildGameObject(transform, "BikeBuy", true).GetComponent<Button>();
        bikeTitle = GlobalHelper.FindChildGameObject(transform, "bikeTitle", true).GetComponent<Text>();
        // Seeds the unlock record on first run so later reads always find a value.
        if (!SaveManager.HasKey("B@UnLocked"))
        {
            SaveManager.SetString("B@UnLocked", "1_0_0_0_0");
        }
        if (_isDlownloadingBundle)
        {
            AssetBundleManager.UpdateCallBack(_assetBundleDownloadCallbackKey, OnDowlingBundle);
        }
    }

    void OnEnable()
    {
        // OnDowlingBundle saves this key only when a download completes, so its absence means the
        // player must press the download button first.
        if (!SaveManager.HasKey("B@Mode@BundleURL"))
        {
            _bikeModeLockedObj.SetActive(true);
            _downloadButton.gameObject.SetActive(true);
            _verifyingGO.SetActive(false);
        }
        else
        {
            _bikeModeLockedObj.SetActive(true);
            // A bundle was fetched before, so the fetch restarts on its own; DownloadAssetBundle
            // unlocks at once if the bundle is still cached.
            StartDownloadingBundle();
        }
    }

    void UpdateBikeDescription(float prop1, float prop2, float prop3)
    {
        GlobalHelper.FindChildGameObject(transform, "prop1", true).GetComponent<Slider>().value = prop1;
        GlobalHelper.FindChildGameObject(transform, "prop2", true).GetComponent<Slider>().value = prop2;
        GlobalHelper.FindChildGameObject(transform, "prop3", true).GetComponent<Slider>().value = prop3;
    }

    void UpdateBotPanel(int userrank)
    {
        GameObject BotsPanel = GlobalHelper.FindChildGameObject(transform, "BotsPanel", true);
        if (BotsPanel != null)
        {
            // Rows are children named "0" to "10": row 0 is the header, rows 1 to 10 show
            // bikers[i-1]; rows that are not found are skipped.
            for (int i = 0; i < bikers.Length + 1; i++)
            {
                GameObject arrow = GlobalHelper.FindChildGameObject(BotsPanel.transform, "" + i, true);
                if (arrow != null)
                {
                    Text name = GlobalHelper.FindChildGameObject(arrow.transform, "Name", false).GetComponent<Text>();
                    Text rank = GlobalHelper.FindChildGameObject(arrow.transform, "Score", false).GetComponent<Text>();
                    if (i == 0)
                    {
                        name.text = TextUtils.Get(Locale.OPPONENT);
                        rank.text = TextUtils.Get(Locale.RANK);
                    }
                    else
                    {
                        if (userrank > i)
                        {
                            name.color = Color.white;
                            rank.color = Color.white;
                        }
                        else if (userrank == i)
                        {
                            name.color = Color.red;
                            rank.color = Color.red;
                        }
                        else
                        {
                            name.color = Color.white;
                            rank.color = Color.white;
                        }
                        name.text = bikers[i - 1];
                        rank.text = "" + i;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Needs selectedItem and also selectedBikeImage, which only Initialize sets, so it must not
    /// run before Initialize. The selection is saved with underscores removed, so "bike_3" is
    /// stored as "bike3".
    /// </summary>
    void RefrshDecription()
    {
        if (selectedItem == null)
            return;
        SaveManager.SetString("currBike", selectedItem.name.Replace("_", string.Empty));

        if (_bikeTitle)
        {
            _bikeTitle.text = selectedItem.name.Replace("_", " ").ToUpper();
        }

        Image image = GlobalHelper.FindChildGameObject(selectedItem.transform, "model", true).GetComponent<Image>();
        BikeLock lockBike = selectedItem.GetComponent<BikeLock>();
        if (lockBike != null)
        {
            SetButton(lockBike);
            UpdateBikeDescription(lockBike.bikeStats.x, lockBike.bikeStats.y, lockBike.bikeStats.z);
        }

        string[] bikeName = { "RAZD 350CC", "LD 500CC", "ZIKE 500CC", "LM 800CC", "ZMAX 1000CC" };
        int index = 0;
        // Any name other than bike_1 to bike_5 keeps index 0 and so shows the first model name.
        switch (selectedItem.name)
        {
            case "bike_1":
                index = 0;
                break;
            case "bike_2":
                index = 1;
                break;
            case "bike_3":
                index = 2;
                break;
            case "bike_4":
                index = 3;
                break;
            case "bike_5":
                index = 4;
                break;
        }
        bikeTitle.text = bikeName[index];
        // Copies the sprite of the item's "model" child into the large preview image.
        selectedBikeImage.overrideSprite = image.overrideSprite;
    }

    /// <summary>
    /// Shows exactly one of play or buy; the buy label puts the price on a second line, for example
    /// "BUY \n500".
    /// </summary>
    void SetButton(BikeLock bikeLock)
    {
        _bikePlay.gameObject.SetActive(bikeLock.IsUnlocked);
        _bikeBuy.gameObject.SetActive(!bikeLock.IsUnlocked);
        if (!bikeLock.IsUnlocked)
        {
            _bikeBuy.GetComponentInChildren<Text>().text = "BUY \n" + bikeLock.price.ToString();
        }
    }

    /// <summary>
    /// Offers a purchase confirmation when the player has enough coins, otherwise a prompt to visit
    /// the coin store; the outcome arrives through the popup callbacks below.
    /// </summary>
    public void BuyBike()
    {
        if (selectedItem != null)
        {
            BikeLock lockBike = selectedItem.GetComponent<BikeLock>();
            if (StoreManager.Instance.HasEnoughCoins(lockBike.price))
            {
                UIPopUpManager.Instance.ShowPopup(TextUtils.Get(Locale.CONFIRM_ITEM_PURCHASE), OnBikeBuy, OnBikeBuyNo);
            }
            else
            {
                UIPopUpManager.Instance.ShowPopup(TextUtils.Get(Locale.NO_COINS_ALERT), OnBuyCoins, OnBikeBuyNo);
            }
        }
    }

    void OnBuyCoins()
    {
        UIScreenManager.Instance.GoToScreen(UIScreenID.StoreCoinsScreen, true);
    }

    /// <summary>
    /// Runs from the confirmation popup; after unlocking, SetButton swaps the buy button for play.
    /// </summary>
    void OnBikeBuy()
    {
        BikeLock lockBike = selectedItem.GetComponent<BikeLock>();
        lockBike.Unlock();
        SetButton(lockBike);
    }

    void OnBikeBuyNo()
    {

    }

    void Update()
    {
        // The scroll is read only after the bundle is ready and Initialize has found bikeScroll.
        if (_isBikeModeDownloaded)
        {
            CircularItem currentItem = bikeScroll.GetSelectedItem();
            if (currentItem == null)
            {
                return;
            }
            // On a change of selection, the "Highlight" child moves from the old item to the new
            // one after the description is refreshed.
            if (selectedItem != currentItem)
            {
                if (selectedItem != null)
                {
                    GlobalHelper.FindChildGameObject(selectedItem.transform, "Highlight", true).SetActive(false);
                }
                selectedItem = currentItem;
                RefrshDecription();
                GlobalHelper.FindChildGameObject(selectedItem.transform, "Highlight", true).SetActive(true);
            }
        }
    }

    public void StartDownloadingBundle()
    {
        // The static flag keeps a second download from starting while one is reporting progress.
        if (!_isDlownloadingBundle)
        {
            StartCoroutine("DownloadAssetBundle");
        }
    }

    /// <summary>
    /// Below 1, locks the download button and shows progress; for example, 0.427 gives a fill of
    /// 0.427 and the label "43%". At 1 or more, the progress bar is hidden, the UI unlocks and
    /// prefValue is saved as the bundle key.
    /// </summary>
    void OnDowlingBundle(string key, string prefValue, float progress)
    {
        Debug.Log("PRogress >>>>>>>>>>>>>>>>>>>>>>>>>>>> " + progress);
        if (progress < 1f)
        {
            if (_downloadButton)
                _downloadButton.interactable = false;
            _isDlownloadingBundle = true;
            if (_downloadProgress)
            {
                if (!_downloadProgress.activeSelf)
                    _downloadProgress.SetActive(true);
                if (_progressFiller)
                    _progressFiller.fillAmount = progress;
                if (_progressPercentTxt)
                {
                    _progressPercentTxt.text = (progress * 100f).ToString("00") + "%";
                }
            }
        }
        else if (progress >= 1f)
        {
            if (_downloadProgress)
            {
                if (_downloadProgress.activeSelf)
                    _downloadProgress.SetActive(false);

                // When the menu is inactive the UI is left locked; the next OnEnable finds the
                // saved key and calls StartDownloadingBundle again.
                if (this.gameObject.activeSelf)
                {
                    EnableRequiredElements();
                    Initialize();
                }
            }
            SaveManager.SetString("B@Mode@BundleURL", prefValue);
            _isBikeModeDownloaded = true;
            _isDlownloadingBundle = false;
        }
    }

    IEnumerator DownloadAssetBundle()
    {
        if (_downloadButton)
            _downloadButton.interactable = false;
        if (_downloadErrorMsg)
            _downloadErrorMsg.SetActive(false);
        // The URL and version are resolved once per instance; later calls reuse them.
        if (string.IsNullOrEmpty(_bundleURL))
            yield return StartCoroutine("ReadLinks");

        // A bundle already held for this URL and version skips the download and unlocks the UI
        // immediately.
        AssetBundle bundle = AssetBundleManager.getAssetBundle(_bundleURL, _bundleVersion);
        if (bundle != null)
        {
            _isBikeModeDownloaded = true;
            EnableRequiredElements();
            Initialize();
            yield break;
        }
        GameManager.Instance.DownloadAssetBundle(_bundleURL, _bundleVersion, _assetBundleDownloadCallbackKey, OnDowlingBundle);
        yield return null;
    }

    /// <summary>
    /// Resolves _bundleURL and _bundleVersion from the config, otherwise from the saved
    /// "url_version" string or fixed defaults. The saved string is split on '_', its first part
    /// taken as the URL and its second as the version, so "a_2" gives URL "a" and version 2.
    /// </summary>
    IEnumerator ReadLinks()
    {
        using WWW www = new WWW(_configURL);
        yield return www;
        if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text))
        {
            Debug.LogWarning("NO LINKS FOUND FOR DRAG RACE ASSET BUNDLE....");
            if (!SaveManager.HasKey("B@Mode@BundleURL"))
            {
                _bundleURL = "http://static.example/game/dragrace.unity3d";
                _bundleVersion = 1;
            }
            else
            {
                string[] urlAndVersion = SaveManager.GetString("B@Mode@BundleURL", string.Empty).Split('_');
                _bundleURL = urlAndVersion[0];
                _bundleVersion = Convert.ToInt16(urlAndVersion[1]);
            }
            yield break;
        }
        _assetBundleData = JSON.Parse(www.text);
        // The config is expected to hold a "dragrace" object with "link" and "version" fields.
        if (_assetBundleData != null && _assetBundleData.Count > 0)
        {
            _bundleURL = (string)_assetBundleData["dragrace"]["link"];
            _bundleVersion = _assetBundleData["dragrace"]["version"].AsInt;
        }
        else
        {
            string[] urlAndVersion = SaveManager.GetString("B@Mode@BundleURL", "http://static.example/game/dragrace.unity3d_1").Split('_');
            _bundleURL = urlAndVersion[0];
            _bundleVersion = Convert.ToInt16(urlAndVersion[1]);
        }
    }

    void EnableRequiredElements()
    {
        _verifyingGO.SetActive(false);
        _bikeModeLockedObj.SetActive(false);
        _bikeModeUnlockedObj.SetActive(true);
    }

    /// <summary>
    /// Runs once the bundle is ready; the scroll and preview image are looked up among children
    /// here, and the bots panel uses rank 10 when no rank is saved.
    /// </summary>
    void Initialize()
    {
        bikeScroll = this.transform.GetComponentInChildren<CircularScroll>();
        selectedBikeImage = GlobalHelper.FindChildGameObject(transform, "SelectedBike", true).GetComponent<Image>();
        UpdateBotPanel(SaveManager.GetInt("D@R@Rank", 10));
        selectedItem = bikeScroll.GetSelectedItem();
        RefrshDecription();
    }
}
