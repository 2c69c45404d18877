/*
 * Holds one row of the opponent list: UpdateData shows the name, coins and wins as text and keeps
 * playerId for the row's sendChallenge button to read.
 */
using UnityEngine.UI;
using UnityEngine;

public class FriendsScrollViewItem : MonoBehaviour {

    public Text playerName;
    public Text coinsEarned;
    public Text gamesWon;
    public int playerId;

    public void UpdateData(int playerId, string PlayerName, int coinsEarned, int gamesWon)
    {
        this.playerId = playerId;
        playerName.text = PlayerName;
        this.coinsEarned.text = coinsEarned.ToString();
        this.gamesWon.text = gamesWon.ToString();

    }
}
