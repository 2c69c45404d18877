/*
 * Keeps a table of email to UID pairs loaded from UIDs.json in StreamingAssets, read through WWW
 * with a file URL. Registering runs as a coroutine: it reloads the file, checks that both the
 * email and the UID are unused, writes the new entry by editing the file's last lines, reloads
 * again and reports the result through the callback. The public names and uIDs lists mirror the
 * table after each load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Events;

public class MultiplayerUIDManager : MonoBehaviour
{
    public string uniqueIDURL = string.Empty;
    public List<string> names = new List<string>();
    public List<string> uIDs = new List<string>();
    /// <summary>
    /// Emails are keys compared with OrdinalIgnoreCase, so emails that differ only in case count as
    /// duplicates. UIDs are values checked with ContainsValue, which uses the default
    /// case-sensitive string equality.
    /// </summary>
    private Dictionary<string, string> uIDTable = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    private static MultiplayerUIDManager _instance = null;
    public static MultiplayerUIDManager Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
        uniqueIDURL = Application.streamingAssetsPath + "/UIDs.json";
        StartCoroutine("FetchUIDInfo");
    }

    public void CreateNewUID(string email, string uid, UnityAction<bool, string> callback)
    {
        StartCoroutine(SetUID(email, uid, callback));
    }

    /// <summary>
    /// Expects one entry per line with "]" on the last line. Example: ["[", "\t{A}", "]"] becomes
    /// ["[", "\t{A},", "\t{B}\n]"]. When the table is empty, the whole file is replaced by a
    /// one-entry array. The table's count stands in for whether the file already has entries.
    /// </summary>
    public void SaveUID(string name, string uid)
    {
        string entry = "\t{ \"Email\" : \"" + name + "\", \"UID\" : \"" + uid + "\" }";
        string[] lines = File.ReadAllLines(uniqueIDURL);
        if (uIDTable.Count > 0)
        {
            lines[lines.Length - 2] += ",";
            lines[lines.Length - 1] = entry + "\n]";
        }
        else
        {
            lines = new string[] { "[\n" + entry + "\n]" };
        }
        File.WriteAllLines(uniqueIDURL, lines);
        StartCoroutine("FetchUIDInfo");
    }

    IEnumerator SetUID(string email, string uid, UnityAction<bool, string> callback)
    {
        // Reloads before checking, so uniqueness is tested against the file as it is now.
        yield return StartCoroutine("FetchUIDInfo");

        if (IsUniqueEmail(email))
        {
            if (IsUniqueID(uid))
            {
                SaveUID(email, uid);
                callback.Invoke(true, "Success");
            }
            else
            {
                callback.Invoke(false, "UID is already exsisted");
            }
        }
        else
        {
            callback.Invoke(false, "E-Mail is alreay exisists");
        }
    }

    IEnumerator FetchUIDInfo()
    {
        WWW www = new WWW("file:///" + uniqueIDURL);
        yield return www;
        // If the read fails or returns nothing, the existing table and lists are left unchanged.
        if (!www.isDone || !string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text))
        {
            Debug.Log("Cannot get any data");
            yield break;
        }
        JSONNode data = JSON.Parse(www.text);
        uIDTable.Clear();
        for (int i = 0; i < data.Count; i++)
        {
            JSONNode node = data[i];
            // When an email appears more than once, the first UID for it is kept.
            if (!uIDTable.ContainsKey(node["Email"]))
            {
                uIDTable.Add(node["Email"], node["UID"]);
            }
        }
        names = new List<string>(uIDTable.Keys);
        uIDs = new List<string>(uIDTable.Values);
    }

    bool IsUniqueID(string id)
    {
        return !uIDTable.ContainsValue(id);
    }

    bool IsUniqueEmail(string email)
    {
        return !uIDTable.ContainsKey(email);
    }
}
