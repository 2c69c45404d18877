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

    /// <summary>
    /// Reloads the picture on re-enable, because UpdateData skips loading while the object is
    /// inactive.
    /// </summary>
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
	
	public void UpdateData (IPLContestManager.UserContestLeaderboardData data, bool isUser = false) {

        // The row is highlighted when it belongs to the current user, whatever the isUser argument
        // says.
        if (SingleTon<IPLContestManager>.Instance.userData.userId == data.userId)
        {
            GetComponent<Image>().color = highlightColor;
        }
        else
        {
            GetComponent<Image>().color = defaultColor;
        }

        playerData = data;
        // A negative rank is shown as "NA".
        rank.text = data.rank < 0 ?  "NA": data.rank.ToString();
        Name.text = data.name.ToString();
        Score.text = data.pointsEarned.ToString();
        imageUrl = data.imageUrl;
        reward.text = "Rs " + data.rewardMoney.ToString();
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
    /// The texture is copied at the downloaded size and format without mipmaps. The sprite pivot is
    /// the bottom-left corner.
    /// </summary>
    private IEnumerator LoadSprite(Image image, string url)
	{
		WWW www = new WWW(url);
        yield return www;
		
		Texture2D texture = new Texture2D(www.texture.width, www.texture.height, www.texture.format, false);
		www.LoadImageIntoTexture(texture);
		texture.Apply();
		Sprite sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, www.texture.width, www.texture.height), new Vector2(0.0f, 0.0f));
        image.sprite = sprite;
		image.enabled = true;
	}
}
