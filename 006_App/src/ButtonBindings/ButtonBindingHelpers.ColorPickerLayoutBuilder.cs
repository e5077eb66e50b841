/*
 * Builds the settings-window UI from an F# list of row descriptions, each paired with a flag.
 * Invoke walks the list in a loop and switches on each row's union tag to build that row's
 * containers, text blocks and subscriptions. A vertical offset travels through the rows as an
 * observable: each row is positioned from the offset current when it is reached, then replaces it
 * with a derived observable for the rows after it. Built rows are consed onto an accumulator and
 * reversed once at the end. Invoke returns the final offset stream together with the ordered list
 * of content-and-offset pairs.
 */
using System;
using System.Reactive.Subjects;

using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

using FSharp.Control.Reactive;

using EpicPenCommonUtils;

using SideWindows;

namespace ButtonBindings
{
    internal static partial class ButtonBindingHelpers
    {
        internal sealed partial class ColorPickerLayoutBuilder<NativeBitmapImage, Key> : OptimizedClosures.FSharpFunc<FSharpList<Tuple<SettingsWindowRow<Key>, bool>>, IObservable<double>, FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>, Tuple<IObservable<double>, FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>>>
        {
            /// <summary>
            /// rowList holds the rows still to lay out, offsetAccum is the top offset for the next
            /// row, and uiList collects finished rows newest first. The returned tuple carries the
            /// offset that follows the last row, which a caller can use for the total content
            /// height, plus the rows in input order. Each row's subscriptions are made here and are
            /// kept alive by the subjects they observe.
            /// </summary>
            public override Tuple<IObservable<double>, FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>> Invoke(FSharpList<Tuple<SettingsWindowRow<Key>, bool>> rowList, IObservable<double> offsetAccum, FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>> uiList)
            {
                // The loop replaces the recursion an F# list fold would use, so stack depth stays
                // constant however many rows there are; each pass handles one head and then
                // continues with the tail.
                while (true)
                {
                    // An empty F# list is the node whose tail is null, so this is the end-of-list
                    // test; an empty input returns the starting offset unchanged and an empty
                    // list.
                    if (rowList.TailOrNull == null)
                    {
                        // Rows were prepended as they were built, so reversing restores input
                        // order: for rows A, B, C uiList ends as [C; B; A] and is returned as [A;
                        // B; C].
                        return new Tuple<IObservable<double>, FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>>(offsetAccum, ListModule.Reverse(uiList));
                    }
                    FSharpList<Tuple<SettingsWindowRow<Key>, bool>> remainingRows = rowList.TailOrNull;
                    // A non-empty list always has a head here, so HeadOrDefault yields a real
                    // pair.
                    Tuple<SettingsWindowRow<Key>, bool> row = rowList.HeadOrDefault;
                    SettingsWindowRow<Key> item = row.Item1;
                    // The second tuple item decides per row whether hideContainerIfPro is applied
                    // and is passed to offsetAdder; some row kinds below never consult it.
                    bool hideIfPro = row.Item2;
                    // Tags 1 to 9 pick the specific row kinds, and every other tag falls to the
                    // default branch, which treats the row as a Header.
                    switch (item.Tag)
                    {
                        // Checkbox row: an 18-unit-high line holding an 18x18 box, a label and an
                        // optional pro tag, wired through setUpCheckBox.
                        case 1:
                        {
                            SettingsWindowRow<Key>.Checkbox checkbox = (SettingsWindowRow<Key>.Checkbox)item;
                            FSharpList<Tuple<ViewModel.Lang, string>> checkboxText = checkbox.item3;
                            bool showProTag = checkbox.item4;
                            bool checkBoxFlag = checkbox.item2;
                            // item1 is the subject setUpCheckBox reads and writes for the checked
                            // state; item2 and item4 are forwarded to it as they are.
                            BehaviorSubject<bool> checkedState = checkbox.item1;

                            // The row container is 18 high, matching the box, and the 7 extra
                            // units added to the offset below give the gap before the next row.
                            CrossPlatformUI.Container<Key, NativeBitmapImage> rowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            rowContainer.height.OnNext(FSharpOption<double>.Some(18.0));
                            rowContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            rowContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            // Every container's children are held in a BehaviorSubject starting
                            // from an empty array, so content can be added after the container is
                            // built and still reach whatever observes it.
                            BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> rowChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
                            // hideContainerIfPro is called before any content or subscriptions are
                            // attached, and only for rows whose flag is set.
                            if (hideIfPro)
                            {
                                hideContainerIfPro.Invoke(rowContainer);
                            }

                            CrossPlatformUI.Container<Key, NativeBitmapImage> box = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            box.height.OnNext(FSharpOption<double>.Some(18.0));
                            box.width.OnNext(FSharpOption<double>.Some(18.0));
                            // The box starts with an opaque grey fill; setUpCheckBox receives the
                            // box and its children afterwards and may change this.
                            box.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(new CrossPlatformUI.Color((byte)255, (byte)184, (byte)184, (byte)184)));
                            box.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            box.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> boxChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());

                            CrossPlatformUI.TextBlock label = CrossPlatformUI.createNewTextBlock();
                            CrossPlatformUI.Container<Key, NativeBitmapImage> labelContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            // The label container is sized from the label's measured text size
                            // through ExpectedSizeSubscriber, so it follows the text whenever the
                            // language changes it.
                            Utils.robustSubscribe<Tuple<double, double>>(new ButtonBindingHelpers.ExpectedSizeSubscriber<NativeBitmapImage, Key>(labelContainer), label.expectedSize);
                            // CheckboxVisibilitySubscriber gets showProTag and the label and
                            // reacts to every boolean from pars.ake.
                            Utils.robustSubscribe<bool>(new ButtonBindingHelpers.CheckboxVisibilitySubscriber(showProTag, label), this.@this.pars.ake);
                            label.fontSize.OnNext(14.0);
                            labelContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            labelContainer.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
                            // A fixed 500-unit width gives the label room beyond its measured
                            // text, and the hand cursor on it hints that the label is clickable
                            // along with the box.
                            labelContainer.width.OnNext(FSharpOption<double>.Some(500.0));

                            // The base content is the box grid first, then the label text block.
                            FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>> rowContent = FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(box, boxChildren), FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(labelContainer, label), FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty));
                            // The pro tag is created at horizontal position 0.0 here (the color
                            // row uses 2.0) and is tied to pars.ake; without showProTag this is an
                            // empty list.
                            FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>> proTag = showProTag
                                ? FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(this.@this.createProTag<Key, NativeBitmapImage>(0.0, this.@this.pars.ake), FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty)
                                : FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty;
                            // Append puts the pro tag ahead of the box and label, so it is the
                            // first child handed to ChildAppender for rowChildren.
                            SeqModule.Iterate<CrossPlatformUI.Content<Key, NativeBitmapImage>>(new ButtonBindingHelpers.ChildAppender<NativeBitmapImage, Key>(rowChildren), SeqModule.Append<CrossPlatformUI.Content<Key, NativeBitmapImage>>(proTag, rowContent));
                            // langSubscribe pairs the localized text list with the language stream
                            // pars.akc, so the label text is set again on each language change.
                            UIUtils.langSubscribe(new ButtonBindingHelpers.LanguageLabelSubscriber(checkboxText, label), this.@this.pars.akc);
                            // GridMarginUpdater receives every value of the incoming offset for
                            // rowContainer, so the row moves when any earlier row's height
                            // changes.
                            Utils.robustSubscribe<double>(new ButtonBindingHelpers.GridMarginUpdater<NativeBitmapImage, Key>(rowContainer), offsetAccum);
                            // setUpCheckBox is called after the box, label and children exist,
                            // because it receives all of them together with the checked-state
                            // subject and both flags.
                            this.@this.setUpCheckBox(checkedState, checkBoxFlag, box, boxChildren, labelContainer, label, showProTag);

