/*
 * Rebuilds the level list from SuperSixesModeManager's challenges and current index each time the
 * screen is enabled. A click on the one enabled row starts super sixes mode, and both Back and
 * Escape go back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privador.UI;

/// <summary>
/// The super sixes levels from the menu: the levels below the player's are ticked, the player's
/// level is played in the mode, the ones above it are locked.
/// </summary>
public class SuperSixesScreen : UIScreen
{
    public GameObject taskPrefab;
    GameObject tasksHolder;

    public override void Awake()
    {
        base.Awake();
        tasksHolder = GlobalHelper.FindChildGameObject(this.transform, "TasksHolder");
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        if (button.name.Equals("Back"))
        {
            UIScreenManager.Instance.GoBack();
        }
        else if (button.transform.parent == tasksHolder.transform)
        {
            // A row click is recognised by the row's parent, and the contest flag is cleared
            // before the mode starts.
            SingleTon<IPLContestManager>.Instance.isPlayingContestTask = false;
            SingleTon<SuperSixesModeManager>.Instance.StartSuperSixesMode();
        }
    }

    void OnEnable()
    {
        onEscape = () => { UIScreenManager.Instance.GoBack(); };
        foreach (Transform child in tasksHolder.transform)
        {
            // Destroy is deferred to the end of the frame, so the children can be destroyed while
            // they are being iterated.
            Destroy(child.gameObject);
        }
        List<Challenge> challenges = SingleTon<SuperSixesModeManager>.Instance.superSixesChallenges;
        int level = SingleTon<SuperSixesModeManager>.Instance.CurrentChallengeindex;
        for (int i = 0; i < challenges.Count; i++)
        {
            GameObject row = Instantiate(taskPrefab, tasksHolder.transform);
            row.name = "Level" + (i + 1);
            GlobalHelper.FindChildGameObject(row.transform, "Title").GetComponent<Text>().text = challenges[i].storyTitle;
            GlobalHelper.FindChildGameObject(row.transform, "Desc").GetComponent<Text>().text = challenges[i].storyGameplay;
            // With five challenges and level 2, rows Level1 and Level2 are ticked, Level3 can be
            // clicked, and Level4 and Level5 are locked. A level at or past the count ticks every
            // row and enables none.
            GlobalHelper.FindChildGameObject(row.transform, "Tick").SetActive(i < level);
            GlobalHelper.FindChildGameObject(row.transform, "lock").SetActive(i > level);
            Button btn = row.GetComponent<Button>();
            btn.interactable = i == level;
            // btn is declared inside the loop, so each lambda captures its own row's button.
            btn.onClick.AddListener(() => OnClick(btn));
        }
    }

    void OnDisable()
    {
        onEscape = null;
    }
}
