/*
 * Static helpers: a name search through a Transform hierarchy, an in-place list shuffle and an
 * alpha setter for UI graphics.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class GlobalHelper
{
    /// <summary>
    /// The direct child by name first, then (when recursive) the first match deeper down, inactive
    /// children included; null when there is none.
    /// </summary>
    public static GameObject FindChildGameObject(Transform parent, string name, bool recursive = true)
    {
        if (parent == null)
        {
            return null;
        }
        Transform child = parent.Find(name);
        if (child != null)
        {
            return child.gameObject;
        }
        return recursive ? FindDeeper(parent, name) : null;
    }

    static GameObject FindDeeper(Transform parent, string name)
    {
        // Searches depth first, so a child's whole subtree is searched before its next sibling,
        // and the first match in that order wins.
        foreach (Transform t in parent)
        {
            GameObject found = t.name == name ? t.gameObject : FindDeeper(t, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public static void Shuffle<T>(IList<T> list)
    {
        // A Fisher–Yates shuffle. The integer Random.Range excludes its upper bound, so j runs
        // from 0 to i. Lists of zero or one item are left as they are.
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }

    public static void SetAlpha(Graphic graphic, float alpha)
    {
        if (graphic != null)
        {
            Color c = graphic.color;
            c.a = alpha;
            graphic.color = c;
        }
    }
}
