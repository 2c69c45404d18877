using UnityEngine;
using Privador.GameConsts.Enums;

/// <summary>
/// What the stadium scene holds for the players: number and face textures, kits per team, the
/// pitch's marker transforms (children by name: FullLength, ShortLength, BattingStumps,
/// BowlingStumps) and the places players stand. The pitch runs along x, the batting end at -x.
/// </summary>
public class SceneData : MonoBehaviour
{
    [System.Serializable]
    public class TeamJerseyData
    {
        public Nation nation;
        public Material jerseyMat;
        public Material helmetMat;
        public Material padsMat;
        public Material shoeMat;
    }

    [System.Serializable]
    public class StoryTeamJerseyData : TeamJerseyData
    {
    }

    public static SceneData Instance { get; private set; }

    public Texture[] numTextures = new Texture[0];
    public Texture[] faceTextures = new Texture[0];
    public TeamJerseyData[] teamJerseyData = new TeamJerseyData[0];
    public StoryTeamJerseyData[] specialJerseyData = new StoryTeamJerseyData[0];

    // A striker stands this far in front of his stumps; the ends are this far to each side.
    public float creaseOffset = 1.2f;
    public float sideOffset = 0.6f;
    // Pace bowlers start their run-up this far behind the bowling stumps, spinners less far.
    public float paceRunUp = 12f;
    public float spinRunUp = 4f;

    void Awake()
    {
        Instance = this;
    }

    public Transform GetTransform(string name)
    {
        return transform.Find(name);
    }

    public Vector3 BattingStumpsPos
    {
        get { return GetTransform("BattingStumps").position; }
    }

    public Vector3 BowlingStumpsPos
    {
        get { return GetTransform("BowlingStumps").position; }
    }

    public TeamJerseyData GetTeamMaterials(Nation nation)
    {
        foreach (TeamJerseyData data in teamJerseyData)
        {
            if (data.nation == nation)
            {
                return data;
            }
        }
        return null;
    }

    // The striker's crease; Left and Right are the two sides of the stumps.
    public Vector3 GetBattingSidePos(PlayerSide side)
    {
        return BattingStumpsPos + new Vector3(creaseOffset, 0, SideZ(side));
    }

    // The non-striker's crease at the bowling end.
    public Vector3 GetRunnerPos(PlayerSide side)
    {
        return BowlingStumpsPos + new Vector3(-creaseOffset, 0, SideZ(side));
    }

    public Vector3 GetBowlerPos(BowlingStyle style, PlayerSide side, bool isAI)
    {
        float runUp = style.ToString().Contains("Spin") ? spinRunUp : paceRunUp;
        return BowlingStumpsPos + new Vector3(runUp, 0, SideZ(side));
    }

    float SideZ(PlayerSide side)
    {
        return side == PlayerSide.Left ? -sideOffset : side == PlayerSide.Right ? sideOffset : 0;
    }
}
