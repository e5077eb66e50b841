/*
 * Turns a list of settings-window rows into cross-platform UI content and gives every row a
 * vertical position that is computed reactively from the rows above it. Invoke walks the rows in
 * order, and each branch of the tag switch builds that row's containers and text blocks. Each
 * branch wires them to the row's own subjects, to the language stream pars.aix and to the aiz
 * flag, and places the row by subscribing its margin to the incoming offset stream. Each branch
 * also derives the offset stream for the following row, so a change in one row's height or
 * visibility re-emits through every offset below it. The method returns the offset stream left
 * after the last row, together with the built entries in row order.
 */
using System;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using FSharp.Control.Reactive;

namespace SettingsBindings {

  internal static partial class ButtonBindings {

    /// <summary>
    /// list of settings rows to UI elements and offsets from top
    /// </summary>
    internal sealed partial class RowListFolder<NativeBitmapImage, Key> : OptimizedClosures.FSharpFunc<FSharpList<SideWindows.SettingsWindowRow<Key>>, IObservable<double>, FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>, Tuple<IObservable<double>, FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>>> {
      /// <summary>
      /// Folds rowList from left to right with two accumulators: offsetAccum, the stream giving the
      /// current row's top, and uiList, the entries built so far in reverse order. Both start from
      /// the caller's arguments, so a starting uiList of [a, b] with new rows c and d becomes [d,
      /// c, a, b] and is returned as [b, a, c, d]. With an empty rowList the loop does nothing, and
      /// the method returns offsetAccum unchanged together with the reversed uiList.
      /// </summary>
      public override Tuple<IObservable<double>, FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>> Invoke(FSharpList<SideWindows.SettingsWindowRow<Key>> rowList, IObservable<double> offsetAccum, FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>> uiList) {
        // Each call makes a new children subject seeded with an empty array, so every container
        // gets its own list; these subjects are what addChild and the appenders below receive.
        BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> NewChildren() =>
          new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());

        // Rows must be handled strictly in list order, because each row reads the offset stream
        // produced by the row before it.
        foreach (SideWindows.SettingsWindowRow<Key> row in rowList) {
          IObservable<double> nextOffset;
          Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>> entry;
          // Tag selects the union case. Each case casts the row to its case type and must assign
          // the two values that the loop end needs: nextOffset, the stream for the following row's
          // top, and entry, the built content paired with a stream.
          switch (row.Tag) {
            case 0:
            // Any tag not listed also lands here, where the explicit cast throws
            // InvalidCastException unless the row really is a Header.
            default: {
              SideWindows.SettingsWindowRow<Key>.Header header = (SideWindows.SettingsWindowRow<Key>.Header)row;
              IObservable<string> headerTitle = header.item;
              CrossPlatformUI.TextBlock headerText = CrossPlatformUI.createNewTextBlock();
              // Headers use a fixed magenta 18-point style and are left aligned; only the title
              // text comes from the row.
              headerText.color.OnNext(CrossPlatformUI.Colors.magenta);
              headerText.fontSize.OnNext(18.0);
              headerText.textAlignment.OnNext(CrossPlatformUI.TextAlignment.Left);
              CrossPlatformUI.Container<Key, NativeBitmapImage> headerContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              headerContainer.width.OnNext(FSharpOption<double>.Some(400.0));
              headerContainer.height.OnNext(FSharpOption<double>.Some(22.0));
              headerContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              headerContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
              // The container's height is an option, and it is mapped to a plain double with 0.0
              // handed to the mapper as the fallback for an empty option.
              IObservable<double> headerHeight = ObservableModule.map<FSharpOption<double>, double>(new DoubleOptionFallback(0.0), headerContainer.height);
              // The header's vertical placement follows offsetAccum, so it moves whenever any row
              // above it changes what it contributes to the offset.
              EpicPenCommonUtils.Utils.robustSubscribe<double>(new TextBlockMarginSetter<NativeBitmapImage, Key>(headerContainer), offsetAccum);
              EpicPenCommonUtils.Utils.robustSubscribe<string>(new TextBlockTextSetter(headerText), headerTitle);
              // combineLatest first emits only once both the header height and the incoming offset
              // have a value, and then again on every change of either. Until both are known, the
              // offset for the next row and for every row after it stays silent.
              nextOffset = ObservableModule.map<Tuple<double, double>, double>(SumPlusSevenCalculator.Instance, ObservableModule.combineLatest<double, double>(headerHeight, offsetAccum));
              // Unlike every other case, the header entry pairs its content with headerHeight
              // rather than with offsetAccum.
              entry = Tuple.Create(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(headerContainer, headerText), headerHeight);
              break;
            }
            case 1: {
              SideWindows.SettingsWindowRow<Key>.Checkbox checkbox = (SideWindows.SettingsWindowRow<Key>.Checkbox)row;
              // The item fields are read out of numbering order: item1 is the checked subject,
              // item2 a flag passed on to setUpCheckBox, item3 the localized label pairs and item4
              // the pro-only flag.
              FSharpList<Tuple<ViewModel.Lang, string>> label = checkbox.item3;
              bool proOnly = checkbox.item4;
              bool checkboxOption = checkbox.item2;
              BehaviorSubject<bool> checkedSubject = checkbox.item1;

              CrossPlatformUI.Container<Key, NativeBitmapImage> rowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              rowContainer.height.OnNext(FSharpOption<double>.Some(18.0));
              rowContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
              rowContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> rowChildren = NewChildren();

              CrossPlatformUI.Container<Key, NativeBitmapImage> box = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              box.height.OnNext(FSharpOption<double>.Some(18.0));
              box.width.OnNext(FSharpOption<double>.Some(18.0));
              // The box is an 18 by 18 square with a fixed grey background, matching the 18-pixel
              // row height set just above.
              box.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(new CrossPlatformUI.Color((byte)255, (byte)184, (byte)184, (byte)184)));
              box.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
              box.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> boxChildren = NewChildren();

              CrossPlatformUI.TextBlock labelText = CrossPlatformUI.createNewTextBlock();
              CrossPlatformUI.Container<Key, NativeBitmapImage> labelContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              // The label container is updated from the text's measured size each time
              // expectedSize emits, so its layout follows the current wording in any language.
              EpicPenCommonUtils.Utils.robustSubscribe<Tuple<double, double>>(new CenteredMarginSetter<NativeBitmapImage, Key>(labelContainer), labelText.expectedSize);
              // The label text reacts to the aiz flag together with proOnly; the same aiz stream
              // is also handed to the pro tag created below.
              EpicPenCommonUtils.Utils.robustSubscribe<bool>(new ProOnlyColorSetter(proOnly, labelText), this.@this.pars.aiz);
              labelText.fontSize.OnNext(14.0);
              labelContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              labelContainer.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
              labelContainer.width.OnNext(FSharpOption<double>.Some(500.0));

              // children holds the box first and the label second. proTag is either empty or a
              // single tag built with the offset argument 0.0 and the aiz stream.
              FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>> children = FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(box, boxChildren), FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(labelContainer, labelText), FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty));
              FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>> proTag = proOnly
                ? FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(this.@this.createProTag<Key, NativeBitmapImage>(0.0, this.@this.pars.aiz), FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty)
                : FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty;
              // Append puts the optional pro tag before the box and the label, so ChildAppender is
              // called for the tag first, then the box, then the label.
              SeqModule.Iterate<CrossPlatformUI.Content<Key, NativeBitmapImage>>(new ChildAppender<NativeBitmapImage, Key>(rowChildren), SeqModule.Append<CrossPlatformUI.Content<Key, NativeBitmapImage>>(proTag, children));

