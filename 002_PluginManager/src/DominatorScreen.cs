/*
 * Rebuilds the challenge list every time the screen is enabled. Old rows are destroyed, and one
 * row is made from taskPrefab for each challenge that DominatorModeManager returns. Each row's
 * button is renamed to its challenge id. OnClick looks the challenge up by that name and hands it
 * to DominatorModeManager to start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privador.UI;

/// <summary>
/// The dominator screen: a row for each dominator challenge of the challenge data, with its title
/// and gameplay; the row's button, named by the challenge's id, plays it.
/// </summary>
public class DominatorScreen : UIScreen
{
    public GameObject taskPrefab;
    GameObject tasksHolder;
    List<Challenge> challenges = new List<Challenge>();

    public override void Awake()
    {
        base.Awake();
        tasksHolder = GlobalHelper.FindChildGameObject(transform, "TasksHolder");
    }

    void OnEnable()
    {
        // Covers a hierarchy with no TasksHolder child, in which case nothing is built.
        if (tasksHolder == null)
        {
            return;
        }
        foreach (Transform child in tasksHolder.transform)
        {
            // Destroy takes effect at the end of the frame, so the old rows still sit under the
            // holder while the new ones are added.
            Destroy(child.gameObject);
        }
        challenges = SingleTon<DominatorModeManager>.Instance.GetDominatorChallenges();
        foreach (Challenge challenge in challenges)
        {
            GameObject row = Instantiate(taskPrefab, tasksHolder.transform);
            row.name = challenge.challengeID.ToString();
            GlobalHelper.FindChildGameObject(row.transform, "Title").GetComponent<Text>().text = challenge.storyTitle;
            GlobalHelper.FindChildGameObject(row.transform, "Desc").GetComponent<Text>().text = challenge.storyGameplay;
            Button btn = row.GetComponentInChildren<Button>();
            btn.name = row.name;
            btn.onClick.AddListener(() => OnClick(btn));
        }
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        // With duplicate ids, Find returns the first match; a name that matches nothing starts
        // nothing.
        Challenge challenge = challenges.Find(c => c.challengeID.ToString() == button.name);
        if (challenge != null)
        {
            SingleTon<DominatorModeManager>.Instance.StartDominatorMode(challenge);
        }
    }
}
