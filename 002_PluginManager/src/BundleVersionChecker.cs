using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// At start-up, asks the game-data server for its version and, when it differs from the one kept,
/// downloads the game-data files into persistentDataPath/GameData. An unreachable server is asked
/// again until it answers, unless game data downloaded before are at hand.
/// </summary>
public class BundleVersionChecker : MonoBehaviour
{
    const string VersionKey = "GameDataVersion";

    // The game-data server, set in the scene.
    public string url;

    public float retryTime = 2f;

    private void Start()
    {
        StartCoroutine(CheckVersion());
    }

    IEnumerator CheckVersion()
    {
        while (true)
        {
            WWW www = new WWW(url + "/gamedata/version");
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(www.text);
                string version = node["version"];
                bool done = true;
                if (version != PlayerPrefs.GetString(VersionKey, string.Empty) || !Directory.Exists(GameDataPath()))
                {
                    Directory.CreateDirectory(GameDataPath());
                    for (int i = 0; i < node["files"].Count && done; i++)
                    {
                        string file = node["files"][i];
                        WWW fileWww = new WWW(url + "/gamedata/files/" + file);
                        yield return fileWww;
                        done = string.IsNullOrEmpty(fileWww.error);
                        if (done)
                        {
                            File.WriteAllBytes(Path.Combine(GameDataPath(), Path.GetFileName(file)), fileWww.bytes);
                        }
                    }
                    if (done)
                    {
                        PlayerPrefs.SetString(VersionKey, version);
                    }
                }
                if (done)
                {
                    BundleVersionInfo.Instance.IsFilesVersionCheckDone = true;
                    yield break;
                }
            }
            // Offline, the game data downloaded at an earlier start is played on.
            if (PlayerPrefs.HasKey(VersionKey) && Directory.Exists(GameDataPath()))
            {
                BundleVersionInfo.Instance.IsFilesVersionCheckDone = true;
                yield break;
            }
            Debug.Log("BundleVersionChecker : game data not reached, " + www.error);
            yield return new WaitForSeconds(retryTime);
        }
    }

    static string GameDataPath()
    {
        return Application.persistentDataPath + "/GameData";
    }
}
