using UnityEngine;

/// <summary>
/// A team button on a team picker: the team it shows, and whether it is the player's side.
/// </summary>
public class Exi_Team_Obj : MonoBehaviour
{
    public Privador.GameConsts.Enums.Nation Team;
    public bool IsPlayer;
}
