/*
 * Shows the name, batting style and star rating of a batsman while a batting intro is on screen.
 * The child Text and star objects are looked up once, on the first enable. Each enable hides the
 * HUD ground and bottom bar, and each disable shows them again. AssignData selects a player by
 * index, 1 for the current batsman and 2 for the runner, and fills in the cached fields. It uses
 * those fields, so it depends on the lookup that runs in OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;

public class BatsmenOutIntroStats : MonoBehaviour
{
    /// <summary>
    /// Makes the child lookups run only on the first enable, not on every one.
    /// </summary>
    private bool isAssigningReferencesDone;
    
    private Text batsmenName;
    private Text battingType;
    private GameObject[] stars;

    private void OnEnable()
    {
        if(!isAssigningReferencesDone)
        {
            AssignReferences();
        }

        HUD.Instance.HudController.ShowGround(false);
        HUD.Instance.SetBottomBarActive(false);
    }

    private void OnDisable()
    {
        HUD.Instance.HudController.ShowGround(true);
        HUD.Instance.SetBottomBarActive(true);
    }

    void AssignReferences()
    {
        batsmenName = GlobalHelper.FindChildGameObject(transform, "BatsmenName", true).GetComponent<Text>();
        battingType = GlobalHelper.FindChildGameObject(transform, "BattingType", true).GetComponent<Text>();
        // Expects children named Star0, Star1 and Star2.
        stars = new GameObject[3];
        for (int i = 0; i < stars.Length; i++ )
        {
            GameObject star = GlobalHelper.FindChildGameObject(transform, "Star" + i, true);
            stars[i] = star;
        }
        isAssigningReferencesDone = true;
    }

    public void AssignData(int currentPlayer)
    {
        string name = string.Empty;
        string style = string.Empty;
        int totalStars = 0;

        switch (currentPlayer)
        {
            case 1:
                // The rating is cast to int, so any fractional part is dropped.
                totalStars = (int)SingleTon<Privador.GameManager>.Instance.GetStarsByRating(PlayerManagement.Instance.currentBatsman.GetBattingParam());
                style = TextUtils.Get(PlayerManagement.Instance.currentBatsman.Properties.battingStyle.ToString());
                name = PlayerManagement.Instance.currentBatsman.Properties.GetName();
                break;

            case 2:
                totalStars = (int)SingleTon<Privador.GameManager>.Instance.GetStarsByRating(PlayerManagement.Instance.Runner.GetBattingParam());
                style = TextUtils.Get(PlayerManagement.Instance.Runner.Properties.battingStyle.ToString());
                name = PlayerManagement.Instance.Runner.Properties.GetName();
                break;

            // For any other index, this logs an error and returns without changing the texts or
            // stars.
            default:
                Debug.LogError("BatsmenIntroStats : UnExcpeted index");
                return;
        }

        batsmenName.text = name;
        battingType.text = style;
        EnableStars(totalStars);
    }

    private void EnableStars(int count)
    {
        for (int i = 0; i< stars.Length; i++)
        {
            if(i <= count)
            {
                stars[i].SetActive(true);
            }
            else
            {
                stars[i].SetActive(false);
            }
        }
    }
}
