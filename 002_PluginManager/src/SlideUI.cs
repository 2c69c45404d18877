/*
 * Builds menu entries at start: one instance from Teams for each MainMenuElements value, parented
 * here, with each entry's button forwarding clicks to a MainMenu and/or challengesUIScreen found
 * among the parents.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Privador;
using Privador.UI;
using Privador.Tournaments;
using DG.Tweening;
public class SlideUI : MonoBehaviour {

    public enum MainMenuElements {
        Story,
        Exhibition,
        Tournament,
        store
    }
    public GameObject[] Teams;
    MainMenu _mainMenu;
    challengesUIScreen _challenge;
    [HideInInspector]
    public int i;
    // Use this for initialization
    public void Start() {
        _mainMenu = GetComponentInParent<MainMenu>();
        _challenge = GetComponentInParent<challengesUIScreen>();
        // The enum has four values, so Teams needs four entries from i's starting index onward.
        foreach (MainMenuElements element in Enum.GetValues(typeof(MainMenuElements))) {
            Init(element);
        }
    }

    public void Init(MainMenuElements element) {
        GameObject g = Instantiate(Teams[i]);
        // Stripping "(Clone)" leaves the prefab's name, which the parents' OnClick name switches
        // match against.
        g.name = g.name.Replace("(Clone)", string.Empty);
        // Passing false keeps the prefab's local layout instead of its world position.
        g.transform.SetParent(transform, false);
        Button button = g.GetComponent<Button>();
        if (_mainMenu)
            button.onClick.AddListener(() => {
                _mainMenu.OnClick(button);
            });
        if (_challenge)
        {
            button.onClick.AddListener(() =>
        {
            _challenge.OnClick(button);
        });
        }
        i++;
    }
}
