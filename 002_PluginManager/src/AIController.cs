using UnityEngine;
using Privador;
using Privador.GameConsts.Enums;

/// <summary>
/// An AI player's skills, built from the player's ratings (0 to 100): batting timing and shot
/// direction, bowling accuracy, meter speeds and the marker spot, fielding speed and range.
/// </summary>
public class AIController : MonoBehaviour
{
    public enum PropertyType
    {
        P_Marker_X,
        P_Marker_Z
    }

    public bool isAIPlayer;
    public float fielderSpeed = 7f;
    public float fielderRange = 3f;

    public BattingSkill battingSkill = new BattingSkill();
    public BowlingSkill bowlingSkill = new BowlingSkill();

    // The chosen level, added to an AI player's rating where he chooses: an exhibition or test
    // match's Easy 0, Normal 15 or Legend 30, else Options' Easy 0 or Hard 30.
    public static float LevelBonus()
    {
        GameMode mode = SingleTon<GameManager>.Instance.GameMode;
        if ((mode == GameMode.Exibition || mode == GameMode.TestMatch) && !string.IsNullOrEmpty(InGameManager.GameDifficulty))
        {
            return 15f * (int)System.Enum.Parse<Privador.UI.UIEnums.DifficultyLevel>(InGameManager.GameDifficulty);
        }
        return SingleTon<GameManager>.Instance.GameDifficulty == GameDiffulty.Hard ? 30f : 0f;
    }

    public class BattingSkill
    {
        public float Rating;

        public void BuildStats(float rating)
        {
            Rating = Mathf.Clamp(rating, 0f, 100f);
        }

        // A better batsman misses less and times the ball perfectly more often.
        public GameMechanics.ShotTiming PickTiming()
        {
            float roll = Random.Range(0f, 100f);
            float rating = Rating + LevelBonus();
            if (roll < 30f - rating * 0.25f)
            {
                return GameMechanics.ShotTiming.MISS;
            }
            if (roll < 30f + rating * 0.5f)
            {
                return GameMechanics.ShotTiming.PERFECT;
            }
            return Random.Range(0, 2) == 0 ? GameMechanics.ShotTiming.EARLY : GameMechanics.ShotTiming.LATE;
        }

        public SwipeDirection PickDirection(AIController controller)
        {
            SwipeDirection[] dirs = { SwipeDirection.Up, SwipeDirection.Left, SwipeDirection.Right, SwipeDirection.Upleft,
                SwipeDirection.UpRight, SwipeDirection.Down, SwipeDirection.DownLeft, SwipeDirection.DownRight };
            return dirs[Random.Range(0, dirs.Length)];
        }
    }

    public class BowlingSkill
    {
        public float Rating;
        public float Speed = 1f;
        public float Swing = 1f;

        // The meters move faster for a weaker bowler.
        public void BuildStats(float rating)
        {
            Rating = Mathf.Clamp(rating, 0f, 100f);
            Speed = 1.5f - Rating * 0.01f;
            Swing = 1.5f - Rating * 0.01f;
        }

        public MyPlayer.BowlingAIBallType BallType()
        {
            float roll = Random.Range(0f, 100f);
            float extras = 10f - (Rating + LevelBonus()) * 0.08f;
            if (roll < extras * 0.5f)
            {
                return MyPlayer.BowlingAIBallType.NO_BALL;
            }
            return roll < extras ? MyPlayer.BowlingAIBallType.WIDE : MyPlayer.BowlingAIBallType.VALID;
        }
    }

    /// <summary>
    /// A marker spot on the pitch: x is the length (toward the batsman), z the line.
    /// A given length or line narrows the pick.
    /// </summary>
    public float PickValue(PropertyType type, BallLength len, BallDirection dir)
    {
        if (type == PropertyType.P_Marker_X)
        {
            switch (len)
            {
                case BallLength.FULL:
                    return Random.Range(-9.8f, -9.0f);
                case BallLength.GOOD:
                    return Random.Range(-9.0f, -7.8f);
                default:
                    return Random.Range(-9.8f, -7.8f);
            }
        }
        switch (dir)
        {
            case BallDirection.OFF:
                return Random.Range(2.85f, 3.0f);
            case BallDirection.STUMPS:
                return Random.Range(2.65f, 2.85f);
            case BallDirection.LEG:
                return Random.Range(2.5f, 2.65f);
            default:
                return Random.Range(2.5f, 3.0f);
        }
    }
}
