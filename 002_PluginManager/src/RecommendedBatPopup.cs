using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pop-up that recommends a bat for the challenge.
/// </summary>
public class RecommendedBatPopup : MonoBehaviour
{
    public Text batName;

    public void SetRecommendedContents(string name)
    {
        batName.text = name;
    }
}
