/*
 * Shows the two playing teams' images and names, then fires the ShowTeams animation, but only in
 * QuickPlay, Exhibition or Tournament when not returning to the main menu. Otherwise Awake skips
 * its lookups and Start hides the panel by setting the CanvasGroup alpha to 0.
 */
using Privador;
using UnityEngine;
using UnityEngine.UI;
public class DisplayTeams : MonoBehaviour
{
    private Image                   _teamAImage;
    private Text                    _teamAName;

    private Image                   _teamBImage;
    private Text                    _teamBName;

    private Animator                _animator;

    /// <summary>
    /// Supplies the team sprites; when unassigned, Initialize changes nothing.
    /// </summary>
    public ResourceItems            resourceItems;

    private void Awake()
    {
        // When teams are not shown, the child lookups are skipped and the fields stay null.
        if (!IsValidToShowTeams())
        {
            return;
        }

        _animator   = GetComponent<Animator>();
        _teamAImage = GlobalHelper.FindChildGameObject(transform, "TeamA", true).GetComponent<Image>();
        _teamAName  = GlobalHelper.FindChildGameObject(_teamAImage.transform, "TeamName", true).GetComponent<Text>();

        _teamBImage = GlobalHelper.FindChildGameObject(transform, "TeamB", true).GetComponent<Image>();
        _teamBName  = GlobalHelper.FindChildGameObject(_teamBImage.transform, "TeamName", true).GetComponent<Text>();
    }

    private void Start()
    {
        if (IsValidToShowTeams())
        {
            Initialize();
            GetComponent<CanvasGroup>().alpha = 1;
        }
        else
        {
            GetComponent<CanvasGroup>().alpha = 0;
        }
    }

    void Initialize()
    {
        if (resourceItems == null)
        {
            return;
        }

        // Unity's object truth test skips any field whose lookup was skipped or found nothing.
        if (_teamAImage)
        {
            // Nation values are offset by one from the sprite array; for example, a nation whose
            // value is 3 uses element 2.
            _teamAImage.sprite = resourceItems.TeamImages_Edge[(int)GameManager.Instance.TeamA - 1];
        }

        if (_teamBImage)
        {
            _teamBImage.sprite = resourceItems.TeamImages_Edge[(int)GameManager.Instance.TeamB - 1];
        }

        if (_teamAName)
        {
            _teamAName.text = GameManager.Instance.GetTeamDisplayName(GameManager.Instance.TeamA);
        }

        if (_teamBName)
        {
            _teamBName.text = GameManager.Instance.GetTeamDisplayName(GameManager.Instance.TeamB);
        }

        if (_animator)
        {
            _animator.SetTrigger("ShowTeams");
        }
    }


    /// <summary>
    /// True only for QuickPlay, Exibition or Tournament, and only while comingToMainmenu is false.
    /// </summary>
    bool IsValidToShowTeams()
    {
        return (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.QuickPlay ||
            GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Exibition ||
            GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Tournament) &&
            !GameManager.Instance.comingToMainmenu;
    }
}
