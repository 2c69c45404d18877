using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Privador;
using Privador.GameConsts.Enums;

/// <summary>
/// The players on the field, made from the scene's player template: two batsmen, the bowler, the
/// keeper and nine fielders. It gives them their people and roles, puts them in place for each
/// ball, and after a hit sends the fielder who can reach the ball first.
/// </summary>
public class PlayerManagement : MonoBehaviour
{
    public static PlayerManagement Instance { get; private set; }

    public GameObject playerTemplate;
    public Presets.PresetType fieldingPreset = Presets.PresetType.Normal;
    // The stars shown under the striker, the non-striker and the bowler.
    public PlayerRating batsmanRating;
    public PlayerRating runnerRating;
    public PlayerRating bowlerRating;

    public MyPlayer currentBatsman { get; private set; }
    public MyPlayer Runner { get; private set; }
    public MyPlayer currentBowler { get; private set; }
    public MyPlayer keeper { get; private set; }
    public MyPlayer SelectedPlayer { get; private set; }
    public List<MyPlayer> fielders = new List<MyPlayer>();

    public bool EnableRunButton { get; set; } = true;


    void Awake()
    {
        Instance = this;
    }

    // The players are made when the first innings is set up; their people are given before
    // they start.
    void SpawnPlayers()
    {
        currentBatsman = Spawn("Batsman");
        Runner = Spawn("Runner");
        currentBowler = Spawn("Bowler");
        keeper = Spawn("Keeper");
        for (int i = 0; i < 9; i++)
        {
            fielders.Add(Spawn("Fielder" + i));
        }
    }

    MyPlayer Spawn(string name)
    {
        GameObject go = Instantiate(playerTemplate, transform);
        go.name = name;
        go.SetActive(true);
        return go.GetComponent<MyPlayer>();
    }

    /// <summary>
    /// The sides for an innings: the user's team bats (the batsmen are the user's) or bowls.
    /// </summary>
    public void SetUpSides(bool userBatting)
    {
        if (keeper == null)
        {
            SpawnPlayers();
        }
        Nation bowling = SingleTon<SessionManager>.Instance.GetCurrentBowlingTeam();
        List<int> ids = SingleTon<DataManager>.Instance.GetPlayerIDsInTeam(bowling, true);
        Dictionary<int, DataManager.PlayerData> data = SingleTon<DataManager>.Instance.GetPlayersData(ids);
        keeper.PlayerId = ids[4];
        keeper.Properties = data[ids[4]];
        for (int i = 0; i < fielders.Count; i++)
        {
            int id = ids[(i + 5) % ids.Count];
            fielders[i].PlayerId = id;
            fielders[i].Properties = data[id];
        }
        currentBatsman.SetAsAIPlayer(!userBatting);
        Runner.SetAsAIPlayer(!userBatting);
        currentBowler.SetAsAIPlayer(userBatting);
        keeper.SetAsAIPlayer(true);
        fielders.ForEach(f => f.SetAsAIPlayer(true));
    }

    public void SetBatsmen(int strikerId, int runnerId)
    {
        Dictionary<int, DataManager.PlayerData> data = SingleTon<DataManager>.Instance.GetPlayersData(new List<int> { strikerId, runnerId });
        currentBatsman.PlayerId = strikerId;
        currentBatsman.Properties = data[strikerId];
        Runner.PlayerId = runnerId;
        Runner.Properties = data[runnerId];
    }

    public void SetBowler(int bowlerId)
    {
        currentBowler.PlayerId = bowlerId;
        currentBowler.Properties = SingleTon<DataManager>.Instance.GetPlayersData(new List<int> { bowlerId })[bowlerId];
    }

    // The batsmen change ends: the runner takes strike.
    public void SwapStrike()
    {
        MyPlayer striker = currentBatsman;
        currentBatsman = Runner;
        Runner = striker;
    }

    /// <summary>
    /// Everyone back in place for the next ball (a frame later, once new players have started).
    /// </summary>
    public void ResetForNextBall()
    {
        StartCoroutine(PlacePlayers());
    }

    IEnumerator PlacePlayers()
    {
        yield return null;
        SelectedPlayer = null;
        EnableRunButton = true;
        currentBatsman.SetPlayerType(MyPlayer.PlayerType.PT_Batsman);
        Runner.SetPlayerType(MyPlayer.PlayerType.PT_Runner);
        currentBowler.SetPlayerType(MyPlayer.PlayerType.PT_Bowler);
        keeper.SetPlayerType(MyPlayer.PlayerType.PT_Keeper);
        keeper.transform.position = SceneData.Instance.BattingStumpsPos + new Vector3(-6f, 0, 0);
        keeper.transform.eulerAngles = new Vector3(0, 90, 0);
        ApplyFieldingPreset(fieldingPreset);
        SetBatsmanPosition();
        UpdateRunnerPos();
        currentBatsman.SetStateTo(MyPlayer.PlayerAction.PA_BattingIdle);
        currentBowler.SetStateTo(MyPlayer.PlayerAction.PA_BowlingIdle);
        GameManager game = SingleTon<GameManager>.Instance;
        batsmanRating.ApplyStarRating(currentBatsman, game.GetStarsByRating(currentBatsman.GetBattingParam()));
        runnerRating.ApplyStarRating(Runner, game.GetStarsByRating(Runner.GetBattingParam()));
        bowlerRating.ApplyStarRating(currentBowler, game.GetStarsByRating(currentBowler.GetBowlingParam()));
    }

