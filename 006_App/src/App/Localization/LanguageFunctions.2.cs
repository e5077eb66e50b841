/*
 * Turns a list of settings-window row descriptions into positioned UI content, one branch per row
 * kind: header, checkbox, colour swatch, description text, button with an optional checkbox, combo
 * box, radio button, screenshot folder, call-to-action panel and hotkey. Invoke walks the list in
 * a loop and threads an observable vertical offset from row to row: each row places its container
 * from the offset it receives and derives the offset for the next row from it, sometimes combined
 * with its own height or visibility. Because every offset is built on the previous row's
 * observable, a change in an earlier row's height or visibility flows into each row after it.
 * Built content is consed onto an accumulator together with the offset it was given, then reversed
 * at the end, and the last offset is returned so a caller can place more content below. Language,
 * pro-user status and settings observables come from pars on this.@this, and many rows subscribe
 * to them.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using ObservableModule = FSharp.Control.Reactive.ObservableModule;
using Utils = EpicPenCommonUtils.Utils;
using CheckboxChoice = Microsoft.FSharp.Core.FSharpChoice<System.Tuple<System.Reactive.Subjects.BehaviorSubject<bool>, bool, Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>>, System.Reactive.Subjects.BehaviorSubject<string>, Microsoft.FSharp.Core.Unit>;

namespace App.Localization
{
    internal static partial class LanguageFunctions
    {
        internal sealed partial class RowLayoutFolder<NativeBitmapImage, Key> : OptimizedClosures.FSharpFunc<FSharpList<SideWindows.SettingsWindowRow<Key>>, IObservable<double>, FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>, Tuple<IObservable<double>, FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>>>
        {

            /// <summary>
            /// Returns the offset observable after the last row together with the built content in
            /// input order. rowList holds the rows still to lay out, offsetAccum is the offset for
            /// the next row, and uiList is the content built so far in reverse order. Anything
            /// already in uiList ends up ahead of the new rows after the final reverse, so a first
            /// call would normally pass an empty list.
            /// </summary>
            public override Tuple<IObservable<double>, FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>> Invoke(FSharpList<SideWindows.SettingsWindowRow<Key>> rowList, IObservable<double> offsetAccum, FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>> uiList)
            {
                // The loop stands in for recursion: each branch reassigns rowList, offsetAccum and
                // uiList and continues, so a long row list does not deepen the stack. Only the
                // empty-list check below leaves the loop.
                while (true) {
                    var remaining = rowList;
                    // An F# list node with a null tail is the empty list, so this is the end of
                    // the rows. An empty input returns the starting offset unchanged, paired with
                    // the reversed uiList.
                    if (remaining.TailOrNull == null) {
                        // Rows were consed onto the front as they were built, so reversing
                        // restores the order of the rows. For example, rows A, B, C build uiList
                        // C, B, A, which is returned as A, B, C.
                        return new Tuple<IObservable<double>, FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>>(offsetAccum, ListModule.Reverse(uiList));
                    }
                    var rest = remaining.TailOrNull;
                    var row = remaining.HeadOrDefault;
                    // Tag selects the union case and each branch casts to the matching case type,
                    // so the cast only succeeds when tag and case agree. Every branch ends the
                    // same way: pair its content with the offset it received, make the derived
                    // offset the new offsetAccum, and move on to the rest of the list.
                    switch (row.Tag)
                    {
                        // Checkbox row: an 18-high row holding an 18x18 check box and its label,
                        // with a pro tag placed ahead of both for pro rows.
                        case 1:
                        {
                            var checkbox_row = (SideWindows.SettingsWindowRow<Key>.Checkbox)row;
                            FSharpList<Tuple<ViewModel.Lang, string>> label = checkbox_row.item3;
                            bool is_pro = checkbox_row.item4;
                            bool bool_value = checkbox_row.item2;
                            BehaviorSubject<bool> parameter = checkbox_row.item1;
                            // Outer row container. Its height of 18 is the same 18 used in the
                            // next-offset constant further down, so the two should be kept in step
                            // when either changes.
                            var topRightContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            topRightContainer.height.OnNext(FSharpOption<double>.Some(18.0));
                            topRightContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            topRightContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            // innerRows collects the row's visible children. It starts empty and
                            // is filled by the Iterate call further down, and the grid made from
                            // it at the end of this branch is what is returned for the row.
                            var innerRows = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
                            // The check box square. Its look and click behaviour are wired later
                            // by setUpCheckBox, which receives this container together with
                            // innerContainer.
                            var container_for_check = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            container_for_check.height.OnNext(FSharpOption<double>.Some(18.0));
                            container_for_check.width.OnNext(FSharpOption<double>.Some(18.0));
                            container_for_check.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(new CrossPlatformUI.Color(255, 184, 184, 184)));
                            container_for_check.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            container_for_check.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            // innerContainer holds the check box's own children, kept apart from
                            // innerRows so setUpCheckBox can fill it without touching the label or
                            // the pro tag.
                            var innerContainer = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
                            CrossPlatformUI.TextBlock actualTextBlock = CrossPlatformUI.createNewTextBlock();
                            var container_for_text = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            // The text container is sized from the text block's expectedSize each
                            // time that observable emits, rather than being given a fixed height,
                            // so a label of any length gets a matching box.
                            Utils.robustSubscribe(new ApplyExpectedSizeToContainer<NativeBitmapImage, Key>(container_for_text), actualTextBlock.expectedSize);
                            // Subscribed to the shared pro-user stream together with this row's
                            // is_pro flag, so the label can react whenever the user's pro status
                            // changes while the row exists.
                            Utils.robustSubscribe(new SetCheckedVisibility(is_pro, actualTextBlock), this.@this.pars.is_pro_user);
                            actualTextBlock.fontSize.OnNext(14.0);
                            container_for_text.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            container_for_text.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
                            // A fixed 500-pixel width makes the whole label area part of the
                            // control, and the hand cursor set just above marks it as clickable.
                            container_for_text.width.OnNext(FSharpOption<double>.Some(500.0));
                            // Check box first, label second; this order is kept when the optional
                            // pro tag is prepended below.
                            var rows = FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(container_for_check, innerContainer), FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(container_for_text, actualTextBlock), FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty));
                            FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>> aux_rows_one;
                            // Only pro rows get a tag. CreateCheckboxRow is built from this.@this
                            // and invoked with 0.0 and the pro-user observable; the colour row
                            // passes 2.0 in the same position.
                            if (is_pro) {
                                FSharpFunc<Tuple<double, IObservable<bool>>, CrossPlatformUI.Content<Key, NativeBitmapImage>> createProTag = new CreateCheckboxRow<NativeBitmapImage, Key>(this.@this);
                                aux_rows_one = FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(createProTag.Invoke(new Tuple<double, IObservable<bool>>(0.0, this.@this.pars.is_pro_user)), FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty);
                            }
                            else {
                                aux_rows_one = FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty;
                            }
                            // Append puts the optional tag ahead of the check box and label, so
                            // for a pro row innerRows ends as tag, check box, label; for any other
                            // row it is just check box, label.
                            IEnumerable<CrossPlatformUI.Content<Key, NativeBitmapImage>> allRows = SeqModule.Append(aux_rows_one, rows);
                            // AddGridChild is called for each item as the sequence is iterated,
                            // adding the items to innerRows in the order above.
                            SeqModule.Iterate(new AddGridChild<NativeBitmapImage, Key>(innerRows), allRows);
                            // The label text is picked from the row's (language, text) pairs by
                            // LangTextSubscriber each time the language observable emits.
                            IDisposable languageDisposable = UIUtils.langSubscribe(new LangTextSubscriber(label, actualTextBlock), this.@this.pars.lang);
                            // The whole row is positioned from offsetAccum, so it moves whenever
                            // an earlier row changes the offset it passes on.
                            Utils.robustSubscribe(new ApplyRowOffsetToContainer<NativeBitmapImage, Key>(topRightContainer), offsetAccum);
                            // Called once the children exist, with the bool subject, its initial
                            // value and the elements to wire; is_pro is passed through so the
                            // check box setup can take the row's pro flag into account.
                            this.@this.setUpCheckBox(parameter, bool_value, container_for_check, innerContainer, container_for_text, actualTextBlock, is_pro);
                            // The next offset is derived from offsetAccum by OffsetByConstant with
                            // a constant of 25 (18 row height plus 7), independent of any measured
                            // size, so the checkbox step does not follow the height of its label.
                            IObservable<double> nextOffset = ObservableModule.map(new OffsetByConstant(18.0 + 7.0), offsetAccum);
                            // The content is paired with the offset it was placed at, the incoming
                            // offsetAccum, not with nextOffset.
                            uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(new Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(topRightContainer, innerRows), offsetAccum), uiList);
                            // Advancing the state here plays the part of a recursive call with the
                            // new offset and the remaining rows.
                            offsetAccum = nextOffset;
                            rowList = rest;
                            continue;
                        }
                        // Colour row: a 22x22 swatch that shows the colour subject, an 8x8 corner
                        // marker, the label and, for pro rows, a pro tag; pressing the swatch or
                        // the label leads into the colour-picker handling.
                        case 2:
                        {
                            var color_row = (SideWindows.SettingsWindowRow<Key>.Color)row;
                            IObservable<bool> visible = color_row.item3;
                            FSharpList<Tuple<ViewModel.Lang, string>> label = color_row.item2;
                            bool is_pro = color_row.item4;
                            BehaviorSubject<CrossPlatformUI.Color> color = color_row.item1;
                            var container_for_color_radio = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            container_for_color_radio.height.OnNext(FSharpOption<double>.Some(22.0));
                            container_for_color_radio.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            container_for_color_radio.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            // innerRows is filled by the Iterate call further down and becomes the
                            // grid returned for this row, as in the checkbox branch.
                            var innerRows = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
                            var color_radio = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            color_radio.height.OnNext(FSharpOption<double>.Some(22.0));
                            color_radio.width.OnNext(FSharpOption<double>.Some(22.0));
                            // distinctUntilChanged stops the background from being reapplied when
                            // the colour subject emits the same colour twice in a row.
                            Utils.robustSubscribe(new ApplyColorToBackground<NativeBitmapImage, Key>(color_radio), ObservableModule.distinctUntilChanged(color));
                            color_radio.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            color_radio.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            color_radio.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
                            // colorRadioChildren holds what is drawn inside the swatch; here that
                            // is only the corner canvas.
                            var colorRadioChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
                            var proCorner = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            proCorner.height.OnNext(FSharpOption<double>.Some(8.0));
                            proCorner.width.OnNext(FSharpOption<double>.Some(8.0));
                            // Repeated pro-status values are dropped so the corner's visibility is
                            // only reapplied on a real change; ConditionalVisibility with
                            // IsTrueFlag then drives proCorner.visible.
                            IObservable<bool> isProDistinct = ObservableModule.distinctUntilChanged(this.@this.pars.is_pro_user);
                            Utils.robustSubscribe(new ConditionalVisibility(IsTrueFlag.Instance, new VisibilitySetter(proCorner.visible)), isProDistinct);
                            proCorner.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            proCorner.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            // A left margin of 22 - 8 = 14 pushes the 8-wide corner against the
                            // right edge of the 22-wide swatch, and the zero top margin keeps it
                            // at the top.
                            proCorner.margin.OnNext(new Tuple<double, double, double, double>(22.0 - 8.0, 0.0, 0.0, 0.0));
                            var cornerChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
                            // Points (0,0), (8,0) and (8,8) form a triangle over the upper-right
                            // half of the 8x8 corner, so the mark sits at the swatch's top-right.
                            CrossPlatformUI.Shape triangle = CrossPlatformUI.Shape.NewPolygon(new BehaviorSubject<CrossPlatformUI.Color>(CrossPlatformUI.Colors.darkGray), new BehaviorSubject<CrossPlatformUI.Point[]>(new CrossPlatformUI.Point[] { new CrossPlatformUI.Point(0.0, 0.0), new CrossPlatformUI.Point(8.0, 0.0), new CrossPlatformUI.Point(8.0, 8.0) }));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(cornerChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewContentShape(triangle));
                            CrossPlatformUI.Content<Key, NativeBitmapImage> corner = CrossPlatformUI.Content<Key, NativeBitmapImage>.NewCanvas(proCorner, cornerChildren);
                            // The corner canvas becomes a child of the swatch, so it is drawn
                            // inside the swatch's grid.
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(colorRadioChildren, corner);
                            // A mutable ref cell starting at 0, handed to both CaptureOffset
                            // (subscribed to offsetAccum) and the click handler, so the handler
                            // can read state taken from this row's offset at the moment of a click
                            // without a subscription of its own.
                            FSharpRef<double> currentOffset = Operators.Ref(0.0);
                            Utils.robustSubscribe(new CaptureOffset(currentOffset), offsetAccum);
                            CrossPlatformUI.TextBlock colorText = CrossPlatformUI.createNewTextBlock();
                            var container_for_text = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            // The text container's size follows the colour label's measured size
                            // through ApplyTextSizeToContainer.
                            Utils.robustSubscribe(new ApplyTextSizeToContainer<NativeBitmapImage, Key>(container_for_text), colorText.expectedSize);
                            // The label is also updated on each pro-status emission through
                            // TextSizeSubscriber.
                            Utils.robustSubscribe(new TextSizeSubscriber(colorText), this.@this.pars.is_pro_user);
                            colorText.fontSize.OnNext(14.0);
                            container_for_text.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            container_for_text.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
                            container_for_text.width.OnNext(FSharpOption<double>.Some(500.0));
                            container_for_text.height.OnNext(FSharpOption<double>.Some(22.0));
                            // Presses on the label and on the swatch are merged, so both start the
                            // same handling. This row reacts to mouseDown, while the radio,
                            // screenshot, call-to-action and hotkey rows react to mouseUp.
                            IObservable<CrossPlatformUI.MouseArgs> clicks = ObservableModule.merge(container_for_text.mouseDown, color_radio.mouseDown);
                            // FilterMouseArgs, built from this.@this, decides which presses pass
                            // on to the handler.
                            IObservable<CrossPlatformUI.MouseArgs> allowedClicks = ObservableModule.filter(new FilterMouseArgs<NativeBitmapImage, Key>(this.@this), clicks);
                            // The handler receives the colour-picker values held by this object
                            // (top margin, arrow offset, colour setter and picker), the colour
                            // subject to change, and the shared currentOffset cell.
                            Utils.robustSubscribe(new HandleColorPickerClick<NativeBitmapImage, Key>(this.@this, colorPickerTopMargin, colorPickerArrorVerticalOffset, colorPickerColorSetter, picker, color, currentOffset), allowedClicks);
                            var rows = FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(color_radio, colorRadioChildren), FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(container_for_text, colorText), FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty));
                            FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>> aux_rows_one;
                            if (is_pro) {
                                // Same pro-tag arrangement as the checkbox row, but built with
                                // CreateCheckboxRowAlt and 2.0 as the first argument.
                                FSharpFunc<Tuple<double, IObservable<bool>>, CrossPlatformUI.Content<Key, NativeBitmapImage>> createProTag = new CreateCheckboxRowAlt<NativeBitmapImage, Key>(this.@this);
                                aux_rows_one = FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(createProTag.Invoke(new Tuple<double, IObservable<bool>>(2.0, this.@this.pars.is_pro_user)), FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty);
                            }
                            else {
                                aux_rows_one = FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty;
                            }
                            IEnumerable<CrossPlatformUI.Content<Key, NativeBitmapImage>> allRows = SeqModule.Append(aux_rows_one, rows);
                            // Each item goes into innerRows through AddChildrenToGrid, tag first
                            // when present.
                            SeqModule.Iterate(new AddChildrenToGrid<NativeBitmapImage, Key>(innerRows), allRows);
                            // The label text follows the language observable, chosen from the
                            // row's (language, text) pairs.
                            UIUtils.langSubscribe(new LangLabelSubscriber(label, colorText), this.@this.pars.lang);
                            // offsetAccum drives the row's position through
                            // ApplyRowOffsetToVisibility, while the row's visible observable is
                            // wired separately through VisibilitySubscriber on the next line.
                            Utils.robustSubscribe(new ApplyRowOffsetToVisibility<NativeBitmapImage, Key>(container_for_color_radio), offsetAccum);
                            Utils.robustSubscribe(new VisibilitySubscriber(container_for_color_radio.visible), visible);
                            // The next offset depends on both visible and offsetAccum via
                            // combineLatest, so it emits only after each has emitted at least
                            // once; until visible emits, no offset reaches any later row.
                            // SumBoolAndOffset turns each (visible, offset) pair into the next
                            // offset, so visibility takes part in the step.
                            IObservable<double> nextOffset = ObservableModule.map(SumBoolAndOffset.Instance, ObservableModule.combineLatest(visible, offsetAccum));
                            uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(new Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(container_for_color_radio, innerRows), offsetAccum), uiList);
                            offsetAccum = nextOffset;
                            rowList = rest;
                            continue;
                        }
                        // Description row: a wrapping block of 12-point black text whose measured
                        // height decides where the next row starts.
                        case 3:
                        {
                            var description_row = (SideWindows.SettingsWindowRow<Key>.DescriptionTextBox)row;
                            FSharpList<Tuple<ViewModel.Lang, string>> description = description_row.item;
                            CrossPlatformUI.TextBlock header = CrossPlatformUI.createNewTextBlock();
                            var container_for_tb = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            header.verticalAlignment.OnNext(CrossPlatformUI.VerticalTextAlignment.Top);
                            // Width is read once from the grid's current value, less 12 on each
                            // side and the scrollbar width; for example a 400 grid and a 17
                            // scrollbar give 359. The grid width must already hold a value, since
                            // both the subject's value and the option's value are read directly.
                            container_for_tb.width.OnNext(FSharpOption<double>.Some(standardGeneralGridContainer.width.Value.Value - 12.0 - 12.0 - scrollbarWidth));
                            // The bottom margin of 7 separates the description from whatever row
                            // follows it.
                            container_for_tb.margin.OnNext(new Tuple<double, double, double, double>(0.0, 0.0, 0.0, 7.0));
                            header.wordWrap.OnNext(true);
                            header.color.OnNext(CrossPlatformUI.Colors.black);
                            header.fontSize.OnNext(12.0);
                            container_for_tb.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            container_for_tb.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            // Unlike the width read once above, this subscription keeps reacting
                            // to later grid width changes through ApplyHeightToTextBlock.
                            Utils.robustSubscribe(new ApplyHeightToTextBlock(header), standardGeneralGridContainer.width);
                            // The container is resized from the header text's measured size each
                            // time that size emits.
                            Utils.robustSubscribe(new ApplyTextExpectedSize<NativeBitmapImage, Key>(container_for_tb), header.expectedSize);
                            // Text is chosen from the description's (language, text) pairs
                            // whenever the language changes.
                            UIUtils.langSubscribe(new LangTextSubscriber2(description, header), this.@this.pars.lang);
                            Utils.robustSubscribe(new ApplyOffsetToMargin<NativeBitmapImage, Key>(container_for_tb), offsetAccum);
                            // The container's height, mapped through HeightToZeroOffset with 0.0,
                            // feeds the next offset, so later rows follow the measured height of
                            // the wrapped text rather than a fixed step.
                            IObservable<double> itemHeight = ObservableModule.map(new HeightToZeroOffset(0.0), container_for_tb.height);
                            // combineLatest waits for both the height and the incoming offset
                            // before the next row gets any offset, then re-emits when either
                            // changes.
                            IObservable<Tuple<double, double>> heightAndOffset = ObservableModule.combineLatest(itemHeight, offsetAccum);
                            IObservable<double> nextOffset = ObservableModule.map(OffsetFromTuple.Instance, heightAndOffset);
                            uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(new Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(container_for_tb, header), offsetAccum), uiList);
                            offsetAccum = nextOffset;
                            rowList = rest;
                            continue;
                        }
                        // Button row: a 26-high button with a wrapping centred label, and for the
                        // checkbox choice a check box with its own label to the button's right.
                        case 4:
                        {
                            var button_row = (SideWindows.SettingsWindowRow<Key>.ButtonAndCheckboxOrTextblock)row;
                            CheckboxChoice extra = button_row.item4;
                            BehaviorSubject<bool> visible = button_row.item5;
                            FSharpList<Tuple<ViewModel.Lang, string>> label = button_row.item3;
                            BehaviorSubject<bool> enabled = button_row.item2;
                            var clicked = button_row.item1;
                            // rowContainer has no fixed height; its children are the button grid
                            // and, for the checkbox choice, the checkbox row.
                            var rowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            rowContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            rowContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            var rowChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
                            var buttonContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            buttonContainer.height.OnNext(FSharpOption<double>.Some(26.0));
                            buttonContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            buttonContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            var buttonChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
                            CrossPlatformUI.TextBlock buttonText = CrossPlatformUI.createNewTextBlock();
                            var container_for_button_text = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            buttonText.verticalAlignment.OnNext(CrossPlatformUI.VerticalTextAlignment.Top);
                            // The button label wraps within 200 pixels and is centred, so a long
                            // label grows downwards instead of widening the button past 200.
                            buttonText.maxWidth.OnNext(FSharpOption<double>.Some(200.0));
                            buttonText.wordWrap.OnNext(true);
                            buttonText.textAlignment.OnNext(CrossPlatformUI.TextAlignment.Centre);
                            buttonText.color.OnNext(CrossPlatformUI.Colors.black);
                            buttonText.fontSize.OnNext(18.0);
                            container_for_button_text.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            container_for_button_text.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            // The button text follows the language observable, chosen from the
                            // row's (language, text) pairs.
                            UIUtils.langSubscribe(new LangLabelSubscriber2(label, buttonText), this.@this.pars.lang);
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(buttonChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(container_for_button_text, buttonText));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(rowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(buttonContainer, buttonChildren));
                            // ApplyTextExpectedSize2 receives both the button container and the
                            // text container and is driven by the text's measured size, so the
                            // button can be sized from its label.
                            Utils.robustSubscribe(new ApplyTextExpectedSize2<NativeBitmapImage, Key>(buttonContainer, container_for_button_text), buttonText.expectedSize);
                            // A one-element list of (container, enabled subject, click action) is
                            // put through the list pipeline below; ForwardUnitSignal wraps the
                            // row's click target as the action.
                            var buttons = FSharpList<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>>.Cons(new Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>(buttonContainer, enabled, new ForwardUnitSignal(clicked)), FSharpList<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>>.Empty);
                            // Two maps turn each entry into the (state observable, container,
                            // action) triple that setUpButton accepts.
                            var buttonsWithState = ListModule.Map(ButtonStateMapper<NativeBitmapImage, Key>.Instance, buttons);
                            var buttonsWithCombinedState = ListModule.Map(ButtonStateCombiner<NativeBitmapImage, Key>.Instance, buttonsWithState);
                            // setUpButton is composed from ButtonDisposer bound to the button text
                            // and DisposeAction, and is applied to each entry in the loop below,
                            // here exactly one.
                            FSharpFunc<Tuple<IObservable<Tuple<bool, UIUtils.ButtonState>>, CrossPlatformUI.Container<Key, NativeBitmapImage>, FSharpFunc<Unit, Unit>>, Unit> setUpButton = new DisposeCombinator<NativeBitmapImage, Key>(new ButtonDisposer<NativeBitmapImage, Key>(buttonText), DisposeAction.Instance);
                            foreach (var button in buttonsWithCombinedState) {
                                setUpButton.Invoke(button);
                            }
                            // buttonHeight starts at 0 and is then updated from the button
                            // container's height. Being a BehaviorSubject it has a value at once,
                            // so the combineLatest further down does not wait on the button's
                            // height stream.
                            var buttonHeight = new BehaviorSubject<double>(0.0);
                            Utils.robustSubscribe(new HeightSubjectSetter(buttonHeight), buttonContainer.height);
                            // Only the first choice, carrying a bool subject, its initial value
                            // and a label, adds a check box; the string-subject and unit choices
                            // add nothing in this branch.
                            var checkboxChoice = extra as CheckboxChoice.Choice1Of3;
                            if (checkboxChoice != null) {
                                BehaviorSubject<bool> parameter = checkboxChoice.Item.Item1;
                                FSharpList<Tuple<ViewModel.Lang, string>> checkboxLabel = checkboxChoice.Item.Item3;
                                bool bool_value = checkboxChoice.Item.Item2;
                                var container_for_checkbox_row = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                                container_for_checkbox_row.height.OnNext(FSharpOption<double>.Some(18.0));
                                container_for_checkbox_row.width.OnNext(FSharpOption<double>.Some(300.0));
                                // A left margin of 228 puts the checkbox row past the button, and
                                // 4 above and below centres the 18-high row against the 26-high
                                // button: (26 - 18) / 2 = 4.
                                container_for_checkbox_row.margin.OnNext(new Tuple<double, double, double, double>(228.0, 4.0, 0.0, 4.0));
                                container_for_checkbox_row.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                                container_for_checkbox_row.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                                var checkboxRowChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
                                var container_for_check = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                                container_for_check.height.OnNext(FSharpOption<double>.Some(18.0));
                                container_for_check.width.OnNext(FSharpOption<double>.Some(18.0));
                                container_for_check.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                                container_for_check.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                                var innerContainer = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
                                CrossPlatformUI.TextBlock checkboxText = CrossPlatformUI.createNewTextBlock();
                                var container_for_checkbox_text = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                                // The checkbox text container is sized from the text's measured
                                // size, like the label in the checkbox row.
                                Utils.robustSubscribe(new TextExpectedSizeSubscriber<NativeBitmapImage, Key>(container_for_checkbox_text), checkboxText.expectedSize);
                                checkboxText.color.OnNext(CrossPlatformUI.Colors.black);
                                checkboxText.fontSize.OnNext(14.0);
                                container_for_checkbox_text.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                                container_for_checkbox_text.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
                                // The checkbox label text follows the language observable, from
                                // the choice's own (language, text) pairs.
                                UIUtils.langSubscribe(new LangTextSubscriber3(checkboxLabel, checkboxText), this.@this.pars.lang);
                                CrossPlatformUI.addChild<Key, NativeBitmapImage>(checkboxRowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(container_for_check, innerContainer));
                                CrossPlatformUI.addChild<Key, NativeBitmapImage>(checkboxRowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(container_for_checkbox_text, checkboxText));
                                // The checkbox row joins rowChildren after the button, so it is
                                // the second child of the row.
                                CrossPlatformUI.addChild<Key, NativeBitmapImage>(rowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(container_for_checkbox_row, checkboxRowChildren));
                                // is_pro is passed as false here, so this check box is set up
                                // without the pro flag whatever the row contains.
                                this.@this.setUpCheckBox(parameter, bool_value, container_for_check, innerContainer, container_for_checkbox_text, checkboxText, false);
                            }
                            // The whole row is positioned from the incoming offset through
                            // OffsetToButtonVisual.
                            Utils.robustSubscribe(new OffsetToButtonVisual<NativeBitmapImage, Key>(rowContainer), offsetAccum);
                            IObservable<Tuple<double, double>> heights = ObservableModule.combineLatest(buttonHeight, offsetAccum);
                            // The next offset combines visible with (buttonHeight, offsetAccum),
                            // so the step follows the button's height rather than the checkbox
                            // row's and takes visibility into account. It needs visible and
                            // offsetAccum to have emitted; buttonHeight already has its starting
                            // 0.
                            IObservable<double> nextOffset = ObservableModule.map(BoolOffsetSum.Instance, ObservableModule.combineLatest(visible, heights));
                            uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(new Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(rowContainer, rowChildren), offsetAccum), uiList);
                            offsetAccum = nextOffset;
                            rowList = rest;
                            continue;
                        }
                        // Combo-box row: a 206x26 combo box bound two ways to the row's value
                        // stream and callbacks, placed at the row's left margin.
                        case 5:
                        {
                            var combo_row = (SideWindows.SettingsWindowRow<Key>.ComboBox)row;
                            FSharpFunc<FSharpOption<string>, Unit> onValueChanged = combo_row.item3;
                            IObservable<FSharpOption<string>> value = combo_row.item2;
                            bool is_pro = combo_row.item6;
                            double leftMargin = combo_row.item5;
                            IObservable<FSharpList<Tuple<string, string>>> options = combo_row.item1;
                            IObservable<bool> is_pro_user = combo_row.item7;
                            FSharpFunc<bool, Unit> onDropDownOpened = combo_row.item4;
                            // A fixed 206x26 box; its horizontal position comes from leftMargin
                            // through the offset subscriber below.
                            var me = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            me.height.OnNext(FSharpOption<double>.Some(26.0));
                            me.width.OnNext(FSharpOption<double>.Some(206.0));
                            me.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            me.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            CrossPlatformUI.ComboBox combox = CrossPlatformUI.createNewComboBox();
                            // The option list is pushed into the combo box each time the options
                            // observable emits.
                            Utils.robustSubscribe(new ComboBoxItemsSubscriber(combox), options);
                            // Values from the row's source are written into the combo box's value
                            // through ComboBoxValueSubscriber.
                            Utils.robustSubscribe(new ComboBoxValueSubscriber(combox.value), value);
                            // Only changes of combox.value reach onValueChanged; a repeat of the
                            // same option in a row is dropped by distinctUntilChanged.
                            Utils.robustSubscribe(new ComboBoxSelectionSubscriber(onValueChanged), ObservableModule.distinctUntilChanged(combox.value));
                            // onDropDownOpened is itself the subscriber and is called with each
                            // isDropDownOpen value, whether true or false.
                            Utils.robustSubscribe(onDropDownOpened, combox.isDropDownOpen);
                            // The combo box is updated on each emission of the row's own pro-user
                            // observable, together with the row's is_pro flag.
                            Utils.robustSubscribe(new ComboBoxEnabledSubscriber(is_pro, combox), is_pro_user);
                            // Vertical placement comes from the offset and horizontal placement
                            // from leftMargin, both applied by ComboBoxOffsetSubscriber.
                            Utils.robustSubscribe(new ComboBoxOffsetSubscriber<NativeBitmapImage, Key>(leftMargin, me), offsetAccum);
                            // A fixed step of 24 + 12 = 36 is passed to AddConstantOffset,
                            // independent of the 26 height set on the box.
                            IObservable<double> nextOffset = ObservableModule.map(new AddConstantOffset(24.0 + 12.0), offsetAccum);
                            uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(new Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewComboBox(me, combox), offsetAccum), uiList);
                            offsetAccum = nextOffset;
                            rowList = rest;
                            continue;
                        }
                        // Radio-button row: an 18x18 ring with an inner dot, an optional pro tag
                        // and a wrapping label; a click selects this row's value in the shared
                        // selection subject.
                        case 6:
                        {
                            var radio_row = (SideWindows.SettingsWindowRow<Key>.RadioButton)row;
                            object radioValue = radio_row.item3;
                            BehaviorSubject<object> selected = radio_row.item1;
                            FSharpList<Tuple<ViewModel.Lang, string>> label = radio_row.item4;
                            FSharpFunc<object, Unit> select = radio_row.item2;
                            bool is_pro = radio_row.item5;
                            IObservable<bool> is_pro_user = radio_row.item6;
                            var radioRowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            radioRowContainer.height.OnNext(FSharpOption<double>.Some(18.0));
                            radioRowContainer.width.OnNext(FSharpOption<double>.Some(500.0));
                            radioRowContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            radioRowContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            var radioRowChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
                            var container_for_radio = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            container_for_radio.height.OnNext(FSharpOption<double>.Some(18.0));
                            container_for_radio.width.OnNext(FSharpOption<double>.Some(18.0));
                            container_for_radio.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            container_for_radio.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            var radioChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
                            var radioOuter = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            radioOuter.height.OnNext(FSharpOption<double>.Some(18.0));
                            radioOuter.width.OnNext(FSharpOption<double>.Some(18.0));
                            // radioOuter is the ring; radioDot is added to the same children
                            // later, so it comes after the ring in the grid.
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(radioChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewEllipse(radioOuter));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(radioRowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(container_for_radio, radioChildren));
                            // The pro tag is added between the radio and the label because
                            // children are added to radioRowChildren in call order.
                            if (is_pro) {
                                CrossPlatformUI.Content<Key, NativeBitmapImage> proTag = this.@this.createProTag<Key, NativeBitmapImage>(0.0, is_pro_user);
                                CrossPlatformUI.addChild<Key, NativeBitmapImage>(radioRowChildren, proTag);
                            }
                            CrossPlatformUI.TextBlock radioText = CrossPlatformUI.createNewTextBlock();
                            var container_for_text = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            radioText.wordWrap.OnNext(true);
                            // The text width is the grid width less 12 per side, 36 for the radio
                            // column and the scrollbar; for example 400 and 17 give 323. It is
                            // read once, so later grid width changes do not resize it.
                            container_for_text.width.OnNext(FSharpOption<double>.Some(standardGeneralGridContainer.width.Value.Value - 12.0 - 12.0 - 36.0 - scrollbarWidth));
                            // container_for_text.width.Value is the option just pushed, so the
                            // text's wrap width equals the container width set above.
                            radioText.maxWidth.OnNext(container_for_text.width.Value);
                            // The text container is resized from the text's measured size each
                            // time it emits.
                            Utils.robustSubscribe(new ExpectedWidthSubscriber<NativeBitmapImage, Key>(container_for_text), radioText.expectedSize);
                            // The label is updated on each emission of the row's pro-user
                            // observable, using the row's is_pro flag.
                            Utils.robustSubscribe(new TextWrapSubscriber(is_pro, radioText), is_pro_user);
                            radioText.fontSize.OnNext(14.0);
                            container_for_text.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            container_for_text.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
                            // The label text follows the language observable, from the row's
                            // (language, text) pairs.
                            UIUtils.langSubscribe(new LangLabelSubscriber3(label, radioText), this.@this.pars.lang);
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(radioRowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(container_for_text, radioText));
                            var radioDot = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            radioDot.height.OnNext(FSharpOption<double>.Some(12.0));
                            radioDot.width.OnNext(FSharpOption<double>.Some(12.0));
                            // A 12x12 dot with a margin of 3 on top and left sits centred in the
                            // 18x18 ring: (18 - 12) / 2 = 3.
                            radioDot.margin.OnNext(new Tuple<double, double, double, double>(3.0, 3.0, 0.0, 0.0));
                            // The dot is updated from pro status with the row's is_pro flag
                            // through CheckboxEllipseVisibility.
                            Utils.robustSubscribe(new CheckboxEllipseVisibility<NativeBitmapImage, Key>(is_pro, radioDot), is_pro_user);
                            radioDot.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            radioDot.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(radioChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewEllipse(radioDot));
                            // The shared selection subject is compared against this row's
                            // radioValue through RadioObjectMapper, and repeats are dropped, so
                            // the dot update runs only when this row's selected state flips.
                            IObservable<bool> isSelected = ObservableModule.distinctUntilChanged(ObservableModule.map(new RadioObjectMapper(radioValue), selected));
                            // The selection stream is subscribed through UIUtils.subscribeOnThread
                            // rather than robustSubscribe.
                            UIUtils.subscribeOnThread(new SubscribeOnThreadCallback<NativeBitmapImage, Key>(radioDot), isSelected);
                            // The ring is updated from pro status with the row's is_pro flag
                            // through ProTagVisibility.
                            Utils.robustSubscribe(new ProTagVisibility<NativeBitmapImage, Key>(is_pro, radioOuter), is_pro_user);
                            var radioState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(container_for_radio);
                            var textState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(container_for_text);
                            // Button state from either the text or the radio counts as the row's
                            // state; combined with pro status it drives radioOuter's margin
                            // through ButtonStateMarginUpdater.
                            IObservable<UIUtils.ButtonState> buttonState = ObservableModule.merge(textState, radioState);
                            Utils.robustSubscribe(new ButtonStateMarginUpdater<NativeBitmapImage, Key>(is_pro, radioOuter), ObservableModule.combineLatest(is_pro_user, buttonState));
                            // mouseUp on the text or the radio calls select with radioValue
                            // through MouseClickHandler, so clicking either picks this row.
                            IObservable<CrossPlatformUI.MouseArgs> clicks = ObservableModule.merge(container_for_text.mouseUp, container_for_radio.mouseUp);
                            Utils.robustSubscribe(new MouseClickHandler(radioValue, select), clicks);
                            // The row's height follows the text container's height, so a label
                            // that wraps to more lines makes the row taller.
                            Utils.robustSubscribe(new HeightSubscriberForTextBox<NativeBitmapImage, Key>(radioRowContainer), container_for_text.height);
                            Utils.robustSubscribe(new OffsetSubscriber<NativeBitmapImage, Key>(radioRowContainer), offsetAccum);
                            // The next offset combines the text container's optional height with
                            // the incoming offset, so rows below move with the label's wrapped
                            // height.
                            IObservable<Tuple<FSharpOption<double>, double>> heightAndOffset = ObservableModule.combineLatest(container_for_text.height, offsetAccum);
                            IObservable<double> nextOffset = ObservableModule.map(HeightPlusOffset.Instance, heightAndOffset);
                            uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(new Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(radioRowContainer, radioRowChildren), offsetAccum), uiList);
                            offsetAccum = nextOffset;
                            rowList = rest;
                            continue;
                        }
                        // Screenshot-folder row: a 24-high clickable bar that shows the save
                        // directory in the current language and reacts to the save-mode setting.
                        case 7:
                        {
                            var screenshot_row = (SideWindows.SettingsWindowRow<Key>.ScreenshotDir)row;
                            BehaviorSubject<string> screenshotDir = screenshot_row.item;
                            var screenshotRowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            screenshotRowContainer.height.OnNext(FSharpOption<double>.Some(24.0));
                            screenshotRowContainer.width.OnNext(FSharpOption<double>.Some(500.0));
                            screenshotRowContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            screenshotRowContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            var screenshotRowChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
                            var dirButton = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            dirButton.height.OnNext(FSharpOption<double>.Some(24.0));
                            // Button width is grid width - 12 - 12 - 36 - scrollbar, and the left
                            // margin of 36 matches the 36 taken off; for example 400 and 17 give
                            // 323.
                            dirButton.width.OnNext(FSharpOption<double>.Some(standardGeneralGridContainer.width.Value.Value - 12.0 - 12.0 - 36.0 - scrollbarWidth));
                            dirButton.margin.OnNext(new Tuple<double, double, double, double>(36.0, 0.0, 0.0, 0.0));
                            dirButton.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            dirButton.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            var dirButtonChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
                            CrossPlatformUI.TextBlock dirText = CrossPlatformUI.createNewTextBlock();
                            var container_for_dir_text = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            // The directory text sits 9 pixels in from the button's left edge.
                            container_for_dir_text.margin.OnNext(new Tuple<double, double, double, double>(9.0, 0.0, 0.0, 0.0));
                            dirText.color.OnNext(CrossPlatformUI.Colors.black);
                            dirText.fontSize.OnNext(14.0);
                            container_for_dir_text.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            container_for_dir_text.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
                            container_for_dir_text.width.OnNext(FSharpOption<double>.Some(500.0));
                            container_for_dir_text.height.OnNext(FSharpOption<double>.Some(24.0));
                            // The button grid is added to the row before the text is added to the
                            // button, the same parent-then-child order used by the other rows.
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(screenshotRowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(dirButton, dirButtonChildren));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(dirButtonChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(container_for_dir_text, dirText));
                            // True when the screenshot save mode equals PresetFolder; the result
                            // is passed through Utils.mapOnThread before use.
                            IObservable<bool> isPresetMode = ObservableModule.map(new SaveModeToBool(ViewModel.SaveScreenShotMode.PresetFolder), this.@this.pars.settings.SaveScreenShotMode);
                            IObservable<bool> isPresetFolder = Utils.mapOnThread(isPresetMode);
                            var dirButtonState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(dirButton);
                            // The button's look depends on both the mode flag and the button
                            // state; combineLatest emits once both have a value and again whenever
                            // either changes.
                            Utils.robustSubscribe(new SaveModeButtonHandler<NativeBitmapImage, Key>(dirButton, dirText), ObservableModule.combineLatest(isPresetFolder, dirButtonState));
                            // MouseFilterPredicate, built from this.@this, decides which mouseUp
                            // events reach ScreenshotClickHandler.
                            IObservable<CrossPlatformUI.MouseArgs> allowedClicks = ObservableModule.filter(new MouseFilterPredicate<NativeBitmapImage, Key>(this.@this), dirButton.mouseUp);
                            Utils.robustSubscribe(new ScreenshotClickHandler<NativeBitmapImage, Key>(this.@this), allowedClicks);
                            // The text is recomputed when either the language or the directory
                            // subject changes; langMap converts the language stream first.
                            var langAndDir = ObservableModule.combineLatest(UIUtils.langMap(this.@this.pars.lang), screenshotDir);
                            Utils.robustSubscribe(new ScreenshotLangHandler(dirText), langAndDir);
                            // The row is positioned from the incoming offset through
                            // ScreenshotOffsetHandler.
                            Utils.robustSubscribe(new ScreenshotOffsetHandler<NativeBitmapImage, Key>(screenshotRowContainer), offsetAccum);
                            // A constant step of 24 + 12 = 36 for a 24-high row leaves 12 pixels
                            // before the next row.
                            IObservable<double> nextOffset = ObservableModule.map(new AddConstantOffsetAlt(24.0 + 12.0), offsetAccum);
                            uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(new Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(screenshotRowContainer, screenshotRowChildren), offsetAccum), uiList);
                            offsetAccum = nextOffset;
                            rowList = rest;
                            continue;
                        }
                        // Call-to-action panel: a coloured block with a bold wrapping title and a
                        // 180-wide button, shown according to pro status, whose click runs the
                        // row's action.
                        case 8:
                        {
                            var cta_row = (SideWindows.SettingsWindowRow<Key>.CallToAction)row;
                            FSharpList<Tuple<ViewModel.Lang, string>> title = cta_row.item1;
                            FSharpList<Tuple<ViewModel.Lang, string>> buttonLabel = cta_row.item2;
                            FSharpFunc<Unit, Unit> action = cta_row.item3;
                            // padding 21 is the title's top and bottom margin and the button
                            // text's top margin, and is handed to CombinedLayoutSubscriber as
                            // well.
                            double padding = 21.0;
                            // The panel uses createNewContainerAlt, as do the button and highlight
                            // inside it, while the other rows use createNewContainer.
                            var ctaContainer = CrossPlatformUI.createNewContainerAlt<Key, NativeBitmapImage>();
                            ctaContainer.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(CrossPlatformUI.Colors.cyan));
                            var ctaChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
                            CrossPlatformUI.TextBlock titleText = CrossPlatformUI.createNewTextBlock();
                            var container_for_title = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            container_for_title.margin.OnNext(new Tuple<double, double, double, double>(12.0, padding, 0.0, padding));
                            titleText.wordWrap.OnNext(true);
                            titleText.color.OnNext(CrossPlatformUI.Colors.white);
                            titleText.fontSize.OnNext(14.0);
                            titleText.fontWeight.OnNext(CrossPlatformUI.FontWeight.Bold);
                            titleText.verticalAlignment.OnNext(CrossPlatformUI.VerticalTextAlignment.Centre);
                            container_for_title.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            container_for_title.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            // Title sizing is updated on each grid width change, with
                            // scrollbarWidth, the title container and the title text passed to
                            // ScrollbarWidthSubscriber.
                            Utils.robustSubscribe(new ScrollbarWidthSubscriber<NativeBitmapImage, Key>(scrollbarWidth, container_for_title, titleText), standardGeneralGridContainer.width);
                            // 510 is only the starting height; ctaHeight below follows
                            // ctaContainer.height, so any later change to it moves the rows after
                            // the panel.
                            ctaContainer.height.OnNext(FSharpOption<double>.Some(510.0));
                            ctaContainer.width.OnNext(FSharpOption<double>.Some(standardGeneralGridContainer.width.Value.Value));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(ctaChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(container_for_title, titleText));
                            var ctaButton = CrossPlatformUI.createNewContainerAlt<Key, NativeBitmapImage>();
                            var ctaButtonChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
                            ctaButton.width.OnNext(FSharpOption<double>.Some(180.0));
                            ctaButton.height.OnNext(FSharpOption<double>.Some(18.0));
                            ctaButton.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(CrossPlatformUI.Colors.white));
                            ctaButton.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
                            var ctaButtonHighlight = CrossPlatformUI.createNewContainerAlt<Key, NativeBitmapImage>();
                            ctaButtonHighlight.margin.OnNext(new Tuple<double, double, double, double>(2.0, 2.0, 0.0, 0.0));
                            // The highlight sits 2 pixels in from the button's top-left and tracks
                            // the button's distinct width and height through its own subscribers.
                            Utils.robustSubscribe(new WidthSubscriberAlt<NativeBitmapImage, Key>(ctaButtonHighlight), ObservableModule.distinctUntilChanged(ctaButton.width));
                            Utils.robustSubscribe(new HeightSubscriberAlt<NativeBitmapImage, Key>(ctaButtonHighlight), ObservableModule.distinctUntilChanged(ctaButton.height));
                            ctaButtonHighlight.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(CrossPlatformUI.Colors.cyan));
                            // The highlight is excluded from hit testing, and the click is taken
                            // from ctaButton.mouseUp further down.
                            ctaButtonHighlight.hitTestVisible.OnNext(false);
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(ctaButtonChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(ctaButtonHighlight, new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>())));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(ctaChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(ctaButton, ctaButtonChildren));
                            CrossPlatformUI.TextBlock buttonText = CrossPlatformUI.createNewTextBlock();
                            var container_for_button_text = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            // The left margin places the button text over the button: grid width -
                            // 12 - scrollbar - 180 + 2 + 4; for example 400 and 17 give 197. The
                            // top margin is padding and the bottom 7.
                            container_for_button_text.margin.OnNext(new Tuple<double, double, double, double>(standardGeneralGridContainer.width.Value.Value - 12.0 - scrollbarWidth - 180.0 + 2.0 + 4.0, padding, 0.0, 7.0));
                            buttonText.wordWrap.OnNext(true);
                            buttonText.color.OnNext(CrossPlatformUI.Colors.white);
                            buttonText.fontSize.OnNext(14.0);
                            buttonText.fontWeight.OnNext(CrossPlatformUI.FontWeight.Regular);
                            buttonText.verticalAlignment.OnNext(CrossPlatformUI.VerticalTextAlignment.Centre);
                            buttonText.textAlignment.OnNext(CrossPlatformUI.TextAlignment.Centre);
                            container_for_button_text.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            container_for_button_text.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            // 180 - 4 - 4 = 172, the button width less 4 on each side, used for
                            // both the container width and the text's maxWidth.
                            container_for_button_text.width.OnNext(FSharpOption<double>.Some(180.0 - 4.0 - 4.0));
                            // The button text is excluded from hit testing like the highlight.
                            container_for_button_text.hitTestVisible.OnNext(false);
                            buttonText.maxWidth.OnNext(FSharpOption<double>.Some(180.0 - 4.0 - 4.0));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(ctaChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(container_for_button_text, buttonText));
                            // The button's size is updated from the button text's measured size
                            // through ExpectedSizeSubscriber.
                            Utils.robustSubscribe(new ExpectedSizeSubscriber<NativeBitmapImage, Key>(ctaButton), buttonText.expectedSize);
                            var buttonHeightAndTitleSize = ObservableModule.combineLatest(ctaButton.height, titleText.expectedSize);
                            // Whenever the button height or the title's measured size changes,
                            // CombinedLayoutSubscriber receives both along with the panel, title,
                            // button, button text and layout constants, so it has every element of
                            // the panel to place together.
                            Utils.robustSubscribe(new CombinedLayoutSubscriber<NativeBitmapImage, Key>(scrollbarWidth, standardGeneralGridContainer, padding, ctaContainer, container_for_title, ctaButton, container_for_button_text), buttonHeightAndTitleSize);
                            var ctaButtonState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(ctaButton);
                            // The button's hover and press state is passed to the highlight and
                            // the button text through ButtonStateForwarder.
                            Utils.robustSubscribe(new ButtonStateForwarder<NativeBitmapImage, Key>(ctaButtonHighlight, buttonText), ctaButtonState);
                            UIUtils.langSubscribe(new LangLabelSubscriber4(title, titleText), this.@this.pars.lang);
                            UIUtils.langSubscribe(new LangLabelSubscriber5(buttonLabel, buttonText), this.@this.pars.lang);
                            // The panel is positioned from the incoming offset, and its visibility
                            // follows the shared pro-user stream on the next line.
                            Utils.robustSubscribe(new OffsetSubscriber2<NativeBitmapImage, Key>(ctaContainer), offsetAccum);
                            Utils.robustSubscribe(new VisibleSubscriber2<NativeBitmapImage, Key>(ctaContainer), this.@this.pars.is_pro_user);
                            // mouseUp on the button invokes action through MouseCommandForwarder,
                            // with NoOpMouseHandler as the other handler.
                            Utils.robustSubscribe(new MouseCommandForwarder(NoOpMouseHandler.Instance, action), ctaButton.mouseUp);
                            IObservable<double> ctaHeight = ObservableModule.map(new HeightToZeroAlt(0.0), ctaContainer.height);
                            IObservable<Tuple<double, double>> heightAndOffset = ObservableModule.combineLatest(ctaHeight, offsetAccum);
                            // The next offset combines pro status with (panel height, offset), so
                            // the step can depend on pro status; nothing reaches later rows until
                            // pro status, the panel height and offsetAccum have each emitted.
                            IObservable<double> nextOffset = ObservableModule.map(OffsetFromBoolTuple.Instance, ObservableModule.combineLatest(this.@this.pars.is_pro_user, heightAndOffset));
                            uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(new Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(ctaContainer, ctaChildren), offsetAccum), uiList);
                            offsetAccum = nextOffset;
                            rowList = rest;
                            continue;
                        }
                        // Hotkey row: a label column and a clickable key display that starts
                        // recording on click and shows the current key combination in the current
                        // language.
                        case 9:
                        {
                            var hotkey_row = (SideWindows.SettingsWindowRow<Key>.Hotkey)row;
                            FSharpList<ViewModel.Lang> languages = hotkey_row.item4;
                            BehaviorSubject<bool> recording = hotkey_row.item5;
                            FSharpList<Tuple<ViewModel.Lang, string>> label = hotkey_row.item3;
                            BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotkey = hotkey_row.item1;
                            BehaviorSubject<bool> visible = hotkey_row.item2;
                            var hotkeyRowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            hotkeyRowContainer.height.OnNext(FSharpOption<double>.Some(24.0));
                            hotkeyRowContainer.width.OnNext(FSharpOption<double>.Some(500.0));
                            hotkeyRowContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            hotkeyRowContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            var hotkeyRowChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
                            CrossPlatformUI.TextBlock hotkeyLabel = CrossPlatformUI.createNewTextBlock();
                            var container_for_label = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            container_for_label.margin.OnNext(new Tuple<double, double, double, double>(9.0, 0.0, 0.0, 0.0));
                            hotkeyLabel.color.OnNext(CrossPlatformUI.Colors.black);
                            hotkeyLabel.fontSize.OnNext(14.0);
                            container_for_label.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            container_for_label.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
                            // The label column is 216 wide with a left margin of 9; the key button
                            // starts at 228 = 216 + 12.
                            container_for_label.width.OnNext(FSharpOption<double>.Some(216.0));
                            container_for_label.height.OnNext(FSharpOption<double>.Some(24.0));
                            var hotkeyButton = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            hotkeyButton.height.OnNext(FSharpOption<double>.Some(24.0));
                            // Button width is grid width - 228 - 12 - 12 - scrollbar; for example
                            // 400 and 17 give 131.
                            hotkeyButton.width.OnNext(FSharpOption<double>.Some(standardGeneralGridContainer.width.Value.Value - 228.0 - 12.0 - 12.0 - scrollbarWidth));
                            hotkeyButton.margin.OnNext(new Tuple<double, double, double, double>(228.0, 0.0, 0.0, 0.0));
                            hotkeyButton.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            hotkeyButton.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            var hotkeyButtonChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
                            CrossPlatformUI.TextBlock hotkeyText = CrossPlatformUI.createNewTextBlock();
                            var container_for_hotkey_text = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            hotkeyText.color.OnNext(new CrossPlatformUI.Color(255, 0, 173, 239));
                            hotkeyText.fontSize.OnNext(14.0);
                            container_for_hotkey_text.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            container_for_hotkey_text.margin.OnNext(new Tuple<double, double, double, double>(9.0, 0.0, 0.0, 0.0));
                            container_for_hotkey_text.width.OnNext(FSharpOption<double>.Some(216.0));
                            container_for_hotkey_text.height.OnNext(FSharpOption<double>.Some(24.0));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(hotkeyRowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(container_for_label, hotkeyLabel));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(hotkeyRowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(hotkeyButton, hotkeyButtonChildren));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(hotkeyButtonChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(container_for_hotkey_text, hotkeyText));
                            // Clicking the key display calls HotkeyClickHandler with the recording
                            // flag and the hotkey subject, both taken from the row.
                            Utils.robustSubscribe(new HotkeyClickHandler<NativeBitmapImage, Key>(this.@this, recording, hotkey), hotkeyButton.mouseUp);
                            // The label gets two language subscriptions: langSubscribe with the
                            // (language, text) pairs here, and a plain subscription with the row's
                            // list of languages on the next line.
                            UIUtils.langSubscribe(new LangButtonLabel(label, hotkeyLabel), this.@this.pars.lang);
                            Utils.robustSubscribe(new LangHotkeyLabel(languages, hotkeyLabel), this.@this.pars.lang);
                            // Each hotkey value is turned into display text by the hotkeyToString
                            // function from pars.
                            IObservable<string> hotkeyString = ObservableModule.map(this.@this.pars.hotkeyToString, hotkey);
                            var recordingAndHotkey = ObservableModule.combineLatest(recording, hotkeyString);
                            // The combined stream ends up as (hotkeys enabled, (button state,
                            // (language, (recording, hotkey text)))); combineLatest at each level
                            // means the key display updates only after all five sources have
                            // emitted.
                            var withLang = ObservableModule.combineLatest(this.@this.pars.lang, recordingAndHotkey);
                            var hotkeyButtonState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(hotkeyButton);
                            var withState = ObservableModule.combineLatest(hotkeyButtonState, withLang);
                            var withEnabled = ObservableModule.combineLatest(this.@this.pars.settings.HotkeysEnabled, withState);
                            // distinctUntilChanged over the nested tuple skips an update when
                            // every part equals the previous emission, since System.Tuple compares
                            // its items by value.
                            Utils.robustSubscribe(new ButtonStateCombinedHandler<NativeBitmapImage, Key>(hotkeyButton, hotkeyText), ObservableModule.distinctUntilChanged(withEnabled));
                            // The row's visibility follows the row's visible subject through
                            // Utils.subscribeOnThread.
                            Utils.subscribeOnThread(new SubscribeOnThreadBool<NativeBitmapImage, Key>(hotkeyRowContainer), visible);
                            Utils.robustSubscribe(new OffsetSubscriber3<NativeBitmapImage, Key>(hotkeyRowContainer), offsetAccum);
                            // The next offset comes from (visible, offset), so visibility takes
                            // part in the step given to the rows below.
                            IObservable<double> nextOffset = ObservableModule.map(BoolOffsetMapper.Instance, ObservableModule.combineLatest(visible, offsetAccum));
                            uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(new Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(hotkeyRowContainer, hotkeyRowChildren), offsetAccum), uiList);
                            offsetAccum = nextOffset;
                            rowList = rest;
                            continue;
                        }
                        // Header row; the default label also routes any unlisted tag here, where
                        // the cast only succeeds for a Header.
                        case 0:
                        default:
                        {
                            var header_row = (SideWindows.SettingsWindowRow<Key>.Header)row;
                            IObservable<string> headerText = header_row.item;
                            CrossPlatformUI.TextBlock header = CrossPlatformUI.createNewTextBlock();
                            header.color.OnNext(CrossPlatformUI.Colors.magenta);
                            header.fontSize.OnNext(18.0);
                            header.textAlignment.OnNext(CrossPlatformUI.TextAlignment.Left);
                            var container_for_header = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            // A fixed 400x22 header area holding 18-point text.
                            container_for_header.width.OnNext(FSharpOption<double>.Some(400.0));
                            container_for_header.height.OnNext(FSharpOption<double>.Some(22.0));
                            container_for_header.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            container_for_header.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            // The header container's height, mapped through OffsetFromHeight with
                            // 0.0, is the step source for the next offset; with the fixed 22 set
                            // above it emits for each value pushed to that height.
                            IObservable<double> headerHeight = ObservableModule.map(new OffsetFromHeight(0.0), container_for_header.height);
                            // The header is positioned from the incoming offset through
                            // ApplyOffsetToContainer.
                            Utils.robustSubscribe(new ApplyOffsetToContainer<NativeBitmapImage, Key>(container_for_header), offsetAccum);
                            // The header text comes straight from the row's string observable, not
                            // from the language tables the other rows use.
                            IDisposable headerDisposable = Utils.robustSubscribe(new SetTextBlockText(header), headerText);
                            IObservable<Tuple<double, double>> heightAndOffset = ObservableModule.combineLatest(headerHeight, offsetAccum);
                            // As in the description row, combineLatest waits for both the height
                            // and the incoming offset, then SumOffsets turns each pair into the
                            // next row's offset.
                            IObservable<double> nextOffset = ObservableModule.map(SumOffsets.Instance, heightAndOffset);
                            uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(new Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(container_for_header, header), headerHeight), uiList);
                            offsetAccum = nextOffset;
                            rowList = rest;
                            continue;
                        }
                    }
                }
            }
        }
    }
}
