using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The asset bundles downloaded in this run, by URL and version, and the progress listeners of the
/// downloads running, by key.
/// </summary>
public static class AssetBundleManager
{
    static readonly Dictionary<string, AssetBundle> _bundles = new Dictionary<string, AssetBundle>();
    static readonly Dictionary<string, Action<string, string, float>> _callbacks = new Dictionary<string, Action<string, string, float>>();

    public static AssetBundle getAssetBundle(string url, int version)
    {
        AssetBundle bundle;
        return _bundles.TryGetValue(url + "_" + version, out bundle) ? bundle : null;
    }

    public static void AddAssetBundle(string url, int version, AssetBundle bundle)
    {
        _bundles[url + "_" + version] = bundle;
    }

    /// <summary>
    /// A new listener for a running download, e.g. a menu opened again while it runs.
    /// </summary>
    public static void UpdateCallBack(string key, Action<string, string, float> callback)
    {
        _callbacks[key] = callback;
    }

    public static void RaiseProgress(string key, string prefValue, float progress)
    {
        Action<string, string, float> callback;
        if (_callbacks.TryGetValue(key, out callback) && callback != null)
        {
            callback(key, prefValue, progress);
        }
    }
}
