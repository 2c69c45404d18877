/*
 * Semi-final screen: when enabled it sets four flag images from the first two World Cup leagues,
 * team A and team B of each, and installs an escape action that toggles the exit popup until the
 * screen is disabled. Next opens the tournament match centre.
 */
using Privador;
using Privador.UI;
using UnityEngine;
using UnityEngine.UI;
using Privador.InternetConnectivity;

using Privador.Tournaments;


public class SemiFinalsDisplay : UIScreen {

    GameObject _ResourceItem;

    public override void Awake() {
        base.Awake();
        // Found by name once in Awake; ChangeTeamData reads its ResourceItems component for the
        // flag sprites.
        _ResourceItem = GameObject.Find("Resources");
    }

    void OnEnable()
    {
        ChangeTeamData("Flag_1", 0, true);
        ChangeTeamData("Flag_2", 0, false);
        ChangeTeamData("Flag_3", 1, true);
        ChangeTeamData("Flag_4", 1, false);

        // Escape opens the exit popup if it is closed and closes it if it is open; OnDisable
        // clears the action.
        onEscape = ()=>{DefaultUI.Instance.EnableExitPopUp(!DefaultUI.Instance.isExitPopupActive());};
    }

    void OnDisable()
    {
        onEscape = null;
    }

    public void ChangeTeamData(string objectname,int id,bool userteam)
    {
        // Does nothing unless the tournament is in its semi-final stage and the league index
        // exists.
        if (WorldCup.Instance.CurrentState == WorldCup.Stage.SemiFinals && id < WorldCup.Instance.Leauges.Count)
        {
          WorldCup.League league = WorldCup.Instance.Leauges[id];
            if(userteam)
            {
                // The flag is left unchanged for an unknown team or an empty image array; the
                // nation's enum value minus one indexes the images, so value 1 takes element 0.
                if(league.teamA!=Enums.Nation.Team_Unknown)
                if( _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge.Length>0)
                    GlobalHelper.FindChildGameObject(transform, objectname, true).GetComponent<Image>().sprite = _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge[(int)league.teamA - 1];
            }
            else
            {
                if (league.teamB != Enums.Nation.Team_Unknown)
                    if(_ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge.Length > 0)
                    GlobalHelper.FindChildGameObject(transform, objectname, true).GetComponent<Image>().sprite = _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge[(int)league.teamB - 1];
            }

        }
       

    
    }


    public override void Update() {
        base.Update();
    }
    public override void OnClick(Button button) {
        base.OnClick(button);
        switch (button.name) {
            case "Next":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Tournaments_MatchCenter, true);
                break;
           
        }
    }
}
