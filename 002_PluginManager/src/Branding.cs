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

	private int localVersion;

	private int currentVersion;

	private int fileCounter;

	private Dictionary<BrandPlacement, string> textureNamesList = new Dictionary<BrandPlacement, string>();

	private Dictionary<BrandPlacement, Texture2D> cachedTextures = new Dictionary<BrandPlacement, Texture2D>();

	private SimpleJSON.JSONNode brandingNode;

	private void Awake()
	{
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
			// A single space stands for a placement with no image yet.
			textureNamesList.Add(value, " ");
		}
	}

	/// <summary>
	/// A null cache entry falls through and is loaded from disk again. A missing file caches null,
	/// which is retried on the next call.
	/// </summary>
	public Texture2D GetTextureByType(BrandPlacement type)
	{
		if (cachedTextures.ContainsKey(type))
		{
			Texture2D texture2D = cachedTextures[type];
			if (texture2D != null)
			{
				UnityEngine.Debug.Log("Branding : Loaded from Cache");
				return texture2D;
			}
		}
		if (textureNamesList.ContainsKey(type))
		{
			Texture2D texture2D2 = LoadPNG(textureNamesList[type]);
			if (cachedTextures.ContainsKey(type))
			{
				cachedTextures[type] = texture2D2;
				UnityEngine.Debug.Log("Branding : Image loaded and updated cache");
			}
			else
			{
				cachedTextures.Add(type, texture2D2);
				UnityEngine.Debug.Log("Branding : Image loaded and Added to cache");
			}
			return texture2D2;
		}
		return null;
	}

	private IEnumerator DownloadVersionFile()
	{
		WWW _www = new WWW(rootUrl + _versionFile);
		yield return _www;
		if (!string.IsNullOrEmpty(_www.text) && string.IsNullOrEmpty(_www.error) && _www.isDone)
		{
			brandingNode = SimpleJSON.JSON.Parse(_www.text);
			if (brandingNode != null)
			{
				currentVersion = brandingNode["Version"].AsInt;
				// When the remote version matches the stored one, nothing is downloaded.
				if (localVersion == currentVersion)
				{
					UnityEngine.Debug.Log("[BRANDING]: all files exists in local folder");
				}
				else
				{
					foreach (BrandPlacement value in Enum.GetValues(typeof(BrandPlacement)))
					{
						string text = brandingNode[value.ToString()];
						if (text != null)
						{
							StartCoroutine(DownloadAndSaveToDisk(value, text));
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
		Texture2D texture2D = null;
		byte[] data;
		// This is plain concatenation, so image names must carry their own leading separator, for
		// example "/splash.png".
		string text = UnityEngine.Application.persistentDataPath + filePath;
		if (IsInsideDataPath(text) && File.Exists(text))
		{
			data = File.ReadAllBytes(text);
			// The 2x2 size is only a placeholder; LoadImage resizes the texture to the decoded
			// image.
			texture2D = new Texture2D(2, 2);
			texture2D.LoadImage(data);
		}
		return texture2D;
	}

	private static bool IsInsideDataPath(string path)
	{
		try
		{
			// The trailing separator stops a sibling such as ".../data2" from matching the root
			// ".../data".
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
		string text = currentVersion.ToString();
		foreach (Enum value in Enum.GetValues(typeof(BrandPlacement)))
		{
			// This produces a string like "3_/a.png_/b.png_ _ ", with the version first and then
			// names in enum order.
			text = text + "_" + (textureNamesList.ContainsKey((BrandPlacement)value) ? textureNamesList[(BrandPlacement)value] : " ");
		}
		PlayerPrefs.SetString(_prefsKey, text);
	}

	private void LoadFromPlayerPrefs()
	{
		string @string = PlayerPrefs.GetString(_prefsKey, string.Empty);
		if (!string.IsNullOrEmpty(@string))
		{
			// Names are matched by position, so a name containing '_' shifts every later
			// placement.
			string[] array = @string.Split('_');
			for (int i = 0; i < array.Length; i++)
			{
				if (i == 0)
				{
					// If parsing fails, localVersion is left at 0.
					int.TryParse(array[i], out localVersion);
					continue;
				}
				BrandPlacement key = (BrandPlacement)(i - 1);
				if (!textureNamesList.ContainsKey(key))
				{
					textureNamesList.Add(key, array[i]);
				}
				else
				{
					textureNamesList[key] = array[i];
				}
			}
		}
	}

	private IEnumerator DownloadAndSaveToDisk(BrandPlacement placement, string imagename)
	{
		string imageURL = rootUrl + imagename;
		WWW _www = new WWW(imageURL);
		yield return _www;
		if (_www.error != null)
		{
			UnityEngine.Debug.Log("[Branding] : Not able to download Image from server" + imagename);
		}
		else if (_www.texture != null)
		{
			byte[] bytes = _www.texture.EncodeToPNG();
			string text = UnityEngine.Application.persistentDataPath + imagename;
			if (!IsInsideDataPath(text))
			{
				UnityEngine.Debug.Log("[Branding] : Invalid image name " + imagename);
				yield break;
			}
			File.WriteAllBytes(text, bytes);
			UnityEngine.Debug.Log("File download Success : " + text);
			fileCounter++;
			int num = Enum.GetNames(typeof(BrandPlacement)).Length;
			if (textureNamesList.ContainsKey(placement))
			{
				textureNamesList[placement] = imagename;
			}
			else
			{
				textureNamesList.Add(placement, imagename);
			}
			// The version is saved only after every placement has downloaded. After any failure
			// the old version remains stored, so the next run fetches again.
			if (fileCounter == num)
			{
				SaveToPlayerPrefs();
				UnityEngine.Debug.Log("[Branding] : All images downloaded successfully-- V :" + currentVersion);
			}
		}
	}
}
