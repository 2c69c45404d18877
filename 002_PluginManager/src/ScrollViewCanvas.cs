/*
 * Horizontally paged carousel used for team, stadium or tournament-team selection. A horizontal
 * swipe, by touch or mouse, or a call to MoveLeft or MoveRight changes the page index i, sets
 * targetPosition to moveVal times minus i, and raises move so that Update slides SwapScreen toward
 * it. SelectionMode decides what each page change also does: pick an exhibition team, step
 * GameManager's stadium index, or set the tournament team. ButtonController shows or hides the
 * previous and next buttons each frame from the same page bounds.
 */
using Privador;
using Privador.UI;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Privador.Tournaments;
using TeamDataResources.Equipment;

public class ScrollViewCanvas : MonoBehaviour {
    public enum SelectionMode {
        none, TeamSelectionMode, StadiumSelectionMode, TournamentTeamSelectionMode
    }
    private static ScrollViewCanvas _instance = null;
    public Vector2 firstPressPos;
    public Vector2 secondPressPos;
    public Vector2 currentSwipe;
    public bool move, DisableSwipe;
    public RectTransform SwapScreen;
    public float targetPosition, differencePos;
    private ExhibitionModeUI _exhibitionUI;
    private Tournament _tournament;
    public int moveVal, SetChallengeWindowEnd, stadiumno;
    public GameObject PrevBtn, NextBtn;

    public bool Playerswipe;

    public float newPosition;
    public float smoothTime = 0.3f;
    private float yVelocity = 3.0F;
    public int i;
    public SelectionMode SeletedMode;
    public static ScrollViewCanvas Instance {
        get {
            if (_instance == null) {
                _instance = new ScrollViewCanvas();
            }
            return _instance;
        }
    }

    void Start() {
        switch (SeletedMode) {

            case SelectionMode.TeamSelectionMode:
                _exhibitionUI = GetComponentInParent<ExhibitionModeUI>();
                break;
            case SelectionMode.StadiumSelectionMode:
                
                // Stadium mode resets the shared stadium index to 0 at start; MoveLeft and
                // MoveRight then step it up and down with the page.
                SingleTon<GameManager>.Instance.stadiumType = 0;
                break;

        }

    }
    public void Update() {

        if (move) {
            // Movement stops only once the x position equals targetPosition exactly.
            if (SwapScreen.transform.localPosition.x != targetPosition) {
                // smoothTime is used as the SmoothStep fraction, not as a duration: 0.3 smooths to
                // 0.216, so each frame covers about a fifth of the remaining distance.
                newPosition = Mathf.SmoothStep(SwapScreen.transform.localPosition.x, targetPosition - differencePos, smoothTime);
                SwapScreen.transform.localPosition = new Vector3(newPosition, 0, 0);
            } else {
                move = false;
            }
        }
        if (!DisableSwipe) {
            if (Input.touches.Length > 0) {
                Touch t = Input.GetTouch(0);
                if (t.phase == TouchPhase.Began) {
                    firstPressPos = new Vector2(t.position.x, t.position.y);
                }
                if (t.phase == TouchPhase.Ended) {
                    secondPressPos = new Vector2(t.position.x, t.position.y);
                    currentSwipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
                    currentSwipe.Normalize();
                    // After normalizing, a y under 0.5 in size keeps the swipe within 30 degrees
                    // of horizontal; a leftward swipe advances to the next page.
                    if (currentSwipe.x < 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f) {
                        // A left swipe by touch moves only while the panel's x is below its width
                        // minus moveVal.
                        if (SwapScreen.transform.localPosition.x < SwapScreen.rect.width - moveVal) {
                            MoveLeft();
                        }

                    }
                    if (currentSwipe.x > 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f) {
                        // A right swipe by touch goes back only while the panel sits left of its
                        // origin.
                        if (SwapScreen.transform.localPosition.x < 0) {
                            MoveRight();
                        }

                    }
                }
            }
            // Mouse path for the editor. Unlike the touch path, it has no position check before
            // moving. The mouse events a device makes of a touch are left to the touch path.
            if (Input.touchCount == 0 && Input.GetMouseButtonDown(0)) {
                firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            }
            if (Input.touchCount == 0 && Input.GetMouseButtonUp(0)) {
                secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
                currentSwipe.Normalize();
                if (currentSwipe.x < 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f) {

                    MoveLeft();

                }
                if (currentSwipe.x > 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f) {
                    MoveRight();
                }
            }
        }
        // Runs every frame, even with swiping disabled, so the buttons follow i whether it changed
        // by swipe or by a button call.
        ButtonController();
    }




    public void MoveChallengeScreen()
    {
        // Page i sits at x = -moveVal·i; for example moveVal 900 and i 2 give -1800.
        targetPosition = moveVal * -i;
    }









    public void MoveLeft()
    {
        // The last page index is width / (moveVal + SetChallengeWindowEnd) - 1; width 3000,
        // moveVal 900 and end 100 give 3 - 1 = 2, so i stops at 2 and three pages are reachable.
        if (i < SwapScreen.rect.width / (moveVal + SetChallengeWindowEnd) - 1) {
            i++;
            move = true;
            MoveChallengeScreen();
            switch (SeletedMode) {

                case SelectionMode.TeamSelectionMode:
                    if (_exhibitionUI != null) {
                        _exhibitionUI.SetTeam(i, Playerswipe);
                    }
                    break;
                case SelectionMode.StadiumSelectionMode:
                    // The stadium index counts up with the page and stadiumno keeps a copy for
                    // reading.
                    SingleTon<GameManager>.Instance.stadiumType++;
                    stadiumno = SingleTon<GameManager>.Instance.stadiumType;
                    break;

                case SelectionMode.TournamentTeamSelectionMode:
                    // The parent Tournament is looked up again on each move and skipped if none is
                    // found.
                    _tournament = GetComponentInParent<Tournament>();
                    if(_tournament != null) {
                        _tournament.SetTournamentTeam(i);
                    }
                    break;
            }
        }
    }
    public void MoveRight()
    {
        if (i > 0) {
            i--;
            move = true;
            MoveChallengeScreen();
            switch (SeletedMode) {

                case SelectionMode.TeamSelectionMode:
                    if (_exhibitionUI != null) {
                        _exhibitionUI.SetTeam(i, Playerswipe);
                    }
                    break;
                case SelectionMode.StadiumSelectionMode:
                   
                    // Stadium index follows the page back, never below 0.
                    if (SingleTon<GameManager>.Instance.stadiumType>0) {
                        Debug.Log("ChangeStadiumBack");
                        SingleTon<GameManager>.Instance.stadiumType--;
                    }
                    stadiumno = SingleTon<GameManager>.Instance.stadiumType;
                    break;

                case SelectionMode.TournamentTeamSelectionMode:
                    _tournament = GetComponentInParent<Tournament>();
                    if(_tournament != null) {
                        _tournament.SetTournamentTeam(i);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Next stays visible while i is below the last page index and Prev while i is above 0; nothing
    /// is changed unless both buttons are assigned.
    /// </summary>
    public void ButtonController()
    {
        if (PrevBtn != null && NextBtn != null)
        {
            if (i < SwapScreen.rect.width / (moveVal+SetChallengeWindowEnd) - 1)
            {
                NextBtn.SetActive(true);
            }
            else
            {
                NextBtn.SetActive (false);
            }
            if (i > 0)
            {
                PrevBtn.SetActive(true);
            }
            else
            {
                PrevBtn.SetActive(false);
            }
        }
    }
}
