/*
 * Keeps the GridLayoutGroup cells on this object square, with their side equal to the rect's
 * height, and on each resize stretches the cells to the full rect once it is wide enough for every
 * child.
 */
using UnityEngine;
using UnityEngine.UI; 

public class GridLayout : MonoBehaviour
{

    public GridLayoutGroup gridLayoutGroup;
    RectTransform rect;
    public float height;
    public int cellCount = 2;
    // Start is called before the first frame update
 


 
    void Start()
    {
        gridLayoutGroup = GetComponent<GridLayoutGroup>();
        rect = GetComponent<RectTransform>();
        gridLayoutGroup.cellSize = new Vector2(rect.rect.height, rect.rect.height);
        cellCount = transform.childCount;

    }

    private void OnRectTransformDimensionsChange()
    {
         
        // The resize callback can run before Start has found these components.
        if (gridLayoutGroup != null && rect != null)
        {

            // Example: height 100, horizontal padding 10 and 3 children give (100 + 20) * 3 = 360,
            // so a 400-wide rect gets 400x100 cells.
            if     (       (rect.rect.height + ((gridLayoutGroup.padding.horizontal) * 2)) * cellCount < rect.rect.width )
            {
                gridLayoutGroup.cellSize = new Vector2(rect.rect.width, rect.rect.height);

            }
            else
            {
                gridLayoutGroup.cellSize = new Vector2(rect.rect.height, rect.rect.height);
            }
            
        }

        
    }
}
