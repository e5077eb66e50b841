/*
 * Turns a list of settings rows, each paired with an indent flag, into UI content for a settings
 * side window by walking the list once and switching on the row kind. Each case builds its
 * containers and text blocks and wires them to reactive sources such as the language, the isPro
 * stream and view-model settings. It also subscribes its outer container to offsetAccum, the
 * running vertical offset left by the rows before it. Each case then derives a new offset stream
 * from its own height or a fixed step, so row positions form a chain of observables rather than
 * fixed numbers. Entries are prepended to uiList and reversed at the end, and the method returns
 * the offset after the last row together with the entries.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using ObservableModule = FSharp.Control.Reactive.ObservableModule;
using Utils = EpicPenCommonUtils.Utils;

namespace App.Settings
{
	internal static partial class SettingsBindings
	{
		/// <summary>
		/// rowList is consumed from its head, while uiList and offsetAccum serve as accumulators.
		/// Entries already in the uiList passed in end up ahead of the new ones after the final
		/// Reverse, but in reversed order: passing [a; b] and adding x then y returns [b; a; x; y].
		/// The three colour-picker arguments and picker are read only by Color rows, and
		/// offsetAdder only by Checkbox rows. Several cases read
		/// standardGeneralGridContainer.width.Value.Value once, so that width must already hold
		/// Some when this runs.
		/// </summary>
		internal static Tuple<IObservable<double>, FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>> BuildRowControls<NativeBitmapImage, Key>(
			SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this,
			BehaviorSubject<double> colorPickerTopMargin,
			BehaviorSubject<double> colorPickerArrorVerticalOffset,
			FSharpRef<FSharpFunc<CrossPlatformUI.Color, Unit>> colorPickerColorSetter,
			ColorPickerControl.ColourPickerController<Key, NativeBitmapImage> picker,
			CrossPlatformUI.Container<Key, NativeBitmapImage> standardGeneralGridContainer,
			FSharpFunc<IObservable<double>, FSharpFunc<bool, FSharpFunc<IObservable<double>, IObservable<double>>>> offsetAdder,
			FSharpList<Tuple<SideWindows.SettingsWindowRow<Key>, bool>> rowList,
			IObservable<double> offsetAccum,
			FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>> uiList)
		{
			// The empty F# list is the only node whose TailOrNull is null, so this runs once per
			// element. An empty rowList skips the loop and returns offsetAccum unchanged together
			// with the reversed uiList.
			while (rowList.TailOrNull != null)
			{
				// The tail is captured before the switch and assigned back after it, so every case
				// ends in break rather than continue.
				var rest = rowList.TailOrNull;
				// Item1 is the row kind and Item2 is the indent flag. Of the cases below, only
				// Header, Checkbox, DescriptionTextBox and RadioButton read Item2; the other cases
				// ignore it.
				var row = rowList.HeadOrDefault;
				// There is no default branch. A row whose kind matches no case adds no entry and
				// leaves offsetAccum as it was.
				switch (row.Item1)
				{
					case SideWindows.SettingsWindowRow<Key>.Header header:
					{
						// The title arrives as a stream and reaches titleText through
						// TextBlockValueObserver, so header text can change after it is built.
						var title = header.item;
						var indent = row.Item2;
						var titleText = CrossPlatformUI.createNewTextBlock();
						titleText.color.OnNext(CrossPlatformUI.Colors.magenta);
						titleText.fontSize.OnNext(18d);
						titleText.textAlignment.OnNext(CrossPlatformUI.TextAlignment.Left);
						var container = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						// Under the indent flag, BindProState is applied to the row's outer
						// container. Checkbox, DescriptionTextBox and RadioButton rows make the
						// same call under the same flag.
						if (indent)
						{
							BindProState<NativeBitmapImage, Key>(@this, container);
						}

						// The header box has a fixed size of 400 by 22. Its height is also the
						// source of the offset step below.
						container.width.OnNext(FSharpOption<double>.Some(400d));
						container.height.OnNext(FSharpOption<double>.Some(22d));
						container.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						container.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
						// container.height is an option stream. OptionalToDouble maps it to plain
						// doubles so it can feed the offset arithmetic and be stored with the
						// entry.
						var height = ObservableModule.map(OptionalToDouble.Instance, container.height);
						// Despite its name, this observer is subscribed to offsetAccum, so the
						// header container receives the running offset rather than a height.
						Utils.robustSubscribe(new ContainerHeightObserver<NativeBitmapImage, Key>(container), offsetAccum);
						Utils.robustSubscribe(new TextBlockValueObserver(titleText), title);
						// The step is the header height passed through AddSevenAdjuster.
						// ComputeSideOffset receives that step, the indent flag and the offset as
						// it stood before this row.
						var nextOffset = ComputeSideOffset<NativeBitmapImage, Key>(@this, ObservableModule.map(AddSevenAdjuster.Instance, height), indent, offsetAccum);
						// A header entry is paired with its height stream. The other row kinds
						// pair their entry with offsetAccum, the offset at which the row starts.
						uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(
							Tuple.Create(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(container, titleText), height), uiList);
						// offsetAccum is replaced only after this row's subscriptions and entry
						// have been built from the old value. The next row then starts from
						// nextOffset.
						offsetAccum = nextOffset;
						break;
					}
					case SideWindows.SettingsWindowRow<Key>.Checkbox checkbox:
					{
						// item1 is the checked state, item2 its initial value, item3 the localized
						// title pairs and item4 a plain build-time bool for the pro flag.
						var titleTexts = checkbox.item3;
						var isPro = checkbox.item4;
						var indent = row.Item2;
						var initialChecked = checkbox.item2;
						var isChecked = checkbox.item1;
						var rowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						// The row is 18 tall to match the 18 by 18 box. No width is set on it.
						rowContainer.height.OnNext(FSharpOption<double>.Some(18d));
						rowContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
						rowContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						// rowChildren starts empty and is filled through addToRow below. The grid
						// entry at the end of this case wraps the same subject, so children added
						// later still reach that grid.
						var rowChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
						if (indent)
						{
							BindProState<NativeBitmapImage, Key>(@this, rowContainer);
						}

						var box = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						box.height.OnNext(FSharpOption<double>.Some(18d));
						box.width.OnNext(FSharpOption<double>.Some(18d));
						box.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(new CrossPlatformUI.Color(255, 184, 184, 184)));
						box.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
						box.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						var boxChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
						var label = CrossPlatformUI.createNewTextBlock();
						var labelContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						// labelContainer is updated from the label's measured size, so its layout
						// follows the text once it is rendered.
						Utils.robustSubscribe(new ScrollOffsetMarginSetter<NativeBitmapImage, Key>(labelContainer), label.expectedSize);
						// The label's visibility or style depends on isPro together with the isPro
						// flag.
						Utils.robustSubscribe(new BoolTextVisibilityObserver(isPro, label), @this.pars.isPro);
						label.fontSize.OnNext(14d);
						labelContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						labelContainer.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
						labelContainer.width.OnNext(FSharpOption<double>.Some(500d));
						// ChildAdder wraps rowChildren and acts as the F# function that
						// SeqModule.Iterate calls once per content item.
						var addToRow = new ChildAdder<NativeBitmapImage, Key>(rowChildren);
						// contents holds the box grid followed by the label.
						var contents = FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(
							CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(box, boxChildren),
							FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(
								CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(labelContainer, label),
								FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty));
						FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>> proTag;
						// The bool isPro decides at build time whether a tag exists at all. The
						// tag that createProTag returns is handed the @this.pars.isPro stream.
						if (isPro)
						{
							proTag = FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(
								@this.createProTag<Key, NativeBitmapImage>(0d, @this.pars.isPro),
								FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty);
						}
						else
						{
							proTag = FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty;
						}

						// Append puts the tag list first, so the row's children are added as tag,
						// box, label, or as box, label when there is no tag.
						SeqModule.Iterate(addToRow, SeqModule.Append(proTag, contents));
						// UIUtils.langMap yields a function from a list of (language, text) pairs
						// to a string, which LanguageTextUpdater applies to titleTexts. The label
						// text therefore follows language changes.
						Utils.robustSubscribe(new LanguageTextUpdater(titleTexts, label), UIUtils.langMap(@this.pars.lang));
						Utils.robustSubscribe(new ContainerOffsetUpdater<NativeBitmapImage, Key>(rowContainer), offsetAccum);
						// All the checkbox behaviour is handed to setUpCheckBox, which receives
						// the checked state, its initial value, the box with its children, the
						// label and the pro flag. Nothing else in this case reads isChecked or
						// initialChecked.
						@this.setUpCheckBox(isChecked, initialChecked, box, boxChildren, labelContainer, label, isPro);
						// The step is a new BehaviorSubject holding 25, the 18 row height plus 7.
						// Being a BehaviorSubject, it has a value from the start.
						// OffsetAdderInvoker carries offsetAdder, which receives that step, the
						// indent flag and the old offset.
						var nextOffset = FSharpFunc<BehaviorSubject<double>, bool>.InvokeFast<IObservable<double>, IObservable<double>>(
							new OffsetAdderInvoker(offsetAdder), new BehaviorSubject<double>(18d + 7d), indent, offsetAccum);
						// The checkbox entry is a grid built from rowContainer and rowChildren and
						// is paired with the offset at which this row starts.
						uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(
							Tuple.Create(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(rowContainer, rowChildren), offsetAccum), uiList);
						offsetAccum = nextOffset;
						break;
					}
					case SideWindows.SettingsWindowRow<Key>.Color colorRow:
					{
						// item1 is the colour stream, item2 the localized title, item3 a
						// visibility stream and item4 the build-time pro flag. The row's indent
						// flag is not read here.
						var visible = colorRow.item3;
						var titleTexts = colorRow.item2;
						var isPro = colorRow.item4;
						var colour = colorRow.item1;
						var rowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						// The row and the swatch share the 22 height, which the corner margin
						// below depends on.
						rowContainer.height.OnNext(FSharpOption<double>.Some(22d));
						rowContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
						rowContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						var rowChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
						var swatch = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						swatch.height.OnNext(FSharpOption<double>.Some(22d));
						swatch.width.OnNext(FSharpOption<double>.Some(22d));
						// DistinctUntilChanged lets a colour that equals the previous one pass the
						// swatch by, so only real changes reach ColorChangeObserver.
						Utils.robustSubscribe(new ColorChangeObserver<NativeBitmapImage, Key>(swatch), Observable.DistinctUntilChanged<CrossPlatformUI.Color>(colour));
						swatch.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
						swatch.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						swatch.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
						var swatchChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
						var corner = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						corner.height.OnNext(FSharpOption<double>.Some(8d));
						corner.width.OnNext(FSharpOption<double>.Some(8d));
						// BoolSubjectSetter pushes into corner.visible. It is wrapped in an
						// observer so it can be subscribed to the isPro stream.
						FSharpFunc<bool, Unit> setCornerVisible = new BoolSubjectSetter(corner.visible);
						var cornerVisibility = new BoolDelegateObserver(setCornerVisible);
						// The corner triangle is shown or hidden by isPro, and only on changes.
						Utils.robustSubscribe(cornerVisibility, Observable.DistinctUntilChanged<bool>(@this.pars.isPro));
						corner.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
						corner.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						// The first margin component is 22 − 8 = 14, the swatch size minus the
						// corner size.
						corner.margin.OnNext(new Tuple<double, double, double, double>(22d - 8d, 0d, 0d, 0d));
						var cornerChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
						// In the 8 by 8 corner box, the points (0,0), (8,0) and (8,8) make a dark
						// grey triangle along the top edge and the right edge.
						var triangle = CrossPlatformUI.Shape.NewPolygon(
							new BehaviorSubject<CrossPlatformUI.Color>(CrossPlatformUI.Colors.darkGray),
							new BehaviorSubject<CrossPlatformUI.Point[]>(new CrossPlatformUI.Point[]
							{
								new CrossPlatformUI.Point(0d, 0d),
								new CrossPlatformUI.Point(8d, 0d),
								new CrossPlatformUI.Point(8d, 8d)
							}));
						// The shape gets a fresh Subject for its animation tuples. Nothing in this
						// method pushes to it.
						CrossPlatformUI.addChild(cornerChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewContentShape(triangle,
							new Subject<Tuple<CrossPlatformUI.AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, CrossPlatformUI.AnimationEase, FSharpOption<FSharpFunc<Unit, Unit>>>>()));
						var cornerCanvas = CrossPlatformUI.Content<Key, NativeBitmapImage>.NewCanvas(corner, cornerChildren);
						// The corner canvas is placed inside the swatch's own children, so the
						// triangle is laid out within the swatch grid.
						CrossPlatformUI.addChild(swatchChildren, cornerCanvas);
						// rowOffset is a mutable cell that FloatRefUpdater keeps fed from
						// offsetAccum. The picker handler receives this cell rather than the
						// stream.
						var rowOffset = new FSharpRef<double>(0d);
						Utils.robustSubscribe(new FloatRefUpdater(rowOffset), offsetAccum);
						var label = CrossPlatformUI.createNewTextBlock();
						var labelContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						Utils.robustSubscribe(new TextBlockMarginSetter<NativeBitmapImage, Key>(labelContainer), label.expectedSize);
						// Unlike the checkbox row, this binding receives only the label and the
						// isPro stream, not the row's own pro bool.
						Utils.robustSubscribe(new BoolTextVisibilityBinder(label), @this.pars.isPro);
						label.fontSize.OnNext(14d);
						labelContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						labelContainer.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
						labelContainer.width.OnNext(FSharpOption<double>.Some(500d));
						labelContainer.height.OnNext(FSharpOption<double>.Some(22d));
						// openPicker receives everything a click needs: the picker, its margin and
						// arrow-offset subjects, the colour-setter ref, the window, this row's
						// colour stream and the row offset cell.
						var openPicker = new CheckBoxMouseHandler<NativeBitmapImage, Key>(colorPickerTopMargin, colorPickerArrorVerticalOffset, colorPickerColorSetter, picker, @this, colour, rowOffset);
						var clickFilter = new MouseDownFilterHandler<NativeBitmapImage, Key>(@this);
						// Mouse-down on the swatch and on the label are merged and passed through
						// MouseDownFilterHandler first, so both targets open the picker under the
						// same condition.
						Utils.robustSubscribe(openPicker, ObservableModule.filter(clickFilter,
							Observable.Merge<CrossPlatformUI.MouseArgs>(swatch.mouseDown, labelContainer.mouseDown)));
						// This row uses ChildAdderForContent rather than the checkbox row's
						// ChildAdder. It fills rowChildren in the same way, once per content item.
						var addToRow = new ChildAdderForContent<NativeBitmapImage, Key>(rowChildren);
						var contents = FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(
							CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(swatch, swatchChildren),
							FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(
								CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(labelContainer, label),
								FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty));
						FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>> proTag;
						if (isPro)
						{
							// The first createProTag argument is 2 here, while checkbox and radio
							// rows pass 0.
							proTag = FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Cons(
								@this.createProTag<Key, NativeBitmapImage>(2d, @this.pars.isPro),
								FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty);
						}
						else
						{
							proTag = FSharpList<CrossPlatformUI.Content<Key, NativeBitmapImage>>.Empty;
						}

						// The children end up in the order tag, swatch, label, or swatch, label
						// when the row has no pro tag.
						SeqModule.Iterate(addToRow, SeqModule.Append(proTag, contents));
						Utils.robustSubscribe(new LanguageTextUpdaterSecond(titleTexts, label), UIUtils.langMap(@this.pars.lang));
						Utils.robustSubscribe(new ContainerOffsetBinder<NativeBitmapImage, Key>(rowContainer), offsetAccum);
						// The visible stream drives the row container's visibility.
						Utils.robustSubscribe(new BoolSubjectSetterAlt(rowContainer.visible), visible);
						// combineLatest emits only after both visible and offsetAccum have
						// produced a value. Until visible emits, this row yields no next offset,
						// and neither do the rows positioned after it.
						var nextOffset = ObservableModule.map(OffsetCombiner2.Instance, ObservableModule.combineLatest<bool, double>(visible, offsetAccum));
						uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(
							Tuple.Create(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(rowContainer, rowChildren), offsetAccum), uiList);
						offsetAccum = nextOffset;
						break;
					}
					case SideWindows.SettingsWindowRow<Key>.DescriptionTextBox description:
					{
						// The text is a list of (language, text) pairs. It is resolved through
						// langMap below.
						var text = description.item;
						var indent = row.Item2;
						var textBlock = CrossPlatformUI.createNewTextBlock();
						var container = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						textBlock.verticalAlignment.OnNext(CrossPlatformUI.VerticalTextAlignment.Top);
						// The width is read once, at build time. With a grid width of 500, the
						// container gets 500 − 12 − 12 − 17 = 459. If the width holds None, the F#
						// option is null and .Value throws.
						container.width.OnNext(FSharpOption<double>.Some(standardGeneralGridContainer.width.Value.Value - 12d - 12d - 17d));
						// The fourth margin component is 7, while the other three are zero.
						container.margin.OnNext(new Tuple<double, double, double, double>(0d, 0d, 0d, 7d));
						textBlock.wordWrap.OnNext(true);
						textBlock.color.OnNext(CrossPlatformUI.Colors.black);
						textBlock.fontSize.OnNext(12d);
						container.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						container.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
						if (indent)
						{
							BindProState<NativeBitmapImage, Key>(@this, container);
						}

						// The container width stays at its build-time value, but the text block's
						// max width is updated through MaxWidthSetter each time the grid width
						// emits.
						Utils.robustSubscribe(new MaxWidthSetter(textBlock), standardGeneralGridContainer.width);
						// The container is sized from the text block's measured size. Its height
						// therefore follows the wrapped text, and so does the offset step below.
						Utils.robustSubscribe(new ContainerSizeObserver<NativeBitmapImage, Key>(container), textBlock.expectedSize);
						Utils.robustSubscribe(new LanguageTextUpdaterThird(text, textBlock), UIUtils.langMap(@this.pars.lang));
						Utils.robustSubscribe(new ContainerOffsetSubscriber<NativeBitmapImage, Key>(container), offsetAccum);
						// The step is container.height passed through OptionDoubleScaler and then
						// AddSevenOffset. A change in the wrapped text's height therefore reaches
						// every later row through nextOffset.
						var nextOffset = ComputeSideOffset<NativeBitmapImage, Key>(@this,
							ObservableModule.map(AddSevenOffset.Instance, ObservableModule.map(OptionDoubleScaler.Instance, container.height)),
							indent, offsetAccum);
						uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(
							Tuple.Create(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(container, textBlock), offsetAccum), uiList);
						offsetAccum = nextOffset;
						break;
					}
					case SideWindows.SettingsWindowRow<Key>.ButtonAndCheckboxOrTextblock buttonRow:
					{
						// item1 is the click action, item2 the enabled subject, item3 the button
						// text, item4 a three-way choice for what sits beside the button and item5
						// a visibility stream.
						var extra = buttonRow.item4;
						var visible = buttonRow.item5;
						var text = buttonRow.item3;
						var enabled = buttonRow.item2;
						var clicked = buttonRow.item1;
						// No height is set on this row container. The row's offset step comes from
						// the button height instead.
						var rowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						rowContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
						rowContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						var rowChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
						var button = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						// The button starts at 26 tall, but ButtonLayoutUpdater below also
						// receives the button and is fed the text's measured size.
						button.height.OnNext(FSharpOption<double>.Some(26d));
						button.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
						button.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						var buttonChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
						var buttonText = CrossPlatformUI.createNewTextBlock();
						var buttonTextContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						buttonText.verticalAlignment.OnNext(CrossPlatformUI.VerticalTextAlignment.Top);
						// The button text wraps within 200 and is centred at 18 points.
						buttonText.maxWidth.OnNext(FSharpOption<double>.Some(200d));
						buttonText.wordWrap.OnNext(true);
						buttonText.textAlignment.OnNext(CrossPlatformUI.TextAlignment.Centre);
						buttonText.color.OnNext(CrossPlatformUI.Colors.black);
						buttonText.fontSize.OnNext(18d);
						buttonTextContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						buttonTextContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
						Utils.robustSubscribe(new ButtonTextLocalizer(text, buttonText), UIUtils.langMap(@this.pars.lang));
						CrossPlatformUI.addChild(buttonChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(buttonTextContainer, buttonText));
						// The button grid is the row's first child. When the choice carries a
						// checkbox, that checkbox is added after it.
						CrossPlatformUI.addChild(rowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(button, buttonChildren));
						Utils.robustSubscribe(new ButtonLayoutUpdater<NativeBitmapImage, Key>(button, buttonTextContainer), buttonText.expectedSize);
						// This is a one-element list of (button, enabled subject, click
						// forwarder). It is mapped through ButtonStateFilter and then
						// ButtonStateCombiner, so the loop below calls buttonInvoker exactly once.
						var buttons = ListModule.Map(ButtonStateCombiner<NativeBitmapImage, Key>.Instance,
							ListModule.Map(ButtonStateFilter<NativeBitmapImage, Key>.Instance,
								FSharpList<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>>.Cons(
									new Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>(button, enabled, new ButtonClickForwarder(clicked)),
									FSharpList<Tuple<CrossPlatformUI.Container<Key, NativeBitmapImage>, BehaviorSubject<bool>, FSharpFunc<Unit, Unit>>>.Empty)));
						var buttonInvoker = new ButtonRowInvoker<NativeBitmapImage, Key>(buttonText);
						foreach (var buttonEntry in buttons)
						{
							buttonInvoker.Invoke(buttonEntry);
						}

						// buttonHeight holds 0 from the start, so the combineLatest below is not
						// held back waiting for a height. ButtonHeightSetter then fills it from
						// button.height.
						var buttonHeight = new BehaviorSubject<double>(0d);
						Utils.robustSubscribe(new ButtonHeightSetter(buttonHeight), button.height);
						// Only Choice1Of3 adds anything here. It carries the checked subject, the
						// initial value and the localized title. The other two choices add no
						// children in this method.
						if (extra is FSharpChoice<Tuple<BehaviorSubject<bool>, bool, FSharpList<Tuple<ViewModel.Lang, string>>>, BehaviorSubject<string>, Unit>.Choice1Of3 checkBoxChoice)
						{
							var checkBoxValue = checkBoxChoice.Item.Item1;
							var checkBoxTitle = checkBoxChoice.Item.Item3;
							var checkBoxInit = checkBoxChoice.Item.Item2;
							var checkBoxContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
							checkBoxContainer.height.OnNext(FSharpOption<double>.Some(18d));
							checkBoxContainer.width.OnNext(FSharpOption<double>.Some(300d));
							// The first margin component, 228, places the checkbox beside the
							// button. Hotkey rows use the same 228 for their button.
							checkBoxContainer.margin.OnNext(new Tuple<double, double, double, double>(228d, 4d, 0d, 4d));
							checkBoxContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
							checkBoxContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
							var checkBoxChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
							var box = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
							box.height.OnNext(FSharpOption<double>.Some(18d));
							box.width.OnNext(FSharpOption<double>.Some(18d));
							box.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
							box.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
							var boxChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
							var label = CrossPlatformUI.createNewTextBlock();
							var labelContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
							Utils.robustSubscribe(new CenteredMarginUpdater<NativeBitmapImage, Key>(labelContainer), label.expectedSize);
							label.color.OnNext(CrossPlatformUI.Colors.black);
							label.fontSize.OnNext(14d);
							labelContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
							labelContainer.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
							Utils.robustSubscribe(new LanguageTextSetterSecond(checkBoxTitle, label), UIUtils.langMap(@this.pars.lang));
							CrossPlatformUI.addChild(checkBoxChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(box, boxChildren));
							CrossPlatformUI.addChild(checkBoxChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(labelContainer, label));
							// The box and label go into checkBoxChildren first, and the whole
							// checkbox grid then becomes a single child of the row.
							CrossPlatformUI.addChild(rowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(checkBoxContainer, checkBoxChildren));
							// false is passed as the pro flag, so this checkbox is set up without
							// the pro handling that standalone Checkbox rows can get.
							@this.setUpCheckBox(checkBoxValue, checkBoxInit, box, boxChildren, labelContainer, label, false);
						}

						// The row container follows the running offset through
						// ContainerOffsetRefresher.
						Utils.robustSubscribe(new ContainerOffsetRefresher<NativeBitmapImage, Key>(rowContainer), offsetAccum);
						var heightAndOffset = ObservableModule.combineLatest<double, double>(buttonHeight, offsetAccum);
						// buttonHeight already has a value, so nextOffset waits only for the first
						// visible and offsetAccum values. OffsetSelector turns each (visible,
						// (height, offset)) triple into the next offset.
						var nextOffset = ObservableModule.map(OffsetSelector.Instance,
							ObservableModule.combineLatest<bool, Tuple<double, double>>(visible, heightAndOffset));
						uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(
							Tuple.Create(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(rowContainer, rowChildren), offsetAccum), uiList);
						offsetAccum = nextOffset;
						break;
					}
					case SideWindows.SettingsWindowRow<Key>.ComboBox comboRow:
					{
						// The seven fields give the items stream, the selection stream, the
						// selection callback, the drop-down observer, an offset padding, the
						// build-time pro flag and the proEnabled stream.
						var onSelect = comboRow.item3;
						var selected = comboRow.item2;
						var isPro = comboRow.item6;
						var offsetPadding = comboRow.item5;
						var items = comboRow.item1;
						var proEnabled = comboRow.item7;
						var onDropDown = comboRow.item4;
						var container = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						// The combo container has a fixed size of 206 by 26.
						container.height.OnNext(FSharpOption<double>.Some(26d));
						container.width.OnNext(FSharpOption<double>.Some(206d));
						container.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						container.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
						var comboBox = CrossPlatformUI.createNewComboBox();
						Utils.robustSubscribe(new ComboBoxItemsBinder(comboBox), items);
						// selected pushes values into comboBox.value, and the next line forwards
						// comboBox.value to onSelect, so a value set from the model also flows
						// back out.
						Utils.robustSubscribe(new ComboBoxSelectionObserver(comboBox.value), selected);
						// DistinctUntilChanged passes only changes. A value equal to the previous
						// one, including one echoed from selected, reaches onSelect only once.
						Utils.robustSubscribe(new ComboBoxSelectionUpdater(onSelect), Observable.DistinctUntilChanged<FSharpOption<string>>(comboBox.value));
						// onDropDown is itself the observer and is subscribed directly to the
						// open-state stream.
						Utils.robustSubscribe(onDropDown, comboBox.isDropDownOpen);
						// ComboBoxDropDownHandler receives the build-time isPro flag and the combo
						// box, and it is driven by proEnabled.
						Utils.robustSubscribe(new ComboBoxDropDownHandler(isPro, comboBox), proEnabled);
						// The container's position comes from offsetAccum together with this row's
						// offsetPadding.
						Utils.robustSubscribe(new ComboBoxOffsetUpdater<NativeBitmapImage, Key>(offsetPadding, container), offsetAccum);
						// The step is fixed at 24 + 12 = 36 and does not follow the container's
						// height of 26. AddOffset maps it over offsetAccum.
						var rowHeight = 24d + 12d;
						var nextOffset = ObservableModule.map(new AddOffset(rowHeight), offsetAccum);
						uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(
							Tuple.Create(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewComboBox(container, comboBox), offsetAccum), uiList);
						offsetAccum = nextOffset;
						break;
					}
					case SideWindows.SettingsWindowRow<Key>.RadioButton radio:
					{
						// item1 is the shared selected-value stream, item2 the setter, item3 this
						// button's own value, item4 the localized text, item5 the build-time pro
						// flag and item6 the proEnabled stream.
						var value = radio.item3;
						var selectedValue = radio.item1;
						var text = radio.item4;
						var setValue = radio.item2;
						var isPro = radio.item5;
						var proEnabled = radio.item6;
						var indent = row.Item2;
						var rowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						rowContainer.height.OnNext(FSharpOption<double>.Some(18d));
						rowContainer.width.OnNext(FSharpOption<double>.Some(500d));
						rowContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
						rowContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						var rowChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
						if (indent)
						{
							BindProState<NativeBitmapImage, Key>(@this, rowContainer);
						}

						// The circle grid holds two ellipses: the 18 outer ring, added next, and
						// the 12 dot, added further down.
						var circle = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						circle.height.OnNext(FSharpOption<double>.Some(18d));
						circle.width.OnNext(FSharpOption<double>.Some(18d));
						circle.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
						circle.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						var circleChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
						var outerCircle = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						outerCircle.height.OnNext(FSharpOption<double>.Some(18d));
						outerCircle.width.OnNext(FSharpOption<double>.Some(18d));
						CrossPlatformUI.addChild(circleChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewEllipse(outerCircle));
						CrossPlatformUI.addChild(rowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(circle, circleChildren));
						// The children are added in the order circle, optional pro tag, label.
						if (isPro)
						{
							// The radio tag follows the row's own proEnabled flag, not isPro. It
							// goes between the circle and the label.
							CrossPlatformUI.addChild(rowChildren, @this.createProTag<Key, NativeBitmapImage>(0d, proEnabled));
						}

						var label = CrossPlatformUI.createNewTextBlock();
						var labelContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						label.wordWrap.OnNext(true);
						// With a grid width of 500, the label gets 500 − 12 − 12 − 36 − 17 = 423.
						// That is 36 less than a description row, leaving room for the circle. The
						// width must hold Some when this runs.
						labelContainer.width.OnNext(FSharpOption<double>.Some(standardGeneralGridContainer.width.Value.Value - 12d - 12d - 36d - 17d));
						// The label's max width is set to the same option value that was just
						// given to labelContainer, so wrapping matches the container.
						label.maxWidth.OnNext(labelContainer.width.Value);
						Utils.robustSubscribe(new ColumnWidthObserver<NativeBitmapImage, Key>(labelContainer), label.expectedSize);
						Utils.robustSubscribe(new BoolTextVisibilitySetter(isPro, label), proEnabled);
						label.fontSize.OnNext(14d);
						labelContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						labelContainer.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
						Utils.robustSubscribe(new LanguageTextSetterThird(text, label), UIUtils.langMap(@this.pars.lang));
						CrossPlatformUI.addChild(rowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(labelContainer, label));
						var dot = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						dot.height.OnNext(FSharpOption<double>.Some(12d));
						dot.width.OnNext(FSharpOption<double>.Some(12d));
						// A margin of 3 is (18 − 12) / 2, the space between the 12 dot and the 18
						// circle.
						dot.margin.OnNext(new Tuple<double, double, double, double>(3d, 3d, 0d, 0d));
						// The dot is subscribed twice. This observer follows proEnabled, and
						// showDot below follows whether this button is the one selected.
						Utils.robustSubscribe(new CheckMarkVisibilityObserver<NativeBitmapImage, Key>(isPro, dot), proEnabled);
						dot.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
						dot.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						CrossPlatformUI.addChild(circleChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewEllipse(dot));
						FSharpFunc<bool, Unit> showDot = new CircleVisibilityBinding<NativeBitmapImage, Key>(dot);
						// EqualityPredicate compares each selected value with this button's value.
						// DistinctUntilChanged then passes only flips between selected and not
						// selected.
						var isSelected = Observable.DistinctUntilChanged(ObservableModule.map(new EqualityPredicate(value), selectedValue));
						// SynchronizationContext.Current is captured when this line runs. Rx's
						// ObserveOn throws ArgumentNullException for a null context, so the method
						// must run on a thread that has one.
						Utils.robustSubscribe(showDot, Observable.ObserveOn(isSelected, SynchronizationContext.Current));
						Utils.robustSubscribe(new ProBackgroundFallbackBinding<NativeBitmapImage, Key>(isPro, outerCircle), proEnabled);
						var styleCircle = new ButtonStateBackgroundBinding<NativeBitmapImage, Key>(isPro, outerCircle);
						var circleState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(circle);
						var labelState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(labelContainer);
						// The mouse states of the circle and the label are merged, so pointing at
						// either one styles the outer ring together with proEnabled.
						Utils.robustSubscribe(styleCircle, ObservableModule.combineLatest<bool, UIUtils.ButtonState>(proEnabled,
							Observable.Merge<UIUtils.ButtonState>(circleState, labelState)));
						var select = new DeferredValueSetter(value, setValue);
						// Releasing the mouse on the circle or the label hands this button's value
						// to DeferredValueSetter with the setter.
						Utils.robustSubscribe(select, Observable.Merge<CrossPlatformUI.MouseArgs>(circle.mouseUp, labelContainer.mouseUp));
						// The row height is driven by the label container's height, so a wrapped
						// label makes the row taller.
						Utils.robustSubscribe(new GridHeightClamp<NativeBitmapImage, Key>(rowContainer), labelContainer.height);
						Utils.robustSubscribe(new GridTopMarginSetter<NativeBitmapImage, Key>(rowContainer), offsetAccum);
						// The step is labelContainer.height passed through OptionHeightScaler and
						// then PaddedHeightSelector, and it is combined with indent in
						// ComputeSideOffset.
						var nextOffset = ComputeSideOffset<NativeBitmapImage, Key>(@this,
							ObservableModule.map(PaddedHeightSelector.Instance, ObservableModule.map(OptionHeightScaler.Instance, labelContainer.height)),
							indent, offsetAccum);
						uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(
							Tuple.Create(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(rowContainer, rowChildren), offsetAccum), uiList);
						offsetAccum = nextOffset;
						break;
					}
					case SideWindows.SettingsWindowRow<Key>.ScreenshotDir screenshotDir:
					{
						// folder is a string stream, shown in the label combined with the language
						// function.
						var folder = screenshotDir.item;
						var rowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						rowContainer.height.OnNext(FSharpOption<double>.Some(24d));
						rowContainer.width.OnNext(FSharpOption<double>.Some(500d));
						rowContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
						rowContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						var rowChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
						var button = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						button.height.OnNext(FSharpOption<double>.Some(24d));
						// With a grid width of 500, the button is 423 wide. Its first margin
						// component is 36, the same inset the radio label leaves.
						button.width.OnNext(FSharpOption<double>.Some(standardGeneralGridContainer.width.Value.Value - 12d - 12d - 36d - 17d));
						button.margin.OnNext(new Tuple<double, double, double, double>(36d, 0d, 0d, 0d));
						button.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
						button.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						var buttonChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
						var label = CrossPlatformUI.createNewTextBlock();
						var labelContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						labelContainer.margin.OnNext(new Tuple<double, double, double, double>(9d, 0d, 0d, 0d));
						label.color.OnNext(CrossPlatformUI.Colors.black);
						label.fontSize.OnNext(14d);
						labelContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						labelContainer.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
						labelContainer.width.OnNext(FSharpOption<double>.Some(500d));
						labelContainer.height.OnNext(FSharpOption<double>.Some(24d));
						CrossPlatformUI.addChild(rowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(button, buttonChildren));
						// The label sits inside the button grid, so the whole button row shows the
						// folder text.
						CrossPlatformUI.addChild(buttonChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(labelContainer, label));
						var saveMode = @this.pars.settingsViewModel.SaveScreenShotMode;
						var presetMode = ViewModel.SaveScreenShotMode.PresetFolder;
						// isPreset reports whether SaveScreenShotMode matches PresetFolder and is
						// delivered on the context captured now. As with the radio row, that
						// context must not be null.
						var isPreset = Observable.ObserveOn(ObservableModule.map(new SaveModeMatcher(presetMode), saveMode), SynchronizationContext.Current);
						var styleButton = new ButtonStateStyler<NativeBitmapImage, Key>(button, label);
						var buttonState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(button);
						// Styling waits until both isPreset and the button's mouse state have
						// emitted, then receives each new pair.
						Utils.robustSubscribe(styleButton, ObservableModule.combineLatest<bool, UIUtils.ButtonState>(isPreset, buttonState));
						var startLoad = new ClickStartsLoad<NativeBitmapImage, Key>(@this);
						// Button releases reach ClickStartsLoad only after IsPresetFolderCheck has
						// filtered them.
						Utils.robustSubscribe(startLoad, ObservableModule.filter(new IsPresetFolderCheck<NativeBitmapImage, Key>(@this), button.mouseUp));
						// The label updates when either the language function or the folder string
						// changes.
						Utils.robustSubscribe(new DesktopFolderLabelSetter(label),
							ObservableModule.combineLatest<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string>, string>(UIUtils.langMap(@this.pars.lang), folder));
						Utils.robustSubscribe(new GridTopMarginWide<NativeBitmapImage, Key>(rowContainer), offsetAccum);
						// The step is fixed at 36, like the combo row, regardless of the 24 row
						// height.
						var rowHeight = 24d + 12d;
						var nextOffset = ObservableModule.map(new FixedDoubleOffsetMapper(rowHeight), offsetAccum);
						uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(
							Tuple.Create(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(rowContainer, rowChildren), offsetAccum), uiList);
						offsetAccum = nextOffset;
						break;
					}
					case SideWindows.SettingsWindowRow<Key>.CallToAction callToAction:
					{
						var title = callToAction.item1;
						var buttonLabel = callToAction.item2;
						var action = callToAction.item3;
						// The panel, the button and buttonInner are created with
						// createNewContainerAlt, while the text holders use createNewContainer.
						var panel = CrossPlatformUI.createNewContainerAlt<Key, NativeBitmapImage>();
						panel.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(CrossPlatformUI.Colors.cyan));
						var panelChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
						var message = CrossPlatformUI.createNewTextBlock();
						var messageContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						messageContainer.margin.OnNext(new Tuple<double, double, double, double>(12d, 21d, 0d, 21d));
						message.wordWrap.OnNext(true);
						message.color.OnNext(CrossPlatformUI.Colors.white);
						message.fontSize.OnNext(14d);
						message.fontWeight.OnNext(CrossPlatformUI.FontWeight.Bold);
						message.verticalAlignment.OnNext(CrossPlatformUI.VerticalTextAlignment.Centre);
						messageContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						messageContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
						// The message and its container are adjusted whenever the grid width
						// emits, not only at build time.
						Utils.robustSubscribe(new CallToActionWidthObserver<NativeBitmapImage, Key>(message, messageContainer), standardGeneralGridContainer.width);
						// The panel starts 510 tall. Its width is read once from the grid and
						// needs Some.
						panel.height.OnNext(FSharpOption<double>.Some(510d));
						panel.width.OnNext(FSharpOption<double>.Some(standardGeneralGridContainer.width.Value.Value));
						CrossPlatformUI.addChild(panelChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(messageContainer, message));
						var button = CrossPlatformUI.createNewContainerAlt<Key, NativeBitmapImage>();
						var buttonChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
						button.width.OnNext(FSharpOption<double>.Some(180d));
						button.height.OnNext(FSharpOption<double>.Some(18d));
						button.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(CrossPlatformUI.Colors.white));
						button.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
						var buttonInner = CrossPlatformUI.createNewContainerAlt<Key, NativeBitmapImage>();
						buttonInner.margin.OnNext(new Tuple<double, double, double, double>(2d, 2d, 0d, 0d));
						// buttonInner copies each distinct change of the button's width and
						// height. Together with its 2,2 margin, this keeps it inset inside the
						// button.
						Utils.robustSubscribe(new ButtonInnerWidthSetter<NativeBitmapImage, Key>(buttonInner), Observable.DistinctUntilChanged<FSharpOption<double>>(button.width));
						Utils.robustSubscribe(new ButtonInnerHeightSetter<NativeBitmapImage, Key>(buttonInner), Observable.DistinctUntilChanged<FSharpOption<double>>(button.height));
						buttonInner.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(CrossPlatformUI.Colors.cyan));
						// buttonInner is set not hit-test visible, and so is buttonTextContainer.
						// This leaves the button itself as the element whose mouseUp triggers the
						// action below.
						buttonInner.hitTestVisible.OnNext(false);
						CrossPlatformUI.addChild(buttonChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(buttonInner,
							new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>())));
						CrossPlatformUI.addChild(panelChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(button, buttonChildren));
						var buttonText = CrossPlatformUI.createNewTextBlock();
						var buttonTextContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						// With a grid width of 500, the first component is 500 − 12 − 17 − 180 + 2
						// + 4 = 297. The text sits on the panel, not inside the button grid, and
						// is placed over the button by this margin.
						buttonTextContainer.margin.OnNext(new Tuple<double, double, double, double>(standardGeneralGridContainer.width.Value.Value - 12d - 17d - 180d + 2d + 4d, 21d, 0d, 7d));
						buttonText.wordWrap.OnNext(true);
						buttonText.color.OnNext(CrossPlatformUI.Colors.white);
						buttonText.fontSize.OnNext(14d);
						buttonText.fontWeight.OnNext(CrossPlatformUI.FontWeight.Regular);
						buttonText.verticalAlignment.OnNext(CrossPlatformUI.VerticalTextAlignment.Centre);
						buttonText.textAlignment.OnNext(CrossPlatformUI.TextAlignment.Centre);
						buttonTextContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						buttonTextContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
						// 180 − 4 − 4 = 172 keeps 4 on each side of the 180 button. The text's max
						// width below uses the same value.
						buttonTextContainer.width.OnNext(FSharpOption<double>.Some(180d - 4d - 4d));
						buttonTextContainer.hitTestVisible.OnNext(false);
						buttonText.maxWidth.OnNext(FSharpOption<double>.Some(180d - 4d - 4d));
						CrossPlatformUI.addChild(panelChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(buttonTextContainer, buttonText));
						// The button's height is derived from the text's measured size. That
						// height then feeds buttonInner and the layout subscription.
						Utils.robustSubscribe(new ButtonHeightCalculator<NativeBitmapImage, Key>(button), buttonText.expectedSize);
						var layout = new ButtonGridLayout<NativeBitmapImage, Key>(standardGeneralGridContainer, panel, messageContainer, button, buttonTextContainer);
						// ButtonGridLayout re-runs when either the button height or the message's
						// measured size changes. It receives the grid, the panel, the message
						// container, the button and the text container.
						Utils.robustSubscribe(layout, ObservableModule.combineLatest<FSharpOption<double>, Tuple<double, double>>(button.height, message.expectedSize));
						// The button's mouse state colours both buttonInner and the button text.
						Utils.robustSubscribe(new ButtonStateColorUpdater<NativeBitmapImage, Key>(buttonInner, buttonText), UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(button));
						Utils.robustSubscribe(new CallToActionLabelUpdater(title, message), UIUtils.langMap(@this.pars.lang));
						Utils.robustSubscribe(new ButtonTextUpdater(buttonLabel, buttonText), UIUtils.langMap(@this.pars.lang));
						Utils.robustSubscribe(new CallToActionOffsetUpdater<NativeBitmapImage, Key>(panel), offsetAccum);
						// The banner's visibility follows isPro.
						Utils.robustSubscribe(new CallToActionVisibilityObserver<NativeBitmapImage, Key>(panel), @this.pars.isPro);
						// The action runs on mouseUp over the button.
						Utils.robustSubscribe(new ButtonClickHandler(action), button.mouseUp);
						// panel.height is unwrapped by OptionOffsetScaler and paired with the
						// current offset before the isPro stream is combined in.
						var heightAndOffset = ObservableModule.combineLatest<double, double>(ObservableModule.map(OptionOffsetScaler.Instance, panel.height), offsetAccum);
						// The next offset depends on isPro as well as on panel height and the
						// current offset, so the banner's slot can collapse when it is hidden.
						var nextOffset = ObservableModule.map(ButtonStateOffsetMapper.Instance,
							ObservableModule.combineLatest<bool, Tuple<double, double>>(@this.pars.isPro, heightAndOffset));
						uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(
							Tuple.Create(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(panel, panelChildren), offsetAccum), uiList);
						offsetAccum = nextOffset;
						break;
					}
					case SideWindows.SettingsWindowRow<Key>.Hotkey hotkeyRow:
					{
						// item1 is the hotkey stream, item2 visibility, item3 the localized text,
						// item4 the languages that get a smaller font and item5 whether the hotkey
						// is enabled.
						var smallFontLangs = hotkeyRow.item4;
						var isEnabled = hotkeyRow.item5;
						var text = hotkeyRow.item3;
						var hotkey = hotkeyRow.item1;
						var isVisible = hotkeyRow.item2;
						var rowContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						rowContainer.height.OnNext(FSharpOption<double>.Some(24d));
						rowContainer.width.OnNext(FSharpOption<double>.Some(500d));
						rowContainer.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
						rowContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						var rowChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
						var label = CrossPlatformUI.createNewTextBlock();
						var labelContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						labelContainer.margin.OnNext(new Tuple<double, double, double, double>(9d, 0d, 0d, 0d));
						label.color.OnNext(CrossPlatformUI.Colors.black);
						label.fontSize.OnNext(14d);
						labelContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						labelContainer.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
						// The label is 216 wide and the button starts at 228, which leaves a 12
						// gap between them.
						labelContainer.width.OnNext(FSharpOption<double>.Some(216d));
						labelContainer.height.OnNext(FSharpOption<double>.Some(24d));
						var button = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						button.height.OnNext(FSharpOption<double>.Some(24d));
						// With a grid width of 500, the button gets 500 − 228 − 12 − 12 − 17 =
						// 231. The width must hold Some.
						button.width.OnNext(FSharpOption<double>.Some(standardGeneralGridContainer.width.Value.Value - 228d - 12d - 12d - 17d));
						button.margin.OnNext(new Tuple<double, double, double, double>(228d, 0d, 0d, 0d));
						button.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
						button.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						var buttonChildren = new BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]>(Array.Empty<CrossPlatformUI.Content<Key, NativeBitmapImage>>());
						var hotkeyText = CrossPlatformUI.createNewTextBlock();
						var hotkeyTextContainer = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
						hotkeyText.color.OnNext(new CrossPlatformUI.Color(255, 0, 173, 239));
						hotkeyText.fontSize.OnNext(14d);
						hotkeyTextContainer.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
						hotkeyTextContainer.margin.OnNext(new Tuple<double, double, double, double>(9d, 0d, 0d, 0d));
						hotkeyTextContainer.width.OnNext(FSharpOption<double>.Some(216d));
						hotkeyTextContainer.height.OnNext(FSharpOption<double>.Some(24d));
						// The label comes first, then the button grid, with the hotkey text inside
						// the button.
						CrossPlatformUI.addChild(rowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(labelContainer, label));
						CrossPlatformUI.addChild(rowChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(button, buttonChildren));
						CrossPlatformUI.addChild(buttonChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewTextBlock(hotkeyTextContainer, hotkeyText));
						// Clicks on the button go to HotkeyClickHandler along with this row's
						// isEnabled stream.
						Utils.robustSubscribe(new HotkeyClickHandler<NativeBitmapImage, Key>(@this, isEnabled), button.mouseUp);
						Utils.robustSubscribe(new HotkeyLabelUpdater(text, label), UIUtils.langMap(@this.pars.lang));
						// FontSizeUpdater listens to the raw language stream, not langMap, and
						// checks it against smallFontLangs.
						Utils.robustSubscribe(new FontSizeUpdater(smallFontLangs, label), @this.pars.lang);
						var styleButton = new HotkeyStateCombiner<NativeBitmapImage, Key>(button, hotkeyText);
						// hotkeyToStr turns each hotkey value into the text shown on the button.
						var hotkeyName = ObservableModule.map(@this.pars.hotkeyToStr, hotkey);
						var enabledAndName = ObservableModule.combineLatest<bool, string>(isEnabled, hotkeyName);
						var langAndName = ObservableModule.combineLatest<ViewModel.Lang, Tuple<bool, string>>(@this.pars.lang, enabledAndName);
						var buttonState = UIUtils.UIElementToButtonsStateObv<Key, NativeBitmapImage>(button);
						var stateAndLang = ObservableModule.combineLatest<UIUtils.ButtonState, Tuple<ViewModel.Lang, Tuple<bool, string>>>(buttonState, langAndName);
						var hotkeysActive = @this.pars.settingsViewModel.HotkeysEnabled;
						// Nothing reaches styleButton until HotkeysEnabled, the button state, the
						// language, isEnabled and the hotkey have each emitted. Because
						// System.Tuple compares structurally, DistinctUntilChanged drops
						// combinations equal to the previous one.
						Utils.robustSubscribe(styleButton, Observable.DistinctUntilChanged(
							ObservableModule.combineLatest<bool, Tuple<UIUtils.ButtonState, Tuple<ViewModel.Lang, Tuple<bool, string>>>>(hotkeysActive, stateAndLang)));
						// This is the only subscription in the method made with
						// Utils.subscribeOnThread rather than robustSubscribe. It ties the row
						// container to isVisible.
						Utils.subscribeOnThread(new HotkeyEnabledSubscriber<NativeBitmapImage, Key>(rowContainer), isVisible);
						Utils.robustSubscribe(new HotkeyOffsetUpdater<NativeBitmapImage, Key>(rowContainer), offsetAccum);
						// As with colour rows, no next offset is produced until isVisible and
						// offsetAccum have both emitted. HotkeyOffsetMapper turns each pair into
						// the offset for the following row.
						var nextOffset = ObservableModule.map(HotkeyOffsetMapper.Instance, ObservableModule.combineLatest<bool, double>(isVisible, offsetAccum));
						uiList = FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>.Cons(
							Tuple.Create(CrossPlatformUI.Content<Key, NativeBitmapImage>.NewGrid(rowContainer, rowChildren), offsetAccum), uiList);
						offsetAccum = nextOffset;
						break;
					}
				}

				// The loop moves on to the tail captured before the switch.
				rowList = rest;
			}

			// offsetAccum now holds the offset after the last row. Reversing uiList undoes the
			// prepending, so the new entries come back in the same order as rowList.
			return new Tuple<IObservable<double>, FSharpList<Tuple<CrossPlatformUI.Content<Key, NativeBitmapImage>, IObservable<double>>>>(
				offsetAccum, ListModule.Reverse(uiList));
		}
	}
}