              // The localizer holds the (language, text) pairs and the text block, and
              // langSubscribe runs it on each language emitted by pars.aix.
              UIUtils.langSubscribe(new TextBlockLocalizer(label, labelText), this.@this.pars.aix);
              EpicPenCommonUtils.Utils.robustSubscribe<double>(new GridMarginSetter<NativeBitmapImage, Key>(rowContainer), offsetAccum);
              // setUpCheckBox receives the checked subject, the option flag, the box with its
              // children, and the label container and text. It is called only after those children
              // are appended and the label is wired.
              this.@this.setUpCheckBox(checkedSubject, checkboxOption, box, boxChildren, labelContainer, labelText, proOnly);

              // The argument 25 is the 18-pixel row height set on the container plus 7. This
              // stream depends only on offsetAccum, so the next row's offset emits as soon as this
              // row's offset does.
              nextOffset = ObservableModule.map<double, double>(new AddOffsetCalculator(18.0 + 7.0), offsetAccum);
              entry = Tuple.Create(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(rowContainer, rowChildren), offsetAccum);
              break;
            }
            case 2: {
              SideWindows.SettingsWindowRow<Key>.Color colorRow = (SideWindows.SettingsWindowRow<Key>.Color)row;
              // rowVisible is a plain observable, not a subject, so nothing here guarantees that
              // it has a first value. Until it emits, the next-offset stream built at the end of
              // this case stays silent, and so does every offset below it.
              IObservable<bool> rowVisible = colorRow.item3;
              FSharpList<Tuple<ViewModel.Lang, string>> label = colorRow.item2;
              bool proOnly = colorRow.item4;
              BehaviorSubject<CrossPlatformUI.Color> color = colorRow.item1;

              CrossPlatformUI.Container<Key, NativeBitmapImage> rowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              rowContainer.height.OnNext(FSharpOption<double>.Some(22.0));
              rowContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
              rowContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> rowChildren = NewChildren();

              CrossPlatformUI.Container<Key, NativeBitmapImage> swatch = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              swatch.height.OnNext(FSharpOption<double>.Some(22.0));
              swatch.width.OnNext(FSharpOption<double>.Some(22.0));
              // distinctUntilChanged stops repeated pushes of an equal color from re-running the
              // swatch background setter.
              EpicPenCommonUtils.Utils.robustSubscribe<CrossPlatformUI.Color>(new GridBackgroundSetter<NativeBitmapImage, Key>(swatch), ObservableModule.distinctUntilChanged<CrossPlatformUI.Color>(color));
              swatch.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
              swatch.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              swatch.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
              BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> swatchChildren = NewChildren();

              CrossPlatformUI.Container<Key, NativeBitmapImage> corner = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              corner.height.OnNext(FSharpOption<double>.Some(8.0));
              corner.width.OnNext(FSharpOption<double>.Some(8.0));
              // The corner's visibility follows the aiz flag after it passes through BoolNegator.
              // Only changes of the flag reach the corner.
              EpicPenCommonUtils.Utils.robustSubscribe<bool>(new ComposedBoolAction(BoolNegator.Instance, new BoolSubjectNotifier2(corner.visible)), ObservableModule.distinctUntilChanged<bool>(this.@this.pars.aiz));
              corner.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
              corner.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              // 14 is the swatch width 22 minus the corner width 8.
              corner.margin.OnNext(Tuple.Create(22.0 - 8.0, 0.0, 0.0, 0.0));
              BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> cornerChildren = NewChildren();
              // The points (0,0), (8,0) and (8,8) form a right-angled triangle that covers half of
              // the 8 by 8 corner box, with its right angle at (8,0).
              CrossPlatformUI.Shape triangle = CrossPlatformUI.Shape.NewPolygon(
                new BehaviorSubject<CrossPlatformUI.Color>(CrossPlatformUI.Colors.darkGray),
                new BehaviorSubject<CrossPlatformUI.Point[]>(new CrossPlatformUI.Point[] { new CrossPlatformUI.Point(0.0, 0.0), new CrossPlatformUI.Point(8.0, 0.0), new CrossPlatformUI.Point(8.0, 8.0) }));
              // The triangle goes into the corner canvas, and the canvas then goes into the
              // swatch, so the swatch grid holds the whole marker.
              CrossPlatformUI.addChild<Key, NativeBitmapImage>(cornerChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewContentShape(triangle));
              CrossPlatformUI.addChild<Key, NativeBitmapImage>(swatchChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewCanvas(corner, cornerChildren));

              // A mutable cell that starts at 0.0 keeps the latest offset of this row. The click
              // handler gets the cell itself, so on each click it sees the value last written
              // there, or 0.0 if offsetAccum has not emitted yet.
              FSharpRef<double> currentOffset = Operators.Ref<double>(0.0);
              EpicPenCommonUtils.Utils.robustSubscribe<double>(new RefValueSetter(currentOffset), offsetAccum);

              CrossPlatformUI.TextBlock labelText = CrossPlatformUI.createNewTextBlock();
              CrossPlatformUI.Container<Key, NativeBitmapImage> labelContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              // The label container is updated from the text's measured size; it has a fixed
              // height of 22, the same as the row and the swatch.
              EpicPenCommonUtils.Utils.robustSubscribe<Tuple<double, double>>(new ColorPickerMarginSetter<NativeBitmapImage, Key>(labelContainer), labelText.expectedSize);
              // The label's brush follows the aiz flag; unlike the checkbox row, proOnly is not
              // passed to this setter.
              EpicPenCommonUtils.Utils.robustSubscribe<bool>(new ColorPickerBrushSetter(labelText), this.@this.pars.aiz);
              labelText.fontSize.OnNext(14.0);
              labelContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              labelContainer.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
              labelContainer.width.OnNext(FSharpOption<double>.Some(500.0));
              labelContainer.height.OnNext(FSharpOption<double>.Some(22.0));

              // A mouse-down on either the label or the swatch counts as a click. The filter then
              // lets a click through only when the SettingsWindowFlagReader built on this.@this
              // accepts it.
              IObservable<CrossPlatformUI.MouseArgs> clicks = ObservableModule.merge<CrossPlatformUI.MouseArgs>(labelContainer.mouseDown, swatch.mouseDown);
              IObservable<CrossPlatformUI.MouseArgs> pickerClicks = ObservableModule.filter<CrossPlatformUI.MouseArgs>(new SettingsWindowFlagReader<NativeBitmapImage, Key>(this.@this), clicks);
              // ColorPickerLayoutUpdater receives colorPickerTopMargin,
              // colorPickerArrorVerticalOffset, colorPickerColorSetter and picker, plus this row's
              // color subject and offset cell. Every color row hands its own subject and cell to
              // those same picker objects.
              EpicPenCommonUtils.Utils.robustSubscribe<CrossPlatformUI.MouseArgs>(new ColorPickerLayoutUpdater<NativeBitmapImage, Key>(this.@this, colorPickerTopMargin, colorPickerArrorVerticalOffset, colorPickerColorSetter, picker, color, currentOffset), pickerClicks);

              FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>> children = FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(swatch, swatchChildren), FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(labelContainer, labelText), FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty));
              // The pro tag here is built with 2.0, where the checkbox row passes 0.0.
              FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>> proTag = proOnly
                ? FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(this.@this.createProTag<Key, NativeBitmapImage>(2.0, this.@this.pars.aiz), FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty)
                : FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty;
              // ChildAdder is called for the optional pro tag first, then the swatch, then the
              // label, in the order Append produces.
              SeqModule.Iterate<CrossPlatformUI.Content<Key, NativeBitmapImage>>(new ChildAdder<NativeBitmapImage, Key>(rowChildren), SeqModule.Append<CrossPlatformUI.Content<Key, NativeBitmapImage>>(proTag, children));

