/*
 * Fills in the summary of the batsman who was just dismissed, each time the panel is enabled. The
 * batsman ID comes from the wicket info of the current ball data. The ID falls back to 0 when
 * there is no ball data or no wicket info. The session for that ID then supplies the name, runs,
 * wicket text and balls faced.
 */
using Sessions;
using UnityEngine;
using UnityEngine.UI;

public class BatsmenOutStats : MonoBehaviour
{
    private bool isAssigningReferencesDone;

    private Text batsmenName;
    private Text runs;
    private Text wicketInfo;
    private Text fours;
    private Text sixes;
    private Text ballsFaced;
    private Text fallOfWicket;

    private void OnEnable()
    {
        if(!isAssigningReferencesDone)
        {
            AssignReferences();
        }
        int id = 0;
        BallData ball = GameMechanics.Instance._ballData;
        if (ball != null && ball.WicketInfo != null)
            id = ball.WicketInfo.BatsmanID;
        
        // The session is used without a null check, so the ID has to resolve to a session.
        PlayerSession session = SingleTon<SessionManager>.Instance.GetPlayerSession(id);

        batsmenName.text = session.name;
        runs.text = session.RunsScored.ToString();
        wicketInfo.text = session.WicketInfo;        
        // The balls-faced count is put into a localized format string and not shown as a bare
        // number.
        ballsFaced.text = TextUtils.Get(Locale.BALLS_FACED, session.BallsFaced.ToString());
    }

    void AssignReferences()
    {
        batsmenName = GlobalHelper.FindChildGameObject(transform, "BatsmenName", true).GetComponent<Text>();
        runs = GlobalHelper.FindChildGameObject(transform, "Runs", true).GetComponent<Text>();
        wicketInfo = GlobalHelper.FindChildGameObject(transform, "WicketInfo", true).GetComponent<Text>();
        fallOfWicket = GlobalHelper.FindChildGameObject(transform, "FallOfWicket", true).GetComponent<Text>();
        ballsFaced = GlobalHelper.FindChildGameObject(transform, "BallsFaced", true).GetComponent<Text>();

        isAssigningReferencesDone = true;
    }
}
