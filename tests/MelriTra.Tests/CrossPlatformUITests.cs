using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Xunit;
using Content = CrossPlatformUI.Content<int, object>;
using Container = CrossPlatformUI.Container<int, object>;

// The rules of the CrossPlatformUI model that every screen is built on.
public class CrossPlatformUITests
{
    private static BehaviorSubject<Content[]> NoChildren() => new BehaviorSubject<Content[]>(new Content[0]);

    [Fact]
    public void AddChildAppendsOnTopAndPushesTheNewArray()
    {
        var children = NoChildren();
        var seen = new List<Content[]>();
        children.Subscribe(seen.Add);
        var first = Content.NewEllipse(CrossPlatformUI.createNewContainer<int, object>());
        var second = Content.NewGrid(CrossPlatformUI.createNewContainer<int, object>(), NoChildren());

        CrossPlatformUI.addChild(children, first);
        CrossPlatformUI.addChild(children, second);

        Assert.Equal(new[] { first, second }, children.Value);
        // Each add is pushed, and an array already handed out is not changed afterwards.
        Assert.Equal(3, seen.Count);
        Assert.Equal(new[] { first }, seen[1]);
    }

    [Fact]
    public void NewContainersShareNoSubjectsAndStartVisibleAndClickable()
    {
        Container a = CrossPlatformUI.createNewContainer<int, object>();
        Container b = CrossPlatformUI.createNewContainerAlt<int, object>();
        int clicksOnB = 0;
        b.mouseUp.Subscribe(_ => clicksOnB++);

        a.mouseUp.OnNext(new CrossPlatformUI.MouseArgs(CrossPlatformUI.zeroPoint, false, null, null));
        a.visible.OnNext(false);

        Assert.Equal(0, clicksOnB);
        Assert.True(b.visible.Value);
        Assert.True(b.hitTestVisible.Value);
        Assert.True(b.horizontalAlignment.Value.IsStretch);
        Assert.Null(b.width.Value);
    }

    [Fact]
    public void GetContentContainerFindsEachCasesContainerAndRefusesAShape()
    {
        Container c = CrossPlatformUI.createNewContainer<int, object>();
        Assert.Same(c, CrossPlatformUI.getContentContainer(Content.NewTextBlock(c, CrossPlatformUI.createNewTextBlock())));
        Assert.Same(c, CrossPlatformUI.getContentContainer(Content.NewEllipse(c)));
        Assert.Same(c, CrossPlatformUI.getContentContainer(Content.NewScrollViewer(c, new BehaviorSubject<Content>(null), new CrossPlatformUI.ScrollViewer(new BehaviorSubject<double>(0)))));

        var line = CrossPlatformUI.Shape.NewLine(CrossPlatformUI.createStrokeProperties(),
            Tuple.Create(new BehaviorSubject<CrossPlatformUI.Point>(CrossPlatformUI.zeroPoint), new BehaviorSubject<CrossPlatformUI.Point>(CrossPlatformUI.zeroPoint)));
        var shape = Content.NewContentShape(line, new Subject<Tuple<CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, FSharpOption<FSharpFunc<Unit, Unit>>>>());
        Assert.Throws<ArgumentException>(() => CrossPlatformUI.getContentContainer(shape));
    }

    [Fact]
    public void ContentIsEqualOnlyForTheSameCaseOverTheSameSubjects()
    {
        Container c = CrossPlatformUI.createNewContainer<int, object>();
        var children = NoChildren();

        Assert.Equal(Content.NewGrid(c, children), Content.NewGrid(c, children));
        Assert.Equal(Content.NewGrid(c, children).GetHashCode(), Content.NewGrid(c, children).GetHashCode());
        Assert.NotEqual(Content.NewGrid(c, children), Content.NewCanvas(c, children));
        Assert.NotEqual(Content.NewGrid(c, children), Content.NewGrid(CrossPlatformUI.createNewContainer<int, object>(), children));
        Assert.Equal(Content.Tags.Canvas, Content.NewCanvas(c, children).Tag);
    }
}
