/*
 * Checks the Act tweens against one Image: ActSerial plays its children in turn, ActParallel
 * finishes once all its children have, lists refuse edits while playing, and delays, Stop and
 * Release behave as asserted. Each test builds acts on the image's RectTransform, starts them with
 * BeginPlay, advances time with Host.Run or Host.Frame, then reads scale, position and color.
 * Named attaches a finish callback that appends a label to done, so the contents of done show
 * which acts finished and how many times.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ActTests : GameTest
{
    /// <summary>
    /// Made anew for each test, since xUnit creates a fresh instance per test and GameTest's
    /// constructor has already reset the engine by the time this body runs.
    /// </summary>
    readonly Image image;
    readonly List<string> done = new List<string>();

    public ActTests()
    {
        image = new GameObject("image").AddComponent<Image>();
    }

    /// <summary>
    /// Registers the label callback and, when a parent is given, adds the act to it; the same act
    /// is returned so it can be used inline, as the cast around Named in the delayed-play test
    /// does.
    /// </summary>
    Act Named(Act act, string name, ActList parent = null)
    {
        act.SetFinishCallBack(a => done.Add(name));
        if (parent != null) parent.AddChildAct(act);
        return act;
    }

    [Fact]
    public void SerialPlaysItsChildrenOneAfterAnotherThenFinishes()
    {
        var serial = new ActSerial();
        serial.AddChildAct(new UIActScale(image.rectTransform, 1, 2, 0.5f));
        serial.AddChildAct(new UIActPosition(image.rectTransform, Vector3.zero, new Vector3(10, 0, 0), 0.5f));
        serial.AddChildAct(new UIActColor(image.rectTransform, Color.white, Color.red, 0.5f));
        Named(serial, "serial");
        serial.BeginPlay();

        // The first child, a 0.5 s scale, is partway: x lies strictly between 1.5 and 2, and the
        // position child has not moved the image yet.
        Host.Run(0.4f);
        Assert.True(image.transform.localScale.x > 1.5f && image.transform.localScale.x < 2);
        Assert.True(image.transform.localPosition == Vector3.zero);
        // Now the scale sits exactly at 2 while the position has started and the color has not, so
        // each child begins only after the one before it is done.
        Host.Run(0.6f);
        Assert.True(image.transform.localScale == new Vector3(2, 2, 2));
        Assert.True(image.transform.localPosition.x > 0 && image.color == Color.white);
        Host.Run(1.2f);
        Assert.True(image.transform.localPosition == new Vector3(10, 0, 0));
        Assert.Equal(Color.red, image.color);
        // The serial's callback fired once, after its last child; the children have no callback of
        // their own, so nothing else appears in done.
        Assert.Equal(new[] { "serial" }, done);
        Assert.False(serial.m_playing);
    }

    [Fact]
    public void ParallelFinishesOnceEveryChildHas()
    {
        var parallel = new ActParallel();
        parallel.AddChildAct(new UIActScale(image.rectTransform, 1, 3, 0.3f));
        parallel.AddChildAct(new UIActPosition(image.rectTransform, Vector3.zero, new Vector3(0, 5, 0), 1f));
        Named(parallel, "parallel");
        parallel.BeginPlay();

        // After 0.5 s the 0.3 s scale is done but the 1 s move is not, so the parallel has not
        // finished yet.
        Host.Run(0.5f);
        Assert.True(image.transform.localScale == new Vector3(3, 3, 3));
        Assert.Empty(done);
        Host.Run(0.7f);
        Assert.True(image.transform.localPosition == new Vector3(0, 5, 0));
        Assert.Equal(new[] { "parallel" }, done);

        // A second play starts the children again and finishes again.
        parallel.BeginPlay();
        Host.Run(1.2f);
        Assert.Equal(new[] { "parallel", "parallel" }, done);
        // No log line with this text appears, so the second BeginPlay on the finished parallel
        // drew no complaint.
        Assert.DoesNotContain("行为正在播放中", Log.ToString());
    }

    [Fact]
    public void ListRefusesChangesWhilePlayingAndSkipsDuplicates()
    {
        var serial = new ActSerial();
        var first = new UIActScale(image.rectTransform, 1, 2, 1f);
        serial.AddChildAct(first);
        // Adding the same act again and adding null are both ignored, leaving one child.
        serial.AddChildAct(first);
        serial.AddChildAct((Act)null);
        Assert.Single(serial.m_childAct);
        serial.BeginPlay();
        // While playing, both the add and the remove are ignored, so the count stays at one.
        serial.AddChildAct(new UIActScale(image.rectTransform, 1, 2, 1f));
        serial.RemoveChildAct(first);
        Assert.Single(serial.m_childAct);
    }

    [Fact]
    public void ParallelCountsEachChildOnceStopCancelsADelayedPlayAndReleaseDropsTheCallback()
    {
        var parallel = new ActParallel();
        var a = new ActSerial();
        var b = new ActSerial();
        parallel.AddChildAct(a);
        parallel.AddChildAct(b);
        Named(parallel, "parallel");
        // Called directly on a parallel that never played: a's second report is not counted again,
        // and the finish comes only when b, the last distinct child, reports.
        parallel.OnChildActFinishCallBack(a);
        parallel.OnChildActFinishCallBack(a);
        Assert.Empty(done);
        parallel.OnChildActFinishCallBack(b);
        Assert.Equal(new[] { "parallel" }, done);

        // An empty serial list finishes as soon as it plays, and again when played again; once
        // released it tells no one.
        var empty = (ActSerial)Named(new ActSerial(), "empty");
        empty.BeginPlay();
        Host.Frame();
        empty.BeginPlay();
        Host.Frame();
        Assert.Equal(new[] { "parallel", "empty", "empty" }, done);
        // Release drops the finish callback, so the Play after it adds nothing to done.
        empty.Release();
        empty.Play();
        Assert.Equal(3, done.Count);

        // A delayed play waits; Stop cancels it each time, and freezes the one tween a play adds.
        var scale = new UIActScale(image.rectTransform, 1, 2, 1f);
        scale.SetDely(0.5f);
        scale.BeginPlay();
        Host.Run(0.3f);
        // Stop during the 0.5 s delay cancels the pending start, as does Stop right after a
        // replay; a second later the scale is still 1.
        scale.Stop();
        scale.BeginPlay();
        scale.Stop();
        Host.Run(1f);
        Assert.Equal(1, image.transform.localScale.x);
        scale.SetDely(0);
        scale.BeginPlay();
        Host.Run(0.5f);
        // With no delay the tween runs half a second of its one second and is stopped; the value
        // reached then stays put while time goes on.
        scale.Stop();
        float stopped = image.transform.localScale.x;
        Host.Run(1f);
        Assert.True(stopped > 1 && stopped < 2 && image.transform.localScale.x == stopped);
    }
}
