/*
 * Turns an F# list of settings-window rows into a list of cross-platform UI content plus a
 * vertical offset stream, in one pass of a loop that stands in for recursion. Each row's Tag picks
 * a branch. That branch builds containers and text blocks, pushes fixed styling into the subjects
 * they expose, and wires reactive subscriptions for text, language, hover, clicks and checked
 * state. The offset observable is threaded through the rows: each row subscribes its outer
 * container to the offset it receives and hands the next row a new observable derived from it. As
 * a result every row's position depends on all rows above it. Built content is consed onto uiList
 * and reversed once at the end, so the returned list keeps the row order.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Reflection;
using EpicPenCommonUtils;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Reflection;
using SideWindows;
using ViewModel;
using static CrossPlatformUI;


namespace App.Settings
{
    internal static partial class BindingClosures
    {
        internal sealed partial class RowsToContentFolder<NativeBitmapImage, Key> : OptimizedClosures.FSharpFunc<FSharpList<SettingsWindowRow<Key>>, IObservable<double>, FSharpList<Content<Key, NativeBitmapImage>>, Tuple<IObservable<double>, FSharpList<Content<Key, NativeBitmapImage>>>>
        {
            /// <summary>
            /// Receives the rows still to place, the offset stream the next row should sit at, and
            /// the content already built, in reverse order. Each pass of the loop handles the head
            /// row and then rebinds all three arguments, just as a tail call would. The returned
            /// Tuple pairs the offset stream left after the last row with the finished content
            /// list.
            /// </summary>
            public override Tuple<IObservable<double>, FSharpList<Content<Key, NativeBitmapImage>>> Invoke(
              FSharpList<SettingsWindowRow<Key>> rowList,
              IObservable<double> offsetAccum,
              FSharpList<Content<Key, NativeBitmapImage>> uiList)
            {
                // Using a loop instead of self-recursion keeps the stack depth constant however
                // many rows there are. Every branch ends by rebinding rowList, offsetAccum and
                // uiList and then continuing.
                while (true)
                {
                    // An F# list's empty node has a null tail, so this is the end-of-list test. An
                    // empty rowList on entry returns the incoming offset stream unchanged, paired
                    // with an empty list.
                    if (rowList.TailOrNull == null)
                    {
                        // Content was consed onto the front as each row was handled, so the list
                        // is backwards here. For rows [A; B; C], uiList holds [C'; B'; A'], and
                        // the reverse gives [A'; B'; C'].
                        return new Tuple<IObservable<double>, FSharpList<Content<Key, NativeBitmapImage>>>(offsetAccum, ListModule.Reverse<Content<Key, NativeBitmapImage>>(uiList));
                    }
                    // Head and tail are read before the switch; tail2 becomes rowList at the end
                    // of every branch, so no branch can stall the loop.
                    FSharpList<SettingsWindowRow<Key>> tail2 = rowList.TailOrNull;
                    SettingsWindowRow<Key> settingsWindowRow = rowList.HeadOrDefault;
                    // Tag is the union case index of the row. The casts in each branch show that
                    // cases 0, 1, 2, 3, 5, 6 and 7 are Header, Checkbox, DescriptionTextBox,
                    // ButtonAndCheckboxOrTextblock, RadioButton, ScreenshotDir and Hotkey. Case 4
                    // reads nothing from the row.
                    switch (settingsWindowRow.Tag)
                    {
                        case 0:
                        // Any tag outside the listed cases also lands in this branch. The cast
                        // that follows then throws InvalidCastException unless the row really is a
                        // Header.
                        default:
                        {
                            SettingsWindowRow<Key>.Header header = (SettingsWindowRow<Key>.Header)settingsWindowRow;
                            // The header's text is an observable, so the label can change after
                            // the UI is built; it is bound to the text block further down.
                            IObservable<string> text = header.item;
                            // The header label is a left-aligned, 18-point magenta text block. Its
                            // styling is pushed through the block's subjects before the block is
                            // placed in any container.
                            TextBlock textBlock = CrossPlatformUI.createNewTextBlock();
                            ((SubjectBase<Color>)textBlock.color).OnNext(magenta);
                            ((SubjectBase<double>)textBlock.fontSize).OnNext(18.0);
                            ((SubjectBase<CrossPlatformUI.TextAlignment>)textBlock.textAlignment).OnNext(CrossPlatformUI.TextAlignment.Left);
                            // The header container is fixed at 400 by 22 and aligned top-left. Its
                            // vertical place comes from the offset subscription below, not from
                            // stacking.
                            Container<Key, NativeBitmapImage> container = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            ((SubjectBase<FSharpOption<double>>)container.width).OnNext(FSharpOption<double>.Some(400.0));
                            ((SubjectBase<FSharpOption<double>>)container.height).OnNext(FSharpOption<double>.Some(22.0));
                            ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)container.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            ((SubjectBase<CrossPlatformUI.VerticalAlignment>)container.verticalAlignment).OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            // The container's height stream, just given Some 22.0, is mapped to a
                            // plain double through OffsetFromHeight, which is built with 0.0. This
                            // makes the next offset follow this row's height rather than a
                            // constant.
                            IObservable<double> map_is_populated = FSharp.Control.Reactive.ObservableModule.map<FSharpOption<double>, double>(new BindingClosures.OffsetFromHeight(0.0), container.height);
                            // The header container takes every value of the incoming offset, so it
                            // moves whenever any row above changes size.
                            Utils.robustSubscribe<double>(new BindingClosures.ContainerOffsetSubscriber<NativeBitmapImage, Key>(container), offsetAccum);
                            // TextBlockTextSetter copies each string from the header's text
                            // observable into the block.
                            Utils.robustSubscribe<string>(new BindingClosures.TextBlockTextSetter(textBlock), text);
                            // combineLatest emits only after both the height stream and the
                            // incoming offset have emitted, and again whenever either one changes.
                            // A later change in this header's height or in any row above therefore
                            // yields a new offset for every row below.
                            IObservable<Tuple<double, double>> observable3 = FSharp.Control.Reactive.ObservableModule.combineLatest<double, double>(map_is_populated, offsetAccum);
                            // OffsetSumMapper turns each (height, offset) pair into the offset
                            // handed to the next row. That stream becomes offsetAccum for the next
                            // pass.
                            IObservable<double> newOffsetAccum = FSharp.Control.Reactive.ObservableModule.map<Tuple<double, double>, double>(BindingClosures.OffsetSumMapper.Instance, observable3);
                            // Header content is a TextBlock case pairing the container with its
                            // block.
                            uiList = FSharpList<Content<Key, NativeBitmapImage>>.Cons(Content<Key, NativeBitmapImage>.NewTextBlock(container, textBlock), uiList);
                            offsetAccum = newOffsetAccum;
                            rowList = tail2;
                            continue;
                        }
                        // Checkbox rows consist of an 18-high row grid holding an 18 by 18 grey
                        // box and a 14-point black label that is 500 wide and shows a hand cursor.
                        // item1 is the checked subject, item2 a flag passed on, and item3 the
                        // per-language label texts.
                        case 1:
                        {
                            SettingsWindowRow<Key>.Checkbox checkbox1 = (SettingsWindowRow<Key>.Checkbox)settingsWindowRow;
                            FSharpList<Tuple<Lang, string>> labels = checkbox1.item3;
                            bool showFlash = checkbox1.item2;
                            BehaviorSubject<bool> isChecked = checkbox1.item1;
                            Container<Key, NativeBitmapImage> rowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            ((SubjectBase<FSharpOption<double>>)rowContainer.height).OnNext(FSharpOption<double>.Some(18.0));
                            ((SubjectBase<CrossPlatformUI.VerticalAlignment>)rowContainer.verticalAlignment).OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)rowContainer.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            // rowChildren starts empty and is the child list the row grid is
                            // paired with. Children reach the row only by being added to this
                            // subject.
                            BehaviorSubject<Content<Key, NativeBitmapImage>[]> rowChildren = new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(Array.Empty<Content<Key, NativeBitmapImage>>());
                            Container<Key, NativeBitmapImage> boxContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            ((SubjectBase<FSharpOption<double>>)boxContainer.height).OnNext(FSharpOption<double>.Some(18.0));
                            ((SubjectBase<FSharpOption<double>>)boxContainer.width).OnNext(FSharpOption<double>.Some(18.0));
                            ((SubjectBase<FSharpOption<Color>>)boxContainer.background).OnNext(FSharpOption<Color>.Some(new Color((byte)255, (byte)184, (byte)184, (byte)184)));
                            ((SubjectBase<CrossPlatformUI.VerticalAlignment>)boxContainer.verticalAlignment).OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)boxContainer.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            // boxChildren is left empty here and handed, together with the box
                            // container, to setUpCheckBox below.
                            BehaviorSubject<Content<Key, NativeBitmapImage>[]> boxChildren = new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(Array.Empty<Content<Key, NativeBitmapImage>>());
                            TextBlock labelBlock = CrossPlatformUI.createNewTextBlock();
                            Container<Key, NativeBitmapImage> labelContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            // The subscription to the label's expectedSize is made before any font
                            // or text is set. As a result, TextBlockVerticalCentering sees every
                            // measured (width, height) pair, including those caused by the font
                            // size set next and by later language switches.
                            Utils.robustSubscribe<Tuple<double, double>>(new BindingClosures.TextBlockVerticalCentering<NativeBitmapImage, Key>(labelContainer), labelBlock.expectedSize);
                            ((SubjectBase<Color>)labelBlock.color).OnNext(CrossPlatformUI.Colors.black);
                            ((SubjectBase<double>)labelBlock.fontSize).OnNext(14.0);
                            ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)labelContainer.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            ((SubjectBase<FSharpOption<CrossPlatformUI.Cursor>>)labelContainer.cursor).OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
                            ((SubjectBase<FSharpOption<double>>)labelContainer.width).OnNext(FSharpOption<double>.Some(500.0));
                            // The list puts the box grid first and the label second. ChildAdder
                            // adds them to rowChildren in that order, which fixes their order
                            // inside the row.
                            FSharpList<Content<Key, NativeBitmapImage>> children = FSharpList<Content<Key, NativeBitmapImage>>.Cons(Content<Key, NativeBitmapImage>.NewGrid(boxContainer, boxChildren), FSharpList<Content<Key, NativeBitmapImage>>.Cons(Content<Key, NativeBitmapImage>.NewTextBlock(labelContainer, labelBlock), FSharpList<Content<Key, NativeBitmapImage>>.Empty));
                            SeqModule.Iterate<Content<Key, NativeBitmapImage>>(new BindingClosures.ChildAdder<NativeBitmapImage, Key>(rowChildren), children);
                            // langSubscribe runs LangLabelUpdater on each language from pars.aft,
                            // so the label text is picked from item3 for the current language.
                            UIUtils.langSubscribe(new BindingClosures.LangLabelUpdater(labels, labelBlock), pars.aft);
                            // Like every row, the outer row container follows the incoming offset
                            // stream.
                            Utils.robustSubscribe<double>(new BindingClosures.ContainerOffsetSetter<NativeBitmapImage, Key>(rowContainer), offsetAccum);
                            // Wiring the checked state is left to setUpCheckBox on the enclosing
                            // instance held in @this. It receives the checked subject, the flag,
                            // and every box and label part built above, so all of them must
                            // already exist at this point.
                            this.@this.setUpCheckBox(isChecked, showFlash, boxContainer, boxChildren, labelContainer, labelBlock);
                            // Checkbox rows advance the offset by a fixed amount: the next offset
                            // is derived from the incoming one with the constant 18.0 + 7.0 =
                            // 25.0, whose 18 matches the row height set above. Unlike the header,
                            // no height stream is combined here, so these rows cannot grow.
                            IObservable<double> newOffsetAccum1 = FSharp.Control.Reactive.ObservableModule.map<double, double>(new BindingClosures.OffsetAdder(18.0 + 7.0), offsetAccum);
                            uiList = FSharpList<Content<Key, NativeBitmapImage>>.Cons(Content<Key, NativeBitmapImage>.NewGrid(rowContainer, rowChildren), uiList);
                            offsetAccum = newOffsetAccum1;
                            rowList = tail2;
                            continue;
                        }
                        case 2:
                        {
                            // Description rows carry only localized text. The block word-wraps at
                            // 12 points, and its container's height is driven by the measured
                            // text, so rows below move as the wrapped text grows or shrinks.
                            SettingsWindowRow<Key>.DescriptionTextBox descriptionTextBox = (SettingsWindowRow<Key>.DescriptionTextBox)settingsWindowRow;
                            FSharpList<Tuple<Lang, string>> fsharpList7 = descriptionTextBox.item;
                            TextBlock textBlock2 = CrossPlatformUI.createNewTextBlock();
                            Container<Key, NativeBitmapImage> item2 = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            ((SubjectBase<CrossPlatformUI.VerticalTextAlignment>)textBlock2.verticalAlignment).OnNext(CrossPlatformUI.VerticalTextAlignment.Top);
                            ((SubjectBase<FSharpOption<double>>)item2.width).OnNext(FSharpOption<double>.Some(standardGeneralGridContainer.width.Value.Value));
                            ((SubjectBase<Tuple<double, double, double, double>>)item2.margin).OnNext(new Tuple<double, double, double, double>(0.0, 0.0, 0.0, 7.0));
                            ((SubjectBase<bool>)textBlock2.wordWrap).OnNext(true);
                            ((SubjectBase<Color>)textBlock2.color).OnNext(CrossPlatformUI.Colors.black);
                            ((SubjectBase<double>)textBlock2.fontSize).OnNext(12.0);
                            ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)item2.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            ((SubjectBase<CrossPlatformUI.VerticalAlignment>)item2.verticalAlignment).OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            // HeightLabelSetter receives later values of the shared grid width, so
                            // the text block keeps tracking width changes that happen after the
                            // one-time copy above.
                            Utils.robustSubscribe<FSharpOption<double>>(new BindingClosures.HeightLabelSetter(textBlock2), standardGeneralGridContainer.width);
                            // HeightSetter receives each measured (width, height) of the wrapped
                            // text together with item2. That lets the container's height follow
                            // the text, and item2.height in turn feeds the offset below.
                            Utils.robustSubscribe<Tuple<double, double>>(new BindingClosures.HeightSetter<NativeBitmapImage, Key>(item2), textBlock2.expectedSize);
                            // The description text is chosen from fsharpList7 for each language
                            // pars.aft emits, here through LangCheckboxLabelUpdater.
                            UIUtils.langSubscribe(new BindingClosures.LangCheckboxLabelUpdater(fsharpList7, textBlock2), pars.aft);
                            Utils.robustSubscribe<double>(new BindingClosures.ContainerOffsetTracker<NativeBitmapImage, Key>(item2), offsetAccum);
                            // As in the header case, the row's own height stream is mapped to a
                            // double, here through HeightOffsetMapper built with 0.0.
                            IObservable<double> heightValue = FSharp.Control.Reactive.ObservableModule.map<FSharpOption<double>, double>(new BindingClosures.HeightOffsetMapper(0.0), item2.height);
                            // Nothing is passed to the rows below until both item2.height and the
                            // incoming offset have emitted. After that, each change to either one
                            // recomputes the next offset.
                            IObservable<Tuple<double, double>> observable7 = FSharp.Control.Reactive.ObservableModule.combineLatest<double, double>(heightValue, offsetAccum);
                            // OffsetPairCombiner maps each (height, offset) pair to the offset for
                            // the next row.
                            IObservable<double> newOffsetAccum2 = FSharp.Control.Reactive.ObservableModule.map<Tuple<double, double>, double>(BindingClosures.OffsetPairCombiner.Instance, observable7);
                            uiList = FSharpList<Content<Key, NativeBitmapImage>>.Cons(Content<Key, NativeBitmapImage>.NewTextBlock(item2, textBlock2), uiList);
                            offsetAccum = newOffsetAccum2;
                            rowList = tail2;
                            continue;
                        }
                        case 3:
                        {
                            // Rows of this kind hold a button and possibly a checkbox beside it.
                            // item1 is the Subject the click action is built from, item2 the bool
                            // subject paired with the button container, item3 the button texts,
                            // item4 the three-way choice of what sits beside the button, and item5
                            // a bool stream that takes part in the next offset.
                            SettingsWindowRow<Key>.ButtonAndCheckboxOrTextblock checkboxOrTextblock = (SettingsWindowRow<Key>.ButtonAndCheckboxOrTextblock)settingsWindowRow;
                            FSharpChoice<Tuple<BehaviorSubject<bool>, bool, FSharpList<Tuple<Lang, string>>>, BehaviorSubject<string>, Unit> choice = checkboxOrTextblock.item4;
                            BehaviorSubject<bool> isShown = checkboxOrTextblock.item5;
                            FSharpList<Tuple<Lang, string>> fsharpList8 = checkboxOrTextblock.item3;
                            BehaviorSubject<bool> isMouseOver = checkboxOrTextblock.item2;
                            Subject<Unit> leftMouseUp = checkboxOrTextblock.item1;
                            Container<Key, NativeBitmapImage> rowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            ((SubjectBase<CrossPlatformUI.VerticalAlignment>)rowContainer.verticalAlignment).OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)rowContainer.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            BehaviorSubject<Content<Key, NativeBitmapImage>[]> rowChildren = new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(Array.Empty<Content<Key, NativeBitmapImage>>());
                            // The button is 26 high and aligned top-left. Its width is not set
                            // here; ButtonLayoutUpdater below is given both the button and its
                            // text container, along with the text's measured size.
                            Container<Key, NativeBitmapImage> buttonContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            ((SubjectBase<FSharpOption<double>>)buttonContainer.height).OnNext(FSharpOption<double>.Some(26.0));
                            ((SubjectBase<CrossPlatformUI.VerticalAlignment>)buttonContainer.verticalAlignment).OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)buttonContainer.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            BehaviorSubject<Content<Key, NativeBitmapImage>[]> buttonChildren = new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(Array.Empty<Content<Key, NativeBitmapImage>>());
                            // Button text is 18-point, black and centred, and wraps once it
                            // reaches 200 wide.
                            TextBlock buttonText = CrossPlatformUI.createNewTextBlock();
                            Container<Key, NativeBitmapImage> buttonTextContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            ((SubjectBase<CrossPlatformUI.VerticalTextAlignment>)buttonText.verticalAlignment).OnNext(CrossPlatformUI.VerticalTextAlignment.Top);
                            ((SubjectBase<FSharpOption<double>>)buttonText.maxWidth).OnNext(FSharpOption<double>.Some(200.0));
                            ((SubjectBase<bool>)buttonText.wordWrap).OnNext(true);
                            ((SubjectBase<CrossPlatformUI.TextAlignment>)buttonText.textAlignment).OnNext(CrossPlatformUI.TextAlignment.Centre);
                            ((SubjectBase<Color>)buttonText.color).OnNext(CrossPlatformUI.Colors.black);
                            ((SubjectBase<double>)buttonText.fontSize).OnNext(18.0);
                            ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)buttonTextContainer.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            ((SubjectBase<CrossPlatformUI.VerticalAlignment>)buttonTextContainer.verticalAlignment).OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            // ButtonLabelSetter picks the button text from fsharpList8 for each
                            // language pars.aft emits.
                            UIUtils.langSubscribe(new BindingClosures.ButtonLabelSetter(fsharpList8, buttonText), pars.aft);
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(buttonChildren, Content<Key, NativeBitmapImage>.NewTextBlock(buttonTextContainer, buttonText));
                            // The button grid is added to rowChildren here, and the only other
                            // addition to rowChildren is the checkbox group below. The button is
                            // therefore always the row's first child.
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(rowChildren, Content<Key, NativeBitmapImage>.NewGrid(buttonContainer, buttonChildren));
                            // ButtonLayoutUpdater receives every measured size of the button text,
                            // together with the button and text containers, so the button's layout
                            // can track the current language's text.
                            Utils.robustSubscribe<Tuple<double, double>>(new BindingClosures.ButtonLayoutUpdater<NativeBitmapImage, Key>(buttonContainer, buttonTextContainer), buttonText.expectedSize);
                            // This builds a one-element list of (container, bool subject, click
                            // function) triples, the shape the two Map steps below work on.
                            // ClickHandlerInvoker wraps the row's leftMouseUp subject as the click
                            // function.
                            FSharpList<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>> buttons = FSharpList<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>>.Cons(new Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>(buttonContainer, isMouseOver, new BindingClosures.ClickHandlerInvoker(leftMouseUp)), FSharpList<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>>.Empty);
                            // Each triple goes first through ButtonStateSelector and then through
                            // ButtonStateMapper. With one button, each resulting list holds
                            // exactly one element.
                            var buttonStates = ListModule.Map(BindingClosures.ButtonStateSelector<NativeBitmapImage, Key>.Instance, buttons);
                            var buttonBindings = ListModule.Map(BindingClosures.ButtonStateMapper<NativeBitmapImage, Key>.Instance, buttonStates);
                            // The runner is built from a ButtonSubscriptionFactory over the button
                            // text and IgnoreDisposable.Instance. The foreach below invokes it
                            // once for each binding.
                            var subscribeButton = new BindingClosures.ButtonSubscriptionRunner<NativeBitmapImage, Key>(new BindingClosures.ButtonSubscriptionFactory<NativeBitmapImage, Key>(buttonText), BindingClosures.IgnoreDisposable.Instance);
                            foreach (var buttonBinding in buttonBindings)
                            {
                                subscribeButton.Invoke(buttonBinding);
                            }
                            // buttonHeight starts at 0.0, so the combineLatest further down has a
                            // height value from the start. SetButtonHeight then receives every
                            // later value of buttonContainer.height.
                            BehaviorSubject<double> buttonHeight = new BehaviorSubject<double>(0.0);
                            Utils.robustSubscribe<FSharpOption<double>>(new BindingClosures.SetButtonHeight(buttonHeight), buttonContainer.height);
                            // Only the first choice builds anything. A BehaviorSubject<string> in
                            // the second choice, or the Unit third choice, leaves the row with
                            // just the button.
                            if (choice.IsChoice1Of3)
                            {
                                // The first choice carries the checked subject, the flag for
                                // setUpCheckBox, and the label texts, in the same roles as a plain
                                // checkbox row.
                                FSharpChoice<Tuple<BehaviorSubject<bool>, bool, FSharpList<Tuple<Lang, string>>>, BehaviorSubject<string>, Unit>.Choice1Of3 checkboxChoice = (FSharpChoice<Tuple<BehaviorSubject<bool>, bool, FSharpList<Tuple<Lang, string>>>, BehaviorSubject<string>, Unit>.Choice1Of3)choice;
                                BehaviorSubject<bool> isChecked = checkboxChoice.Item.Item1;
                                FSharpList<Tuple<Lang, string>> fsharpList9 = checkboxChoice.Item.Item3;
                                bool showFlash = checkboxChoice.Item.Item2;
                                // The checkbox group is 300 by 18 with a margin whose first value
                                // is 228, the same value used to place the hotkey key box. It is
                                // added to the same row grid as the button.
                                Container<Key, NativeBitmapImage> container8 = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                                ((SubjectBase<FSharpOption<double>>)container8.height).OnNext(FSharpOption<double>.Some(18.0));
                                ((SubjectBase<FSharpOption<double>>)container8.width).OnNext(FSharpOption<double>.Some(300.0));
                                ((SubjectBase<Tuple<double, double, double, double>>)container8.margin).OnNext(new Tuple<double, double, double, double>(228.0, 4.0, 0.0, 4.0));
                                ((SubjectBase<CrossPlatformUI.VerticalAlignment>)container8.verticalAlignment).OnNext(CrossPlatformUI.VerticalAlignment.Top);
                                ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)container8.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                                BehaviorSubject<Content<Key, NativeBitmapImage>[]> checkboxRowChildren = new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(Array.Empty<Content<Key, NativeBitmapImage>>());
                                Container<Key, NativeBitmapImage> container9 = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                                ((SubjectBase<FSharpOption<double>>)container9.height).OnNext(FSharpOption<double>.Some(18.0));
                                ((SubjectBase<FSharpOption<double>>)container9.width).OnNext(FSharpOption<double>.Some(18.0));
                                ((SubjectBase<CrossPlatformUI.VerticalAlignment>)container9.verticalAlignment).OnNext(CrossPlatformUI.VerticalAlignment.Top);
                                ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)container9.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                                BehaviorSubject<Content<Key, NativeBitmapImage>[]> uiContent1 = new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(Array.Empty<Content<Key, NativeBitmapImage>>());
                                TextBlock textBlock5 = CrossPlatformUI.createNewTextBlock();
                                Container<Key, NativeBitmapImage> item25 = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                                // CenterTextMargin is subscribed to the label's measured size
                                // before its style is set, so it also receives the sizes caused by
                                // the font and the language text.
                                Utils.robustSubscribe<Tuple<double, double>>(new BindingClosures.CenterTextMargin<NativeBitmapImage, Key>(item25), textBlock5.expectedSize);
                                ((SubjectBase<Color>)textBlock5.color).OnNext(CrossPlatformUI.Colors.black);
                                ((SubjectBase<double>)textBlock5.fontSize).OnNext(14.0);
                                ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)item25.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                                ((SubjectBase<FSharpOption<CrossPlatformUI.Cursor>>)item25.cursor).OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
                                UIUtils.langSubscribe(new BindingClosures.LangButtonLabelUpdater(fsharpList9, textBlock5), pars.aft);
                                // The box grid and then the label go into checkboxRowChildren,
                                // giving the same box-then-label order as a plain checkbox row.
                                CrossPlatformUI.addChild<Key, NativeBitmapImage>(checkboxRowChildren, Content<Key, NativeBitmapImage>.NewGrid(container9, uiContent1));
                                CrossPlatformUI.addChild<Key, NativeBitmapImage>(checkboxRowChildren, Content<Key, NativeBitmapImage>.NewTextBlock(item25, textBlock5));
                                CrossPlatformUI.addChild<Key, NativeBitmapImage>(rowChildren, Content<Key, NativeBitmapImage>.NewGrid(container8, checkboxRowChildren));
                                // The same setUpCheckBox wiring as the plain checkbox row, applied
                                // to this group's box and label.
                                this.@this.setUpCheckBox(isChecked, showFlash, container9, uiContent1, item25, textBlock5);
                            }
                            // SetGridMargin receives the incoming offset for the whole row, so the
                            // button and the checkbox move together.
                            Utils.robustSubscribe<double>(new BindingClosures.SetGridMargin<NativeBitmapImage, Key>(rowContainer), offsetAccum);
                            // The next offset depends on three streams: the button height
                            // (starting at 0.0), the incoming offset, and isShown from item5.
                            IObservable<Tuple<double, double>> heightAndOffset = FSharp.Control.Reactive.ObservableModule.combineLatest<double, double>(buttonHeight, offsetAccum);
                            IObservable<Tuple<bool, Tuple<double, double>>> observable5 = FSharp.Control.Reactive.ObservableModule.combineLatest<bool, Tuple<double, double>>(isShown, heightAndOffset);
                            // ComputeOffset maps each (shown, (height, offset)) to the offset for
                            // the next row. A change in isShown therefore also emits a new offset
                            // to every row below.
                            IObservable<double> newOffsetAccum3 = FSharp.Control.Reactive.ObservableModule.map<Tuple<bool, Tuple<double, double>>, double>(BindingClosures.ComputeOffset.Instance, observable5);
                            uiList = FSharpList<Content<Key, NativeBitmapImage>>.Cons(Content<Key, NativeBitmapImage>.NewGrid(rowContainer, rowChildren), uiList);
                            offsetAccum = newOffsetAccum3;
                            rowList = tail2;
                            continue;
                        }
                        case 4:
                        {
                            // This builds a language combo box, 206 by 24; this case reads no data
                            // from the row, only from pars.
                            Container<Key, NativeBitmapImage> container13 = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            ((SubjectBase<FSharpOption<double>>)container13.height).OnNext(FSharpOption<double>.Some(24.0));
                            ((SubjectBase<FSharpOption<double>>)container13.width).OnNext(FSharpOption<double>.Some(206.0));
                            ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)container13.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            ((SubjectBase<CrossPlatformUI.VerticalAlignment>)container13.verticalAlignment).OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            // shrekComboBox exposes its chosen entry as an FSharpOption<string>
                            // value stream, which is observed further down.
                            ComboBox shrekComboBox = CrossPlatformUI.createNewComboBox();
                            Type langType = typeof(Lang);
                            // A generic Lang is replaced by its generic definition before
                            // reflection. Passing null for the BindingFlags option means no flags
                            // are supplied.
                            Type unionType = langType.IsGenericType ? langType.GetGenericTypeDefinition() : langType;
                            UnionCaseInfo[] langNames = FSharpType.GetUnionCases(unionType, (FSharpOption<BindingFlags>)null);
                            // IsNotDefaultLanguage, built with pars, decides which of Lang's union
                            // cases reach the combo box.
                            IEnumerable<UnionCaseInfo> languages = SeqModule.Filter<UnionCaseInfo>(new BindingClosures.IsNotDefaultLanguage<NativeBitmapImage, Key>(pars), langNames);
                            IEnumerable<Tuple<string, Lang>> localizedNameWithLang = SeqModule.Map<UnionCaseInfo, Tuple<string, Lang>>(BindingClosures.LanguageToTuple.Instance, languages);
                            // Each kept case becomes a (string, Lang) pair, and the pairs form an
                            // F# Map keyed by the string. This lets the combo box's string value
                            // be turned back into a Lang. If two cases share a string, Map.ofSeq
                            // keeps the later pair.
                            FSharpMap<string, Lang> langByLocalizedValue = MapModule.OfSeq<string, Lang>(localizedNameWithLang);
                            var observable6 = UIUtils.langMap(pars.aft);
                            // langMap turns each of pars.afu and pars.aft into a lookup function
                            // over (Lang, string) lists. combineLatest delivers the latest pair
                            // whenever either one changes.
                            var observable7 = FSharp.Control.Reactive.ObservableModule.combineLatest<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, FSharpFunc<FSharpList<Tuple<Lang, string>>, string>>(UIUtils.langMap(pars.afu), observable6);
                            // LangMapUpdater gets pars, the combo box and the map, along with each
                            // pair of lookup functions.
                            Utils.robustSubscribe<Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, FSharpFunc<FSharpList<Tuple<Lang, string>>, string>>>(new BindingClosures.LangMapUpdater<NativeBitmapImage, Key>(pars, shrekComboBox, langByLocalizedValue), observable7);
                            // Language to combo box: distinctUntilChanged means LangComboSelector
                            // runs only when the language actually differs from the last one seen.
                            IObservable<Lang> observable8 = FSharp.Control.Reactive.ObservableModule.distinctUntilChanged<Lang>(pars.aft);
                            Utils.robustSubscribe<Lang>(new BindingClosures.LangComboSelector(shrekComboBox, langByLocalizedValue), observable8);
                            // Combo box to settings: equal consecutive values of the combo box are
                            // dropped here, so in this two-way binding ComboSelectionUpdater
                            // handles each new selection once.
                            IObservable<FSharpOption<string>> observable9 = FSharp.Control.Reactive.ObservableModule.distinctUntilChanged<FSharpOption<string>>(shrekComboBox.value);
                            Utils.robustSubscribe<FSharpOption<string>>(new BindingClosures.ComboSelectionUpdater<NativeBitmapImage, Key>(pars, langByLocalizedValue), observable9);
                            Utils.robustSubscribe<double>(new BindingClosures.ComboOffsetSetter<NativeBitmapImage, Key>(container13), offsetAccum);
                            // The step to the next row uses the constant 24.0 + 12.0 = 36.0, whose
                            // 24 matches the combo container's height.
                            IObservable<double> newOffsetAccum = FSharp.Control.Reactive.ObservableModule.map<double, double>(new BindingClosures.ComboOffsetAdder(24.0 + 12.0), offsetAccum);
                            uiList = FSharpList<Content<Key, NativeBitmapImage>>.Cons(Content<Key, NativeBitmapImage>.NewComboBox(container13, shrekComboBox), uiList);
                            offsetAccum = newOffsetAccum;
                            rowList = tail2;
                            continue;
                        }
                        case 5:
                        {
                            // Radio rows: item2 is this option's value, item1 the subject holding
                            // whichever value is currently selected, and item3 the label texts.
                            // Several rows share one selected subject.
                            SettingsWindowRow<Key>.RadioButton radioButton = (SettingsWindowRow<Key>.RadioButton)settingsWindowRow;
                            object optionValue = radioButton.item2;
                            BehaviorSubject<object> selectedValue = radioButton.item1;
                            FSharpList<Tuple<Lang, string>> fsharpList10 = radioButton.item3;
                            Container<Key, NativeBitmapImage> rowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            ((SubjectBase<FSharpOption<double>>)rowContainer.height).OnNext(FSharpOption<double>.Some(18.0));
                            ((SubjectBase<FSharpOption<double>>)rowContainer.width).OnNext(FSharpOption<double>.Some(500.0));
                            ((SubjectBase<CrossPlatformUI.VerticalAlignment>)rowContainer.verticalAlignment).OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)rowContainer.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            BehaviorSubject<Content<Key, NativeBitmapImage>[]> uiContent = new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(Array.Empty<Content<Key, NativeBitmapImage>>());
                            Container<Key, NativeBitmapImage> radioContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            ((SubjectBase<FSharpOption<double>>)radioContainer.height).OnNext(FSharpOption<double>.Some(18.0));
                            ((SubjectBase<FSharpOption<double>>)radioContainer.width).OnNext(FSharpOption<double>.Some(18.0));
                            ((SubjectBase<CrossPlatformUI.VerticalAlignment>)radioContainer.verticalAlignment).OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)radioContainer.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            BehaviorSubject<Content<Key, NativeBitmapImage>[]> radioChildren = new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(Array.Empty<Content<Key, NativeBitmapImage>>());
                            // The outer circle is a grey 18 by 18 ellipse and the first child of
                            // radioChildren.
                            Container<Key, NativeBitmapImage> outerCircle = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            ((SubjectBase<FSharpOption<double>>)outerCircle.height).OnNext(FSharpOption<double>.Some(18.0));
                            ((SubjectBase<FSharpOption<double>>)outerCircle.width).OnNext(FSharpOption<double>.Some(18.0));
                            ((SubjectBase<FSharpOption<Color>>)outerCircle.background).OnNext(FSharpOption<Color>.Some(new Color((byte)255, (byte)184, (byte)184, (byte)184)));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(radioChildren, Content<Key, NativeBitmapImage>.NewEllipse(outerCircle));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(uiContent, Content<Key, NativeBitmapImage>.NewGrid(radioContainer, radioChildren));
                            TextBlock textBlock = CrossPlatformUI.createNewTextBlock();
                            Container<Key, NativeBitmapImage> labelContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            // CenterMarginSetter receives each measured size of the label text,
                            // which is subscribed before the font and text are set.
                            Utils.robustSubscribe<Tuple<double, double>>(new BindingClosures.CenterMarginSetter<NativeBitmapImage, Key>(labelContainer), textBlock.expectedSize);
                            ((SubjectBase<Color>)textBlock.color).OnNext(CrossPlatformUI.Colors.black);
                            ((SubjectBase<double>)textBlock.fontSize).OnNext(14.0);
                            ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)labelContainer.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            ((SubjectBase<FSharpOption<CrossPlatformUI.Cursor>>)labelContainer.cursor).OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
                            ((SubjectBase<FSharpOption<double>>)labelContainer.width).OnNext(FSharpOption<double>.Some(500.0));
                            UIUtils.langSubscribe(new BindingClosures.LocalizedTextSetter(fsharpList10, textBlock), pars.aft);
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(uiContent, Content<Key, NativeBitmapImage>.NewTextBlock(labelContainer, textBlock));
                            // The inner dot is 12 by 12 with margin values of 3 and 3, inside the
                            // 18 by 18 radio grid. It is added to radioChildren after the outer
                            // circle, so it comes second there.
                            Container<Key, NativeBitmapImage> innerCircle = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            ((SubjectBase<FSharpOption<double>>)innerCircle.height).OnNext(FSharpOption<double>.Some(12.0));
                            ((SubjectBase<FSharpOption<double>>)innerCircle.width).OnNext(FSharpOption<double>.Some(12.0));
                            ((SubjectBase<Tuple<double, double, double, double>>)innerCircle.margin).OnNext(new Tuple<double, double, double, double>(3.0, 3.0, 0.0, 0.0));
                            ((SubjectBase<FSharpOption<Color>>)innerCircle.background).OnNext(FSharpOption<Color>.Some(CrossPlatformUI.Colors.black));
                            ((SubjectBase<CrossPlatformUI.VerticalAlignment>)innerCircle.verticalAlignment).OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)innerCircle.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(radioChildren, Content<Key, NativeBitmapImage>.NewEllipse(innerCircle));
                            // ObjectEqualityPredicate, built with this row's value, maps each
                            // selected value to a bool. distinctUntilChanged then passes only
                            // changes of that bool.
                            IObservable<bool> isSelected = FSharp.Control.Reactive.ObservableModule.map<object, bool>(new BindingClosures.ObjectEqualityPredicate(optionValue), selectedValue);
                            IObservable<bool> distinctSelected = FSharp.Control.Reactive.ObservableModule.distinctUntilChanged<bool>(isSelected);
                            // RadioStateApplier receives each change for the inner dot through
                            // UIUtils.subscribeOnThread rather than robustSubscribe.
                            UIUtils.subscribeOnThread<bool>(new BindingClosures.RadioStateApplier<NativeBitmapImage, Key>(innerCircle), distinctSelected);
                            BehaviorSubject<UIUtils.ButtonState> radioState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(radioContainer);
                            BehaviorSubject<UIUtils.ButtonState> labelState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(labelContainer);
                            // Button states from both the radio grid and the label are merged, so
                            // ButtonBackgroundSetter updates the outer circle when either one
                            // reports a state.
                            IObservable<UIUtils.ButtonState> mergedState = FSharp.Control.Reactive.ObservableModule.merge<UIUtils.ButtonState>(labelState, radioState);
                            Utils.robustSubscribe<UIUtils.ButtonState>(new BindingClosures.ButtonBackgroundSetter<NativeBitmapImage, Key>(outerCircle), mergedState);
                            IObservable<MouseArgs> clicks = FSharp.Control.Reactive.ObservableModule.merge<MouseArgs>(labelContainer.mouseUp, radioContainer.mouseUp);
                            // A mouse-up on either the label or the radio grid reaches
                            // RadioMouseHandler, which holds both this option's value and the
                            // shared selected subject.
                            Utils.robustSubscribe<MouseArgs>(new BindingClosures.RadioMouseHandler(optionValue, selectedValue), clicks);
                            Utils.robustSubscribe<double>(new BindingClosures.GridMarginSetter<NativeBitmapImage, Key>(rowContainer), offsetAccum);
                            // Radio rows use the same fixed step as checkbox rows: 18.0 + 7.0 =
                            // 25.0, with 18 matching the row height.
                            IObservable<double> newOffsetAccum = FSharp.Control.Reactive.ObservableModule.map<double, double>(new BindingClosures.OffsetAdder2(18.0 + 7.0), offsetAccum);
                            uiList = FSharpList<Content<Key, NativeBitmapImage>>.Cons(Content<Key, NativeBitmapImage>.NewGrid(rowContainer, uiContent), uiList);
                            offsetAccum = newOffsetAccum;
                            rowList = tail2;
                            continue;
                        }
                        case 6:
                        {
                            // Screenshot-folder rows show the folder string from item7 inside a
                            // clickable 500 by 24 container, with 36 as its first margin value.
                            SettingsWindowRow<Key>.ScreenshotDir screenshotDir = (SettingsWindowRow<Key>.ScreenshotDir)settingsWindowRow;
                            BehaviorSubject<string> item7 = screenshotDir.item;
                            Container<Key, NativeBitmapImage> container14 = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            ((SubjectBase<FSharpOption<double>>)container14.height).OnNext(FSharpOption<double>.Some(24.0));
                            ((SubjectBase<FSharpOption<double>>)container14.width).OnNext(FSharpOption<double>.Some(500.0));
                            ((SubjectBase<CrossPlatformUI.VerticalAlignment>)container14.verticalAlignment).OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)container14.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            BehaviorSubject<Content<Key, NativeBitmapImage>[]> uiContent = new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(Array.Empty<Content<Key, NativeBitmapImage>>());
                            Container<Key, NativeBitmapImage> buttonContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            ((SubjectBase<FSharpOption<double>>)buttonContainer.height).OnNext(FSharpOption<double>.Some(24.0));
                            ((SubjectBase<FSharpOption<double>>)buttonContainer.width).OnNext(FSharpOption<double>.Some(500.0));
                            ((SubjectBase<Tuple<double, double, double, double>>)buttonContainer.margin).OnNext(new Tuple<double, double, double, double>(36.0, 0.0, 0.0, 0.0));
                            ((SubjectBase<CrossPlatformUI.VerticalAlignment>)buttonContainer.verticalAlignment).OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)buttonContainer.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            BehaviorSubject<Content<Key, NativeBitmapImage>[]> buttonChildren = new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(Array.Empty<Content<Key, NativeBitmapImage>>());
                            TextBlock item29 = CrossPlatformUI.createNewTextBlock();
                            Container<Key, NativeBitmapImage> item28 = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            ((SubjectBase<Tuple<double, double, double, double>>)item28.margin).OnNext(new Tuple<double, double, double, double>(9.0, 0.0, 0.0, 0.0));
                            ((SubjectBase<Color>)item29.color).OnNext(CrossPlatformUI.Colors.black);
                            ((SubjectBase<double>)item29.fontSize).OnNext(14.0);
                            ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)item28.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            ((SubjectBase<FSharpOption<CrossPlatformUI.Cursor>>)item28.cursor).OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
                            ((SubjectBase<FSharpOption<double>>)item28.width).OnNext(FSharpOption<double>.Some(500.0));
                            ((SubjectBase<FSharpOption<double>>)item28.height).OnNext(FSharpOption<double>.Some(24.0));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(uiContent, Content<Key, NativeBitmapImage>.NewGrid(buttonContainer, buttonChildren));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(buttonChildren, Content<Key, NativeBitmapImage>.NewTextBlock(item28, item29));
                            // Each SaveScreenShotMode from pars.afq is compared with PresetFolder,
                            // giving a bool stream that is passed through Utils.mapOnThread before
                            // it is combined.
                            IObservable<bool> isPresetFolder = FSharp.Control.Reactive.ObservableModule.map<SaveScreenShotMode, bool>(new BindingClosures.SaveModeComparer(SaveScreenShotMode.PresetFolder), pars.afq.SaveScreenShotMode);
                            IObservable<bool> presetFolderOnThread = Utils.mapOnThread<bool>(isPresetFolder);
                            BehaviorSubject<UIUtils.ButtonState> buttonState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(buttonContainer);
                            // ButtonStateStyler receives each (preset-folder flag, button state)
                            // pair, so the button and its text restyle when either the mode or the
                            // pointer state changes.
                            IObservable<Tuple<bool, UIUtils.ButtonState>> modeAndState = FSharp.Control.Reactive.ObservableModule.combineLatest<bool, UIUtils.ButtonState>(presetFolderOnThread, buttonState);
                            Utils.robustSubscribe<Tuple<bool, UIUtils.ButtonState>>(new BindingClosures.ButtonStateStyler<NativeBitmapImage, Key>(buttonContainer, item29), modeAndState);
                            // MouseArgsFilter, built with pars, decides which mouse-ups on the
                            // button reach FolderPickerClickHandler.
                            IObservable<MouseArgs> obs = FSharp.Control.Reactive.ObservableModule.filter<MouseArgs>(new BindingClosures.MouseArgsFilter<NativeBitmapImage, Key>(pars), buttonContainer.mouseUp);
                            Utils.robustSubscribe<MouseArgs>(new BindingClosures.FolderPickerClickHandler<NativeBitmapImage, Key>(pars), obs);
                            // DesktopLabelSetter receives the current language lookup together
                            // with the folder string, so the label updates when either one
                            // changes.
                            var combined = FSharp.Control.Reactive.ObservableModule.combineLatest<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, string>(UIUtils.langMap(pars.aft), item7);
                            Utils.robustSubscribe<Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, string>>(new BindingClosures.DesktopLabelSetter(item29), combined);
                            Utils.robustSubscribe<double>(new BindingClosures.GridMarginSetter2<NativeBitmapImage, Key>(container14), offsetAccum);
                            // The step to the next row is 24.0 + 12.0 = 36.0, with 24 matching the
                            // row height.
                            IObservable<double> newOffsetAccum = FSharp.Control.Reactive.ObservableModule.map<double, double>(new BindingClosures.OffsetAdder3(24.0 + 12.0), offsetAccum);
                            uiList = FSharpList<Content<Key, NativeBitmapImage>>.Cons(Content<Key, NativeBitmapImage>.NewGrid(container14, uiContent), uiList);
                            offsetAccum = newOffsetAccum;
                            rowList = tail2;
                            continue;
                        }
                        case 7:
                        {
                            // Hotkey rows: item1 holds the hotkey as a (Key, Key list, bool)
                            // triple, item2 an optional enabled subject, item3 the label texts,
                            // item4 a Lang list used for font size, and item5 the selecting flag.
                            SettingsWindowRow<Key>.Hotkey hotkey = (SettingsWindowRow<Key>.Hotkey)settingsWindowRow;
                            FSharpList<Lang> fsharpList11 = hotkey.item4;
                            BehaviorSubject<bool> isSelecting = hotkey.item5;
                            FSharpList<Tuple<Lang, string>> fsharpList12 = hotkey.item3;
                            BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> behaviorSubject3 = hotkey.item1;
                            FSharpOption<BehaviorSubject<bool>> fsharpOption = hotkey.item2;
                            Container<Key, NativeBitmapImage> rowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            ((SubjectBase<FSharpOption<double>>)rowContainer.height).OnNext(FSharpOption<double>.Some(24.0));
                            ((SubjectBase<FSharpOption<double>>)rowContainer.width).OnNext(FSharpOption<double>.Some(500.0));
                            ((SubjectBase<CrossPlatformUI.VerticalAlignment>)rowContainer.verticalAlignment).OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)rowContainer.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            BehaviorSubject<Content<Key, NativeBitmapImage>[]> rowChildren = new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(Array.Empty<Content<Key, NativeBitmapImage>>());
                            TextBlock labelText = CrossPlatformUI.createNewTextBlock();
                            Container<Key, NativeBitmapImage> labelContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            ((SubjectBase<Tuple<double, double, double, double>>)labelContainer.margin).OnNext(new Tuple<double, double, double, double>(9.0, 0.0, 0.0, 0.0));
                            ((SubjectBase<Color>)labelText.color).OnNext(CrossPlatformUI.Colors.black);
                            ((SubjectBase<double>)labelText.fontSize).OnNext(14.0);
                            ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)labelContainer.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            ((SubjectBase<FSharpOption<CrossPlatformUI.Cursor>>)labelContainer.cursor).OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
                            ((SubjectBase<FSharpOption<double>>)labelContainer.width).OnNext(FSharpOption<double>.Some(216.0));
                            ((SubjectBase<FSharpOption<double>>)labelContainer.height).OnNext(FSharpOption<double>.Some(24.0));
                            Container<Key, NativeBitmapImage> keyContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            ((SubjectBase<FSharpOption<double>>)keyContainer.height).OnNext(FSharpOption<double>.Some(24.0));
                            ((SubjectBase<FSharpOption<double>>)keyContainer.width).OnNext(FSharpOption<double>.Some(510.0 - 228.0));
                            ((SubjectBase<Tuple<double, double, double, double>>)keyContainer.margin).OnNext(new Tuple<double, double, double, double>(228.0, 0.0, 0.0, 0.0));
                            ((SubjectBase<CrossPlatformUI.VerticalAlignment>)keyContainer.verticalAlignment).OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)keyContainer.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            BehaviorSubject<Content<Key, NativeBitmapImage>[]> keyChildren = new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(Array.Empty<Content<Key, NativeBitmapImage>>());
                            TextBlock keyText = CrossPlatformUI.createNewTextBlock();
                            Container<Key, NativeBitmapImage> keyTextContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            ((SubjectBase<Color>)keyText.color).OnNext(new Color((byte)255, (byte)0, (byte)173, (byte)239));
                            ((SubjectBase<double>)keyText.fontSize).OnNext(14.0);
                            ((SubjectBase<CrossPlatformUI.HorizontalAlignment>)keyTextContainer.horizontalAlignment).OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            ((SubjectBase<Tuple<double, double, double, double>>)keyTextContainer.margin).OnNext(new Tuple<double, double, double, double>(9.0, 0.0, 0.0, 0.0));
                            ((SubjectBase<FSharpOption<double>>)keyTextContainer.width).OnNext(FSharpOption<double>.Some(216.0));
                            ((SubjectBase<FSharpOption<double>>)keyTextContainer.height).OnNext(FSharpOption<double>.Some(24.0));
                            // The row grid gets the label first and the key grid second; the key
                            // text sits inside the key grid.
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(rowChildren, Content<Key, NativeBitmapImage>.NewTextBlock(labelContainer, labelText));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(rowChildren, Content<Key, NativeBitmapImage>.NewGrid(keyContainer, keyChildren));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(keyChildren, Content<Key, NativeBitmapImage>.NewTextBlock(keyTextContainer, keyText));
                            // HotkeyMouseHandler receives mouse-ups on the key box, together with
                            // pars, the selecting flag and the hotkey subject.
                            Utils.robustSubscribe<MouseArgs>(new BindingClosures.HotkeyMouseHandler<NativeBitmapImage, Key>(pars, isSelecting, behaviorSubject3), keyContainer.mouseUp);
                            UIUtils.langSubscribe(new BindingClosures.HotkeyLabelUpdater(fsharpList12, labelText), pars.aft);
                            // FontSizeUpdater holds the Lang list from item4 and the label, and
                            // runs on each language pars.aft emits.
                            Utils.robustSubscribe<Lang>(new BindingClosures.FontSizeUpdater(fsharpList11, labelText), pars.aft);
                            // pars.afr turns each hotkey triple into the string shown in the key
                            // box.
                            IObservable<string> observable2 = FSharp.Control.Reactive.ObservableModule.map<Tuple<Key, FSharpList<Key>, bool>, string>(pars.afr, behaviorSubject3);
                            IObservable<Tuple<bool, string>> observable3 = FSharp.Control.Reactive.ObservableModule.combineLatest<bool, string>(isSelecting, observable2);
                            IObservable<Tuple<Lang, Tuple<bool, string>>> langAndKey = FSharp.Control.Reactive.ObservableModule.combineLatest<Lang, Tuple<bool, string>>(pars.aft, observable3);
                            BehaviorSubject<UIUtils.ButtonState> keyState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(keyContainer);
                            IObservable<Tuple<UIUtils.ButtonState, Tuple<Lang, Tuple<bool, string>>>> observable4 = FSharp.Control.Reactive.ObservableModule.combineLatest<UIUtils.ButtonState, Tuple<Lang, Tuple<bool, string>>>(keyState, langAndKey);
                            // The combined view emits only after every source has emitted:
                            // hotkeys-enabled, button state, language, selecting flag and key
                            // text. After that, it emits again on each change to any of them.
                            IObservable<Tuple<bool, Tuple<UIUtils.ButtonState, Tuple<Lang, Tuple<bool, string>>>>> hotkeyView = FSharp.Control.Reactive.ObservableModule.combineLatest<bool, Tuple<UIUtils.ButtonState, Tuple<Lang, Tuple<bool, string>>>>(pars.afq.HotkeysEnabled, observable4);
                            // System.Tuple compares its parts by value, so distinctUntilChanged
                            // drops snapshots equal in every nested part to the one before, and
                            // HotKeyStateUpdater sees only real changes.
                            IObservable<Tuple<bool, Tuple<UIUtils.ButtonState, Tuple<Lang, Tuple<bool, string>>>>> distinctUntilChanged = FSharp.Control.Reactive.ObservableModule.distinctUntilChanged<Tuple<bool, Tuple<UIUtils.ButtonState, Tuple<Lang, Tuple<bool, string>>>>>(hotkeyView);
                            Utils.robustSubscribe<Tuple<bool, Tuple<UIUtils.ButtonState, Tuple<Lang, Tuple<bool, string>>>>>(new BindingClosures.HotKeyStateUpdater<NativeBitmapImage, Key>(keyContainer, keyText), distinctUntilChanged);
                            // An FSharpOption None is null, so rows without an enabled subject
                            // skip this subscription.
                            if (fsharpOption != null)
                            {
                                Utils.subscribeOnThread<bool>(new BindingClosures.HotkeyEnabledSubscriber<NativeBitmapImage, Key>(rowContainer), fsharpOption.Value);
                            }
                            Utils.robustSubscribe<double>(new BindingClosures.HotkeyOffsetSetter<NativeBitmapImage, Key>(rowContainer), offsetAccum);
                            // DefaultValue uses the row's enabled subject when there is one, and
                            // otherwise a subject built from true. Either way, combineLatest below
                            // always has an enabled value.
                            BehaviorSubject<bool> isEnabled = OptionModule.DefaultValue<BehaviorSubject<bool>>(BindingClosures.BehaviorSubjectFactory.Instance.Invoke(true), fsharpOption);
                            IObservable<Tuple<bool, double>> enabledAndOffset = FSharp.Control.Reactive.ObservableModule.combineLatest<bool, double>(isEnabled, offsetAccum);
                            // BoolOffsetMapper maps each (enabled, offset) pair to the next
                            // offset, so toggling the row's enabled subject emits a new offset to
                            // every row below.
                            IObservable<double> newOffsetAccum = FSharp.Control.Reactive.ObservableModule.map<Tuple<bool, double>, double>(BindingClosures.BoolOffsetMapper.Instance, enabledAndOffset);
                            uiList = FSharpList<Content<Key, NativeBitmapImage>>.Cons(Content<Key, NativeBitmapImage>.NewGrid(rowContainer, rowChildren), uiList);
                            offsetAccum = newOffsetAccum;
                            rowList = tail2;
                            continue;
                        }
                    }
                }
            }
        }
    }
}
