using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The friends' challenge requests: asked for when the list opens, one row each (who sent it and
/// the challenge) with Accept and Delete.
/// </summary>
public class MPRequestsUI : MonoBehaviour
{
    public static MPRequestsUI Instance { get; private set; }

    // A row: a "Message" Text, "Accept" and "Delete" Buttons.
    public GameObject requestPrefab;
    List<GameObject> rows = new List<GameObject>();

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        SingleTon<MultiplayerManager>.Instance.GetPendingRequests();
    }

    // Removes the rows; hide closes the list too.
    public void ClearList(bool hide)
    {
        foreach (GameObject row in rows)
        {
            Destroy(row);
        }
        rows.Clear();
        if (hide)
        {
            gameObject.SetActive(false);
        }
    }

    public void ShowPendingRequests()
    {
        ClearList(false);
        List<MultiplayerRequest> requests = SingleTon<MultiplayerManager>.Instance.AvailableRequests;
        for (int i = 0; i < requests.Count; i++)
        {
            int index = i;
            GameObject row = Instantiate(requestPrefab, transform);
            row.SetActive(true);
            GlobalHelper.FindChildGameObject(row.transform, "Message").GetComponent<Text>().text = requests[i].fromName + ": " + requests[i].message;
            GlobalHelper.FindChildGameObject(row.transform, "Accept").GetComponent<Button>().onClick.AddListener(() => SingleTon<MultiplayerManager>.Instance.AcceptRequest(index));
            GlobalHelper.FindChildGameObject(row.transform, "Delete").GetComponent<Button>().onClick.AddListener(() =>
            {
                SingleTon<MultiplayerManager>.Instance.DeleteRequest(index);
                SingleTon<MultiplayerManager>.Instance.GetPendingRequests();
            });
            rows.Add(row);
        }
    }
}
