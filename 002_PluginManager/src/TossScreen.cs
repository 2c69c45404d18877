using Privador.UI;
using UnityEngine.UI;

/// <summary>
/// The toss before a match or an innings the user may choose: bat or bowl first.
/// </summary>
public class TossScreen : UIScreen
{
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