              // The label text is chosen from the (language, text) pairs each time pars.aix emits
              // a language.
              UIUtils.langSubscribe(new TextBlockLocalizer2(label, labelText), this.@this.pars.aix);
              EpicPenCommonUtils.Utils.robustSubscribe<double>(new GridTopMarginSetter<NativeBitmapImage, Key>(rowContainer), offsetAccum);
              // The row's visibility is driven by rowVisible, the same stream that decides the
              // next offset below.
              EpicPenCommonUtils.Utils.robustSubscribe<bool>(new BoolSubjectForwarder(rowContainer.visible), rowVisible);

              // OffsetIfEnabled receives each (visible, offset) pair. The row's own 22-pixel
              // height does not enter this stream; only the offset and the visibility flag do.
              nextOffset = ObservableModule.map<Tuple<bool, double>, double>(OffsetIfEnabled.Instance, ObservableModule.combineLatest<bool, double>(rowVisible, offsetAccum));
              entry = Tuple.Create(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(rowContainer, rowChildren), offsetAccum);
              break;
            }
            case 3: {
              SideWindows.SettingsWindowRow<Key>.DescriptionTextBox description = (SideWindows.SettingsWindowRow<Key>.DescriptionTextBox)row;
              // A description row carries only its localized text pairs.
              FSharpList<Tuple<ViewModel.Lang, string>> label = description.item;

              CrossPlatformUI.TextBlock descText = CrossPlatformUI.createNewTextBlock();
              CrossPlatformUI.Container<Key, NativeBitmapImage> descContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              descText.verticalAlignment.OnNext(CrossPlatformUI.VerticalTextAlignment.Top);
              // The width is read once: .Value on the subject, then .Value on the option, which
              // throws if the option is None, because F# represents None as null. With a grid
              // width of 500 and a scrollbarWidth of 17, this gives 500 − 12 − 12 − 17 = 459.
              descContainer.width.OnNext(FSharpOption<double>.Some(standardGeneralGridContainer.width.Value.Value - 12.0 - 12.0 - scrollbarWidth));
              descContainer.margin.OnNext(Tuple.Create(0.0, 0.0, 0.0, 7.0));
              descText.wordWrap.OnNext(true);
              descText.color.OnNext(CrossPlatformUI.Colors.black);
              descText.fontSize.OnNext(12.0);
              descContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              descContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);

              // The container width above is fixed when the row is built, but the text block's max
              // width is set again on every later emission of the grid width.
              EpicPenCommonUtils.Utils.robustSubscribe<FSharpOption<double>>(new MaxWidthSetter(descText), standardGeneralGridContainer.width);
              // The container is updated from the text's measured size, and descHeight below is
              // built from the container's height. Changes in the measured, wrapped text therefore
              // reach the next offset.
              EpicPenCommonUtils.Utils.robustSubscribe<Tuple<double, double>>(new TextBlockHeightSetter<NativeBitmapImage, Key>(descContainer), descText.expectedSize);
              UIUtils.langSubscribe(new TextLocalizationBinder(label, descText), this.@this.pars.aix);
              EpicPenCommonUtils.Utils.robustSubscribe<double>(new TextBlockTopMarginSetter<NativeBitmapImage, Key>(descContainer), offsetAccum);

              // The height option becomes a double, with 0.0 supplied as the fallback.
              IObservable<double> descHeight = ObservableModule.map<FSharpOption<double>, double>(new OptionalDefaultValue(0.0), descContainer.height);
              // AddWithPadding receives (height, offset) pairs and re-emits whenever either the
              // description height or the incoming offset changes.
              nextOffset = ObservableModule.map<Tuple<double, double>, double>(AddWithPadding.Instance, ObservableModule.combineLatest<double, double>(descHeight, offsetAccum));
              entry = Tuple.Create(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(descContainer, descText), offsetAccum);
              break;
            }
            case 4: {
              SideWindows.SettingsWindowRow<Key>.ButtonAndCheckboxOrTextblock buttonRow = (SideWindows.SettingsWindowRow<Key>.ButtonAndCheckboxOrTextblock)row;
              // item4 is a three-way choice. The first case carries a checkbox (checked subject,
              // option flag, label pairs), the second carries a string subject, and the third
              // carries no data.
              FSharpChoice<Tuple<BehaviorSubject<bool>, bool, FSharpList<Tuple<ViewModel.Lang, string>>>, BehaviorSubject<string>, Unit> extra = buttonRow.item4;
              BehaviorSubject<bool> rowVisible = buttonRow.item5;
              FSharpList<Tuple<ViewModel.Lang, string>> label = buttonRow.item3;
              BehaviorSubject<bool> buttonEnabled = buttonRow.item2;
              Subject<Unit> buttonClicked = buttonRow.item1;

              CrossPlatformUI.Container<Key, NativeBitmapImage> rowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              rowContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
              rowContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> rowChildren = NewChildren();

              // Only the height, 26, is set here. The button's width is left to the layout updater
              // that watches the measured size of the button text.
              CrossPlatformUI.Container<Key, NativeBitmapImage> button = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              button.height.OnNext(FSharpOption<double>.Some(26.0));
              button.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
              button.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> buttonChildren = NewChildren();

              CrossPlatformUI.TextBlock buttonText = CrossPlatformUI.createNewTextBlock();
              CrossPlatformUI.Container<Key, NativeBitmapImage> buttonTextContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              buttonText.verticalAlignment.OnNext(CrossPlatformUI.VerticalTextAlignment.Top);
              // The text wraps within 200 pixels and is centred.
              buttonText.maxWidth.OnNext(FSharpOption<double>.Some(200.0));
              buttonText.wordWrap.OnNext(true);
              buttonText.textAlignment.OnNext(CrossPlatformUI.TextAlignment.Centre);
              buttonText.color.OnNext(CrossPlatformUI.Colors.black);
              buttonText.fontSize.OnNext(18.0);
              buttonTextContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              buttonTextContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);

              UIUtils.langSubscribe(new ButtonTextLocalizer(label, buttonText), this.@this.pars.aix);
              // The text goes into the button, and the button goes into the row, so the row's
              // first child is always the button.
              CrossPlatformUI.addChild<Key, NativeBitmapImage>(buttonChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(buttonTextContainer, buttonText));
              CrossPlatformUI.addChild<Key, NativeBitmapImage>(rowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(button, buttonChildren));
              // The button and its text container are updated from the text's measured size on
              // each change, so a language switch can resize the button.
              EpicPenCommonUtils.Utils.robustSubscribe<Tuple<double, double>>(new ButtonLayoutUpdater<NativeBitmapImage, Key>(button, buttonTextContainer), buttonText.expectedSize);

              // This is a one-element list holding the button container, its enabled subject and a
              // forwarder built on buttonClicked.
              FSharpList<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>> buttons =
                FSharpList<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>>.Cons(
                  new Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>(button, buttonEnabled, new UnitSubjectForwarder(buttonClicked)),
                  FSharpList<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>>.Empty);
              // Each tuple is mapped through ButtonStateBinder and then ButtonStateCombiner.
              var buttonStates = ListModule.Map(ButtonStateBinder<NativeBitmapImage, Key>.Instance, buttons);
              var buttonBindings = ListModule.Map(ButtonStateCombiner<NativeBitmapImage, Key>.Instance, buttonStates);
              // Each combined result is handed to SequencedFunc, which pairs ButtonBinder (holding
              // buttonText) with DisposeSink.
              ListModule.Iterate(new SequencedFunc<NativeBitmapImage, Key>(new ButtonBinder<NativeBitmapImage, Key>(buttonText), DisposeSink.Instance), buttonBindings);

              // Seeded with 0.0, so heightAndOffset can emit as soon as offsetAccum does, even
              // before ButtonHeightSetter has copied a value out of button.height.
              BehaviorSubject<double> buttonHeight = new BehaviorSubject<double>(0.0);
              EpicPenCommonUtils.Utils.robustSubscribe<FSharpOption<double>>(new ButtonHeightSetter(buttonHeight), button.height);

              // Only the checkbox choice adds more content. For the string choice and the empty
              // choice, the row holds just the button.
              if (extra.IsChoice1Of3) {
                FSharpChoice<Tuple<BehaviorSubject<bool>, bool, FSharpList<Tuple<ViewModel.Lang, string>>>, BehaviorSubject<string>, Unit>.Choice1Of3 checkboxChoice =
                  (FSharpChoice<Tuple<BehaviorSubject<bool>, bool, FSharpList<Tuple<ViewModel.Lang, string>>>, BehaviorSubject<string>, Unit>.Choice1Of3)extra;
                BehaviorSubject<bool> checkedSubject = checkboxChoice.Item.Item1;
                FSharpList<Tuple<ViewModel.Lang, string>> checkboxLabel = checkboxChoice.Item.Item3;
                bool checkboxOption = checkboxChoice.Item.Item2;

                CrossPlatformUI.Container<Key, NativeBitmapImage> checkRow = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                checkRow.height.OnNext(FSharpOption<double>.Some(18.0));
                checkRow.width.OnNext(FSharpOption<double>.Some(300.0));
                // The left margin of 228 is the same one used for the key button in hotkey rows;
                // the top and the last component are both 4.
                checkRow.margin.OnNext(Tuple.Create(228.0, 4.0, 0.0, 4.0));
                checkRow.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                checkRow.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> checkRowChildren = NewChildren();

                CrossPlatformUI.Container<Key, NativeBitmapImage> box = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                box.height.OnNext(FSharpOption<double>.Some(18.0));
                box.width.OnNext(FSharpOption<double>.Some(18.0));
                box.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
                box.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> boxChildren = NewChildren();

                CrossPlatformUI.TextBlock checkText = CrossPlatformUI.createNewTextBlock();
                CrossPlatformUI.Container<Key, NativeBitmapImage> checkTextContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
                // The check text container is updated from the text's measured size.
                EpicPenCommonUtils.Utils.robustSubscribe<Tuple<double, double>>(new ButtonMarginUpdater<NativeBitmapImage, Key>(checkTextContainer), checkText.expectedSize);
                checkText.color.OnNext(CrossPlatformUI.Colors.black);
                checkText.fontSize.OnNext(14.0);
                checkTextContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
                checkTextContainer.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));

                // The checkbox label is localized from its own pairs, separate from the button's
                // label.
                UIUtils.langSubscribe(new LocalizedTextSetter(checkboxLabel, checkText), this.@this.pars.aix);
                CrossPlatformUI.addChild<Key, NativeBitmapImage>(checkRowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(box, boxChildren));
                CrossPlatformUI.addChild<Key, NativeBitmapImage>(checkRowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(checkTextContainer, checkText));
                CrossPlatformUI.addChild<Key, NativeBitmapImage>(rowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(checkRow, checkRowChildren));
                // Unlike the standalone checkbox row, this call always passes false for the
                // pro-only argument.
                this.@this.setUpCheckBox(checkedSubject, checkboxOption, box, boxChildren, checkTextContainer, checkText, false);
              }

              // The row's placement follows the incoming offset, like every other case.
              EpicPenCommonUtils.Utils.robustSubscribe<double>(new GridTopMarginSetter2<NativeBitmapImage, Key>(rowContainer), offsetAccum);
              IObservable<Tuple<double, double>> heightAndOffset = ObservableModule.combineLatest<double, double>(buttonHeight, offsetAccum);
              // Nested combineLatest builds (visible, (height, offset)) values for
              // OffsetCalculator. rowVisible and buttonHeight are both subjects holding values, so
              // this stream starts emitting as soon as offsetAccum emits.
              nextOffset = ObservableModule.map<Tuple<bool, Tuple<double, double>>, double>(OffsetCalculator.Instance, ObservableModule.combineLatest<bool, Tuple<double, double>>(rowVisible, heightAndOffset));
              entry = Tuple.Create(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(rowContainer, rowChildren), offsetAccum);
              break;
            }
            case 5: {
              SideWindows.SettingsWindowRow<Key>.ComboBox comboRow = (SideWindows.SettingsWindowRow<Key>.ComboBox)row;
              // The row supplies the items, the external value, a change callback, a drop-down
              // callback, a left margin, the pro-only flag and its own proActive stream.
              FSharpFunc<FSharpOption<string>, Unit> onValueChanged = comboRow.item3;
              IObservable<FSharpOption<string>> value = comboRow.item2;
              bool proOnly = comboRow.item6;
              double leftMargin = comboRow.item5;
              IObservable<FSharpList<Tuple<string, string>>> items = comboRow.item1;
              IObservable<bool> proActive = comboRow.item7;
              FSharpFunc<bool, Unit> onDropDownOpen = comboRow.item4;

              CrossPlatformUI.Container<Key, NativeBitmapImage> comboContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              comboContainer.height.OnNext(FSharpOption<double>.Some(26.0));
              // The combo is 206 by 26. The next offset below still advances by the argument 36
              // (24 + 12), whatever this height is.
              comboContainer.width.OnNext(FSharpOption<double>.Some(206.0));
              comboContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              comboContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
              CrossPlatformUI.ComboBox comboBox = CrossPlatformUI.createNewComboBox();

              // The item list is replaced each time the items stream emits.
              EpicPenCommonUtils.Utils.robustSubscribe<FSharpList<Tuple<string, string>>>(new ComboItemsSetter(comboBox), items);
              // Values from the row are pushed into comboBox.value, which is also the stream
              // watched on the next line. A programmatic update is therefore reported back through
              // onValueChanged as well, unless it equals the previous value.
              EpicPenCommonUtils.Utils.robustSubscribe<FSharpOption<string>>(new OptionValuePusher(comboBox.value), value);
              // Only changes reach onValueChanged; an emission equal to the last one is dropped.
              EpicPenCommonUtils.Utils.robustSubscribe<FSharpOption<string>>(new ValueChangedForwarder(onValueChanged), ObservableModule.distinctUntilChanged<FSharpOption<string>>(comboBox.value));
              // onDropDownOpen is subscribed directly, so it receives every open and closed state
              // of the drop-down.
              EpicPenCommonUtils.Utils.robustSubscribe<bool>(onDropDownOpen, comboBox.isDropDownOpen);
              // The enabled state is worked out from the row's proActive stream together with
              // proOnly, not from pars.aiz.
              EpicPenCommonUtils.Utils.robustSubscribe<bool>(new ComboEnabledUpdater(proOnly, comboBox), proActive);
              // The row's leftMargin is combined with each offset to place the combo container.
              EpicPenCommonUtils.Utils.robustSubscribe<double>(new LeftMarginUpdater<NativeBitmapImage, Key>(leftMargin, comboContainer), offsetAccum);

              // The argument is 36, made of 24 plus 12. The stream depends only on offsetAccum.
              nextOffset = ObservableModule.map<double, double>(new OffsetAdder(24.0 + 12.0), offsetAccum);
              entry = Tuple.Create(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewComboBox(comboContainer, comboBox), offsetAccum);
              break;
            }
            case 6: {
              SideWindows.SettingsWindowRow<Key>.RadioButton radioRow = (SideWindows.SettingsWindowRow<Key>.RadioButton)row;
              // optionValue identifies this button, selectedValue holds the current choice, and
              // selectValue is called to make a choice.
              object optionValue = radioRow.item3;
              BehaviorSubject<object> selectedValue = radioRow.item1;
              FSharpList<Tuple<ViewModel.Lang, string>> label = radioRow.item4;
              FSharpFunc<object, Unit> selectValue = radioRow.item2;
              bool proOnly = radioRow.item5;
              IObservable<bool> proActive = radioRow.item6;

              CrossPlatformUI.Container<Key, NativeBitmapImage> rowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              rowContainer.height.OnNext(FSharpOption<double>.Some(18.0));
              rowContainer.width.OnNext(FSharpOption<double>.Some(500.0));
              rowContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
              rowContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> rowChildren = NewChildren();

              CrossPlatformUI.Container<Key, NativeBitmapImage> circleContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              circleContainer.height.OnNext(FSharpOption<double>.Some(18.0));
              circleContainer.width.OnNext(FSharpOption<double>.Some(18.0));
              circleContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
              circleContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> circleChildren = NewChildren();

              CrossPlatformUI.Container<Key, NativeBitmapImage> outerCircle = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              outerCircle.height.OnNext(FSharpOption<double>.Some(18.0));
              outerCircle.width.OnNext(FSharpOption<double>.Some(18.0));
              // The outer ellipse enters circleChildren before the inner dot, which is added
              // further down, so the dot comes after it in child order.
              CrossPlatformUI.addChild<Key, NativeBitmapImage>(circleChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewEllipse(outerCircle));
              CrossPlatformUI.addChild<Key, NativeBitmapImage>(rowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(circleContainer, circleChildren));
              // When present, the pro tag sits between the circle and the label in rowChildren.
              if (proOnly) {
                CrossPlatformUI.addChild<Key, NativeBitmapImage>(rowChildren, this.@this.createProTag<Key, NativeBitmapImage>(0.0, proActive));
              }

              CrossPlatformUI.TextBlock labelText = CrossPlatformUI.createNewTextBlock();
              CrossPlatformUI.Container<Key, NativeBitmapImage> labelContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              labelText.wordWrap.OnNext(true);
              // The width is fixed from the grid's current width minus 12, 12, 36 and
              // scrollbarWidth. With 500 and 17 this is 423. As in the description row, the grid
              // width must hold Some here.
              labelContainer.width.OnNext(FSharpOption<double>.Some(standardGeneralGridContainer.width.Value.Value - 12.0 - 12.0 - 36.0 - scrollbarWidth));
              // This reads back the width pushed just above, so it must stay after that line;
              // before it, the container would still hold an earlier width.
              labelText.maxWidth.OnNext(labelContainer.width.Value);
              // rowContainer's height updater and nextOffset both read labelContainer.height, so
              // whatever this updater writes there flows into the row and into every offset below.
              EpicPenCommonUtils.Utils.robustSubscribe<Tuple<double, double>>(new MarginHeightUpdater<NativeBitmapImage, Key>(labelContainer), labelText.expectedSize);
              EpicPenCommonUtils.Utils.robustSubscribe<bool>(new TextColorByProUpdater(proOnly, labelText), proActive);
              labelText.fontSize.OnNext(14.0);
              labelContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              labelContainer.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));

              UIUtils.langSubscribe(new TextBlockTextSetter2(label, labelText), this.@this.pars.aix);
              CrossPlatformUI.addChild<Key, NativeBitmapImage>(rowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(labelContainer, labelText));

              CrossPlatformUI.Container<Key, NativeBitmapImage> innerCircle = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              innerCircle.height.OnNext(FSharpOption<double>.Some(12.0));
              innerCircle.width.OnNext(FSharpOption<double>.Some(12.0));
              // 3 is half of 18 − 12, the size difference between the outer circle and the dot.
              innerCircle.margin.OnNext(Tuple.Create(3.0, 3.0, 0.0, 0.0));
              EpicPenCommonUtils.Utils.robustSubscribe<bool>(new EllipseBackgroundUpdater<NativeBitmapImage, Key>(proOnly, innerCircle), proActive);
              innerCircle.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
              innerCircle.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              CrossPlatformUI.addChild<Key, NativeBitmapImage>(circleChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewEllipse(innerCircle));

              // Each selected value is compared with optionValue through ObjectEqualityPredicate.
              // distinctUntilChanged drops repeated results, for example when the choice moves
              // between two other options and this one stays unselected.
              IObservable<bool> isSelected = ObservableModule.distinctUntilChanged<bool>(ObservableModule.map<object, bool>(new ObjectEqualityPredicate(optionValue), selectedValue));
              // The dot's visibility is set from the selection result.
              UIUtils.subscribeOnThread<bool>(new CircleVisibilityUpdater<NativeBitmapImage, Key>(innerCircle), isSelected);
              EpicPenCommonUtils.Utils.robustSubscribe<bool>(new EllipseBrushUpdater<NativeBitmapImage, Key>(proOnly, outerCircle), proActive);

              // The button states of the circle and the label are merged, so the latest state from
              // either one drives the outer circle's background together with proActive.
              BehaviorSubject<UIUtils.ButtonState> circleState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(circleContainer);
              BehaviorSubject<UIUtils.ButtonState> labelState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(labelContainer);
              IObservable<UIUtils.ButtonState> buttonState = ObservableModule.merge<UIUtils.ButtonState>(labelState, circleState);
              EpicPenCommonUtils.Utils.robustSubscribe<Tuple<bool, UIUtils.ButtonState>>(new BigCircleBackgroundUpdater<NativeBitmapImage, Key>(proOnly, outerCircle), ObservableModule.combineLatest<bool, UIUtils.ButtonState>(proActive, buttonState));

              // A mouse-up on either the label or the circle is passed to ValueSetterHandler,
              // which holds optionValue and selectValue.
              IObservable<CrossPlatformUI.MouseArgs> clicks = ObservableModule.merge<CrossPlatformUI.MouseArgs>(labelContainer.mouseUp, circleContainer.mouseUp);
              EpicPenCommonUtils.Utils.robustSubscribe<CrossPlatformUI.MouseArgs>(new ValueSetterHandler(optionValue, selectValue), clicks);
              // The row's height follows the label container's height, so a wrapped label affects
              // the whole row.
              EpicPenCommonUtils.Utils.robustSubscribe<FSharpOption<double>>(new GridHeightUpdater<NativeBitmapImage, Key>(rowContainer), labelContainer.height);
              EpicPenCommonUtils.Utils.robustSubscribe<double>(new GridMarginUpdater<NativeBitmapImage, Key>(rowContainer), offsetAccum);

              // The next offset reads the label container's height option directly, paired with
              // the incoming offset.
              nextOffset = ObservableModule.map<Tuple<FSharpOption<double>, double>, double>(OffsetHeightCalculator.Instance, ObservableModule.combineLatest<FSharpOption<double>, double>(labelContainer.height, offsetAccum));
              entry = Tuple.Create(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(rowContainer, rowChildren), offsetAccum);
              break;
            }
            case 7: {
              SideWindows.SettingsWindowRow<Key>.ScreenshotDir dirRow = (SideWindows.SettingsWindowRow<Key>.ScreenshotDir)row;
              // The row's only data is the subject holding the folder path.
              BehaviorSubject<string> folderPath = dirRow.item;

              CrossPlatformUI.Container<Key, NativeBitmapImage> rowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              rowContainer.height.OnNext(FSharpOption<double>.Some(24.0));
              rowContainer.width.OnNext(FSharpOption<double>.Some(500.0));
              rowContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
              rowContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> rowChildren = NewChildren();

              CrossPlatformUI.Container<Key, NativeBitmapImage> folderButton = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              folderButton.height.OnNext(FSharpOption<double>.Some(24.0));
              // The width is W − 24 − 36 − scrollbarWidth. Together with its 36-pixel left margin,
              // the button spans W − 24 − scrollbarWidth, the same width as a description row.
              folderButton.width.OnNext(FSharpOption<double>.Some(standardGeneralGridContainer.width.Value.Value - 12.0 - 12.0 - 36.0 - scrollbarWidth));
              folderButton.margin.OnNext(Tuple.Create(36.0, 0.0, 0.0, 0.0));
              folderButton.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
              folderButton.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> folderButtonChildren = NewChildren();

              CrossPlatformUI.TextBlock folderText = CrossPlatformUI.createNewTextBlock();
              CrossPlatformUI.Container<Key, NativeBitmapImage> folderTextContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              folderTextContainer.margin.OnNext(Tuple.Create(9.0, 0.0, 0.0, 0.0));
              folderText.color.OnNext(CrossPlatformUI.Colors.black);
              folderText.fontSize.OnNext(14.0);
              folderTextContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              folderTextContainer.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
              folderTextContainer.width.OnNext(FSharpOption<double>.Some(500.0));
              folderTextContainer.height.OnNext(FSharpOption<double>.Some(24.0));

              CrossPlatformUI.addChild<Key, NativeBitmapImage>(rowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(folderButton, folderButtonChildren));
              CrossPlatformUI.addChild<Key, NativeBitmapImage>(folderButtonChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(folderTextContainer, folderText));

              // The flag is true exactly when SaveModeEquality matches PresetFolder against
              // pars.ait.SaveScreenShotMode; mapOnThread then wraps that stream.
              IObservable<bool> presetFolderSelected = ObservableModule.map<ViewModel.SaveScreenShotMode, bool>(new SaveModeEquality(ViewModel.SaveScreenShotMode.PresetFolder), this.@this.pars.ait.SaveScreenShotMode);
              IObservable<bool> isPresetFolder = EpicPenCommonUtils.Utils.mapOnThread<bool>(presetFolderSelected);
              BehaviorSubject<UIUtils.ButtonState> folderButtonState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(folderButton);
              // The button's colors depend on both the preset-folder flag and the button's state,
              // and update on a change of either.
              EpicPenCommonUtils.Utils.robustSubscribe<Tuple<bool, UIUtils.ButtonState>>(new ButtonStateColorUpdater<NativeBitmapImage, Key>(folderButton, folderText), ObservableModule.combineLatest<bool, UIUtils.ButtonState>(isPresetFolder, folderButtonState));

              // A click reaches FolderPickerClickHandler only when IsPresetFolderMode, built on
              // this.@this, lets it through.
              IObservable<CrossPlatformUI.MouseArgs> folderClicks = ObservableModule.filter<CrossPlatformUI.MouseArgs>(new IsPresetFolderMode<NativeBitmapImage, Key>(this.@this), folderButton.mouseUp);
              EpicPenCommonUtils.Utils.robustSubscribe<CrossPlatformUI.MouseArgs>(new FolderPickerClickHandler<NativeBitmapImage, Key>(this.@this), folderClicks);

              IObservable<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>> localize = UIUtils.langMap(this.@this.pars.aix);
              // langMap gives a localizing function for each language. Combined with folderPath,
              // the label is rewritten on either a language change or a new path.
              EpicPenCommonUtils.Utils.robustSubscribe<Tuple<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, string>>(new DesktopFolderLabelUpdater(folderText), ObservableModule.combineLatest<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, string>(localize, folderPath));
              EpicPenCommonUtils.Utils.robustSubscribe<double>(new GridBottomMarginUpdater<NativeBitmapImage, Key>(rowContainer), offsetAccum);

              // The argument is 36, the 24-pixel row height plus 12. It depends only on
              // offsetAccum.
              nextOffset = ObservableModule.map<double, double>(new OffsetAdder2(24.0 + 12.0), offsetAccum);
              entry = Tuple.Create(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(rowContainer, rowChildren), offsetAccum);
              break;
            }
            case 8: {
              SideWindows.SettingsWindowRow<Key>.CallToAction callToAction = (SideWindows.SettingsWindowRow<Key>.CallToAction)row;
              FSharpList<Tuple<ViewModel.Lang, string>> description = callToAction.item1;
              FSharpList<Tuple<ViewModel.Lang, string>> buttonLabel = callToAction.item2;
              FSharpFunc<Unit, Unit> onClick = callToAction.item3;
              // 21 is used for the top and bottom margins of the description and the top of the
              // button label, and it is also handed to the layout updater.
              double verticalPadding = 21.0;

              CrossPlatformUI.Container<Key, NativeBitmapImage> background = CrossPlatformUI.createNewContainerAlt<Key, NativeBitmapImage>();
              background.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(CrossPlatformUI.Colors.cyan));
              BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> backgroundChildren = NewChildren();

              CrossPlatformUI.TextBlock descText = CrossPlatformUI.createNewTextBlock();
              CrossPlatformUI.Container<Key, NativeBitmapImage> descContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              descContainer.margin.OnNext(Tuple.Create(12.0, verticalPadding, 0.0, verticalPadding));
              descText.wordWrap.OnNext(true);
              descText.color.OnNext(CrossPlatformUI.Colors.white);
              descText.fontSize.OnNext(14.0);
              descText.fontWeight.OnNext(CrossPlatformUI.FontWeight.Bold);
              descText.verticalAlignment.OnNext(CrossPlatformUI.VerticalTextAlignment.Centre);
              descContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              descContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
              // The updater receives scrollbarWidth, the description container and the description
              // text, and runs again on each change of the grid width.
              EpicPenCommonUtils.Utils.robustSubscribe<FSharpOption<double>>(new TextMaxWidthUpdater<NativeBitmapImage, Key>(scrollbarWidth, descContainer, descText), standardGeneralGridContainer.width);

              // 510 is only the starting height. nextOffset is built from background.height, so
              // any later value written there moves every row below.
              background.height.OnNext(FSharpOption<double>.Some(510.0));
              // The block takes the full current grid width, read once, which again needs the
              // option to hold Some.
              background.width.OnNext(FSharpOption<double>.Some(standardGeneralGridContainer.width.Value.Value));
              CrossPlatformUI.addChild<Key, NativeBitmapImage>(backgroundChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(descContainer, descText));

              CrossPlatformUI.Container<Key, NativeBitmapImage> button = CrossPlatformUI.createNewContainerAlt<Key, NativeBitmapImage>();
              BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> buttonChildren = NewChildren();
              button.width.OnNext(FSharpOption<double>.Some(180.0));
              button.height.OnNext(FSharpOption<double>.Some(18.0));
              button.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(CrossPlatformUI.Colors.white));
              button.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));

              CrossPlatformUI.Container<Key, NativeBitmapImage> buttonInner = CrossPlatformUI.createNewContainerAlt<Key, NativeBitmapImage>();
              buttonInner.margin.OnNext(Tuple.Create(2.0, 2.0, 0.0, 0.0));
              // The inner fill follows the button's width and height changes only, through
              // distinctUntilChanged.
              EpicPenCommonUtils.Utils.robustSubscribe<FSharpOption<double>>(new ButtonInnerWidthUpdater<NativeBitmapImage, Key>(buttonInner), ObservableModule.distinctUntilChanged<FSharpOption<double>>(button.width));
              EpicPenCommonUtils.Utils.robustSubscribe<FSharpOption<double>>(new ButtonInnerHeightUpdater<NativeBitmapImage, Key>(buttonInner), ObservableModule.distinctUntilChanged<FSharpOption<double>>(button.height));
              buttonInner.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(CrossPlatformUI.Colors.cyan));
              // The inner fill is marked as not hit-test visible, and so is the text container
              // below; mouse handling is attached to the button container.
              buttonInner.hitTestVisible.OnNext(false);
              CrossPlatformUI.addChild<Key, NativeBitmapImage>(buttonChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(buttonInner, NewChildren()));
              CrossPlatformUI.addChild<Key, NativeBitmapImage>(backgroundChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(button, buttonChildren));

              CrossPlatformUI.TextBlock buttonText = CrossPlatformUI.createNewTextBlock();
              CrossPlatformUI.Container<Key, NativeBitmapImage> buttonTextContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              // The first margin component is W − 12 − scrollbarWidth − 180 + 2 + 4. With W = 500
              // and scrollbarWidth = 17 this is 297. The top is the shared 21 padding, and the
              // last component is 7.
              buttonTextContainer.margin.OnNext(Tuple.Create(standardGeneralGridContainer.width.Value.Value - 12.0 - scrollbarWidth - 180.0 + 2.0 + 4.0, verticalPadding, 0.0, 7.0));
              buttonText.wordWrap.OnNext(true);
              buttonText.color.OnNext(CrossPlatformUI.Colors.white);
              buttonText.fontSize.OnNext(14.0);
              buttonText.fontWeight.OnNext(CrossPlatformUI.FontWeight.Regular);
              buttonText.verticalAlignment.OnNext(CrossPlatformUI.VerticalTextAlignment.Centre);
              buttonText.textAlignment.OnNext(CrossPlatformUI.TextAlignment.Centre);
              buttonTextContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              buttonTextContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
              // 172 is the 180-pixel button width less 4 on each side, and the same value caps the
              // text width.
              buttonTextContainer.width.OnNext(FSharpOption<double>.Some(180.0 - 4.0 - 4.0));
              buttonTextContainer.hitTestVisible.OnNext(false);
              buttonText.maxWidth.OnNext(FSharpOption<double>.Some(180.0 - 4.0 - 4.0));
              CrossPlatformUI.addChild<Key, NativeBitmapImage>(backgroundChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(buttonTextContainer, buttonText));

              // The button's height is driven by the measured size of its label.
              EpicPenCommonUtils.Utils.robustSubscribe<Tuple<double, double>>(new ButtonHeightUpdater<NativeBitmapImage, Key>(button), buttonText.expectedSize);
              IObservable<Tuple<FSharpOption<double>, Tuple<double, double>>> layoutInputs = ObservableModule.combineLatest<FSharpOption<double>, Tuple<double, double>>(button.height, descText.expectedSize);
              // combineLatest waits until both button.height and the description's expected size
              // have values. The updater then gets both, along with scrollbarWidth, the grid, the
              // padding, the background, the description container, the button and the button text
              // container.
              EpicPenCommonUtils.Utils.robustSubscribe<Tuple<FSharpOption<double>, Tuple<double, double>>>(new TextAndBackgroundLayoutUpdater<NativeBitmapImage, Key>(scrollbarWidth, standardGeneralGridContainer, verticalPadding, background, descContainer, button, buttonTextContainer), layoutInputs);
              EpicPenCommonUtils.Utils.robustSubscribe<UIUtils.ButtonState>(new ButtonStateVisualUpdater<NativeBitmapImage, Key>(buttonInner, buttonText), UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(button));
              UIUtils.langSubscribe(new DescriptionTextUpdater(description, descText), this.@this.pars.aix);
              UIUtils.langSubscribe(new ButtonTextUpdater(buttonLabel, buttonText), this.@this.pars.aix);
              EpicPenCommonUtils.Utils.robustSubscribe<double>(new BackgroundTopMarginUpdater<NativeBitmapImage, Key>(background), offsetAccum);
              // The block's visibility follows pars.aiz, and the same flag also feeds nextOffset
              // below.
              EpicPenCommonUtils.Utils.robustSubscribe<bool>(new ProVisibilityUpdater<NativeBitmapImage, Key>(background), this.@this.pars.aiz);
              // A mouse-up on the button is handled by MouseUpHandler composed with the row's
              // onClick.
              EpicPenCommonUtils.Utils.robustSubscribe<CrossPlatformUI.MouseArgs>(new ComposedMouseHandler(MouseUpHandler.Instance, onClick), button.mouseUp);

              IObservable<double> backgroundHeight = ObservableModule.map<FSharpOption<double>, double>(new OptionDefaultValue(0.0), background.height);
              IObservable<Tuple<double, double>> heightAndOffset = ObservableModule.combineLatest<double, double>(backgroundHeight, offsetAccum);
              // SpacingCalculator gets (aiz, (height, offset)). It emits once aiz, the background
              // height and the offset all have values, and again when any of them changes.
              nextOffset = ObservableModule.map<Tuple<bool, Tuple<double, double>>, double>(SpacingCalculator.Instance, ObservableModule.combineLatest<bool, Tuple<double, double>>(this.@this.pars.aiz, heightAndOffset));
              entry = Tuple.Create(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(background, backgroundChildren), offsetAccum);
              break;
            }
            case 9: {
              SideWindows.SettingsWindowRow<Key>.Hotkey hotkeyRow = (SideWindows.SettingsWindowRow<Key>.Hotkey)row;
              // item4 lists languages and is used only for the name text's font size.
              FSharpList<ViewModel.Lang> fontSizeLangs = hotkeyRow.item4;
              BehaviorSubject<bool> hotkeyEnabled = hotkeyRow.item5;
              FSharpList<Tuple<ViewModel.Lang, string>> label = hotkeyRow.item3;
              // The hotkey value is a triple of a key, a key list and a flag; pars.aiv turns it
              // into the text shown.
              BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotkeyValue = hotkeyRow.item1;
              BehaviorSubject<bool> rowVisible = hotkeyRow.item2;

              CrossPlatformUI.Container<Key, NativeBitmapImage> rowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              rowContainer.height.OnNext(FSharpOption<double>.Some(24.0));
              rowContainer.width.OnNext(FSharpOption<double>.Some(500.0));
              rowContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
              rowContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> rowChildren = NewChildren();

              CrossPlatformUI.TextBlock nameText = CrossPlatformUI.createNewTextBlock();
              CrossPlatformUI.Container<Key, NativeBitmapImage> nameContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              nameContainer.margin.OnNext(Tuple.Create(9.0, 0.0, 0.0, 0.0));
              nameText.color.OnNext(CrossPlatformUI.Colors.black);
              nameText.fontSize.OnNext(14.0);
              nameContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              nameContainer.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
              nameContainer.width.OnNext(FSharpOption<double>.Some(216.0));
              nameContainer.height.OnNext(FSharpOption<double>.Some(24.0));

              CrossPlatformUI.Container<Key, NativeBitmapImage> keyButton = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              keyButton.height.OnNext(FSharpOption<double>.Some(24.0));
              // Together with its 228 left margin, the key button spans W − 24 − scrollbarWidth,
              // like the folder row; with 500 and 17 its own width is 231.
              keyButton.width.OnNext(FSharpOption<double>.Some(standardGeneralGridContainer.width.Value.Value - 228.0 - 12.0 - 12.0 - scrollbarWidth));
              keyButton.margin.OnNext(Tuple.Create(228.0, 0.0, 0.0, 0.0));
              keyButton.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
              keyButton.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> keyButtonChildren = NewChildren();

              CrossPlatformUI.TextBlock keyText = CrossPlatformUI.createNewTextBlock();
              CrossPlatformUI.Container<Key, NativeBitmapImage> keyTextContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
              keyText.color.OnNext(new CrossPlatformUI.Color((byte)255, (byte)0, (byte)173, (byte)239));
              keyText.fontSize.OnNext(14.0);
              keyTextContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
              keyTextContainer.margin.OnNext(Tuple.Create(9.0, 0.0, 0.0, 0.0));
              keyTextContainer.width.OnNext(FSharpOption<double>.Some(216.0));
              keyTextContainer.height.OnNext(FSharpOption<double>.Some(24.0));

              CrossPlatformUI.addChild<Key, NativeBitmapImage>(rowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(nameContainer, nameText));
              CrossPlatformUI.addChild<Key, NativeBitmapImage>(rowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(keyButton, keyButtonChildren));
              CrossPlatformUI.addChild<Key, NativeBitmapImage>(keyButtonChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(keyTextContainer, keyText));

              // HotkeyMouseObserver receives this.@this together with this row's enabled and value
              // subjects, and runs on every mouse-up of the key button.
              EpicPenCommonUtils.Utils.robustSubscribe<CrossPlatformUI.MouseArgs>(new HotkeyMouseObserver<NativeBitmapImage, Key>(this.@this, hotkeyEnabled, hotkeyValue), keyButton.mouseUp);
              UIUtils.langSubscribe(new LocalizedNameBinder(label, nameText), this.@this.pars.aix);
              // The name's font size is set from each emitted language, together with the
              // fontSizeLangs list.
              EpicPenCommonUtils.Utils.robustSubscribe<ViewModel.Lang>(new LangFontSizeSetter(fontSizeLangs, nameText), this.@this.pars.aix);

              // Each change of the hotkey value produces a new description string.
              IObservable<string> keyDescription = ObservableModule.map<Tuple<Key, FSharpList<Key>, bool>, string>(this.@this.pars.aiv, hotkeyValue);
              IObservable<Tuple<bool, string>> enabledAndKey = ObservableModule.combineLatest<bool, string>(hotkeyEnabled, keyDescription);
              IObservable<Tuple<ViewModel.Lang, Tuple<bool, string>>> langAndKey = ObservableModule.combineLatest<ViewModel.Lang, Tuple<bool, string>>(this.@this.pars.aix, enabledAndKey);
              BehaviorSubject<UIUtils.ButtonState> keyButtonState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(keyButton);
              IObservable<Tuple<UIUtils.ButtonState, Tuple<ViewModel.Lang, Tuple<bool, string>>>> stateAndKey = ObservableModule.combineLatest<UIUtils.ButtonState, Tuple<ViewModel.Lang, Tuple<bool, string>>>(keyButtonState, langAndKey);
              // The nested combineLatest gathers five sources: the global HotkeysEnabled flag, the
              // button state, the language, this hotkey's enabled flag and its description.
              // HotKeyStateUpdater therefore runs again when any of them changes.
              IObservable<Tuple<bool, Tuple<UIUtils.ButtonState, Tuple<ViewModel.Lang, Tuple<bool, string>>>>> hotkeyState = ObservableModule.combineLatest<bool, Tuple<UIUtils.ButtonState, Tuple<ViewModel.Lang, Tuple<bool, string>>>>(this.@this.pars.ait.HotkeysEnabled, stateAndKey);
              // distinctUntilChanged relies on System.Tuple's element-wise Equals, so an update
              // that is equal in every part to the previous one is dropped.
              EpicPenCommonUtils.Utils.robustSubscribe<Tuple<bool, Tuple<UIUtils.ButtonState, Tuple<ViewModel.Lang, Tuple<bool, string>>>>>(new HotKeyStateUpdater<NativeBitmapImage, Key>(keyButton, keyText), ObservableModule.distinctUntilChanged<Tuple<bool, Tuple<UIUtils.ButtonState, Tuple<ViewModel.Lang, Tuple<bool, string>>>>>(hotkeyState));

              // The row's visibility is set from rowVisible through subscribeOnThread.
              EpicPenCommonUtils.Utils.subscribeOnThread<bool>(new VisibilitySetter<NativeBitmapImage, Key>(rowContainer), rowVisible);
              EpicPenCommonUtils.Utils.robustSubscribe<double>(new MarginSetter<NativeBitmapImage, Key>(rowContainer), offsetAccum);

              // rowVisible is a subject holding a value, so this stream starts emitting with
              // offsetAccum's first value.
              nextOffset = ObservableModule.map<Tuple<bool, double>, double>(HotkeyOffsetMap.Instance, ObservableModule.combineLatest<bool, double>(rowVisible, offsetAccum));
              entry = Tuple.Create(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(rowContainer, rowChildren), offsetAccum);
              break;
            }
          }
          // Each entry is prepended, and the list is reversed once at the end to restore row
          // order.
          uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(entry, uiList);
          // The next row reads the stream this row derived. With rows A, B and C and a starting
          // stream S, A is placed from S, B from A's nextOffset, and C from B's.
          offsetAccum = nextOffset;
        }
        // Returns the offset after the last row and the entries in row order; ListModule.Reverse
        // builds a new list.
        return new Tuple<IObservable<double>, FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>>(offsetAccum, ListModule.Reverse(uiList));
      }
    }
  }
}
