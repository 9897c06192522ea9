/*
 * Encloses a UI rect in four 1-unit-thick BoxCollider2D walls along its edges, built once at Start
 * from the rect's size at that moment.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class ScreenContainerPhysics : MonoBehaviour
{
    
    // Start is called before the first frame update
    void Start()
    {
        var rt = (transform as RectTransform);
        var top = gameObject.AddComponent<BoxCollider2D>();
        // Offsets are in local space relative to the pivot: for an 800 by 600 rect with a centred
        // pivot, the top wall sits at (0, 300) and is 800 by 1.
        top.offset = new Vector2(0, rt.rect.yMax);
        top.size = new Vector2(rt.rect.width, 1);
        var left = gameObject.AddComponent<BoxCollider2D>();
        left.offset = new Vector2(rt.rect.xMin, 0);
        left.size = new Vector2(1, rt.rect.height);
        var bottom = gameObject.AddComponent<BoxCollider2D>();
        bottom.offset = new Vector2(0, rt.rect.yMin);
        bottom.size = new Vector2(rt.rect.width, 1);
        var right = gameObject.AddComponent<BoxCollider2D>();
        right.offset = new Vector2(rt.rect.xMax, 0);
        right.size = new Vector2(1, rt.rect.height);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
