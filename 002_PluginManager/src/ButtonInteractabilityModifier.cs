/*
 * Shows a child window found by name for a given number of seconds, ignoring new requests while
 * one is already showing, and keeps it hidden on startup and whenever this object is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonInteractabilityModifier : MonoBehaviour
{

    Button _button;
    GameObject _connInfo;
    bool _isDisplaying = false;
    GameObject _storeComingSoon;

    
    void Awake()
    {
        _button = GetComponent<Button>();
        _connInfo = GlobalHelper.FindChildGameObject(transform, "Coins_Loading_Window", true);  

        // The window may not be found, so every use checks it first.
        if (_connInfo)
        {
            _connInfo.SetActive(false);
        }
 
    }
    void OnEnable()
    {
    }

    public void DisplayMessage(float time)
    {
        if (!_isDisplaying)
        {
            // Display sets the flag on its first step, which runs at once, so an immediate second
            // call is ignored.
            StartCoroutine("Display", time);
        }
    }

    IEnumerator Display(float time)
    {
        _isDisplaying = true;

        if (_connInfo)
        {
            _connInfo.SetActive(true);
        }

        yield return new WaitForSeconds(time);

        if (_connInfo)
        {
            _connInfo.SetActive(false);
        }

        _isDisplaying = false;
    }

    void OnDisable()
    {
        if (_connInfo)
        {
            _connInfo.SetActive(false);
        }

        // Disabling the object stops its running coroutines before they can clear this flag, and
        // without this reset later requests would be ignored.
        _isDisplaying = false;
    }
}
