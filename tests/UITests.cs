/*
 * Exercises the UI helper library on a fresh engine: object tweens, rect and vector extensions,
 * viewport, world and canvas conversion, an evented list, layout components and the scene start
 * components. Each test builds RectTransforms with the base Rect helper and advances frames with
 * fixed time steps. Expected positions, sizes and scene loads follow from the sizes set up in the
 * test.
 */
using System.Linq;
using Assets.Plugins.Syvavik.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ObjectTweenTests : EngineTest
{
    readonly RectTransform canvas = Rect("Canvas", null, new Vector2(800, 600));

    [Fact]
    public void CreateTweenMovesToZeroFinishesOnceAndShrinksOrExpands()
    {
        var item = Rect("Item", canvas, new Vector2(100, 100));
        item.anchoredPosition = new Vector2(100, 50);
        var tween = ObjectTween.CreateTween(item.gameObject, 1f);
        tween.shrink = true;
        int finished = 0;
        tween.Finished += () => finished++;
        // Expands from zero scale, so it reaches 0.5 at half the duration and 1 at the end.
        ObjectTween.CreateTween(Rect("Other", canvas, Vector2.zero).gameObject, 1f).expand = true;
        var other = Object.FindObjectsOfType<RectTransform>().Last();
        // Half of a one-second tween moves linearly from (100, 50) halfway to zero, giving (50,
        // 25), while shrink takes the scale from 1 to 0.5.
        Engine.RunFrame(0.5f);
        Assert.Equal(new Vector2(50, 25), item.anchoredPosition);
        Assert.Equal((0.5f, 0.5f), (item.localScale.x, other.localScale.x));
        // Three more half-second frames run a second past the end; the position stays at zero and
        // Finished has fired once.
        RunFrames(3, 0.5f);
        Assert.Equal(Vector2.zero, item.anchoredPosition);
        Assert.Equal((0f, 1f), (item.localScale.x, other.localScale.x));
        Assert.Equal(1, finished);
    }

    [Fact]
    public void CreateTweenWithTempObjectKeepsWorldPositionAndDestroysTheTempObject()
    {
        var oldParent = Rect("Old", canvas, new Vector2(200, 200));
        oldParent.anchoredPosition = new Vector2(100, 0);
        var newParent = Rect("New", canvas, new Vector2(200, 200));
        newParent.anchoredPosition = new Vector2(-100, 0);
        var item = Rect("Item", oldParent, new Vector2(50, 50));
        item.anchoredPosition = new Vector2(10, 20);
        ObjectTween.CreateTweenWithTempObject(item.gameObject, newParent.gameObject, 1f);
        // A zero-length frame lets the tween set itself up without moving.
        Engine.RunFrame(0f);

        // The temporary object is taken as the last RectTransform found; it sits under the old
        // parent.
        var temp = Object.FindObjectsOfType<RectTransform>().Last();
        Assert.Same(oldParent, temp.parent);
        // Old parent at x 100 under a root at the origin, plus the item's (10, 20), gives world
        // (110, 20, 0) for both objects.
        Assert.Equal(new Vector3(110, 20, 0), temp.position);
        Assert.Equal(new Vector3(110, 20, 0), item.position);
        RunFrames(3, 0.5f);
        // After the full second the item stands at the new parent's world position and the
        // temporary object is gone.
        Assert.Equal(newParent.position, item.position);
        Assert.DoesNotContain(temp, Object.FindObjectsOfType<RectTransform>());
    }

    [Fact]
    public void CreateTweenFromStartBeginsAtItsPlace()
    {
        var item = Rect("Item", canvas, Vector2.zero);
        var start = Rect("Start", canvas, Vector2.zero);
        start.anchoredPosition = new Vector2(30, 40);
        ObjectTween.CreateTween(item.gameObject, start.gameObject, 1f);
        Engine.RunFrame(0f);
        // With no time elapsed the item already stands at the start object's world position.
        Assert.Equal(start.position, item.position);
    }
}

public class GeneralUtilsTests : EngineTest
{
    [Fact]
    public void CenterRectAnchorsToTheBottomMiddle()
    {
        var canvas = Rect("Canvas", null, new Vector2(800, 600));
        canvas.localPosition = new Vector3(400, 300, 0);
        var rect = Rect("Rect", canvas, new Vector2(100, 100));

        // The anchors sit at the parent's bottom middle, world (400, 0), so the point's (10, 20)
        // lands at world (410, 20, 0) and its z of 5 is dropped.
        GeneralUtils.CenterRect(rect, new Vector3(10, 20, 5));
        Assert.Equal((new Vector2(0.5f, 0f), new Vector2(0.5f, 0f), new Vector2(0.5f, 1f)), (rect.anchorMin, rect.anchorMax, rect.pivot));
        Assert.Equal(new Vector3(410, 20, 0), rect.position);

        // A world point is worked back to an anchored offset: 100 - 400 = -300 across, and 50
        // above the canvas bottom at world 0.
        GeneralUtils.CenterRectWorld(rect, new Vector3(100, 50, 0));
        Assert.Equal(new Vector2(-300, 50), rect.anchoredPosition);
        Assert.Equal(new Vector3(100, 50, 0), rect.position);
    }