    public void ApplyFieldingPreset(Presets.PresetType type)
    {
        fieldingPreset = type;
        Vector3[] spots = Presets.GetFieldPositions(type, SceneData.Instance.BattingStumpsPos);
        for (int i = 0; i < fielders.Count; i++)
        {
            fielders[i].SetPlayerType(MyPlayer.PlayerType.PT_Fielder);
            fielders[i].transform.position = spots[i];
            fielders[i].transform.LookAt(SceneData.Instance.BattingStumpsPos);
            fielders[i].IsSlipFielder = IsInsieSlipOrigin(spots[i]);
            fielders[i].FakeFileder = false;
            fielders[i].SetStateTo(MyPlayer.PlayerAction.PA_FieldingIdle);
        }
    }

    public void SetBatsmanPosition()
    {
        currentBatsman.PlayerPosition = PlayerPosition.Batting;
        currentBatsman.transform.position = SceneData.Instance.GetBattingSidePos(PlayerSide.None);
        currentBatsman.transform.eulerAngles = new Vector3(0, 90, 0);
    }

    // The non-striker stands on the side away from the bowler's run-up.
    public void UpdateRunnerPos()
    {
        PlayerSide side = currentBowler.BowlerCurrentSide == PlayerSide.Left ? PlayerSide.Right : PlayerSide.Left;
        Runner.PlayerPosition = side == PlayerSide.Left ? PlayerPosition.RunnerLeft : PlayerPosition.RunnerRight;
        Runner.transform.position = SceneData.Instance.GetRunnerPos(side);
        Runner.transform.eulerAngles = new Vector3(0, -90, 0);
    }

    // Behind the batsman's stumps, close in: the slips and the keeper.
    public bool IsInsieSlipOrigin(Vector3 pos)
    {
        Vector3 stumps = SceneData.Instance.BattingStumpsPos;
        return pos.x < stumps.x && Vector3.Distance(pos, stumps) < 20f;
    }

    public void DelayedSetSlip()
    {
        Invoke("SetSlip", 0.5f);
    }

    void SetSlip()
    {
        foreach (MyPlayer f in fielders)
        {
            if (f.IsSlipFielder)
            {
                f.PlayerAnimationSys.SetAsSlipFielder(true);
            }
        }
    }

    /// <summary>
    /// Sends the fielder who can meet the ball soonest along its predicted path. Returns true when
    /// he meets it in the air, a catch.
    /// </summary>
    public bool SendFielderToBall()
    {
        BallMovement ball = GameMechanics.Instance._ballMovementScriptObj;
        List<BallMovement.PathPoint> path = ball.Predict(8f);
        MyPlayer best = null;
        BallMovement.PathPoint meet = new BallMovement.PathPoint();
        float bestTime = float.MaxValue;
        List<MyPlayer> candidates = new List<MyPlayer>(fielders) { currentBowler };
        foreach (MyPlayer f in candidates)
        {
            foreach (BallMovement.PathPoint p in path)
            {
                if (p.pos.y > 2.5f || p.time >= bestTime)
                {
                    continue;
                }
                Vector3 flat = p.pos - f.transform.position;
                flat.y = 0;
                if (flat.magnitude / f.GetRunningSpeed() + PlayerActionImp.FrameTimeToGrab <= p.time || flat.magnitude < f.GetFeilderRange())
                {
                    best = f;
                    meet = p;
                    bestTime = p.time;
                    break;
                }
            }
        }
        if (best == null)
        {
            meet = path[path.Count - 1];
            best = Nearest(candidates, meet.pos);
        }
        SelectedPlayer = best;
        best.FieldingTarget = meet.pos;
        best.TimeLeft = meet.time;
        best.SetStateTo(MyPlayer.PlayerAction.PA_FieldingRun);
        return !meet.bounced && meet.pos.y > 0.2f;
    }

    static MyPlayer Nearest(List<MyPlayer> players, Vector3 pos)
    {
        MyPlayer best = players[0];
        foreach (MyPlayer p in players)
        {
            if (Vector3.Distance(p.transform.position, pos) < Vector3.Distance(best.transform.position, pos))
            {
                best = p;
            }
        }
        return best;
    }

    // The others chasing the ball stop once one has it.
    public void StopActivePlayers()
    {
        foreach (MyPlayer f in fielders)
        {
            if (f != SelectedPlayer && (f.CurrentPlayerAction == MyPlayer.PlayerAction.PA_FieldingRun || f.CurrentPlayerAction == MyPlayer.PlayerAction.PA_FielderWaitForBall))
            {
                f.SetStateTo(MyPlayer.PlayerAction.PA_FieldingIdle);
            }
        }
    }

    // The batsmen stop running; the runs they completed stand.
    public void StopRunning()
    {
        foreach (MyPlayer b in new[] { currentBatsman, Runner })
        {
            if (b.CurrentPlayerAction == MyPlayer.PlayerAction.PA_BatsmanRunning)
            {
                b.SetStateTo(MyPlayer.PlayerAction.PA_BattingIdle);
            }
        }
    }

    // After a wicket the fielding side celebrates.
    public void CelebratePlayers(WicketType type)
    {
        currentBowler.SetStateTo(MyPlayer.PlayerAction.PA_FielderGratification);
        if (type != WicketType.Caught || SelectedPlayer != keeper)
        {
            keeper.SetStateTo(MyPlayer.PlayerAction.PA_FielderAppealing);
        }
    }

    // The in-game settings hand a side to the AI, or back to the player.
    public void EnableBatsmanAI(bool isAI)
    {
        currentBatsman.SetAsAIPlayer(isAI);
        Runner.SetAsAIPlayer(isAI);
    }

    public void EnableBowlerAI(bool isAI)
    {
        currentBowler.SetAsAIPlayer(isAI);
    }
}
