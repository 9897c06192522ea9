/*
 * Three components that size UI from a rect's current dimensions each frame: BestFitUISizing
 * shrinks a rect to the largest centred box of a fixed aspect ratio, and the other two set
 * layout-group padding, spacing and cell sizes as fractions of the rect's width and height.
 */
using UnityEngine;
using UnityEngine.UI;

public class BestFitUISizing : MonoBehaviour
{
    /// <summary>
    /// Width to height ratio; the default gives a 2:3 portrait box.
    /// </summary>
    public Vector2 AspectRatio = new Vector2(2, 3);
    /// <summary>
    /// The last anchor-area size that was fitted; offsets are recomputed only when the size
    /// changes.
    /// </summary>
    Vector2 _prevSize = Vector2.zero;

    // Start is called before the first frame update
    void Start()
    {
        SetAspectRatio();
    }

    // Update is called once per frame
    void Update()
    {
        SetAspectRatio();
    }

    public void SetAspectRatio()
    {
        RectTransform rt = (transform as RectTransform);
        // The anchor area, without the offsets that an earlier fit applied.
        var size = rt.rect.size - rt.sizeDelta;
        if (size != _prevSize)
        {
            var tempPos = transform.position;
            // sizeA fills the width and sizeB fills the height, and the smaller one is the one
            // that fits: for a 600 by 600 area at 2:3, sizeA is 600 by 900 and sizeB is 400 by
            // 600, so sizeB wins.
            var sizeA = new Vector2(size.x, (size.x / AspectRatio.x) * AspectRatio.y);
            var sizeB = new Vector2(size.y / AspectRatio.y * AspectRatio.x, size.y);
            var sizeIWant = sizeA.sqrMagnitude < sizeB.sqrMagnitude ? sizeA : sizeB;

            // Half the leftover goes on each side: here diff is (100, 0), giving 100 of inset left
            // and right and a 400 by 600 rect centred in the area.
            var diff = (size - sizeIWant) / 2;
            rt.offsetMin = diff;
            rt.offsetMax = diff * -1f;
            _prevSize = size;
            // Puts back the world position in case changing the offsets moved the pivot.
            transform.position = tempPos;
        }
    }
}

[RequireComponent(typeof(HorizontalLayoutGroup))]
public class HorizontalLayoutPercentSizer : MonoBehaviour{
    public float TopPadding = 0f;
    public float BottomPadding = 0f;
    public float LeftPadding = 0f;
    public float RightPadding = 0f;
    public float Spacing = 0f;
    HorizontalLayoutGroup _hlg;
    
    void Start()
    {
        _hlg = GetComponent<HorizontalLayoutGroup>();
    }

    void Update()
    {
        var size = (transform as RectTransform).rect.size;
        
        // Each fraction is multiplied by the rect size and truncated to whole pixels: LeftPadding
        // 0.05 on a 1000-wide rect gives 50.
        RectOffset offset = new RectOffset(
            (int)(LeftPadding * size.x),
            (int)(RightPadding * size.x),
            (int)(TopPadding * size.y),
            (int)(BottomPadding * size.y)
            );
        // Spacing scales with the width only.
        float newSpacing = Spacing * size.x;
        if (offset != _hlg.padding || newSpacing != _hlg.spacing)
        {
            _hlg.spacing = newSpacing;
            _hlg.padding = offset;
        }
    }
}

public class PercantageGridLayoutFitter : MonoBehaviour
{
    public float Left;
    public float Right;
    public float Top;
    public float Bottom;

    public float CellWidth;
    public Vector2 Spacing;

    GridLayoutGroup layout;


    // Start is called before the first frame update
    void Start()
    {
        layout = GetComponent<GridLayoutGroup>();
    }

    // Update is called once per frame
    void Update()
    {
        var rt = (transform as RectTransform);
        // Padding fractions scale the same way as in HorizontalLayoutPercentSizer; a
        // GridLayoutGroup must be on this object.
        layout.padding = new RectOffset(
            (int)(Left * rt.rect.size.x),
            (int)(Right * rt.rect.size.x),
            (int)(Top * rt.rect.size.y),
            (int)(Bottom * rt.rect.size.y)
        );


        // Cell height is 1.5 times the cell width, and both come from the rect width: CellWidth
        // 0.2 on a 1000-wide rect gives 200 by 300 cells.
        layout.cellSize = new Vector2(CellWidth * rt.rect.size.x, CellWidth/2f * 3f * rt.rect.size.x);
        // Unlike the cells, vertical spacing scales with the rect height.
        layout.spacing = new Vector2(Spacing.x * rt.rect.size.x, Spacing.y * rt.rect.size.y);
    }
}
