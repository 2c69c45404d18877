/*
 * Returns to the previous screen when the Close button is pressed or escape fires; the escape
 * handler is hooked only while the screen is enabled, so a hidden screen does not react.
 */
using UnityEngine;
using Privador.UI;
using UnityEngine.UI;

public class LastWeeksWinnerScreen : UIScreen {

    void OnEnable()
    {
        onEscape += OnEscape;
    }

    void OnDisable()
    {
        onEscape -= OnEscape;
    }

    private void OnEscape()
    {
        UIScreenManager.Instance.GoBack();
    }


    public override void OnClick(Button button)
    {
        base.OnClick(button);

        switch (button.name)
        {
            case "Close":
                OnEscape();
        	break;
            default:
        	break;
        }
    }
}
