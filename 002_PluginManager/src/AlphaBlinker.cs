/*
 * Fades a set of UI images in and out for as long as blinking is on, then puts each image back to
 * the alpha it had at start-up. Awake collects the images and records each one's starting alpha in
 * a second list at the same index. Blink starts or stops the Highlight coroutine by name, and
 * stopping it also restores the stored alphas. When blinkOnStart is set, enabling the object
 * starts the blink and disabling it stops the blink.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AlphaBlinker : MonoBehaviour {

    //Public Vars
    public float maxAlpha = 1; // Value of 0 makes UI component transparent, 1 Makes Opaque
    public bool blinkOnStart = false;
    public float minAlpha = 0;
    public bool includeChildren = true;

    //Private Vars
    private bool _isBlinking = false;
    /// <summary>
    /// Kept parallel to _respectiveAlphaVals: index i of each list refers to the same image.
    /// </summary>
    private List<Image> _respectiveImgs;
    private List<float> _respectiveAlphaVals;
    

    public bool IsBlinking
    {
        get
        {
            return _isBlinking;
        }

        set
        {
            _isBlinking = value;
        }
    }

    private void Awake()
    {
        InitializeImages();
    }

    private void OnEnable()
    {
        if (blinkOnStart)
        {
            Blink(true, minAlpha, maxAlpha);
        }
    }

    void OnDisable()
    {
        if (blinkOnStart)
        {
            Blink(false, minAlpha, maxAlpha);
        }
    }


    // Update is called once per frame
    void Update () {
		
	}

    public void Blink(bool val, float minAlphaVal = 0, float maxAplhaVal = 1)
    {
        // With no images collected, this returns before doing anything, so IsBlinking keeps its
        // old value.
        if (_respectiveImgs == null || _respectiveImgs.Count <= 0)
            return;

        // These arguments overwrite the public min and max fields, so later reads of those fields
        // return the last values passed here.
        minAlpha = minAlphaVal;
        maxAlpha = maxAplhaVal;
        if (val)
        {
            StartCoroutine("Highlight");
        }
        else
        {
            StopCoroutine("Highlight");
            ResetImagesAlpha();
        }

        IsBlinking = val;
    }

    IEnumerator Highlight()
    {
        while (true)
        {
            foreach(Image img in _respectiveImgs)
            {
                Color clr = img.color;
                // PingPong moves between 0 and the span, and minAlpha is then added. For example,
                // with min 0.2 and max 1 the span is 0.8, so alpha rises from 0.2 to 1.0 over 0.8
                // seconds and falls back the same way.
                clr.a = (Mathf.PingPong(Time.time, maxAlpha - minAlpha) + minAlpha);
                img.color = clr;
            }
            // Yields once per frame, so the loop runs until StopCoroutine ends it.
            yield return null;
        }
    }

    private void InitializeImages()
    {
        _respectiveImgs = new List<Image>();

        if (includeChildren)
        {
            // Passing true also returns inactive children, and the result includes this object's
            // own Image. Images without a sprite are left out.
            Image[] imgs = GetComponentsInChildren<Image>(true);
            foreach (Image img in imgs)
            {
                if (img.sprite != null)
                    _respectiveImgs.Add(img);
            }
        }
        else
        {
            Image img = GetComponent<Image>();
            if (img)
                _respectiveImgs.Add(img);
        }
        _respectiveAlphaVals = new List<float>();

        foreach (Image img in _respectiveImgs)
        {
            // The alpha is read only here in Awake, so ResetImagesAlpha restores these values and
            // not any alpha set later.
            _respectiveAlphaVals.Add(img.color.a);            
        }
    }
    private void ResetImagesAlpha()
    {
        for (int i = 0; i < _respectiveImgs.Count; i++)
        {
            Color clr = _respectiveImgs[i].color;
            clr.a = _respectiveAlphaVals[i];
            _respectiveImgs[i].color = clr;
        }
    }
}
