/*
 * Animates a horizontal Scrollbar in fixed steps when the left or right arrow button is clicked,
 * and hides each arrow when the bar is near that end. OnClick records the start value and a
 * direction flag, and Update interpolates from barValue toward barValue plus or minus
 * scrollAmount. OnValueChange runs on every scrollbar change, toggling the arrows and cancelling
 * motion toward an end that has been reached.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollButtonHandler : MonoBehaviour
{

    private Scrollbar scrollBar;


    [Range (0f, 1f)]
    [Tooltip ("Change in Scroll Bar value per click on arrow")]
    [SerializeField]
    private float scrollAmount = 0.3f;

    public GameObject leftArrow;
    public GameObject rightArrow;

    private bool leftArrowSelected = false;
    private bool rightArrowSelected = false;

    /// <summary>
    /// Start value of the current step; reset from the scrollbar on each arrow click and advanced
    /// by scrollAmount when a step finishes.
    /// </summary>
    public float barValue = 1;
    float time = 0;


    // Use this for initialization
    private void Awake ()
    {
        Button[] buttons = GetComponentsInChildren<Button> (true);
        foreach (Button btn in buttons)
        {
            // Each button's delegate calls OnClick with its own button.
            Button trigger = btn;
            btn.onClick.AddListener (delegate
            {
                OnClick (trigger);
            });
        }

        scrollBar = GlobalHelper.FindChildGameObject (transform, "Scrollbar Horizontal", true).GetComponent<Scrollbar> ();
        scrollBar.onValueChanged.AddListener (delegate
        {
            OnValueChange (scrollBar);
        });

        // Called once directly so the arrows match the bar's starting value before any change
        // event.
        OnValueChange (scrollBar);



    }

    private void Update ()
    {
        if (rightArrowSelected)
        {
            // time grows by five per second, so a step takes about 0.2 seconds to reach 1.
            time += Time.deltaTime * 5;
            
            if(time<1)
            {
                scrollBar.value = Mathf.Lerp(barValue, barValue + scrollAmount, time);
            } else if(time > 1)
            {
                // At the end the value snaps to the exact target, and barValue becomes the start
                // of any next step.
                time = 0;
                rightArrowSelected = false;
                barValue = scrollBar.value = barValue + scrollAmount;
            }
        } else if (leftArrowSelected)
        {
            time += Time.deltaTime * 5;
            if (time<1)
            {
                scrollBar.value = Mathf.Lerp(barValue, barValue - scrollAmount, time);
            } else if (time > 1)
            {
                time = 0;
                leftArrowSelected = false;
                
                barValue = scrollBar.value = barValue - scrollAmount;
            }
        }
    }

    private void OnClick (Button button)
    {

        switch (button.name)
        {
            case "LeftArrow":
                rightArrowSelected = false;
                leftArrowSelected = true;
                // A click during a running step starts a new step from the bar's current value.
                barValue = scrollBar.value;
                time = 0;
                break;
            case "RightArrow":
                leftArrowSelected = false;
                rightArrowSelected = true;
                barValue = scrollBar.value;
                time = 0;
                break;
            default:
                break;
        }
            
    }

    public void OnValueChange (Scrollbar bar)
    {

        // Within 0.05 of either end, that end's arrow is hidden and any step toward it stops; this
        // also runs on the value changes Update makes, so a step toward an edge halts there.
        if (bar.value >= 0.95f)
        {
            rightArrow.gameObject.SetActive (false);
            rightArrowSelected = false;
            leftArrow.gameObject.SetActive (true);
        }
        else if (bar.value <= 0.05f)
        {
            leftArrow.gameObject.SetActive (false);
            leftArrowSelected = false;
            rightArrow.gameObject.SetActive (true);
        }
        else
        {
            rightArrow.gameObject.SetActive (true);
            leftArrow.gameObject.SetActive (true);
        }
    }
}
