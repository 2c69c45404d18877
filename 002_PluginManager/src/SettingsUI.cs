/*
 * Pause-menu settings screen: each toggle switches AI for the batsman or bowler, or picks swipe or
 * tap batting controls. Enabling the screen during a match syncs the AI toggles with the current
 * players.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;
using Privador;
using Privador.UI;

public class SettingsUI : UIScreen
{
    private Toggle _bowlingAIToggle;
    private Toggle _battingAIToggle;

    public override void Awake()
    {
        base.Awake();
        _bowlingAIToggle = GlobalHelper.FindChildGameObject(transform, "BowlingAI").GetComponent<Toggle>();
        _battingAIToggle = GlobalHelper.FindChildGameObject(transform, "BattingAI").GetComponent<Toggle>(); 
        // Passing true includes inactive toggles, so hidden ones are wired too; capturedToggle
        // gives each listener its own toggle.
        foreach (Toggle toggle in GetComponentsInChildren<Toggle>(true))
        {
            var capturedToggle = toggle;

            toggle.onValueChanged.AddListener(
                (bool val) =>
                {
                    OnValueChange(capturedToggle, val);
                }
            );
        }
    }

    private void OnValueChange(Toggle toggle, bool val)
    {
        // Toggles are told apart by object name, so renaming one in the scene disconnects it.
        switch (toggle.name)
        {
            case "BowlingAI":
                PlayerManagement.Instance.EnableBowlerAI(val);
                break;
            case "BattingAI":
                PlayerManagement.Instance.EnableBatsmanAI(val);
                break;
            case "Swipe":
                // A false value is ignored, so the control type only changes when Swipe or Tap is
                // switched on.
                if (val)
                {
                    GameManager.Instance.BattingControlType = GameConsts.Enums.BattingControlsType.Swipe;
                }
                break;
            case "Tap":
                if (val)
                {
                    GameManager.Instance.BattingControlType = GameConsts.Enums.BattingControlsType.Tap;
                }
                break;
        }
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);

        switch (button.name)
        {
            case "SettingsBack":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.PauseMenu);
                break;
        }
    }

    void OnEnable()
    {
        // InGameManager exists only during a match, so outside one the toggles keep their last
        // state.
        if (InGameManager.Instance != null)
        {
            // These references are set in Awake, so the first enable syncs them as well.
            if (_battingAIToggle != null)
            {
                // Setting isOn raises onValueChanged when the value differs, which passes the same
                // AI state back through OnValueChange.
                _battingAIToggle.isOn = PlayerManagement.Instance.currentBatsman.IsAIPlayer();
            }
            if (_bowlingAIToggle != null)
            {
                _bowlingAIToggle.isOn = PlayerManagement.Instance.currentBowler.IsAIPlayer();
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        screenID = UIEnums.UIScreenID.Settings;
    }
}
