/*
 * Checks the tween components on a bare RectTransform object. Each test resets the engine, then
 * steps frames with a fixed delta time and asserts on size, position, the enabled flag and the
 * onFinished callbacks.
 */
using UnityEngine;
using Xunit;

public class TweenTests
{
    static GameObject rect(Vector2 size)
    {
        TestGame.Reset();
        var go = new GameObject("panel", typeof(RectTransform));
        ((RectTransform)go.transform).sizeDelta = size;
        return go;
    }

    [Fact]
    public void ATweenRunsFromItsStartToItsTargetThenStopsAndCallsBack()
    {
        var go = rect(new Vector2(10, 20));
        go.transform.localPosition = new Vector3(5, 5, 0);
        int done = 0;
        // Both tweens run for 0.2 s. pos.from is set after Begin, and the first-frame y range
        // shows the tween starting from there rather than from (5, 5).
        var size = TweenSize.Begin(go, 0.2f, new Vector2(33.3f, 0.1f));
        var pos = TweenPosition.Begin(go, 0.2f, new Vector3(0.7f, 0.3f, 0));
        pos.from = new Vector3(0.1f, -900.3f, 0);
        size.onFinished = () => done++;
        pos.onFinished = () => done += 10;

        TestGame.Frames(1, 0.05f);
        // 0.05 s is a quarter of 0.2 s. A linear step takes the width from 10 to 15.825 and y from
        // -900.3 to -675.15, both inside the ranges.
        Assert.InRange(((RectTransform)go.transform).sizeDelta.x, 15f, 16f);
        Assert.InRange(go.transform.localPosition.x, 0.1f, 0.7f);
        Assert.InRange(go.transform.localPosition.y, -900.3f, -600f);
        Assert.Equal(0, done);
        TestGame.Frames(3, 0.05f);
        Assert.Equal(new Vector2(33.3f, 0.1f), ((RectTransform)go.transform).sizeDelta);
        Assert.Equal(new Vector3(0.7f, 0.3f, 0), go.transform.localPosition);
        Assert.False(size.enabled || pos.enabled);
        // Once the targets are reached and five more frames have run, each callback has fired
        // once: 1 + 10 = 11.
        TestGame.Frames(5, 0.05f);
        Assert.Equal(11, done);
    }

    [Fact]
    public void TweenSizeWithZeroDurationAppliesTheTargetAtOnce()
    {
        var go = rect(new Vector2(10, 20));
        var size = TweenSize.Begin(go, 0f, new Vector2(1, 2));
        Assert.Equal(new Vector2(1, 2), ((RectTransform)go.transform).sizeDelta);
        Assert.False(size.enabled);
    }

    [Fact]
    public void TweenTimerOnlyFiresOnFinishedOnceAfterItsDuration()
    {
        var go = rect(new Vector2(3, 4));
        go.transform.localPosition = new Vector3(1, 2, 3);
        int fired = 0;
        // With 0.02 s frames, four frames come to 0.08 s, short of 0.1 s. Ten more pass the
        // duration and fire exactly once, leaving position and size untouched.
        TweenTimer.Begin(go, 0.1f, () => fired++);
        TestGame.Frames(4, 0.02f);
        Assert.Equal(0, fired);
        TestGame.Frames(10, 0.02f);
        Assert.Equal(1, fired);
        Assert.Equal(new Vector3(1, 2, 3), go.transform.localPosition);
        Assert.Equal(new Vector2(3, 4), ((RectTransform)go.transform).sizeDelta);
    }
}
