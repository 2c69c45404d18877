using UnityEngine;

/// <summary>
/// Field placings: for each preset the nine fielders' spots, as (angle in degrees from straight
/// behind the bowler, distance from the batsman's stumps).
/// </summary>
public class Presets
{
    public enum PresetType
    {
        Normal,
        Attacking,
        Defensive
    }

    static readonly Vector2[][] spots =
    {
        new[] { new Vector2(20, 55), new Vector2(-20, 55), new Vector2(60, 30), new Vector2(-60, 30), new Vector2(100, 25),
            new Vector2(-100, 25), new Vector2(140, 50), new Vector2(-140, 50), new Vector2(165, 18) },
        new[] { new Vector2(20, 25), new Vector2(-20, 25), new Vector2(60, 15), new Vector2(-60, 15), new Vector2(100, 12),
            new Vector2(-100, 12), new Vector2(150, 14), new Vector2(165, 16), new Vector2(170, 18) },
        new[] { new Vector2(15, 62), new Vector2(-15, 62), new Vector2(55, 60), new Vector2(-55, 60), new Vector2(95, 58),
            new Vector2(-95, 58), new Vector2(135, 60), new Vector2(-135, 60), new Vector2(165, 18) },
    };

    // The spots in world space around the batting stumps; the bowler stands toward +x.
    public static Vector3[] GetFieldPositions(PresetType type, Vector3 battingStumps)
    {
        Vector2[] preset = spots[(int)type];
        Vector3[] result = new Vector3[preset.Length];
        for (int i = 0; i < preset.Length; i++)
        {
            float rad = preset[i].x * Mathf.Deg2Rad;
            result[i] = battingStumps + new Vector3(Mathf.Cos(rad), 0, Mathf.Sin(rad)) * preset[i].y;
        }
        return result;
    }
}
