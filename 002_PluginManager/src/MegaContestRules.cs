/*
 * Shows a rules image only until its button is pressed once. The press saves a PlayerPrefs flag
 * and hides the object, and on later loads Awake hides it at once when the flag is nonzero.
 */
using UnityEngine;
using UnityEngine.UI;

public class MegaContestRules : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {

        if (PlayerPrefs.GetInt("MegaContestRulesImage", 0) != 0)
        {
            gameObject.SetActive(false);
            return;
        }
    }
    void Start()
    {
        // Takes the first Button found on this object or its children.
        Button button = GetComponentInChildren<Button>();

        button.onClick.AddListener(() =>
            {
                PlayerPrefs.SetInt("MegaContestRulesImage", 1);
                gameObject.SetActive(false);
            });
    }


}
