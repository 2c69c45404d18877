/*
 * Runs a splash sequence that shows one logo at a time, switching every timePerLogo seconds, and
 * then loads the Menu scene. The scene loads only once the bundle-version check and the
 * server-time fetch are both flagged done. Start hides every logo except the first. It also marks
 * either check as done when no component is assigned for it, so the sequence never waits on it.
 * Start then initialises the ad manager from a JSON text resource. If the checks are still pending
 * after the last logo, the loading screen is shown and the checks are retried on each later
 * interval.
 */
using UnityEngine;

public class Logos : MonoBehaviour
{
    private float timer;

    public GameObject[] logos;
    private int currentIndex;
    public BundleVersionChecker bundleVersionChecker;
    public ServerTimerGetter serverTimerGetter;
    private GameObject loadingScreen;

    public float timePerLogo = 1.5f;

    void Start()
    {
        ShowCurrentImage(0);

        loadingScreen = GlobalHelper.FindChildGameObject(transform, "LoadingScreen", true);
        // With no version checker assigned, the flag is set here so Update never waits on that
        // check.
        if (bundleVersionChecker == null)
        {
            BundleVersionInfo.Instance.IsFilesVersionCheckDone = true;
        }

        if (serverTimerGetter == null)
        {
            ServerTimerInfo.Instance.IsTimeGettingDone = true;
        }

        bool isGetDataDone = SingleTon<DailyTaskManager>.Instance.IsLoaded;
        Branding branding = SingleTon<Branding>.Instance;
        PluginManager.AdManager.Instance.Init(Resources.Load<TextAsset>("JSONData/AdNetworks").text);
    }

    private void ShowCurrentImage(int index)
    {
        if (logos != null)
        {
            for(int i=0;i<logos.Length;i++)
            {
                // Only the logo at the given index is active; an index past the end hides all of
                // them.
                logos[i].SetActive(i == index);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(logos != null)
        {
            timer += Time.deltaTime;
            // With 3 logos at 1.5s, logo 1 appears after about 1.5s and logo 2 after about 3s. At
            // about 4.5s the index reaches 3 and the end branch runs.
            if (timer > timePerLogo)
            {
                timer = 0f;
                currentIndex++;
                if (logos.Length > currentIndex)
                {
                    ShowCurrentImage(currentIndex);
                }
                else
                {
                    // The index keeps increasing past the array, so this branch repeats every
                    // interval until both flags are done.
                    if (BundleVersionInfo.Instance.IsFilesVersionCheckDone && ServerTimerInfo.Instance.IsTimeGettingDone)
                    {
                        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
                    }
                    else if (loadingScreen.activeInHierarchy == false)
                    {
                        loadingScreen.SetActive(true);
                    }
                }
            }
        }
    }
}