    [Fact]
    public void ShiftAlphaAndZeroZ()
    {
        // From alpha 1, ShiftAlpha(0.5) gives 0.5, and the colour channels are unchanged.
        Assert.Equal(new Color(0.1f, 0.2f, 0.3f, 0.5f), new Color(0.1f, 0.2f, 0.3f, 1f).ShiftAlpha(0.5f));
        Assert.Equal(new Vector3(1, 2, 0), new Vector3(1, 2, 3).ZeroZ());
    }

    [Fact]
    public void AbsorbTransformTakesParentWorldPositionAndRotation()
    {
        var parent = Rect("Parent", null, new Vector2(200, 200));
        parent.localScale = new Vector3(2, 2, 1);
        var other = Rect("Other", parent, Vector2.zero);
        other.anchoredPosition = new Vector2(5, 5);
        other.rotation = new Quaternion(0, 0, 0.6f, 0.8f);
        var rect = Rect("Rect", null, Vector2.zero);

        // Other's local (5, 5) under a parent scaled by 2 lies at world (10, 10); rect takes that
        // parent, position and rotation.
        rect.AbsorbTransform(other);
        Assert.Same(parent, rect.parent);
        Assert.Equal(new Vector3(10, 10, 0), rect.position);
        Assert.Equal(other.rotation, rect.rotation);
    }
}

public class ConverterTests : EngineTest
{
    [Fact]
    public void ConvertsBetweenViewportWorldAndCanvas()
    {
        Screen.SetResolution(1000, 500, false);
        var camera = new GameObject("Camera").AddComponent<Camera>();
        camera.gameObject.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);

        // With the main camera 10 units back at the origin, viewport (0.75, 0.25) maps to world
        // (5, -2.5) on the plane one unit in front of it, z -9.
        Vector3 world = Converter.ToWorldPosition(new Vector2(0.75f, 0.25f));
        Assert.Equal(new Vector3(5, -2.5f, -9), world);
        Assert.Equal(new Vector3(0.75f, 0.25f, 1), Converter.ToViewportPosition(world));
        Vector2 size = Converter.ToViewportSize(new Vector3(1, 1, 0), new Vector3(4, 2, 0));
        Assert.Equal(0.2f, size.x, 5);
        Assert.Equal(0.2f, size.y, 5);
        // Percent space is taken against the 1000 by 500 resolution set above: 250 / 1000 = 0.25
        // and 375 / 500 = 0.75, and the reverse multiplies back.
        Assert.Equal(new Vector2(0.25f, 0.75f), Converter.ToCanvasPercentSpace(new Vector2(250, 375)));
        Assert.Equal(new Vector2(250, 375), Converter.FromCanvasPercentSpace(new Vector2(0.25f, 0.75f)));
    }
}

public class EventedListTests
{
    [Fact]
    public void RecordsAddsAndRemovesWithTheirIndexes()
    {
        var list = new EventedList<string>();
        list.Add("a");
        list.Add("b");
        list.Add("c");
        list.RemoveAt(0);
        list.Remove("c");
        // Removing an item that is not present records no event.
        list.Remove("missing");

        Assert.Equal(new[] { "b" }, list);
        // Each event keeps the index at the time it happened: once index 0 is removed, "c" has
        // moved to index 1.
        Assert.Equal(new[] { (RepeaterOperation.ADD, 0), (RepeaterOperation.ADD, 1), (RepeaterOperation.ADD, 2), (RepeaterOperation.REMOVE, 0), (RepeaterOperation.REMOVE, 1) },
            list.Events.Select(e => (e.op, e.index)));
    }
}

public class LayoutTests : EngineTest
{
    [Fact]
    public void DebugHelperMirrorsThePositionsEachFrame()
    {
        var canvas = Rect("Canvas", null, new Vector2(800, 600));
        canvas.localPosition = new Vector3(500, 300, 0);
        var rect = Rect("Rect", canvas, Vector2.zero);
        rect.anchorMin = rect.anchorMax = Vector2.zero;
        var helper = rect.gameObject.AddComponent<RectTransformDebugHelper>();
        rect.anchoredPosition = new Vector2(10, 20);
        Engine.RunFrame(0.1f);
        rect.anchoredPosition = new Vector2(30, 40);
        // Only the values from the latest frame, (30, 40), are expected in the helper.
        Engine.RunFrame(0.1f);

        Assert.Equal(new Vector2(30, 40), helper.anchoredPosition);
        // Anchors at the canvas's bottom-left corner, local (-400, -300), turn (30, 40) into local
        // (-370, -260); the canvas at (500, 300) makes that world (130, 40).
        Assert.Equal(new Vector2(-370, -260), helper.localPosition);
        Assert.Equal(new Vector2(130, 40), helper.position);
    }

