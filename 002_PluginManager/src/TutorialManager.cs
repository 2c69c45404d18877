using System.Collections.Generic;
using UnityEngine;
using Privador;
using Privador.GameConsts.Enums;

/// <summary>
/// Runs one tutorial (bowling, or batting by swipe or tap) through its TutorialStates, counts the
/// visits of each state, and keeps which tutorials are finished (one bit a TutorialType under
/// TutorialStatus, which Options' tutorial reset deletes).
/// </summary>
public class TutorialManager : SingleTon<TutorialManager>
{
    const string FinishedKey = "TutorialStatus";

    public TutorialType activeTutorial;
    public TutorialStates currentState = TutorialStates.Default;
    public bool isInTapToContinueScreen;
    public bool CanShowBatsmanMovement;
    public BallDirection BallLine = BallDirection.NONE;
    public BallLength BallLength = BallLength.NONE;

    StateMachine _states;
    TutorialStatesImpl.BowlingTutorial _bowling;
    Dictionary<TutorialStates, int> _visits = new Dictionary<TutorialStates, int>();

    public bool IsTutorialActive()
    {
        return SingleTon<GameManager>.Instance.IsTutorialActive;
    }

    public bool IsBattingTutorial()
    {
        return IsTutorialActive() && activeTutorial != TutorialType.Bowling;
    }

    public bool IsBowlingState(TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates state)
    {
        return IsTutorialActive() && activeTutorial == TutorialType.Bowling && currentState == TutorialStates.BowlingTutorial && _bowling.subState == state;
    }

    public bool IsTutorialFinished(TutorialType type)
    {
        return (PlayerPrefs.GetInt(FinishedKey, 0) & (1 << (int)type)) != 0;
    }

    public void StartTutorial(TutorialType type)
    {
        // Each ball's start asks again; a tutorial under way goes on.
        if (IsTutorialActive() && activeTutorial == type)
        {
            return;
        }
        activeTutorial = type;
        _visits.Clear();
        _bowling = new TutorialStatesImpl.BowlingTutorial();
        _states = new StateMachine();
        _states.AddState(new TutorialStatesImpl.Step(TutorialStates.Default));
        _states.AddState(_bowling);
        foreach (TutorialStates s in new[] { TutorialStates.BatsManMovementTutorial, TutorialStates.PlayShot, TutorialStates.ShotTypeTutorial,
            TutorialStates.Stumping, TutorialStates.TrailABall, TutorialStates.TutorialComplete })
        {
            _states.AddState(new TutorialStatesImpl.Step(s));
        }
        currentState = TutorialStates.Default;
        CanShowBatsmanMovement = type != TutorialType.Bowling;
        SingleTon<GameManager>.Instance.IsTutorialActive = true;
        SetStateTo(type == TutorialType.Bowling ? TutorialStates.BowlingTutorial : TutorialStates.PlayShot);
    }

    public void SetStateTo(TutorialStates state)
    {
        if (_states == null)
        {
            return;
        }
        _states.ChangeState((uint)state);
        currentState = state;
        int n;
        _visits.TryGetValue(state, out n);
        _visits[state] = n + 1;
        if (state == TutorialStates.TutorialComplete)
        {
            PlayerPrefs.SetInt(FinishedKey, PlayerPrefs.GetInt(FinishedKey, 0) | (1 << (int)activeTutorial));
            SingleTon<GameManager>.Instance.IsTutorialActive = false;
            // Skipped while a step held the game, play goes on.
            SingleTon<GameManager>.Instance.Pause(false);
        }
    }

    /// <summary>
    /// A ball is done: the tutorial moves on. Batting: after the second shot-type ball the
    /// stumping ball, then a trial ball, then it is complete. Bowling: after the full-length ball
    /// the in-swinger, then the leg-spinner, whose swipe completes it.
    /// </summary>
    public void OnBallComplete()
    {
        if (!IsTutorialActive() || _states == null)
        {
            return;
        }
        if (activeTutorial == TutorialType.Bowling)
        {
            if (_bowling.subState == TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates.FULL_LENGTH || _bowling.subState == TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates.INSWINGER)
            {
                SetStateTo(TutorialStates.BowlingTutorial);
            }
        }
        else if (currentState == TutorialStates.TrailABall)
        {
            SetStateTo(TutorialStates.TutorialComplete);
        }
        else if (IsStateVisited(TutorialStates.Stumping))
        {
            SetStateTo(TutorialStates.TrailABall);
        }
        else if (GetNoOfTimesStateVisited(TutorialStates.ShotTypeTutorial) >= 2)
        {
            SetStateTo(TutorialStates.Stumping);
        }
    }

    public bool IsStateVisited(TutorialStates state)
    {
        return GetNoOfTimesStateVisited(state) > 0;
    }

    public int GetNoOfTimesStateVisited(TutorialStates state)
    {
        int n;
        _visits.TryGetValue(state, out n);
        return n;
    }
}
