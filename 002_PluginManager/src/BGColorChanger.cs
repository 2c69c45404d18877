/*
 * Periodically fades the attached UI Image toward a random half-transparent color: Start caches
 * the Image, then schedules ColorChange every 6 seconds, which runs the ChangeColor coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BGColorChanger: MonoBehaviour
{
    Image _img;
    void Start()
    {
        _img = GetComponent<Image>();
        if (_img)
        {
            InvokeRepeating("ColorChange", 2f, 6f);
        }
    }

    void ColorChange()
    {
        StartCoroutine("ChangeColor");
    }

    IEnumerator ChangeColor()
    {
        Color c = new Color(
         Random.Range(0f, 255f) / 255f,
         Random.Range(0f, 255f) / 255f,
         Random.Range(0f, 255f) / 255f,
         0.5f);

        float rate = 0.2f;
        // With rate 0.2, t reaches 1 after about 5 seconds; lerping from the current color eases
        // the fade.
        for (float t = 0; t < 1f;)
        {
            t += Time.deltaTime * rate;
            if (_img)
            {
                _img.color = Color.Lerp(_img.color, c, t);
            }
            yield return null;
        }
        _img.color = c;
    }
}
