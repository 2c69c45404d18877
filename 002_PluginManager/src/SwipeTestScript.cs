/*
 * Shows the start point, end point and straight-line length of a swipe made with the first touch
 * on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwipeTestScript : MonoBehaviour {

    public Text statusText;

    private Vector2 initPos;
    private Vector2 endPos;
    private Vector2 swipe;

    // Use this for initialization
    void Start () {
		// Update writes to statusText on every touch, so it must be assigned in the Inspector.
		if(statusText == null) {
            Debug.LogError("Please assign statusText");
        }
	}
	
	// Update is called once per frame
	void Update () {
        if(Input.touches.Length > 0) {
            Touch t = Input.GetTouch(0);

            if(t.phase == TouchPhase.Began) {
                initPos = new Vector2(t.position.x, t.position.y);
                Debug.Log("Touch Began:" + initPos);

                statusText.text = "Touch Began:" + initPos;
            }
            if(t.phase == TouchPhase.Moved) {
            }
            if(t.phase == TouchPhase.Ended) {
                endPos = new Vector2(t.position.x, t.position.y);

                // For example, a touch from (100, 200) to (400, 600) gives a swipe of (300, 400)
                // with magnitude 500.
                swipe = new Vector2(endPos.x - initPos.x, endPos.y - initPos.y);

                Debug.Log("Touch Begun:" + initPos + ",Touch Ended:"+ endPos+",Magnitude : "+swipe.magnitude);

                statusText.text = "Touch Begun:" + initPos + ",Touch Ended:" + endPos + ",Magnitude : " + swipe.magnitude;
            }
        }
	}
}
