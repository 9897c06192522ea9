using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// Copies the RectTransform's positions into read-only fields every frame so they can be seen in
/// the inspector.
/// </summary>
public class RectTransformDebugHelper : MonoBehaviour
{
    [ReadOnly]
    public Vector2 anchoredPosition;
    [ReadOnly]
    public Vector2 position;
    [ReadOnly]
    public Vector2 localPosition;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        var rect = (transform as RectTransform);
        anchoredPosition = rect.anchoredPosition;
        // Drops the z of the world and local positions.
        position = rect.position;
        localPosition = rect.localPosition;
    }
}
