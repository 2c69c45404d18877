using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Row showing a friend's name and an avatar that is downloaded from a URL.
/// </summary>
public class FriendListItem : MonoBehaviour
{
    public Text playerName;
    public Image playerImage;
    public int playerId;
    public string imageUrl;
    
    public void UpdateData(string name, int playerId, string imageURl)
    {
        playerName.text = name;
        this.playerId = playerId;
        imageUrl = imageURl;

        StartCoroutine(LoadSprite(playerImage, imageUrl));

    }

    IEnumerator LoadSprite(Image image, string url)
    {
        WWW www = new WWW(url);
        yield return www;
        // A failed download leaves the row without an avatar.
        if (!string.IsNullOrEmpty(www.error))
        {
            www.Dispose();
            yield break;
        }
        // Each read of www.texture makes a new texture, so it is read once and freed below.
        Texture2D downloaded = www.texture;
        // A texture of the same size and format is made without mipmaps, so the sprite rect below
        // covers the whole image.
        Texture2D texture = new Texture2D(downloaded.width, downloaded.height, downloaded.format, false);
        www.LoadImageIntoTexture(texture);
        texture.Apply();
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, downloaded.width, downloaded.height), new Vector2(0, 0));
        Destroy(downloaded);
        www.Dispose();
        image.sprite = sprite;
        // The image is enabled only once a sprite exists, so an empty Image is never shown while
        // loading.
        image.enabled = true;
    }
}
