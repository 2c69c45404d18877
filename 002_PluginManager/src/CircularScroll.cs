using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A carousel of items: the items under it, then one for each of itemPrefabs. A horizontal swipe
/// moves the selection to the next or previous item, round the circle.
/// </summary>
public class CircularScroll : MonoBehaviour
{
    public List<GameObject> itemPrefabs = new List<GameObject>();
    public float swipeDistance = 50f;

    List<CircularItem> _items = new List<CircularItem>();
    int _selected;
    Vector3 _pressPosition;

    private void Start()
    {
        foreach (Transform child in transform)
        {
            CircularItem item = child.GetComponent<CircularItem>();
            if (item != null)
            {
                _items.Add(item);
            }
        }
        foreach (GameObject prefab in itemPrefabs)
        {
            GameObject go = prefab.transform.IsChildOf(transform) ? prefab : Instantiate(prefab, transform);
            CircularItem item = go.GetComponent<CircularItem>();
            if (item == null)
            {
                item = go.AddComponent<CircularItem>();
            }
            if (!_items.Contains(item))
            {
                _items.Add(item);
            }
        }
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _pressPosition = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0) && _items.Count > 0)
        {
            float dx = Input.mousePosition.x - _pressPosition.x;
            if (Mathf.Abs(dx) >= swipeDistance)
            {
                // A swipe to the left brings the next item to the front.
                _selected = (_selected + (dx < 0 ? 1 : _items.Count - 1)) % _items.Count;
            }
        }
    }

    public CircularItem GetSelectedItem()
    {
        return _items.Count > 0 ? _items[_selected] : null;
    }
}
