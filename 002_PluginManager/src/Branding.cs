/*
 * Keeps a branding image for each placement on disk and hands it out as a cached texture. Awake
 * first fills every placement with a blank name, then restores the saved version and file names
 * from PlayerPrefs, then fetches a remote JSON. If the JSON's Version differs from the saved one,
 * each listed image is downloaded and written under persistentDataPath. PlayerPrefs are rewritten
 * only after one image per placement has been saved. GetTextureByType serves the cache first and
 * otherwise loads the PNG named for that placement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Branding : SingleTon<Branding>
{
	[SerializeField]
	public enum BrandPlacement
	{
		Splash,
		MainMenu,
		Boundary,
		Hoarding
	}

	private const string rootUrl = "http://gameserver/branding/";

	private string _versionFile = "srilanka_branding.json";

	private const string _prefsKey = "Br@Nd1nG";

	/// <summary>
	/// Version restored from PlayerPrefs; it stays 0 when nothing was saved, so any nonzero remote
	/// version triggers a download.
	/// </summary>
	private int localVersion;

	private int currentVersion;

	/// <summary>
	/// Counts images saved in this session; prefs are saved only when it reaches the number of
	/// placements (four).
	/// </summary>
	private int fileCounter;

	/// <summary>
	/// Placement to file name relative to persistentDataPath; " " marks a placement with no file
	/// yet.
	/// </summary>
	private Dictionary<BrandPlacement, string> textureNamesList = new Dictionary<BrandPlacement, string>();

	private Dictionary<BrandPlacement, Texture2D> cachedTextures = new Dictionary<BrandPlacement, Texture2D>();

	private SimpleJSON.JSONNode brandingNode;

	private void Awake()
	{
		// ResetList must run before loading, because it uses Add for every placement and would
		// throw on keys the load had already added.
		ResetList();
		LoadFromPlayerPrefs();
		StartCoroutine(DownloadVersionFile());
	}

	private void ResetList()
	{
		localVersion = 0;
		currentVersion = 0;
		foreach (BrandPlacement value in Enum.GetValues(typeof(BrandPlacement)))
		{
			textureNamesList.Add(value, " ");
		}
	}

	public Texture2D GetTextureByType(BrandPlacement type)
	{
		if (cachedTextures.ContainsKey(type))
		{
			Texture2D cached = cachedTextures[type];
			// A cached null falls through, so a placement whose file was missing is read from disk
			// again on every call.
			if (cached != null)
			{
				UnityEngine.Debug.Log("Branding : Loaded from Cache");
				return cached;
			}
		}
		if (textureNamesList.ContainsKey(type))
		{
			Texture2D loaded = LoadPNG(textureNamesList[type]);
			if (cachedTextures.ContainsKey(type))
			{
				cachedTextures[type] = loaded;
				UnityEngine.Debug.Log("Branding : Image loaded and updated cache");
			}
			else
			{
				cachedTextures.Add(type, loaded);
				UnityEngine.Debug.Log("Branding : Image loaded and Added to cache");
			}
			return loaded;
		}
		return null;
	}

	private IEnumerator DownloadVersionFile()
	{
		WWW www = new WWW(rootUrl + _versionFile);
		yield return www;
		if (!string.IsNullOrEmpty(www.text) && string.IsNullOrEmpty(www.error) && www.isDone)
		{
			brandingNode = SimpleJSON.JSON.Parse(www.text);
			if (brandingNode != null)
			{
				currentVersion = brandingNode["Version"].AsInt;
				if (localVersion == currentVersion)
				{
					UnityEngine.Debug.Log("[BRANDING]: all files exists in local folder");
				}
				else
				{
					foreach (BrandPlacement value in Enum.GetValues(typeof(BrandPlacement)))
					{
						string imageName = brandingNode[value.ToString()];
						if (imageName != null)
						{
							StartCoroutine(DownloadAndSaveToDisk(value, imageName));
						}
					}
				}
			}
		}
		else
		{
			UnityEngine.Debug.Log("[BRANDING] - Could not load any remote data for branding");
		}
	}

	private Texture2D LoadPNG(string filePath)
	{
		Texture2D texture = null;
		byte[] data;
		// The name is appended with no separator, so "/logo.png" resolves inside the data folder
		// while "logo.png" lands beside it and fails the check.
		string fullPath = UnityEngine.Application.persistentDataPath + filePath;
		if (IsInsideDataPath(fullPath) && File.Exists(fullPath))
		{
			data = File.ReadAllBytes(fullPath);
			// The 2x2 size is only a starting point; LoadImage resizes the texture to the decoded
			// image.
			texture = new Texture2D(2, 2);
			texture.LoadImage(data);
		}
		return texture;
	}

	private static bool IsInsideDataPath(string path)
	{
		try
		{
			// The trailing separator keeps a sibling folder that shares the prefix (for example
			// "data2" next to "data") from passing; GetFullPath also resolves ".." segments.
			string root = Path.GetFullPath(UnityEngine.Application.persistentDataPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
		}
		catch (Exception)
		{
			return false;
		}
	}

	private void SaveToPlayerPrefs()
	{
		// Stored as the version followed by one name per placement in enum order, joined by '_',
		// e.g. "3_/a.png_/b.png_ _ ".
		string saved = currentVersion.ToString();
		foreach (BrandPlacement value in Enum.GetValues(typeof(BrandPlacement)))
		{
			saved = saved + "_" + (textureNamesList.ContainsKey(value) ? textureNamesList[value] : " ");
		}
		PlayerPrefs.SetString(_prefsKey, saved);
	}

	private void LoadFromPlayerPrefs()
	{
		string saved = PlayerPrefs.GetString(_prefsKey, string.Empty);
		if (!string.IsNullOrEmpty(saved))
		{
			string[] parts = saved.Split('_');
			for (int i = 0; i < parts.Length; i++)
			{
				if (i == 0)
				{
					int.TryParse(parts[i], out localVersion);
					continue;
				}
				// Field i maps back to the placement whose enum value is i-1, matching the order
				// the save writes.
				BrandPlacement key = (BrandPlacement)(i - 1);
				if (!textureNamesList.ContainsKey(key))
				{
					textureNamesList.Add(key, parts[i]);
				}
				else
				{
					textureNamesList[key] = parts[i];
				}
			}
		}
	}

	private IEnumerator DownloadAndSaveToDisk(BrandPlacement placement, string imagename)
	{
		string imageURL = rootUrl + imagename;
		WWW www = new WWW(imageURL);
		yield return www;
		if (www.error != null)
		{
			UnityEngine.Debug.Log("[Branding] : Not able to download Image from server" + imagename);
		}
		else if (www.texture != null)
		{
			// The download is re-encoded as PNG whatever format the server sent.
			byte[] bytes = www.texture.EncodeToPNG();
			string path = UnityEngine.Application.persistentDataPath + imagename;
			if (!IsInsideDataPath(path))
			{
				UnityEngine.Debug.Log("[Branding] : Invalid image name " + imagename);
				yield break;
			}
			File.WriteAllBytes(path, bytes);
			UnityEngine.Debug.Log("File download Success : " + path);
			fileCounter++;
			int placementCount = Enum.GetNames(typeof(BrandPlacement)).Length;
			if (textureNamesList.ContainsKey(placement))
			{
				textureNamesList[placement] = imagename;
			}
			else
			{
				textureNamesList.Add(placement, imagename);
			}
			// If any image fails or the JSON lists fewer placements, the count is never reached,
			// so the old version stays saved and downloading repeats on the next launch.
			if (fileCounter == placementCount)
			{
				SaveToPlayerPrefs();
				UnityEngine.Debug.Log("[Branding] : All images downloaded successfully-- V :" + currentVersion);
			}
		}
	}
}