                            // The step handed to offsetAdder is a BehaviorSubject holding 18.0 +
                            // 7.0 = 25.0, the row height plus gap, alongside hideIfPro and the
                            // current offset; offsetAdder's result becomes the offset for the next
                            // row.
                            IObservable<double> nextOffset = FSharpFunc<BehaviorSubject<double>, bool>.InvokeFast<IObservable<double>, IObservable<double>>(new ButtonBindingHelpers.SubjectToBoolTransform(offsetAdder), new BehaviorSubject<double>(18.0 + 7.0), hideIfPro, offsetAccum);
                            // The row is recorded with offsetAccum before it is replaced, so each
                            // pair carries the offset the row starts at, not the one after it.
                            uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(new Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(rowContainer, rowChildren), offsetAccum), uiList);
                            offsetAccum = nextOffset;
                            break;
                        }
                        case 2:
                        {
                            // Color row: a 22x22 swatch showing the chosen color, with a corner
                            // triangle and a label; a click on either the swatch or the label goes
                            // to the color picker.
                            SettingsWindowRow<Key>.Color colorRow = (SettingsWindowRow<Key>.Color)item;
                            // item3 decides the row's visibility and also feeds the offset
                            // calculation below; this row never consults hideIfPro.
                            IObservable<bool> isVisible = colorRow.item3;
                            FSharpList<Tuple<ViewModel.Lang, string>> colorText = colorRow.item2;
                            bool showProTag = colorRow.item4;
                            BehaviorSubject<CrossPlatformUI.Color> selectedColor = colorRow.item1;

                            CrossPlatformUI.Container<Key, NativeBitmapImage> rowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            // Rows here are 22 high, four more than the checkbox rows, to fit the
                            // swatch.
                            rowContainer.height.OnNext(FSharpOption<double>.Some(22.0));
                            rowContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            rowContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> rowChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());

