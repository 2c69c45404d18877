/*
 * Shows one row of a contest leaderboard. UpdateData fills the rank, name, points and reward
 * texts, highlights the row when it belongs to the signed-in user, and downloads the profile
 * picture if a URL is given. The download starts at once if the object is active, or else from
 * OnEnable when it becomes active, because coroutines cannot start on an inactive object. Each new
 * picture replaces and frees the previous one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using BestHTTP;
using Privador.Network;
using MeldeLia;

public class LeaderboardPlayerItem : MonoBehaviour {

    IPLContestManager.UserContestLeaderboardData playerData;

    public Text rank;
    public Image profileImage;
    public Text Name;
    public Text Score;
    public Text reward;

    public Color defaultColor = Color.white;
    public Color highlightColor = Color.green;


    private string imageUrl;
    // The picture this row made, freed when a new one replaces it or the row goes.
    private Sprite loadedSprite;

    void OnEnable()
    {
        if (string.IsNullOrEmpty(imageUrl))
        {
            profileImage.enabled = false;
        }
        else
        {
            StartCoroutine(LoadSprite(profileImage,imageUrl));
        }
    }

    void OnDestroy()
    {
        FreeSprite();
    }
	
	public void UpdateData (IPLContestManager.UserContestLeaderboardData data, bool isUser = false) {

        if (SingleTon<IPLContestManager>.Instance.userData.userId == data.userId)
        {
            GetComponent<Image>().color = highlightColor;
        }
        else
        {
            GetComponent<Image>().color = defaultColor;
        }

        playerData = data;
        // A negative rank shows as "NA".
        rank.text = data.rank < 0 ?  "NA": data.rank.ToString();
        Name.text = data.name.ToString();
        Score.text = data.pointsEarned.ToString();
        imageUrl = data.imageUrl;
        reward.text = "Rs " + data.rewardMoney.ToString();
        // With no URL the image is hidden, but an earlier sprite stays allocated until another
        // download finishes or the row is destroyed.
        if (string.IsNullOrEmpty(data.imageUrl))
        {
            profileImage.enabled = false;
        }
        else
        {
            if (gameObject.activeSelf)
            {
                StartCoroutine(LoadSprite(profileImage, data.imageUrl));
            }
        }
    }

    /// <summary>
    /// The new sprite is built before the old one is freed, and the image is switched right after,
    /// so the row never shows a destroyed sprite. The sprite's pivot is its bottom-left corner.
    /// </summary>
    private IEnumerator LoadSprite(Image image, string url)
	{
		WWW www = new WWW(url);
        yield return www;
		
		// Each read of www.texture makes a new texture: it is read once and freed with the download.
		Texture2D downloaded = www.texture;
		// A separate texture without mipmaps receives the image and backs the sprite, so the
		// downloaded texture can be destroyed straight away.
		Texture2D texture = new Texture2D(downloaded.width, downloaded.height, downloaded.format, false);
		www.LoadImageIntoTexture(texture);
		texture.Apply();
		Sprite sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, downloaded.width, downloaded.height), new Vector2(0.0f, 0.0f));
		Destroy(downloaded);
		www.Dispose();
		FreeSprite();
		loadedSprite = sprite;
        image.sprite = sprite;
		image.enabled = true;
	}

    /// <summary>
    /// Destroys the texture as well as the sprite, because destroying a Sprite in Unity does not
    /// free its texture.
    /// </summary>
    void FreeSprite()
    {
        if (loadedSprite != null)
        {
            Destroy(loadedSprite.texture);
            Destroy(loadedSprite);
        }
    }
}
