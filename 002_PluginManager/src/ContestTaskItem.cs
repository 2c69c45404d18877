/*
 * Shows one contest task row: UpdateData stores the task, shows its challenge story title and
 * reward points, and picks a background sprite by task type.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContestTaskItem : MonoBehaviour
{
    public IPLContestManager.ContestTaskData data;

    [HideInInspector]
    public Challenge challenge;

    public Text descText;
    public Text pointsText;
    public Sprite FBBackground;
    public Sprite OtherBackground;

    void Awake()
    {
        // Gives data a default so the field is set before any UpdateData call.
        data = new IPLContestManager.ContestTaskData();
    }

    public void UpdateData(IPLContestManager.ContestTaskData _data)
    {
        data = _data;
        descText.text = data.challenge.storyTitle;
        SetBackgroundImage();
        pointsText.text = "Points: " + data.reward;
    }

    void SetBackgroundImage()
    {
        Image image = GetComponent<Image>();

        // Facebook invite and share tasks use FBBackground; every other task type gets
        // OtherBackground.
        if (data.type == IPLContestManager.ContestTaskType.FBInvite || data.type == IPLContestManager.ContestTaskType.FBShare)
        {
            image.sprite = FBBackground;
        }
        else
        {
            image.sprite = OtherBackground;
        }
    }
}