                            CrossPlatformUI.Container<Key, NativeBitmapImage> swatch = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            swatch.height.OnNext(FSharpOption<double>.Some(22.0));
                            swatch.width.OnNext(FSharpOption<double>.Some(22.0));
                            // The swatch background follows selectedColor through
                            // BackgroundColorPusher, and distinctUntilChanged skips repeated
                            // identical colors so an unchanged value is not pushed again.
                            Utils.robustSubscribe<CrossPlatformUI.Color>(new ButtonBindingHelpers.BackgroundColorPusher<NativeBitmapImage, Key>(swatch), ObservableModule.distinctUntilChanged<CrossPlatformUI.Color>(selectedColor));
                            swatch.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            swatch.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            swatch.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
                            BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> swatchChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());

                            CrossPlatformUI.Container<Key, NativeBitmapImage> corner = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            // The corner is an 8x8 canvas placed with a left margin of 22 - 8 =
                            // 14, which puts it flush with the swatch's right edge at the top.
                            corner.height.OnNext(FSharpOption<double>.Some(8.0));
                            corner.width.OnNext(FSharpOption<double>.Some(8.0));
                            // The corner's visible subject receives the negation of each distinct
                            // pars.ake value, so it shows exactly when pars.ake is false.
                            Utils.robustSubscribe<bool>(new ButtonBindingHelpers.ComposedBoolAction(ButtonBindingHelpers.BoolNegation.Instance, new ButtonBindingHelpers.BoolSubjectPusher(corner.visible)), ObservableModule.distinctUntilChanged<bool>(this.@this.pars.ake));
                            corner.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            corner.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            corner.margin.OnNext(new Tuple<double, double, double, double>(22.0 - 8.0, 0.0, 0.0, 0.0));
                            BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> cornerChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
                            // The three points (0,0), (8,0) and (8,8) fill the upper-right half of
                            // the 8x8 corner, drawn in dark gray.
                            CrossPlatformUI.Shape triangle = CrossPlatformUI.Shape.NewPolygon(new BehaviorSubject<CrossPlatformUI.Color>(CrossPlatformUI.Colors.darkGray), new BehaviorSubject<CrossPlatformUI.Point[]>(new CrossPlatformUI.Point[]
                            {
                                new CrossPlatformUI.Point(0.0, 0.0),
                                new CrossPlatformUI.Point(8.0, 0.0),
                                new CrossPlatformUI.Point(8.0, 8.0)
                            }));
                            // The triangle is wrapped as shape content with a fresh animation
                            // subject of its own and handed to addChild on the corner's children;
                            // the corner canvas is then added to the swatch's children.
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(cornerChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewContentShape(triangle, new Subject<Tuple<CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, FSharpOption<FSharpFunc<Unit, Unit>>>>()));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(swatchChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewCanvas(corner, cornerChildren));

                            // rowTop is a mutable cell that OffsetRefSetter keeps equal to the
                            // latest incoming offset, so the click handler can read where this row
                            // currently sits instead of the offset at build time.
                            FSharpRef<double> rowTop = Operators.Ref<double>(0.0);
                            Utils.robustSubscribe<double>(new ButtonBindingHelpers.OffsetRefSetter(rowTop), offsetAccum);

                            CrossPlatformUI.TextBlock label = CrossPlatformUI.createNewTextBlock();
                            CrossPlatformUI.Container<Key, NativeBitmapImage> labelContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            // TextBlockMarginSetter gets every measured size of the label to
                            // adjust labelContainer.
                            Utils.robustSubscribe<Tuple<double, double>>(new ButtonBindingHelpers.TextBlockMarginSetter<NativeBitmapImage, Key>(labelContainer), label.expectedSize);
                            // TextBlockColorSetter is driven by pars.ake, so the label color
                            // changes with that flag.
                            Utils.robustSubscribe<bool>(new ButtonBindingHelpers.TextBlockColorSetter(label), this.@this.pars.ake);
                            label.fontSize.OnNext(14.0);
                            labelContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            labelContainer.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
                            labelContainer.width.OnNext(FSharpOption<double>.Some(500.0));
                            // Unlike the checkbox label, this label container has a fixed 22
                            // height to line up with the swatch.
                            labelContainer.height.OnNext(FSharpOption<double>.Some(22.0));

                            // Mouse-downs on the label and on the swatch are merged into one
                            // stream, so both open the picker the same way.
                            IObservable<CrossPlatformUI.MouseArgs> clicks = ObservableModule.merge<CrossPlatformUI.MouseArgs>(labelContainer.mouseDown, swatch.mouseDown);
                            // Clicks pass only when SettingsFlagPredicate over the owner allows
                            // them; ColorPickerMouseHandler then gets the picker, its margin and
                            // arrow offset values, the color setter, the selected-color subject
                            // and rowTop to place and drive the picker.
                            Utils.robustSubscribe<CrossPlatformUI.MouseArgs>(new ButtonBindingHelpers.ColorPickerMouseHandler<NativeBitmapImage, Key>(this.@this, colorPickerTopMargin, colorPickerArrorVerticalOffset, colorPickerColorSetter, picker, selectedColor, rowTop), ObservableModule.filter<CrossPlatformUI.MouseArgs>(new ButtonBindingHelpers.SettingsFlagPredicate<NativeBitmapImage, Key>(this.@this), clicks));

                            FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>> rowContent = FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(swatch, swatchChildren), FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(labelContainer, label), FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty));
                            // The pro tag here is created at 2.0 instead of 0.0, still tied to
                            // pars.ake.
                            FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>> proTag = showProTag
                                ? FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(this.@this.createProTag<Key, NativeBitmapImage>(2.0, this.@this.pars.ake), FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty)
                                : FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty;
                            // Same order as the checkbox row: the pro tag if present, then swatch,
                            // then label, each handed to ChildAdder for rowChildren.
                            SeqModule.Iterate<CrossPlatformUI.Content<Key, NativeBitmapImage>>(new ButtonBindingHelpers.ChildAdder<NativeBitmapImage, Key>(rowChildren), SeqModule.Append<CrossPlatformUI.Content<Key, NativeBitmapImage>>(proTag, rowContent));
                            UIUtils.langSubscribe(new ButtonBindingHelpers.LocalizedTextSetter(colorText, label), this.@this.pars.akc);
                            Utils.robustSubscribe<double>(new ButtonBindingHelpers.GridTopMarginSetter<NativeBitmapImage, Key>(rowContainer), offsetAccum);
                            // rowContainer.visible follows isVisible directly.
                            Utils.robustSubscribe<bool>(new ButtonBindingHelpers.BoolSubjectNotifier(rowContainer.visible), isVisible);

                            // combineLatest emits only once both isVisible and the incoming offset
                            // have produced a value, and TopOffsetAdjuster turns each (visible,
                            // offset) pair into the next row's offset, so visibility changes shift
                            // every row below.
                            IObservable<double> nextOffset = ObservableModule.map<Tuple<bool, double>, double>(ButtonBindingHelpers.TopOffsetAdjuster.Instance, ObservableModule.combineLatest<bool, double>(isVisible, offsetAccum));
                            uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(new Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(rowContainer, rowChildren), offsetAccum), uiList);
                            offsetAccum = nextOffset;
                            break;
                        }
                        case 3:
                        {
                            // Description row: a word-wrapped 12-point text block spanning the
                            // grid, with its height taken from the measured text.
                            SettingsWindowRow<Key>.DescriptionTextBox descriptionTextBox = (SettingsWindowRow<Key>.DescriptionTextBox)item;
                            FSharpList<Tuple<ViewModel.Lang, string>> descriptionText = descriptionTextBox.item;

                            CrossPlatformUI.TextBlock descriptionTextBlock = CrossPlatformUI.createNewTextBlock();
                            CrossPlatformUI.Container<Key, NativeBitmapImage> descriptionContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            descriptionTextBlock.verticalAlignment.OnNext(CrossPlatformUI.VerticalTextAlignment.Top);
                            // Width is the grid width minus 12 on each side and the scrollbar: a
                            // grid width of 500 with scrollbarWidth 16 gives 500 - 12 - 12 - 16 =
                            // 460. It is read once here, and the grid width subject must already
                            // hold Some value.
                            descriptionContainer.width.OnNext(FSharpOption<double>.Some(standardGeneralGridContainer.width.Value.Value - 12.0 - 12.0 - scrollbarWidth));
                            // A 7-unit bottom margin follows the text.
                            descriptionContainer.margin.OnNext(new Tuple<double, double, double, double>(0.0, 0.0, 0.0, 7.0));
                            descriptionTextBlock.wordWrap.OnNext(true);
                            descriptionTextBlock.color.OnNext(CrossPlatformUI.Colors.black);
                            descriptionTextBlock.fontSize.OnNext(12.0);
                            descriptionContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            descriptionContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            if (hideIfPro)
                            {
                                // The flag can hide the description container just as it hides the
                                // checkbox and radio rows.
                                hideContainerIfPro.Invoke(descriptionContainer);
                            }
                            // MaxWidthSetter follows later changes to the grid width, while the
                            // container width set above stays at its build-time value.
                            Utils.robustSubscribe<FSharpOption<double>>(new ButtonBindingHelpers.MaxWidthSetter(descriptionTextBlock), standardGeneralGridContainer.width);
                            // TextBlockHeightSetter feeds each measured text size into
                            // descriptionContainer, whose height then drives the offset below.
                            Utils.robustSubscribe<Tuple<double, double>>(new ButtonBindingHelpers.TextBlockHeightSetter<NativeBitmapImage, Key>(descriptionContainer), descriptionTextBlock.expectedSize);
                            UIUtils.langSubscribe(new ButtonBindingHelpers.LocalizedTextBinder(descriptionText, descriptionTextBlock), this.@this.pars.akc);
                            // TextBlockMarginTopSetter positions the container from the incoming
                            // offset.
                            Utils.robustSubscribe<double>(new ButtonBindingHelpers.TextBlockMarginTopSetter<NativeBitmapImage, Key>(descriptionContainer), offsetAccum);

                            // The container's optional height is turned into a plain double by
                            // DefaultValueSelector, built with 0.0.
                            IObservable<double> descriptionHeight = ObservableModule.map<FSharpOption<double>, double>(new ButtonBindingHelpers.DefaultValueSelector(0.0), descriptionContainer.height);
                            // The measured height is passed through AddSevenFunction before going
                            // to offsetAdder with hideIfPro, so the step tracks the wrapped text
                            // and grows when a language needs more lines.
                            IObservable<double> nextOffset = FSharpFunc<IObservable<double>, bool>.InvokeFast<IObservable<double>, IObservable<double>>(offsetAdder, ObservableModule.map<double, double>(ButtonBindingHelpers.AddSevenFunction.Instance, descriptionHeight), hideIfPro, offsetAccum);
                            // The description is recorded as a text-block content rather than a
                            // grid, since it has no row container of its own.
                            uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(new Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(descriptionContainer, descriptionTextBlock), offsetAccum), uiList);
                            offsetAccum = nextOffset;
                            break;
                        }
                        case 4:
                        {
                            // Button row: a 26-high button with a centred label, optionally
                            // followed on the same row by a checkbox, and shown or hidden through
                            // item5.
                            SettingsWindowRow<Key>.ButtonAndCheckboxOrTextblock buttonAndCheckboxOrTextblock = (SettingsWindowRow<Key>.ButtonAndCheckboxOrTextblock)item;
                            // The three-way choice decides what follows the button: only the first
                            // case, a checked-state subject with a flag and text, builds anything
                            // here; the string and unit cases add nothing.
                            FSharpChoice<Tuple<BehaviorSubject<bool>, bool, FSharpList<Tuple<ViewModel.Lang, string>>>, BehaviorSubject<string>, Unit> extra = buttonAndCheckboxOrTextblock.item4;
                            BehaviorSubject<bool> isShown = buttonAndCheckboxOrTextblock.item5;
                            FSharpList<Tuple<ViewModel.Lang, string>> buttonText = buttonAndCheckboxOrTextblock.item3;
                            BehaviorSubject<bool> buttonEnabled = buttonAndCheckboxOrTextblock.item2;
                            // item1 is the subject each button click is pushed to, through
                            // UnitSubjectNotifier below.
                            Subject<Unit> buttonClicked = buttonAndCheckboxOrTextblock.item1;

                            CrossPlatformUI.Container<Key, NativeBitmapImage> rowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            rowContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            rowContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> rowChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());

                            CrossPlatformUI.Container<Key, NativeBitmapImage> button = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            button.height.OnNext(FSharpOption<double>.Some(26.0));
                            button.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            button.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> buttonChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());

                            CrossPlatformUI.TextBlock buttonLabel = CrossPlatformUI.createNewTextBlock();
                            CrossPlatformUI.Container<Key, NativeBitmapImage> buttonLabelContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            buttonLabel.verticalAlignment.OnNext(CrossPlatformUI.VerticalTextAlignment.Top);
                            // The label wraps within 200 units, centred, at 18 points.
                            buttonLabel.maxWidth.OnNext(FSharpOption<double>.Some(200.0));
                            buttonLabel.wordWrap.OnNext(true);
                            buttonLabel.textAlignment.OnNext(CrossPlatformUI.TextAlignment.Centre);
                            buttonLabel.color.OnNext(CrossPlatformUI.Colors.black);
                            buttonLabel.fontSize.OnNext(18.0);
                            buttonLabelContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            buttonLabelContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            UIUtils.langSubscribe(new ButtonBindingHelpers.ButtonTextSetter(buttonText, buttonLabel), this.@this.pars.akc);
                            // The label goes into the button and the button into the row before
                            // ButtonLayoutUpdater starts adjusting both from the label's measured
                            // size.
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(buttonChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(buttonLabelContainer, buttonLabel));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(rowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(button, buttonChildren));
                            // ButtonLayoutUpdater receives the button and label container with
                            // every measured label size, so the button follows the text.
                            Utils.robustSubscribe<Tuple<double, double>>(new ButtonBindingHelpers.ButtonLayoutUpdater<NativeBitmapImage, Key>(button, buttonLabelContainer), buttonLabel.expectedSize);

                            // The single button is packed into a one-element list of (container,
                            // enabled subject, click action) so it can pass through the same map,
                            // map, subscribe pipeline.
                            FSharpList<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>> buttons = FSharpList<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>>.Cons(new Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>(button, buttonEnabled, new ButtonBindingHelpers.UnitSubjectNotifier(buttonClicked)), FSharpList<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>>.Empty);
                            // ButtonStateInitializer maps the tuple to the button's state, and
                            // EnabledStateCombiner then maps that result on the next line; both
                            // run once per list element, here once.
                            var buttonStates = ListModule.Map(ButtonBindingHelpers.ButtonStateInitializer<NativeBitmapImage, Key>.Instance, buttons);
                            var buttonBindings = ListModule.Map(ButtonBindingHelpers.EnabledStateCombiner<NativeBitmapImage, Key>.Instance, buttonStates);
                            // The runner pairs ButtonStateSubscriber over the label with
                            // ButtonDisposer and is invoked once per combined binding.
                            ButtonBindingHelpers.ButtonStateSubscriptionRunner<NativeBitmapImage, Key> subscribeButton = new ButtonBindingHelpers.ButtonStateSubscriptionRunner<NativeBitmapImage, Key>(new ButtonBindingHelpers.ButtonStateSubscriber<NativeBitmapImage, Key>(buttonLabel), ButtonBindingHelpers.ButtonDisposer.Instance);
                            foreach (var buttonBinding in buttonBindings)
                            {
                                subscribeButton.Invoke(buttonBinding);
                            }

                            // buttonHeight starts at 0.0 and is updated from the button's optional
                            // height by ButtonHeightSetter, giving the offset calculation a plain
                            // double that already has a value.
                            BehaviorSubject<double> buttonHeight = new BehaviorSubject<double>(0.0);
                            Utils.robustSubscribe<FSharpOption<double>>(new ButtonBindingHelpers.ButtonHeightSetter(buttonHeight), button.height);

                            // Pattern matching on Choice1Of3 binds the checkbox data; for the
                            // other two choices the row contains only the button.
                            if (extra is FSharpChoice<Tuple<BehaviorSubject<bool>, bool, FSharpList<Tuple<ViewModel.Lang, string>>>, BehaviorSubject<string>, Unit>.Choice1Of3 checkBoxChoice)
                            {
                                BehaviorSubject<bool> checkedState = checkBoxChoice.Item.Item1;
                                FSharpList<Tuple<ViewModel.Lang, string>> checkBoxText = checkBoxChoice.Item.Item3;
                                bool checkBoxFlag = checkBoxChoice.Item.Item2;

                                CrossPlatformUI.Container<Key, NativeBitmapImage> checkBoxRow = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                                checkBoxRow.height.OnNext(FSharpOption<double>.Some(18.0));
                                checkBoxRow.width.OnNext(FSharpOption<double>.Some(300.0));
                                // A left margin of 228 places the checkbox to the right of the
                                // button, the same indent the hotkey button uses, with 4 above and
                                // below.
                                checkBoxRow.margin.OnNext(new Tuple<double, double, double, double>(228.0, 4.0, 0.0, 4.0));
                                checkBoxRow.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                                checkBoxRow.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                                BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> checkBoxRowChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());

                                CrossPlatformUI.Container<Key, NativeBitmapImage> box = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                                box.height.OnNext(FSharpOption<double>.Some(18.0));
                                box.width.OnNext(FSharpOption<double>.Some(18.0));
                                box.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                                box.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                                BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> boxChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());

                                CrossPlatformUI.TextBlock label = CrossPlatformUI.createNewTextBlock();
                                CrossPlatformUI.Container<Key, NativeBitmapImage> labelContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                                // TextBlockMarginUpdater adjusts labelContainer from each measured
                                // label size.
                                Utils.robustSubscribe<Tuple<double, double>>(new ButtonBindingHelpers.TextBlockMarginUpdater<NativeBitmapImage, Key>(labelContainer), label.expectedSize);
                                label.color.OnNext(CrossPlatformUI.Colors.black);
                                label.fontSize.OnNext(14.0);
                                labelContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                                labelContainer.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
                                UIUtils.langSubscribe(new ButtonBindingHelpers.CheckBoxTextUpdater(checkBoxText, label), this.@this.pars.akc);
                                CrossPlatformUI.addChild<Key, NativeBitmapImage>(checkBoxRowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(box, boxChildren));
                                CrossPlatformUI.addChild<Key, NativeBitmapImage>(checkBoxRowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(labelContainer, label));
                                // The checkbox line is nested as a grid inside rowChildren, so it
                                // moves and hides with the button row.
                                CrossPlatformUI.addChild<Key, NativeBitmapImage>(rowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(checkBoxRow, checkBoxRowChildren));
                                // Passing false as the last argument means no pro tag for this
                                // checkbox, unlike the standalone checkbox row.
                                this.@this.setUpCheckBox(checkedState, checkBoxFlag, box, boxChildren, labelContainer, label, false);
                            }

                            // GridMarginUpdater2 positions the whole row from the incoming offset.
                            Utils.robustSubscribe<double>(new ButtonBindingHelpers.GridMarginUpdater2<NativeBitmapImage, Key>(rowContainer), offsetAccum);
                            // The button height and incoming offset are combined first, then
                            // joined with isShown, so the next offset updates when the button
                            // resizes, the row is shown or hidden, or an earlier row moves.
                            IObservable<Tuple<double, double>> heightAndOffset = ObservableModule.combineLatest<double, double>(buttonHeight, offsetAccum);
                            // CombinedOffsetMapper turns each (shown, (height, offset)) value into
                            // the next offset; there is no fixed gap constant here, unlike the
                            // checkbox row.
                            IObservable<double> nextOffset = ObservableModule.map<Tuple<bool, Tuple<double, double>>, double>(ButtonBindingHelpers.CombinedOffsetMapper.Instance, ObservableModule.combineLatest<bool, Tuple<double, double>>(isShown, heightAndOffset));
                            uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(new Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(rowContainer, rowChildren), offsetAccum), uiList);
                            offsetAccum = nextOffset;
                            break;
                        }
                        case 5:
                        {
                            // Combo box row: a fixed 206x26 drop-down whose items, selection,
                            // enabled state and open state are bound to the row's streams.
                            SettingsWindowRow<Key>.ComboBox comboRow = (SettingsWindowRow<Key>.ComboBox)item;
                            FSharpFunc<FSharpOption<string>, Unit> onValueChanged = comboRow.item3;
                            IObservable<FSharpOption<string>> selectedValue = comboRow.item2;
                            bool comboFlag = comboRow.item6;
                            // item5 is passed to LanguageComboMarginUpdater along with the offset
                            // to place the combo container.
                            double comboOffset = comboRow.item5;
                            IObservable<FSharpList<Tuple<string, string>>> comboItems = comboRow.item1;
                            IObservable<bool> isEnabled = comboRow.item7;
                            FSharpFunc<bool, Unit> onDropDownOpenChanged = comboRow.item4;

                            CrossPlatformUI.Container<Key, NativeBitmapImage> comboContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            comboContainer.height.OnNext(FSharpOption<double>.Some(26.0));
                            comboContainer.width.OnNext(FSharpOption<double>.Some(206.0));
                            comboContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            comboContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            CrossPlatformUI.ComboBox comboBox = CrossPlatformUI.createNewComboBox();
                            Utils.robustSubscribe<FSharpList<Tuple<string, string>>>(new ButtonBindingHelpers.ComboBoxItemsSubscriber(comboBox), comboItems);
                            // Incoming selections are pushed straight into the combo box's value
                            // subject, and SubjectPusher passes each value on.
                            Utils.robustSubscribe<FSharpOption<string>>(new ButtonBindingHelpers.SubjectPusher(comboBox.value), selectedValue);
                            // Changes to the combo value go to onValueChanged, with
                            // distinctUntilChanged dropping consecutive repeats, so a value pushed
                            // in from selectedValue that equals the current one is not reported
                            // again.
                            Utils.robustSubscribe<FSharpOption<string>>(new ButtonBindingHelpers.ValueChangedForwarder(onValueChanged), ObservableModule.distinctUntilChanged<FSharpOption<string>>(comboBox.value));
                            // onDropDownOpenChanged is itself the subscriber and gets each open or
                            // closed state of the drop-down.
                            Utils.robustSubscribe<bool>(onDropDownOpenChanged, comboBox.isDropDownOpen);
                            // ComboBoxEnabledSubscriber gets comboFlag and the combo box and
                            // reacts to isEnabled.
                            Utils.robustSubscribe<bool>(new ButtonBindingHelpers.ComboBoxEnabledSubscriber(comboFlag, comboBox), isEnabled);
                            Utils.robustSubscribe<double>(new ButtonBindingHelpers.LanguageComboMarginUpdater<NativeBitmapImage, Key>(comboOffset, comboContainer), offsetAccum);

                            // The next offset is the incoming one plus a fixed 24 + 12 = 36,
                            // whatever the combo box shows: an offset of 100 puts the next row at
                            // 136.
                            IObservable<double> nextOffset = ObservableModule.map<double, double>(new ButtonBindingHelpers.AddOffset(24.0 + 12.0), offsetAccum);
                            // The combo container is recorded directly as combo content instead of
                            // inside a row grid.
                            uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(new Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewComboBox(comboContainer, comboBox), offsetAccum), uiList);
                            offsetAccum = nextOffset;
                            break;
                        }
                        case 6:
                        {
                            // Radio button row: an 18x18 outer circle with a 12x12 inner dot, a
                            // wrapping label and an optional pro tag; a click selects this row's
                            // identity object.
                            SettingsWindowRow<Key>.RadioButton radioButton = (SettingsWindowRow<Key>.RadioButton)item;
                            object identity = radioButton.item3;
                            // All radio rows of one group share isSelected, and each row compares
                            // the shared value with its own identity to decide whether its dot is
                            // filled.
                            BehaviorSubject<object> isSelected = radioButton.item1;
                            FSharpList<Tuple<ViewModel.Lang, string>> subtitle = radioButton.item4;
                            FSharpFunc<object, Unit> setIdentity = radioButton.item2;
                            bool showProTag = radioButton.item5;
                            // Unlike the other rows, the pro tag, label color and circle
                            // appearance here follow the row's own isEnabled stream instead of
                            // pars.ake.
                            IObservable<bool> isEnabled = radioButton.item6;

                            CrossPlatformUI.Container<Key, NativeBitmapImage> rowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            rowContainer.height.OnNext(FSharpOption<double>.Some(18.0));
                            // The 18 height set here is replaced later by GridHeightSetter, which
                            // follows the label height when the label wraps to more lines.
                            rowContainer.width.OnNext(FSharpOption<double>.Some(500.0));
                            rowContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            rowContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> rowChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
                            if (hideIfPro)
                            {
                                hideContainerIfPro.Invoke(rowContainer);
                            }

                            CrossPlatformUI.Container<Key, NativeBitmapImage> circleGrid = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            circleGrid.height.OnNext(FSharpOption<double>.Some(18.0));
                            circleGrid.width.OnNext(FSharpOption<double>.Some(18.0));
                            circleGrid.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            circleGrid.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> circleChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());

                            CrossPlatformUI.Container<Key, NativeBitmapImage> bigCircle = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            bigCircle.height.OnNext(FSharpOption<double>.Some(18.0));
                            bigCircle.width.OnNext(FSharpOption<double>.Some(18.0));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(circleChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewEllipse(bigCircle));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(rowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(circleGrid, circleChildren));
                            if (showProTag)
                            {
                                // The pro tag is created at 0.0 and driven by isEnabled.
                                CrossPlatformUI.addChild<Key, NativeBitmapImage>(rowChildren, this.@this.createProTag<Key, NativeBitmapImage>(0.0, isEnabled));
                            }

                            CrossPlatformUI.TextBlock label = CrossPlatformUI.createNewTextBlock();
                            CrossPlatformUI.Container<Key, NativeBitmapImage> labelContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            label.wordWrap.OnNext(true);
                            // The label width is the grid width minus 12 on each side, 36 for the
                            // circle column and the scrollbar: 500 with scrollbarWidth 16 gives
                            // 500 - 24 - 36 - 16 = 424. It is read once, and the grid width must
                            // already hold Some value.
                            labelContainer.width.OnNext(FSharpOption<double>.Some(standardGeneralGridContainer.width.Value.Value - 12.0 - 12.0 - 36.0 - scrollbarWidth));
                            // maxWidth takes the value just set on the container, so text wraps at
                            // that container width.
                            label.maxWidth.OnNext(labelContainer.width.Value);
                            Utils.robustSubscribe<Tuple<double, double>>(new ButtonBindingHelpers.TextBlockLayoutUpdater<NativeBitmapImage, Key>(labelContainer), label.expectedSize);
                            // TextBlockColorUpdater gets showProTag and the label and reacts to
                            // isEnabled.
                            Utils.robustSubscribe<bool>(new ButtonBindingHelpers.TextBlockColorUpdater(showProTag, label), isEnabled);
                            label.fontSize.OnNext(14.0);
                            labelContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            labelContainer.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
                            UIUtils.langSubscribe(new ButtonBindingHelpers.TextBlockTextUpdater(subtitle, label), this.@this.pars.akc);
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(rowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(labelContainer, label));

                            CrossPlatformUI.Container<Key, NativeBitmapImage> smallCircle = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            smallCircle.height.OnNext(FSharpOption<double>.Some(12.0));
                            smallCircle.width.OnNext(FSharpOption<double>.Some(12.0));
                            // A 3,3 margin centres the 12-unit dot in the 18-unit circle, since
                            // (18 - 12) / 2 = 3.
                            smallCircle.margin.OnNext(new Tuple<double, double, double, double>(3.0, 3.0, 0.0, 0.0));
                            // EllipseProOnlyHandler gets showProTag and the dot and reacts to
                            // isEnabled.
                            Utils.robustSubscribe<bool>(new ButtonBindingHelpers.EllipseProOnlyHandler<NativeBitmapImage, Key>(showProTag, smallCircle), isEnabled);
                            smallCircle.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            smallCircle.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(circleChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewEllipse(smallCircle));

                            // EqualityPredicate compares each shared selection with this row's
                            // identity, and distinctUntilChanged keeps the dot from being updated
                            // again when the result does not change.
                            IObservable<bool> isThisSelected = ObservableModule.distinctUntilChanged<bool>(ObservableModule.map<object, bool>(new ButtonBindingHelpers.EqualityPredicate(identity), isSelected));
                            // The dot's updates go through subscribeOnThread, while most
                            // subscriptions in this method use robustSubscribe.
                            UIUtils.subscribeOnThread<bool>(new ButtonBindingHelpers.RadioButtonThreadSubscriber<NativeBitmapImage, Key>(smallCircle), isThisSelected);
                            Utils.robustSubscribe<bool>(new ButtonBindingHelpers.ProOnlyEllipseBackgroundSetter<NativeBitmapImage, Key>(showProTag, bigCircle), isEnabled);

                            // Button-state streams for the circle and for the label are merged, so
                            // hovering or pressing either one counts for the whole row.
                            BehaviorSubject<UIUtils.ButtonState> circleState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(circleGrid);
                            BehaviorSubject<UIUtils.ButtonState> labelState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(labelContainer);
                            IObservable<UIUtils.ButtonState> rowState = ObservableModule.merge<UIUtils.ButtonState>(labelState, circleState);
                            // BigCircleStateColorSetter colors the outer circle from the latest
                            // enabled flag together with the latest button state of either part.
                            Utils.robustSubscribe<Tuple<bool, UIUtils.ButtonState>>(new ButtonBindingHelpers.BigCircleStateColorSetter<NativeBitmapImage, Key>(showProTag, bigCircle), ObservableModule.combineLatest<bool, UIUtils.ButtonState>(isEnabled, rowState));
                            // Releasing the mouse on the label or on the circle calls setIdentity
                            // with this row's identity through ConstantValueSetter.
                            Utils.robustSubscribe<CrossPlatformUI.MouseArgs>(new ButtonBindingHelpers.ConstantValueSetter(identity, setIdentity), ObservableModule.merge<CrossPlatformUI.MouseArgs>(labelContainer.mouseUp, circleGrid.mouseUp));
                            Utils.robustSubscribe<FSharpOption<double>>(new ButtonBindingHelpers.GridHeightSetter<NativeBitmapImage, Key>(rowContainer), labelContainer.height);
                            Utils.robustSubscribe<double>(new ButtonBindingHelpers.GridMarginSetter<NativeBitmapImage, Key>(rowContainer), offsetAccum);

                            // The label container's optional height becomes a plain double through
                            // OptionalDoubleDefault, built with 0.0.
                            IObservable<double> labelHeight = ObservableModule.map<FSharpOption<double>, double>(new ButtonBindingHelpers.OptionalDoubleDefault(0.0), labelContainer.height);
                            // The label height is passed through OffsetMapper and then to
                            // offsetAdder with hideIfPro, so a label that wraps to two lines
                            // pushes every later row further down.
                            IObservable<double> nextOffset = FSharpFunc<IObservable<double>, bool>.InvokeFast<IObservable<double>, IObservable<double>>(offsetAdder, ObservableModule.map<double, double>(ButtonBindingHelpers.OffsetMapper.Instance, labelHeight), hideIfPro, offsetAccum);
                            uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(new Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(rowContainer, rowChildren), offsetAccum), uiList);
                            offsetAccum = nextOffset;
                            break;
                        }
                        case 7:
                        {
                            // Screenshot folder row: a 24-high button indented by 36 that shows
                            // the current folder path and is styled by whether the preset-folder
                            // save mode is active.
                            SettingsWindowRow<Key>.ScreenshotDir screenshotDir = (SettingsWindowRow<Key>.ScreenshotDir)item;
                            BehaviorSubject<string> folderPath = screenshotDir.item;

                            CrossPlatformUI.Container<Key, NativeBitmapImage> rowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            rowContainer.height.OnNext(FSharpOption<double>.Some(24.0));
                            rowContainer.width.OnNext(FSharpOption<double>.Some(500.0));
                            rowContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            rowContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> rowChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());

                            CrossPlatformUI.Container<Key, NativeBitmapImage> button = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            button.height.OnNext(FSharpOption<double>.Some(24.0));
                            // The button spans the grid width less 12 on each side, the 36 indent
                            // and the scrollbar, read once when the row is built.
                            button.width.OnNext(FSharpOption<double>.Some(standardGeneralGridContainer.width.Value.Value - 12.0 - 12.0 - 36.0 - scrollbarWidth));
                            button.margin.OnNext(new Tuple<double, double, double, double>(36.0, 0.0, 0.0, 0.0));
                            button.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            button.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> buttonChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());

                            CrossPlatformUI.TextBlock label = CrossPlatformUI.createNewTextBlock();
                            CrossPlatformUI.Container<Key, NativeBitmapImage> labelContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            labelContainer.margin.OnNext(new Tuple<double, double, double, double>(9.0, 0.0, 0.0, 0.0));
                            label.color.OnNext(CrossPlatformUI.Colors.black);
                            label.fontSize.OnNext(14.0);
                            labelContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            labelContainer.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
                            labelContainer.width.OnNext(FSharpOption<double>.Some(500.0));
                            labelContainer.height.OnNext(FSharpOption<double>.Some(24.0));
                            // The button grid is placed in the row before its label is added to
                            // buttonChildren; because children live in a BehaviorSubject, the
                            // later addition still reaches the button.
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(rowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(button, buttonChildren));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(buttonChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(labelContainer, label));

                            // SaveModeMatcher maps each save mode from pars.ajy to whether it
                            // equals PresetFolder, and mapOnThread is applied to that boolean
                            // stream.
                            IObservable<bool> isPresetFolder = Utils.mapOnThread<bool>(ObservableModule.map<ViewModel.SaveScreenShotMode, bool>(new ButtonBindingHelpers.SaveModeMatcher(ViewModel.SaveScreenShotMode.PresetFolder), this.@this.pars.ajy.SaveScreenShotMode));
                            BehaviorSubject<UIUtils.ButtonState> buttonState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(button);
                            // ButtonStateStyleUpdater restyles the button and label whenever
                            // either the preset-mode flag or the button's hover and press state
                            // changes.
                            Utils.robustSubscribe<Tuple<bool, UIUtils.ButtonState>>(new ButtonBindingHelpers.ButtonStateStyleUpdater<NativeBitmapImage, Key>(button, label), ObservableModule.combineLatest<bool, UIUtils.ButtonState>(isPresetFolder, buttonState));
                            // Mouse-ups reach SaveModeMouseHandler only when IsPresetFolderMode
                            // over the owner passes them.
                            Utils.robustSubscribe<CrossPlatformUI.MouseArgs>(new ButtonBindingHelpers.SaveModeMouseHandler<NativeBitmapImage, Key>(this.@this), ObservableModule.filter<CrossPlatformUI.MouseArgs>(new ButtonBindingHelpers.IsPresetFolderMode<NativeBitmapImage, Key>(this.@this), button.mouseUp));
                            // langMap turns the language stream into a stream of lookup functions
                            // from localized text lists to strings.
                            IObservable<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>> languageMap = UIUtils.langMap(this.@this.pars.akc);
                            // The label text is rebuilt from the latest lookup function and folder
                            // path together, so it refreshes on a language switch as well as on a
                            // path change.
                            Utils.robustSubscribe<Tuple<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, string>>(new ButtonBindingHelpers.DesktopFolderTextUpdater(label), ObservableModule.combineLatest<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, string>(languageMap, folderPath));
                            Utils.robustSubscribe<double>(new ButtonBindingHelpers.GridMarginTop12Setter<NativeBitmapImage, Key>(rowContainer), offsetAccum);

                            // Like the combo row, the next offset is the incoming one plus a fixed
                            // 24 + 12 = 36.
                            IObservable<double> nextOffset = ObservableModule.map<double, double>(new ButtonBindingHelpers.DoubleAdder(24.0 + 12.0), offsetAccum);
                            uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(new Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(rowContainer, rowChildren), offsetAccum), uiList);
                            offsetAccum = nextOffset;
                            break;
                        }
                        case 8:
                        {
                            // Call-to-action row: a cyan panel with bold white description text
                            // and a 180-wide white-bordered button on the right whose click runs
                            // item3.
                            SettingsWindowRow<Key>.CallToAction cta = (SettingsWindowRow<Key>.CallToAction)item;
                            FSharpList<Tuple<ViewModel.Lang, string>> description = cta.item1;
                            FSharpList<Tuple<ViewModel.Lang, string>> buttonText = cta.item2;
                            FSharpFunc<Unit, Unit> onClick = cta.item3;
                            // This 21 is used as the description's top and bottom margin and as
                            // the button label's top margin, and it is also passed to
                            // ButtonLayoutState.
                            double height = 21.0;

                            // The panel, the button and its inner fill use createNewContainerAlt,
                            // whereas the text containers use createNewContainer.
                            CrossPlatformUI.Container<Key, NativeBitmapImage> background = CrossPlatformUI.createNewContainerAlt<Key, NativeBitmapImage>();
                            background.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(CrossPlatformUI.Colors.cyan));
                            BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> backgroundChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());

                            CrossPlatformUI.TextBlock descriptionTextBlock = CrossPlatformUI.createNewTextBlock();
                            CrossPlatformUI.Container<Key, NativeBitmapImage> descriptionContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            // The description starts 12 in from the left, 21 below the panel top,
                            // and keeps 21 below it.
                            descriptionContainer.margin.OnNext(new Tuple<double, double, double, double>(12.0, height, 0.0, height));
                            descriptionTextBlock.wordWrap.OnNext(true);
                            descriptionTextBlock.color.OnNext(CrossPlatformUI.Colors.white);
                            descriptionTextBlock.fontSize.OnNext(14.0);
                            descriptionTextBlock.fontWeight.OnNext(CrossPlatformUI.FontWeight.Bold);
                            descriptionTextBlock.verticalAlignment.OnNext(CrossPlatformUI.VerticalTextAlignment.Centre);
                            descriptionContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            descriptionContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            // TextBlockWidthUpdater gets scrollbarWidth, the description container
                            // and text block, and every later grid width, so the text follows grid
                            // resizes.
                            Utils.robustSubscribe<FSharpOption<double>>(new ButtonBindingHelpers.TextBlockWidthUpdater<NativeBitmapImage, Key>(scrollbarWidth, descriptionContainer, descriptionTextBlock), standardGeneralGridContainer.width);
                            // 510 is only the starting panel height; ButtonLayoutState below
                            // receives the panel with the button height and the measured
                            // description size.
                            background.height.OnNext(FSharpOption<double>.Some(510.0));
                            background.width.OnNext(FSharpOption<double>.Some(standardGeneralGridContainer.width.Value.Value));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(backgroundChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(descriptionContainer, descriptionTextBlock));

                            CrossPlatformUI.Container<Key, NativeBitmapImage> button = CrossPlatformUI.createNewContainerAlt<Key, NativeBitmapImage>();
                            BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> buttonChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
                            button.width.OnNext(FSharpOption<double>.Some(180.0));
                            button.height.OnNext(FSharpOption<double>.Some(18.0));
                            button.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(CrossPlatformUI.Colors.white));
                            button.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));

                            // The inner fill is offset 2,2 inside the button and gets its width
                            // and height from the button's own distinct width and height values
                            // through two setters.
                            CrossPlatformUI.Container<Key, NativeBitmapImage> buttonInner = CrossPlatformUI.createNewContainerAlt<Key, NativeBitmapImage>();
                            buttonInner.margin.OnNext(new Tuple<double, double, double, double>(2.0, 2.0, 0.0, 0.0));
                            Utils.robustSubscribe<FSharpOption<double>>(new ButtonBindingHelpers.ButtonInnerWidthSetter<NativeBitmapImage, Key>(buttonInner), ObservableModule.distinctUntilChanged<FSharpOption<double>>(button.width));
                            Utils.robustSubscribe<FSharpOption<double>>(new ButtonBindingHelpers.ButtonInnerHeightSetter<NativeBitmapImage, Key>(buttonInner), ObservableModule.distinctUntilChanged<FSharpOption<double>>(button.height));
                            buttonInner.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(CrossPlatformUI.Colors.cyan));
                            // With hit testing off on the inner fill, and on the label container
                            // below, mouse events pass through to the outer button, whose mouseUp
                            // runs the action.
                            buttonInner.hitTestVisible.OnNext(false);
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(buttonChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(buttonInner, new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>())));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(backgroundChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(button, buttonChildren));

                            CrossPlatformUI.TextBlock buttonLabel = CrossPlatformUI.createNewTextBlock();
                            CrossPlatformUI.Container<Key, NativeBitmapImage> buttonLabelContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            // The label's left margin places it over the button on the right: grid
                            // width 500 with scrollbarWidth 16 gives 500 - 12 - 16 - 180 + 2 + 4 =
                            // 298.
                            buttonLabelContainer.margin.OnNext(new Tuple<double, double, double, double>(standardGeneralGridContainer.width.Value.Value - 12.0 - scrollbarWidth - 180.0 + 2.0 + 4.0, height, 0.0, 7.0));
                            buttonLabel.wordWrap.OnNext(true);
                            buttonLabel.color.OnNext(CrossPlatformUI.Colors.white);
                            buttonLabel.fontSize.OnNext(14.0);
                            buttonLabel.fontWeight.OnNext(CrossPlatformUI.FontWeight.Regular);
                            buttonLabel.verticalAlignment.OnNext(CrossPlatformUI.VerticalTextAlignment.Centre);
                            buttonLabel.textAlignment.OnNext(CrossPlatformUI.TextAlignment.Centre);
                            buttonLabelContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            buttonLabelContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            // The label keeps 4 units clear on each side of the 180-wide button,
                            // so 180 - 4 - 4 = 172.
                            buttonLabelContainer.width.OnNext(FSharpOption<double>.Some(180.0 - 4.0 - 4.0));
                            buttonLabelContainer.hitTestVisible.OnNext(false);
                            buttonLabel.maxWidth.OnNext(FSharpOption<double>.Some(180.0 - 4.0 - 4.0));
                            // The label is added to the panel, not to the button, so it overlays
                            // the button through the left margin computed above.
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(backgroundChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(buttonLabelContainer, buttonLabel));

                            // ButtonGridHeightSetter gets each measured label size for the button.
                            Utils.robustSubscribe<Tuple<double, double>>(new ButtonBindingHelpers.ButtonGridHeightSetter<NativeBitmapImage, Key>(button), buttonLabel.expectedSize);
                            // ButtonLayoutState gets the latest button height together with the
                            // measured description size, and the grid, the panel, both text
                            // containers, the scrollbar width and the 21 margin, so it is rerun
                            // when either the button or the description changes.
                            Utils.robustSubscribe<Tuple<FSharpOption<double>, Tuple<double, double>>>(new ButtonBindingHelpers.ButtonLayoutState<NativeBitmapImage, Key>(scrollbarWidth, standardGeneralGridContainer, height, background, descriptionContainer, button, buttonLabelContainer), ObservableModule.combineLatest<FSharpOption<double>, Tuple<double, double>>(button.height, descriptionTextBlock.expectedSize));
                            // ButtonStateColorizer recolors the inner fill and the label from the
                            // button's hover and press state.
                            Utils.robustSubscribe<UIUtils.ButtonState>(new ButtonBindingHelpers.ButtonStateColorizer<NativeBitmapImage, Key>(buttonInner, buttonLabel), UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(button));
                            UIUtils.langSubscribe(new ButtonBindingHelpers.DescriptionTextSetter(description, descriptionTextBlock), this.@this.pars.akc);
                            UIUtils.langSubscribe(new ButtonBindingHelpers.ButtonTextSetter2(buttonText, buttonLabel), this.@this.pars.akc);
                            Utils.robustSubscribe<double>(new ButtonBindingHelpers.BackgroundMarginSetter<NativeBitmapImage, Key>(background), offsetAccum);
                            // BackgroundVisibilitySetter gets the panel and each value of
                            // pars.ake.
                            Utils.robustSubscribe<bool>(new ButtonBindingHelpers.BackgroundVisibilitySetter<NativeBitmapImage, Key>(background), this.@this.pars.ake);
                            // Each mouse-up on the button goes through ComposedMouseHandler, built
                            // from NoOpMouseHandler and onClick.
                            Utils.robustSubscribe<CrossPlatformUI.MouseArgs>(new ButtonBindingHelpers.ComposedMouseHandler(ButtonBindingHelpers.NoOpMouseHandler.Shared, onClick), button.mouseUp);

                            IObservable<double> backgroundHeight = ObservableModule.map<FSharpOption<double>, double>(new ButtonBindingHelpers.DefaultValueSelector2(0.0), background.height);
                            // The panel height, with None read through DefaultValueSelector2 built
                            // with 0.0, is combined with the incoming offset.
                            IObservable<Tuple<double, double>> heightAndOffset = ObservableModule.combineLatest<double, double>(backgroundHeight, offsetAccum);
                            // PickerOffsetCalculator turns pars.ake with the height and offset
                            // into the next offset, so this row's share of vertical space follows
                            // both the flag and the panel's height.
                            IObservable<double> nextOffset = ObservableModule.map<Tuple<bool, Tuple<double, double>>, double>(ButtonBindingHelpers.PickerOffsetCalculator.Shared, ObservableModule.combineLatest<bool, Tuple<double, double>>(this.@this.pars.ake, heightAndOffset));
                            uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(new Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(background, backgroundChildren), offsetAccum), uiList);
                            offsetAccum = nextOffset;
                            break;
                        }
                        case 9:
                        {
                            // Hotkey row: a 216-wide label and a button starting at 228 that shows
                            // the bound key combination; a click goes to the hotkey handler.
                            SettingsWindowRow<Key>.Hotkey hotkeyRow = (SettingsWindowRow<Key>.Hotkey)item;
                            // item4 is a list of languages passed to FontSizeUpdater with the
                            // label.
                            FSharpList<ViewModel.Lang> languages = hotkeyRow.item4;
                            BehaviorSubject<bool> hotkeyEnabled = hotkeyRow.item5;
                            FSharpList<Tuple<ViewModel.Lang, string>> hotkeyText = hotkeyRow.item3;
                            // item1 holds the key, a list of further keys and a flag; pars.aka
                            // turns it into the displayed text.
                            BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotkey = hotkeyRow.item1;
                            BehaviorSubject<bool> isShown = hotkeyRow.item2;

                            CrossPlatformUI.Container<Key, NativeBitmapImage> rowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            rowContainer.height.OnNext(FSharpOption<double>.Some(24.0));
                            rowContainer.width.OnNext(FSharpOption<double>.Some(500.0));
                            rowContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            rowContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> rowChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());

                            CrossPlatformUI.TextBlock label = CrossPlatformUI.createNewTextBlock();
                            CrossPlatformUI.Container<Key, NativeBitmapImage> labelContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            labelContainer.margin.OnNext(new Tuple<double, double, double, double>(9.0, 0.0, 0.0, 0.0));
                            label.color.OnNext(CrossPlatformUI.Colors.black);
                            label.fontSize.OnNext(14.0);
                            labelContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            labelContainer.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
                            // The label takes 9 + 216 = 225 of the 228 units before the button
                            // starts.
                            labelContainer.width.OnNext(FSharpOption<double>.Some(216.0));
                            labelContainer.height.OnNext(FSharpOption<double>.Some(24.0));

                            CrossPlatformUI.Container<Key, NativeBitmapImage> button = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            button.height.OnNext(FSharpOption<double>.Some(24.0));
                            // The button fills the rest: grid width minus 228, 12 on each side and
                            // the scrollbar, read once, so 500 with scrollbarWidth 16 gives 500 -
                            // 228 - 24 - 16 = 232.
                            button.width.OnNext(FSharpOption<double>.Some(standardGeneralGridContainer.width.Value.Value - 228.0 - 12.0 - 12.0 - scrollbarWidth));
                            button.margin.OnNext(new Tuple<double, double, double, double>(228.0, 0.0, 0.0, 0.0));
                            button.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                            button.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> buttonChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());

                            CrossPlatformUI.TextBlock hotkeyLabel = CrossPlatformUI.createNewTextBlock();
                            CrossPlatformUI.Container<Key, NativeBitmapImage> hotkeyLabelContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            // The key text is drawn in a fixed opaque color, set once here before
                            // HotKeyTextUpdater takes over.
                            hotkeyLabel.color.OnNext(new CrossPlatformUI.Color((byte)255, (byte)0, (byte)173, (byte)239));
                            hotkeyLabel.fontSize.OnNext(14.0);
                            hotkeyLabelContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            hotkeyLabelContainer.margin.OnNext(new Tuple<double, double, double, double>(9.0, 0.0, 0.0, 0.0));
                            hotkeyLabelContainer.width.OnNext(FSharpOption<double>.Some(216.0));
                            hotkeyLabelContainer.height.OnNext(FSharpOption<double>.Some(24.0));

                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(rowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(labelContainer, label));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(rowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(button, buttonChildren));
                            CrossPlatformUI.addChild<Key, NativeBitmapImage>(buttonChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(hotkeyLabelContainer, hotkeyLabel));

                            // HotkeyMouseHandler gets the owner, the enabled subject and the
                            // hotkey subject on each mouse-up over the button.
                            Utils.robustSubscribe<CrossPlatformUI.MouseArgs>(new ButtonBindingHelpers.HotkeyMouseHandler<NativeBitmapImage, Key>(this.@this, hotkeyEnabled, hotkey), button.mouseUp);
                            UIUtils.langSubscribe(new ButtonBindingHelpers.HotkeyLanguageSubscriber(hotkeyText, label), this.@this.pars.akc);
                            // FontSizeUpdater gets the language list and the label with each
                            // language from pars.akc, alongside the text subscription above.
                            Utils.robustSubscribe<ViewModel.Lang>(new ButtonBindingHelpers.FontSizeUpdater(languages, label), this.@this.pars.akc);

                            // pars.aka is used as the mapping function from the hotkey tuple to a
                            // string.
                            IObservable<string> hotkeyString = ObservableModule.map<Tuple<Key, FSharpList<Key>, bool>, string>(this.@this.pars.aka, hotkey);
                            // The display value is built up in layers, enabled flag with key text,
                            // then language, then button state, then HotkeysEnabled from pars.ajy,
                            // so a change in any one of them reaches HotKeyTextUpdater.
                            IObservable<Tuple<bool, string>> enabledAndText = ObservableModule.combineLatest<bool, string>(hotkeyEnabled, hotkeyString);
                            IObservable<Tuple<ViewModel.Lang, Tuple<bool, string>>> withLanguage = ObservableModule.combineLatest<ViewModel.Lang, Tuple<bool, string>>(this.@this.pars.akc, enabledAndText);
                            BehaviorSubject<UIUtils.ButtonState> buttonState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(button);
                            IObservable<Tuple<UIUtils.ButtonState, Tuple<ViewModel.Lang, Tuple<bool, string>>>> withButtonState = ObservableModule.combineLatest<UIUtils.ButtonState, Tuple<ViewModel.Lang, Tuple<bool, string>>>(buttonState, withLanguage);
                            IObservable<Tuple<bool, Tuple<UIUtils.ButtonState, Tuple<ViewModel.Lang, Tuple<bool, string>>>>> hotkeyDisplay = ObservableModule.combineLatest<bool, Tuple<UIUtils.ButtonState, Tuple<ViewModel.Lang, Tuple<bool, string>>>>(this.@this.pars.ajy.HotkeysEnabled, withButtonState);
                            // distinctUntilChanged compares the nested tuples by value, so an
                            // update whose five parts all equal the previous ones is dropped
                            // before reaching HotKeyTextUpdater.
                            Utils.robustSubscribe<Tuple<bool, Tuple<UIUtils.ButtonState, Tuple<ViewModel.Lang, Tuple<bool, string>>>>>(new ButtonBindingHelpers.HotKeyTextUpdater<NativeBitmapImage, Key>(button, hotkeyLabel), ObservableModule.distinctUntilChanged<Tuple<bool, Tuple<UIUtils.ButtonState, Tuple<ViewModel.Lang, Tuple<bool, string>>>>>(hotkeyDisplay));
                            // HotkeyEnabledSubscriber gets rowContainer with each isShown value
                            // through subscribeOnThread.
                            Utils.subscribeOnThread<bool>(new ButtonBindingHelpers.HotkeyEnabledSubscriber<NativeBitmapImage, Key>(rowContainer), isShown);
                            Utils.robustSubscribe<double>(new ButtonBindingHelpers.HotkeyOffsetSubscriber<NativeBitmapImage, Key>(rowContainer), offsetAccum);

                            // HotkeyOffsetMapper turns isShown with the incoming offset into the
                            // next offset, so a hidden hotkey row can change where the rows below
                            // it start.
                            IObservable<double> nextOffset = ObservableModule.map<Tuple<bool, double>, double>(ButtonBindingHelpers.HotkeyOffsetMapper.Shared, ObservableModule.combineLatest<bool, double>(isShown, offsetAccum));
                            uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(new Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(rowContainer, rowChildren), offsetAccum), uiList);
                            offsetAccum = nextOffset;
                            break;
                        }
                        default:
                        {
                            // The cast assumes every tag outside 1 to 9 is a Header; any other
                            // case would throw InvalidCastException here.
                            SettingsWindowRow<Key>.Header header = (SettingsWindowRow<Key>.Header)item;
                            IObservable<string> headerText = header.item;

                            CrossPlatformUI.TextBlock textBlock = CrossPlatformUI.createNewTextBlock();
                            // Headers are 18-point magenta, left-aligned in a 400x22 container.
                            textBlock.color.OnNext(CrossPlatformUI.Colors.magenta);
                            textBlock.fontSize.OnNext(18.0);
                            textBlock.textAlignment.OnNext(CrossPlatformUI.TextAlignment.Left);
                            CrossPlatformUI.Container<Key, NativeBitmapImage> headerContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                            // The flag can hide the header container too.
                            if (hideIfPro)
                            {
                                hideContainerIfPro.Invoke(headerContainer);
                            }
                            headerContainer.width.OnNext(FSharpOption<double>.Some(400.0));
                            headerContainer.height.OnNext(FSharpOption<double>.Some(22.0));
                            headerContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                            headerContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);

                            // The header's optional height becomes a plain double through
                            // DefaultDoubleOrValue, built with 0.0.
                            IObservable<double> headerHeight = ObservableModule.map<FSharpOption<double>, double>(new ButtonBindingHelpers.DefaultDoubleOrValue(0.0), headerContainer.height);
                            // ContainerHeightSubscriber gets headerContainer with each incoming
                            // offset.
                            Utils.robustSubscribe<double>(new ButtonBindingHelpers.ContainerHeightSubscriber<NativeBitmapImage, Key>(headerContainer), offsetAccum);
                            // The header text comes from the row's own string stream, not from the
                            // language subscription the other rows use.
                            Utils.robustSubscribe<string>(new ButtonBindingHelpers.LabelTextSubscriber(textBlock), headerText);

                            // The header height is passed through IdentityDoubleMapper and then to
                            // offsetAdder with hideIfPro.
                            IObservable<double> nextOffset = FSharpFunc<IObservable<double>, bool>.InvokeFast<IObservable<double>, IObservable<double>>(offsetAdder, ObservableModule.map<double, double>(ButtonBindingHelpers.IdentityDoubleMapper.Instance, headerHeight), hideIfPro, offsetAccum);
                            // Unlike every other row, the header is recorded with headerHeight
                            // instead of the incoming offset as its paired observable.
                            uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(new Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(headerContainer, textBlock), headerHeight), uiList);
                            offsetAccum = nextOffset;
                            break;
                        }
                    }
                    // Moving to the tail and looping again handles the next row with the offset
                    // and list updated by this row.
                    rowList = remainingRows;
                }
            }
        }
    }
}
