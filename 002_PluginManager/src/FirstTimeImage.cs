/*
 * Shows this object only until its button is first clicked: the click stores a PlayerPrefs flag,
 * and Awake hides the object whenever that flag is nonzero.
 */
using UnityEngine.UI;
using UnityEngine;

public class FirstTimeImage : MonoBehaviour
{

    private void Awake()
    {
        if (PlayerPrefs.GetInt("IPLContestFirstTimeImage", 0) != 0)
        {
            gameObject.SetActive(false);
        }
    }

    private void Start()
    {
        Button button = GetComponentInChildren<Button>();
        button.onClick.AddListener(() =>
        {
            PlayerPrefs.SetInt("IPLContestFirstTimeImage", 1);
            gameObject.SetActive(false);
        });
    }
}
