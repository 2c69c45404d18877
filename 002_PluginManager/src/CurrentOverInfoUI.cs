/*
 * Shows one text item per ball of the current over and reuses the item objects across overs.
 * ShowBallData advances _currentBallIndex. It either reactivates the pooled object at that index
 * or instantiates a new one from itemPrefab under the LayoutParent child. Reset hides every pooled
 * object and rewinds the index, so the next over reuses them from the start. Awake replays any
 * ball strings already stored by SessionManager.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CurrentOverInfoUI : MonoBehaviour
{
	private static CurrentOverInfoUI _instance = null;
	
	public static CurrentOverInfoUI Instance { get { return _instance; } }

	private Transform _parentPanel;

	/// <summary>
	/// A value of -1 means no ball is shown yet. The first ShowBallData call moves it to 0.
	/// </summary>
	int _currentBallIndex = -1;

	public GameObject itemPrefab;

	[SerializeField]
	List<GameObject> _ballInfoObj = new List<GameObject>();
	
	void Awake ()
    {
		_instance = this;
		
		_parentPanel = GlobalHelper.FindChildGameObject(transform, "LayoutParent",true).transform;

		if (SingleTon<SessionManager>.Instance && SingleTon<SessionManager>.Instance.currentOverInfo != null)
        {
			foreach (string ballInfo in SingleTon<SessionManager>.Instance.currentOverInfo)
            {
				ShowBallData (ballInfo);
			}
		}
	}

	// Show last ball details
	public void ShowBallData(string data)
    {
		if (SingleTon<Privador.GameManager>.Instance.IsSpecialMode())
			return;

		_currentBallIndex ++;

		if (_ballInfoObj.Count == 0 || _currentBallIndex > _ballInfoObj.Count -1)
        {
			AddAndShowElement (data);
		}
        else
        {
			ShowElement (data);
		}
	}

    public void Reset()
    {
        foreach (GameObject go in _ballInfoObj)
        {
            go.SetActive(false);
        }
        // For example, after six balls the pool holds six objects. After Reset, the next ball
        // takes index 0 and reactivates the first object instead of creating a new one.
        _currentBallIndex = -1;
    }

	// Adding new element to parent content i.e layoutgroup panel 
	void AddAndShowElement(string data)
    {
		if (itemPrefab && _parentPanel)
        {
			GameObject go = Instantiate (itemPrefab);
			go.transform.SetParent (_parentPanel);
			// Reparenting alone can leave the item at a changed scale, so it is set back to unit
			// scale.
			go.GetComponent<RectTransform> ().localScale = Vector3.one;
			Text text = go.GetComponentInChildren <Text> ();
			if (text != null) {
				text.text = data;
			}
			_ballInfoObj.Add (go);
		}
	}

	void ShowElement(string data)
    {
		if (_ballInfoObj [_currentBallIndex] != null)
        {
			_ballInfoObj [_currentBallIndex].SetActive (true);
			Text text = _ballInfoObj [_currentBallIndex].GetComponentInChildren <Text> ();
			if (text)
            {
				text.text = data ;
			}
		}
	}
}
