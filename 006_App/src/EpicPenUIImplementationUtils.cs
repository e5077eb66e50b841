/*
 * Wires cross-platform UI elements together through observable streams, so one element's values
 * are pushed into another each time they change. Two helpers copy a source container's width and
 * height, or a text block's measured width, into a target container. A third builds a tooltip box
 * whose text follows a stream of text and optional hotkey pairs. The last keeps a native view's
 * children in step with a stream of child arrays: it adds views only for new children, removes
 * views for children that are gone, and for stack panels it keeps each child's top margin equal to
 * the summed heights above it.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

public static class EpicPenUIImplementationUtils
{
    /// <summary>
    /// Keeps target's width and height equal to source's.
    /// </summary>
    public static IDisposable bindContainerSize<Key, NativeBitmapImage>(
                    CrossPlatformUI.Container<Key, NativeBitmapImage> source,
                    CrossPlatformUI.Container<Key, NativeBitmapImage> target)
    {
        // Each subscription forwards the raw option unchanged, so a cleared source size also
        // clears the target's size.
        IDisposable width = EpicPenCommonUtils.Utils.robustSubscribe(FSharpFunc<FSharpOption<double>, Unit>.FromConverter(w =>
        {
            target.width.OnNext(w);
            // The F# unit value is represented as null, so null is the lambda's required Unit
            // result.
            return null;
        }), source.width);
        IDisposable height = EpicPenCommonUtils.Utils.robustSubscribe(FSharpFunc<FSharpOption<double>, Unit>.FromConverter(h =>
        {
            target.height.OnNext(h);
            return null;
        }), source.height);
        // Disposing the returned value ends both forwardings together.
        return new System.Reactive.Disposables.CompositeDisposable(width, height);
    }

    /// <summary>
    /// Sizes the container to the measured width of its text, so the text is never cut off.
    /// </summary>
    public static IDisposable bindTextBlockContainerWidth<Key, NativeBitmapImage>(
                    CrossPlatformUI.TextBlock textBlock,
                    CrossPlatformUI.Container<Key, NativeBitmapImage> container)
    {
        // Only the measured width (Item1) is pushed into the container; its height is left alone.
        return EpicPenCommonUtils.Utils.robustSubscribe(FSharpFunc<Tuple<double, double>, Unit>.FromConverter(size =>
        {
            container.width.OnNext(FSharpOption<double>.Some(size.Item1));
            return null;
        }), textBlock.expectedSize);
    }

    /// <summary>
    /// The box a tooltip shows: white text on near black, the hotkey, when there is one, after
    /// the text in brackets.
    /// </summary>
    public static CrossPlatformUI.Content<Key, NativeBitmapImage> createTooltipElement<Key, NativeBitmapImage>(
                    IObservable<Tuple<string, FSharpOption<string>>> tooltip)
    {
        CrossPlatformUI.Container<Key, NativeBitmapImage> box = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
        box.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(new CrossPlatformUI.Color(255, 21, 21, 21)));
        var children = new System.Reactive.Subjects.BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(
            Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());

        CrossPlatformUI.Container<Key, NativeBitmapImage> textContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
        textContainer.margin.OnNext(Tuple.Create(6.0, 3.0, 6.0, 3.0));
        CrossPlatformUI.TextBlock textBlock = CrossPlatformUI.createNewTextBlock();
        textBlock.color.OnNext(CrossPlatformUI.Colors.white);
        textBlock.fontSize.OnNext(12.0);
        // The text block is added once, before any tooltip text arrives; later emissions only
        // change its text.
        CrossPlatformUI.addChild(children, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(textContainer, textBlock));

        EpicPenCommonUtils.Utils.robustSubscribe(FSharpFunc<Tuple<string, FSharpOption<string>>, Unit>.FromConverter(t =>
        {
            // A null option is F# None, so a tooltip without a hotkey shows just its text. For
            // example, ("Pen", Some "P") shows "Pen (P)".
            textBlock.text.OnNext(t.Item2 == null ? t.Item1 : t.Item1 + " (" + t.Item2.Value + ")");
            return null;
        }), tooltip);
        return CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(box, children);
    }

    public static IDisposable childSubscriber<Keys, NativeBitmapImage, T>(
                    FSharpFunc<CrossPlatformUI.Content<Keys, NativeBitmapImage>, T> absToNative,
                    FSharpFunc<T, Unit> addChild,
                    FSharpFunc<T, Unit> removeChild,
                    bool isStackPanel,
                    IObservable<CrossPlatformUI.Content<Keys, NativeBitmapImage>[]> children)
    {
        // Pairs each known abstract child with the native view built for it. This state persists
        // across emissions, so unchanged children keep their views.
        var previousChildren = Operators.Ref(ArrayModule.Empty<Tuple<CrossPlatformUI.Content<Keys, NativeBitmapImage>, T>>());
        var childHeightDisp = Operators.Ref(FSharpList<IDisposable>.Empty);

        return EpicPenCommonUtils.Utils.robustSubscribe(FSharpFunc<CrossPlatformUI.Content<Keys, NativeBitmapImage>[], Unit>.FromConverter(children0 =>
        {
            // Changes are made to a copy, so membership checks in both passes still see the
            // previous list.
            var newPrevChildren = Operators.Ref(previousChildren.Value.ToArray());

            // Offset subscriptions from the last emission are disposed, because every position
            // depends on the whole new list.
            foreach (var disp in childHeightDisp.Value)
                disp.Dispose();
            childHeightDisp.Value = FSharpList<IDisposable>.Empty;

            Action<IDisposable> addDisp = disp =>
                childHeightDisp.Value = FSharpList<IDisposable>.Cons(disp, childHeightDisp.Value);

            for (var i = 0; i < children0.Length; i++)
            {
                var child = children0[i];

                if (isStackPanel)
                {
                    // HACK Nasty imperative hack
                    var offset = children0.Take(i)
                        .Select(content => CrossPlatformUI.getContentContainer(content))
                        .ToArray()
                        .Select(rc => rc.margin
                            .CombineLatest(rc.height, (margin, height) =>
                                OptionModule.DefaultValue(0.0, height) + margin.Item2 + margin.Item4))
                        .ToArray()
                        .CombineLatest()
                        .Select(heights => heights.Sum());

                    var heightDisp = EpicPenCommonUtils.Utils.robustSubscribe(FSharpFunc<double, Unit>.FromConverter(h =>
                    {
                        var cc = CrossPlatformUI.getContentContainer(child);
                        // Only the top component of the private margin carries the offset; the
                        // other sides are set to 0.
                        cc.marginPrivate.OnNext(new Tuple<double, double, double, double>(0.0, h, 0.0, 0.0));
                        return null;
                    }), offset);
                    addDisp(heightDisp);
                }

                // Children are matched by structural equality, so a child equal to an earlier one
                // keeps its view instead of being rebuilt.
                if (previousChildren.Value.Any(prev => child.Equals((object)prev.Item1, LanguagePrimitives.GenericEqualityComparer)))
                    continue;

                var newChild = absToNative.Invoke(child);
                addChild.Invoke(newChild);
                // The new pair is placed before the existing entries. Only membership matters
                // here, not order.
                newPrevChildren.Value = ArrayModule.Append(
                    new[] { new Tuple<CrossPlatformUI.Content<Keys, NativeBitmapImage>, T>(child, newChild) },
                    newPrevChildren.Value);
            }

            // Any earlier child with no equal in the new array has its view removed and its entry
            // dropped.
            foreach (var previous in previousChildren.Value)
            {
                var child = previous.Item1;
                var view = previous.Item2;
                if (children0.Any(current => child.Equals((object)current, LanguagePrimitives.GenericEqualityComparer)))
                    continue;

                removeChild.Invoke(view);
                newPrevChildren.Value =
                    newPrevChildren.Value
                        .Where(entry => !entry.Item1.Equals((object)child, LanguagePrimitives.GenericEqualityComparer))
                        .ToArray();
            }

            // The working copy becomes the state that the next emission compares against.
            previousChildren.Value = newPrevChildren.Value;
            return null;
        }), children);
    }
}
