/*
 * Moves a UI element's anchoredPosition from a start point to zero over totalTime seconds,
 * optionally scaling it, then raises Finished once. One of the static Create methods adds the
 * component and sets the start point; Start then captures the scale range and snaps the element to
 * the start point, and Update advances the interpolation each frame.
 */
using Assets.Plugins.Syvavik.Utils;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class ObjectTween : MonoBehaviour
{
    [ShowInInspector]
    private float _timeElapsed = 0;
    private bool _finished = false;
    [ShowInInspector]
    private Vector2 _begin;
    [ShowInInspector]
    private Vector2 _end;
    public bool shrink = false;
    private Vector2 _sizeBegin;
    private Vector2 _sizeEnd;
    public float totalTime;
    public bool expand;
    public RectTransform rect;

    public delegate void finishedEvent();
    public event finishedEvent Finished;
    // Start is called before the first frame update
    void Start()
    {
        rect = transform as RectTransform;
        _timeElapsed = 0;
        _finished = false;
        // The end point is fixed, so every tween ends with anchoredPosition at zero.
        _end = Vector2.zero;

        // shrink wins over expand; with neither set, the scale stays constant and only the
        // position moves.
        if(shrink)
        {
            _sizeBegin = transform.localScale;
            _sizeEnd = Vector2.zero;
        } else if (expand)
        {
            _sizeBegin = Vector2.zero;
            _sizeEnd = transform.localScale;
        } else
        {
            _sizeBegin = transform.localScale;
            _sizeEnd = transform.localScale;
        }

        rect.anchoredPosition = _begin;
    }

    // Update is called once per frame
    void Update()
    {
        // With a totalTime of 0 or less, the first frame goes straight to the finished branch and
        // the element stays at _begin.
        if (_timeElapsed < totalTime)
        {
            _timeElapsed += Time.deltaTime;
            // Lerp clamps t to 1, so the frame that passes totalTime lands exactly on the end
            // values: totalTime 0.5 with 0.2 s frames gives t 0.4, 0.8, then 1.2 clamped to 1.
            rect.anchoredPosition = Vector2.Lerp(_begin, _end, _timeElapsed / totalTime);
            transform.localScale = Vector2.Lerp(_sizeBegin, _sizeEnd, _timeElapsed / totalTime);
        } else
        {
            // The flag keeps Finished from firing again on later frames.
            if (!_finished)
            {
                _finished = true;
                if (Finished != null)
                    Finished();

            }
        }
    }

    /// <summary>
    /// Creates a basic tween that will interpolate between initial position and end position over the course of TotalTime. The end position is 0. 
    /// </summary>
    public static ObjectTween CreateTween(GameObject gameObject, float totalTime = 0.5f)
    {
        var tweenRes = gameObject.AddComponent<ObjectTween>();
        tweenRes.totalTime = totalTime;
        // The current local position becomes the start, so the element slides from where it is to
        // zero.
        tweenRes._begin = gameObject.transform.localPosition;
        return tweenRes;
    }

    public static ObjectTween CreateTweenWithTempObject(GameObject go, GameObject newParent, float totalTime = 0.5f)
    {
        // A temporary RectTransform object is put in go's old parent at go's world position and
        // rotation, and it is destroyed when the tween finishes.
        var start = new GameObject("TempObject", typeof(RectTransform));
        start.transform.AbsorbTransform(go.transform);
        // Reparenting keeps go's world position, so its new local position is the start and it
        // slides into place under newParent.
        go.transform.SetParent(newParent.transform, true);
        var tweenRes = go.AddComponent<ObjectTween>();
        tweenRes._begin = go.transform.localPosition;
        tweenRes.totalTime = totalTime;
        tweenRes.Finished += () =>
        {
            Destroy(start);
        };
        return tweenRes;
    }

    public static ObjectTween CreateTween(GameObject go, GameObject start, float totalTime = 0.5f)
    {
        var newTween = go.AddComponent<ObjectTween>();
        newTween.totalTime = totalTime;
        // The start is the world-space difference between start and go, used as an
        // anchoredPosition.
        newTween._begin = start.transform.position - go.transform.position;
        return newTween;
    }
}
