/*
 * Empty MonoBehaviour: its Awake and OnEnable hooks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsScreen : MonoBehaviour
{
    void Awake()
    {
    }

    void OnEnable()
    {
    }
}
