/*
 * Helpers for placing UI RectTransforms and adjusting colours and vectors; each works only on the
 * values passed in and keeps no state.
 */
using UnityEngine;

namespace Assets.Plugins.Syvavik.Utils
{
    public static class GeneralUtils
    {
        /// <summary>
        /// Anchors the rect to its parent's bottom-centre and pivots it on its own top-centre, so
        /// targetPosition is the offset from the parent's bottom-centre to the rect's top edge.
        /// </summary>
        public static RectTransform CenterRect(RectTransform rt, Vector3 targetPosition)
        {

            rt.anchorMax = new Vector2(0.5f, 0f);
            rt.anchorMin = new Vector2(0.5f, 0f);
            rt.pivot = new Vector2(0.5f, 1f);
            rt.anchoredPosition = targetPosition;
            return rt;
        }

        /// <summary>
        /// Uses the same anchoring, but targetPosition is a world position.
        /// </summary>
        public static RectTransform CenterRectWorld(RectTransform rt, Vector3 targetPosition)
        {

            rt.anchorMax = new Vector2(0.5f, 0f);
            rt.anchorMin = new Vector2(0.5f, 0f);
            rt.pivot = new Vector2(0.5f, 1f);
            rt.position = targetPosition;
            return rt;
        }

        /// <summary>
        /// Replaces the alpha rather than adding to it.
        /// </summary>
        public static Color ShiftAlpha(this Color c, float alphaValue)
        {
            return new Color(c.r, c.g, c.b, alphaValue);
        }

        public static Vector3 ZeroZ(this Vector3 v)
        {
            return new Vector3(v.x, v.y, 0f);
        }

        /// <summary>
        /// Both transforms must be RectTransforms; t joins copy's parent and takes copy's world
        /// position and rotation, but not its scale.
        /// </summary>
        public static void AbsorbTransform(this Transform t, Transform copy)
        {
            var tRt = (t as RectTransform);
            var copyRT = (copy as RectTransform);
            t.SetParent(copy.parent, false);
            tRt.position = copyRT.position;
            tRt.rotation = copyRT.rotation;
        }
    }
}
