using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts.Enums;

/// <summary>
/// The score strip: the batting team, its score and the overs.
/// </summary>
public class MatchInfoBarUI : MonoBehaviour
{
    public Text teamText;
    public Text scoreText;
    public Text oversText;

    public void UpdateOversInfo(string info)
    {
        oversText.text = info;
    }

    public void UpdateScoreInfo(Nation nation, string data)
    {
        teamText.text = SingleTon<GameManager>.Instance.GetTeamDisplayName(nation);
        scoreText.text = data;
    }

    public void ResetData()
    {
        teamText.text = scoreText.text = oversText.text = string.Empty;
    }
}
