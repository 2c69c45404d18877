/*
 * Awake wires the first Button found on this object or its children to SendEmail. SendEmail builds
 * an Android ACTION_SEND plain-text intent through Unity's Java bridge, wraps it in a chooser
 * titled "Invite Via" and starts it from the Unity player's current activity.
 */
using UnityEngine;
using UnityEngine.UI;

public class InviteFriendsManager : MonoBehaviour
{
    /// <summary>
    /// The store link goes in the subject, and with it after the message in EXTRA_TEXT, which many
    /// share targets show alone.
    /// </summary>
    private string subject = " This game is so Fun!!! Come play with me \nhttps://play.google.com/store/apps/details?id=com.privador.cricket";
    private string body = "Let's play this amazing cricket game together.";
    // Use this for initialization
    void Awake()
    {

        // With no Button on this object or below it, this is null and the next line throws.
        Button inviteButton = GetComponentInChildren<Button>();
        inviteButton.onClick.AddListener(() => SendEmail());
    }


    public void SendEmail()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        // setAction, setType and putExtra each return the intent for chaining, so they are called
        // with a return type, and the result is dropped.
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body + subject);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // The chooser asks the user which app to share with on every invite.
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Invite Via");
        currentActivity.Call("startActivity", jChooser);
    }

}
