/*
 * Hides its object after timeToDisable seconds and, when enabled, toggles its visibility every
 * blinkRate seconds until then.
 */
using UnityEngine;

public class Blinker : MonoBehaviour
{
    public float timeToDisable;
    public bool isBlinkRequired;
    public float blinkRate;

    void Start()
    {
        Invoke("Disable", timeToDisable);
        if (isBlinkRequired)
        {
            InvokeRepeating("BlinkAnimation", 0f, blinkRate);
        }
    }

    void Disable()
    {
        // Stops the repeating blink so it cannot show the object again after it is hidden.
        CancelInvoke();
        gameObject.SetActive(false);
    }

    void BlinkAnimation()
    {
        gameObject.SetActive(!gameObject.activeInHierarchy);
    }
}
