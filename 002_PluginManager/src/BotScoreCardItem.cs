/*
 * One leaderboard row. It shows a name and a score, uses its own Image as a background colour, and
 * uses its Animator to open and close. Awake caches the Name and Score child texts. UpdateInfo
 * writes the values and shows the strikeOff child only when the row is knocked out. The user's row
 * is coloured green and every other row white.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class BotScoreCardItem : MonoBehaviour
{
    private bool isKnockedOut;
    private Image _bgImage;
    private Text _nameTxt;
    private Text _scoreTxt;
    private Animator _animator;
    /// <summary>
    /// The parameter name is hashed once for each row so SetBool does not look up the string on
    /// every call.
    /// </summary>
    int IsOpen_AnimID = Animator.StringToHash("IsOpen");

    private void Awake()
    {
        _bgImage = GetComponent<Image>();
        _nameTxt = GlobalHelper.FindChildGameObject(transform, "Name", true).GetComponent<Text>();
        _scoreTxt = GlobalHelper.FindChildGameObject(transform, "Score", true).GetComponent<Text>();
        _animator = GetComponent<Animator>();
    }

    void Start()
    {
        if(_animator)
        {
            _animator.enabled = true;
        }
    }

    public void BlockInfo()
    {
        isKnockedOut = true;
        // Because UpdateInfo sets the colour again, the next update replaces this black background
        // with green or white.
        _bgImage.color = Color.black;
    }

    public void UpdateInfo(string name, int score, bool isUser = false)
    {
        if (_nameTxt)
        {
            _nameTxt.text = name;
        }

        if (GlobalHelper.FindChildGameObject(transform, "strikeOff", true) != null)
        {
            // The child is looked up twice on each update, once for the check and once to toggle
            // it.
            GlobalHelper.FindChildGameObject(transform, "strikeOff", true).SetActive(isKnockedOut);
        }

        if ( _scoreTxt)
        {
            _scoreTxt.text = score.ToString();
        }

        if (isUser && _bgImage)
        {
            _bgImage.color = Color.green;
        }
        else if (_bgImage)
        {
            _bgImage.color = Color.white;
        }
    }

    public void OpenOrCoseRec(bool isOpen)
    {
        // Rows without an Animator do not open or close.
        if (_animator)
        {
            _animator.SetBool(IsOpen_AnimID, isOpen);
        }
    }

    public bool IsKnockedOut
    {
        get
        {
            return isKnockedOut;
        }

        set
        {
            isKnockedOut = value;
        }
    }
}
