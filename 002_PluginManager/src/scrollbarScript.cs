/*
 * Each frame fills the image inversely to the scrollbar: value 0.25 gives fill 0.75.
 */
using UnityEngine;
using UnityEngine.UI;

public class scrollbarScript : MonoBehaviour
{
    public Scrollbar scrollbarfillObject;
    public GameObject FillObject;
    void Start()
    {
    }

    void Update()
    {
        FillObject.GetComponent<Image>().fillAmount = 1 - scrollbarfillObject.value;
        
    }
}
