/*
 * Runs a small leaderboard of the user, stored under the key "YOU", and randomly named bots. It
 * shows the entries in score order on child BotScoreCardItem rows. Awake builds the score
 * dictionary, and Start caches the rows, draws the first display and starts a timer that raises
 * the bot difficulty. The Generate methods update the scores and then redraw. KickLastPlayer marks
 * the lowest row that is still in play and returns its name.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Privador;

public class BotScoreCard : MonoBehaviour
{
    public GameObject scoreCardItemPrefab;
    
    /// <summary>
    /// Number of seconds between increases of the difficulty multiplier.
    /// </summary>
    private float _difficultyIntevel = 6f;
    private int _userScore;
    [SerializeField]
    private int _difficultyMultiplier;
    private bool _isInitialized;
    private int ignoredPlayers;

    /// <summary>
    /// Only the first recsRequired - 1 names from the shuffled list are used as bots.
    /// </summary>
    private List<string> playerNames = new List<string>
    {
        "SMITH", "MICHEAL", "AKMAL",  "SYED", "PETER", "JORDAN", "RYAN", "DENNIS", "PREETHI", "POOJA", "ROOT",
        "JACK", "JOHN", "ABRAHAM", "SAMANTHA", "JESSICA", "MICHEL", "MEGAN", "ANGELINA", "CHRISTINA", "CHRISTIAN",
        "GWEN", "KAJOL", "KARAN", "VENKY", "NIKHI", "SYLVESTER", "JASON", "JEROME", "PAUL", "JAMIE", "RINTU", "DEADPOOL"
        , "SHERIF", "KEN", "ONIMUSHA", "THUGLIFE", "DOMINIC", "ROCKER", "VIRUS", "ATHEWS", "ITZME", "BEST008", "ROOKIE"
        , "FURIOZOA", "ROX"
    };

    private Dictionary<string, int> _scoreBoard = new Dictionary<string, int>();
    /// <summary>
    /// Holds possible run values. Indices 0–3 give the low outcomes and indices 3–5 give the high
    /// outcomes 3, 4 and 6.
    /// </summary>
    private List<int> _availableScores = new List<int>() { 0, 1, 2, 3, 4, 6 };
    private List<BotScoreCardItem> _scoreCardItems = new List<BotScoreCardItem>();
    /// <summary>
    /// Total number of leaderboard entries, counting the user. With 5 there are four bots.
    /// </summary>
    public int recsRequired = 5;

    private void Awake()
    {
        InitRandomPlayers();
    }

    void Start()
    {
        Initialize();
        // After a 4 second delay, the multiplier goes up by one every 6 seconds.
        InvokeRepeating("ModifyAIDifficulty", 4f, _difficultyIntevel);
        _isInitialized = true;
        ignoredPlayers = 0;
    }

    private void OnEnable()
    {
        // This is false until Start finishes, so the first enable, which comes before Start, does
        // not draw a second time alongside Initialize.
        if (_isInitialized)
        {
            UpdateDisplay();
        }
    }

    private void InitRandomPlayers()
    {
        GlobalHelper.Shuffle(playerNames);
        _scoreBoard.Add("YOU", 0);
        // Awake runs this before Start, so the dictionary is full before the first display.
        for (int i = 0; i < recsRequired - 1; i++)
            _scoreBoard.Add(playerNames[i], 0);
    }

    private void Initialize()
    {
        _scoreCardItems = new List<BotScoreCardItem>(GetComponentsInChildren<BotScoreCardItem>(true));
        UpdateDisplay();
    }

    void UpdateDisplay()
    {
        StartCoroutine("DisplayRecords");
    }

    IEnumerator DisplayRecords()
    {
        // Closes each row with a 0.05 second gap between rows before the contents change.
        foreach (BotScoreCardItem item in _scoreCardItems)
        {
            item.OpenOrCoseRec(false);
            yield return new WaitForSeconds(0.05f);
        }

        int ctr = 0;
        int lastPlace = _scoreBoard.Count;
        int playersTobeUpdated = _scoreBoard.Count - ignoredPlayers;
        // Sort Scoreboard according to score
        foreach (KeyValuePair<string, int> kv in _scoreBoard.OrderByDescending(k => k.Value))
        {
            bool isUser = kv.Key.Contains("YOU");
            if (isUser)
            {
                if (ctr == 0)
                {
                    // If user is on top of the card, then he wins
                    if(InGameManager.Instance)
                    {
                        InGameManager.Instance.isTopInLeaderboards = true;
                    }
                    
                }
                else
                {
                    if (InGameManager.Instance)
                    {
                        InGameManager.Instance.isTopInLeaderboards = false;
                    }
                }
            }
            // Rows are filled in rank order, which needs at least as many rows as scoreboard
            // entries.
            _scoreCardItems[ctr].UpdateInfo(kv.Key, kv.Value, isUser);
            ctr++;
        }

        foreach (BotScoreCardItem item in _scoreCardItems)
        {
            item.OpenOrCoseRec(true);
            yield return new WaitForSeconds(0.05f);
        }
    }

    void ModifyAIDifficulty()
    {
        _difficultyMultiplier += 1;
    }

    IEnumerator DisableVerticalLayout()
    {
        transform.GetComponent<VerticalLayoutGroup>().enabled = true;
        yield return new WaitForSeconds(0.2f);
        transform.GetComponent<VerticalLayoutGroup>().enabled = false;
    }

    public string KickLastPlayer()
    {
        // Scans from the bottom row upward. Because rows hold names in rank order, this picks the
        // lowest-ranked player who is still in play. It returns an empty string once every row is
        // knocked out.
        for(int i = _scoreCardItems.Count-1; i >=0; i--)
        {
            if (!_scoreCardItems[i].IsKnockedOut)
            {
                _scoreCardItems[i].IsKnockedOut = true;
                return GlobalHelper.FindChildGameObject(_scoreCardItems[i].transform, "Name", true).GetComponent<Text>().text;
            }
        }
        return string.Empty;
    }

    public void GenerateKeeperModeData(List<string> knockedplayers, int userScore, int ignorePlayersCount)
    {
        ignoredPlayers = ignorePlayersCount;
        int i = 0;
        // The keys are copied so the values can be set inside the loop. Setting values while
        // looping over the dictionary itself would break its enumerator.
        List<string> players = _scoreBoard.Keys.ToList();
        
        foreach (string key in players)
        {
            if (key.Contains("YOU"))
            {
                _scoreBoard[key] = userScore;
            }
            else
            {
                int currentScore = _scoreBoard[key];
                // Players still in play gain a point with a 60% chance
                if (!knockedplayers.Contains(key) && Random.value >= 0.4f)
                {
                    currentScore += 1;
                }
                _scoreBoard[key] = currentScore;
            }
        }

        UpdateDisplay();
    }

    public void GenerateRandomData(int userScore)
    {
        List<string> playersAvailable = _scoreBoard.Keys.ToList();
        foreach (string key in playersAvailable)
        {
            if (key.Contains("YOU"))
            {
                _scoreBoard[key] = userScore;
            }
            else
            {
                int currentScore = _scoreBoard[key];
                // The clamp writes back to the field, so the chance of a big hit runs from 10% to
                // 70%. For example, a multiplier of 3 gives a 30% chance of adding 3, 4 or 6.
                _difficultyMultiplier = Mathf.Clamp(_difficultyMultiplier, 1, 7);
                if (Random.value < (0.1f * _difficultyMultiplier)) // 3 4 6
                {
                    // Random.Range with ints excludes the upper bound, so this picks index 3, 4 or
                    // 5.
                    currentScore += _availableScores[Random.Range(3, _availableScores.Count)];
                }
                else // 0 1 2 3
                {
                    // Picks index 0 to 3, which adds 0, 1, 2 or 3 runs.
                    currentScore += _availableScores[Random.Range(0, 4)];
                }
                _scoreBoard[key] = currentScore;
            }
        }

        UpdateDisplay();
    }
}
