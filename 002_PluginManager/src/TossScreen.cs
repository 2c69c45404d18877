using Privador.UI;
using UnityEngine.UI;

/// <summary>
/// The toss before a match or an innings the user may choose: bat or bowl first.
/// </summary>
public class TossScreen : UIScreen
{
    // Between innings the toss only hands the bat to the user: Bowl is for the match's start.
    void OnEnable()
    {
        GlobalHelper.FindChildGameObject(transform, "Bowl").SetActive(SingleTon<SessionManager>.Instance.SessionCount == 0);
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "Bat":
                InGameManager.Instance.OnTossSelected(true, false);
                break;
            case "Bowl":
                InGameManager.Instance.OnTossSelected(false, false);
                break;
        }
    }
}