    [Fact]
    public void ScreenContainerPhysicsPutsCollidersOnTheEdges()
    {
        Rect("Box", null, new Vector2(200, 100)).gameObject.AddComponent<ScreenContainerPhysics>();
        Engine.RunFrame(0.1f);

        var colliders = Object.FindObjectsOfType<BoxCollider2D>();
        // One collider per edge of the 200 by 100 box, in the order found: each sits at the edge's
        // midpoint, spans the edge and is one unit thick.
        Assert.Equal(new[] { new Vector2(0, 50), new Vector2(-100, 0), new Vector2(0, -50), new Vector2(100, 0) }, colliders.Select(c => c.offset));
        Assert.Equal(new[] { new Vector2(200, 1), new Vector2(1, 100), new Vector2(200, 1), new Vector2(1, 100) }, colliders.Select(c => c.size));
    }

    [Fact]
    public void BestFitFitsTheAspectRatioCentred()
    {
        var screen = Rect("Screen", null, new Vector2(300, 600));
        var rect = Rect("Fit", screen, Vector2.zero);
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.gameObject.AddComponent<BestFitUISizing>();

        for (int frame = 0; frame < 3; frame++)
        {
            Engine.RunFrame(0.1f);
            // In a 300 by 600 parent the fit keeps a 2:3 width-to-height ratio: the width of 300
            // limits it to a height of 450, and the 150 left over is split into 75 above and 75
            // below. Repeated frames must leave the fit unchanged.
            Assert.Equal(new Vector2(300, 450), rect.rect.size);
            Assert.Equal(new Vector2(0, 75), rect.offsetMin);
            Assert.Equal(new Vector2(0, -75), rect.offsetMax);
        }

        // A resized screen is fitted from its whole area, not from the box of the last fit.
        screen.sizeDelta = new Vector2(600, 600);
        Engine.RunFrame(0.1f);
        // At 600 by 600 the height limits the fit instead, and the width is 600 * 2 / 3 = 400.
        Assert.Equal(new Vector2(400, 600), rect.rect.size);
    }

    [Fact]
    public void PercentSizersSetFractionsOfTheRect()
    {
        var row = Rect("Row", null, new Vector2(800, 600)).gameObject;
        var sizer = row.AddComponent<HorizontalLayoutPercentSizer>();
        sizer.LeftPadding = 0.25f;
        sizer.TopPadding = 0.5f;
        sizer.Spacing = 0.0625f;
        var grid = Rect("Grid", null, new Vector2(800, 600)).gameObject;
        var layout = grid.AddComponent<GridLayoutGroup>();
        var fitter = grid.AddComponent<PercantageGridLayoutFitter>();
        fitter.Right = 0.125f;
        fitter.CellWidth = 0.2f;
        fitter.Spacing = new Vector2(0.0625f, 0.125f);
        Engine.RunFrame(0.1f);

        var group = row.GetComponent<HorizontalLayoutGroup>();
        // Fractions of the 800 by 600 rect: left 0.25 * 800 = 200, top 0.5 * 600 = 300, and
        // spacing 0.0625 * 800 = 50.
        Assert.Equal((200, 0, 300, 0), (group.padding.left, group.padding.right, group.padding.top, group.padding.bottom));
        Assert.Equal(50f, group.spacing);
        // Right padding 0.125 * 800 = 100, cell width 0.2 * 800 = 160, and spacing (0.0625 * 800,
        // 0.125 * 600) = (50, 75).
        Assert.Equal((0, 100, 0, 0), (layout.padding.left, layout.padding.right, layout.padding.top, layout.padding.bottom));
        Assert.Equal(160f, layout.cellSize.x, 3);
        Assert.Equal(240f, layout.cellSize.y, 3);
        Assert.Equal(new Vector2(50, 75), layout.spacing);
    }
}

public class SceneStartTests : EngineTest
{
    [Fact]
    public void SceneLoaderLoadsOnStartAndOnRequest()
    {
        new GameObject("Loader").AddComponent<SceneLoader>().onStartName = "Menu";
        var quiet = new GameObject("Quiet").AddComponent<SceneLoader>();
        // Only the loader with an onStartName loads anything on start; the other waits for
        // LoadScene.
        Engine.RunFrame(0.1f);
        Assert.Equal(new[] { "Menu Single" }, Loaded);

        quiet.LoadScene("Game");
        // LoadScene loads at once in Single mode, with no frame run in between.
        Assert.Equal(new[] { "Menu Single", "Game Single" }, Loaded);
    }

    [Fact]
    public void ApplicationStartNetworkLoadsTheLobbyAdditively()
    {
        new GameObject("Start").AddComponent<ApplicationStartNetwork>();
        Engine.RunFrame(0.1f);
        // The lobby loads additively, so the current scene stays loaded.
        Assert.Equal(new[] { "LobbyScene Additive" }, Loaded);
    }
}
