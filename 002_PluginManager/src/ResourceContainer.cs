/*
 * Holds inspector-assigned bike prefabs and textures behind a static instance set by the first
 * object to wake.
 */
using UnityEngine;

public class ResourceContainer : MonoBehaviour
{
    private static ResourceContainer _instance = null;

    public GameObject[] bikePrefabs = new GameObject[5];
    public GameObject playerPrefab;
    public Texture vMaxTexture;
    public Texture[] aiTextures = new Texture[3];
    public Texture[] rajpootTextures = new Texture[5];

    public static ResourceContainer Instance
    {
        get { return ResourceContainer._instance; }
    }

    private void Awake()
    {
        if (ResourceContainer._instance != null)
            return;
        ResourceContainer._instance = this;
    }
	
    public GameObject GetBikePrefab(string name)
    {
        // Searches the static instance's array rather than this object's, returning the first
        // exact, case-sensitive name match or null when none matches.
        foreach (GameObject bikePrefab in ResourceContainer.Instance.bikePrefabs)
        {
            if (bikePrefab.name.Equals(name))
                return bikePrefab;
        }
        return null;
    }
}
