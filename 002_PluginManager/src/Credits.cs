/*
 * Scrolls a credits text upward every frame and loops it back to its starting position.
 */
using UnityEngine;
using UnityEngine.UI;

public class Credits : MonoBehaviour
{
    public TextAsset m_CreditsTextFile;
    public Text m_CreditsDisplay;
    RectTransform _rectTransform;

    [SerializeField] public float speed = 0.1f;
    private Vector3 basePos;

    void Start()
    {
        if (m_CreditsTextFile.text != null)
        {
            this.m_CreditsDisplay.text = m_CreditsTextFile.text;
        }
        // The starting position is stored so that both the loop in Update and OnDisable can return
        // to it.
        this.basePos = m_CreditsDisplay.rectTransform.anchoredPosition;
        Debug.Log($"basepos{basePos}");
    }

    void Update()
    {
        // The text moves by speed units per frame, not per second. At 0.1 from a base y of 0, it
        // passes 420 after about 4200 frames and then jumps back.
        m_CreditsDisplay.rectTransform.anchoredPosition += new Vector2(0, speed);

        if(m_CreditsDisplay.rectTransform.anchoredPosition.y > 420)
        {
            m_CreditsDisplay.rectTransform.anchoredPosition = basePos;
        }
    }

    private void OnDisable()
    {
        m_CreditsDisplay.rectTransform.anchoredPosition = basePos;
    }
}
