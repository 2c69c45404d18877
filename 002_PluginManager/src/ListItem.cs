using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A list on a screen (the scorecard's batsmen or bowlers): one row a line, made from the row
/// template, its texts filled in order.
/// </summary>
public class ListItem : MonoBehaviour
{
    public GameObject itemPrefab;

    public void SetItems(List<string[]> rows)
    {
        foreach (Transform old in transform)
        {
            old.gameObject.SetActive(false);
            Destroy(old.gameObject);
        }
        foreach (string[] row in rows)
        {
            GameObject item = Instantiate(itemPrefab, transform);
            item.SetActive(true);
            Text[] texts = item.GetComponentsInChildren<Text>(true);
            for (int i = 0; i < row.Length && i < texts.Length; i++)
            {
                texts[i].text = row[i];
            }
        }
    }
}
