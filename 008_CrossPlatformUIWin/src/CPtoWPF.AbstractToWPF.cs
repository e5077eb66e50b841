/*
 * Turns a CrossPlatformUI content tree into live WPF elements and keeps both sides in step through
 * reactive subscriptions. abstractToWPF calls toWPF, which gives contentToElement a fresh disposal
 * list; each case builds its element, binds its own subjects, then hands the element to
 * containerBinder, which builds the tooltip and calls bindContainerProperties for the layout,
 * input and animation subjects every container shares. Children, single children and tooltips are
 * built by recursive toWPF calls with the same window, so they share its uiScale, and their
 * disposables are added to the parent's list, so disposing a parent ends its descendants too. A
 * list is ended through the disposable toWPF returns, the container's dispose subject or a
 * window's Closed event. The Window case also follows the monitor's DPI, tracks held keys and maps
 * points between window and screen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;
using FSharp.Control.Reactive;
using static EpicPenCommonUtils.Utils;
using Keys = System.Windows.Forms.Keys;
using NativeImage = System.Windows.Media.Imaging.BitmapImage;
using Disposable = System.Reactive.Disposables.Disposable;
using CContent = CrossPlatformUI.Content<System.Windows.Forms.Keys, System.Windows.Media.Imaging.BitmapImage>;
using CContainer = CrossPlatformUI.Container<System.Windows.Forms.Keys, System.Windows.Media.Imaging.BitmapImage>;
using CWindow = CrossPlatformUI.Window<System.Windows.Forms.Keys>;
using CAnimation = System.Tuple<CrossPlatformUI.Container<System.Windows.Forms.Keys, System.Windows.Media.Imaging.BitmapImage>, CrossPlatformUI.AnimationType, Microsoft.FSharp.Core.FSharpOption<double>, double, Microsoft.FSharp.Core.FSharpOption<System.TimeSpan>, System.TimeSpan, CrossPlatformUI.AnimationEase, System.Tuple<Microsoft.FSharp.Core.FSharpOption<Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>>>;
using CShapeAnimation = System.Tuple<CrossPlatformUI.AnimationType, Microsoft.FSharp.Core.FSharpOption<double>, double, Microsoft.FSharp.Core.FSharpOption<System.TimeSpan>, System.TimeSpan, CrossPlatformUI.AnimationEase, Microsoft.FSharp.Core.FSharpOption<Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>>;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("MelriTra.Tests")]

namespace CrossPlatformUIWin
{
    /// <summary>
    /// The mapping from the abstract CrossPlatformUI tree to live WPF elements: each Content case
    /// becomes its WPF element, and each subject of its Container, and of a Window, is bound to
    /// the element in both directions. The closures of the other CPtoWPF files are its leaves.
    /// </summary>
    public static partial class CPtoWPF
    {
        /// <summary>
        /// Marks each WPF element with the Content it was made from, so inputHitTest can answer
        /// with the abstract content under a point.
        /// </summary>
        private static readonly DependencyProperty ContentOfElementProperty =
            DependencyProperty.RegisterAttached("ContentOfElement", typeof(object), typeof(CPtoWPF), new PropertyMetadata(null));

        /// <summary>
        /// F# represents None as null, so both None and Some null come out as null; otherwise the
        /// wrapped value is returned.
        /// </summary>
        public static T optionToNullable<T>(FSharpOption<T> option) where T : class
        {
            return option == null ? null : option.Value;
        }

        /// <summary>
        /// Calls the function when there is one; None does nothing.
        /// </summary>
        public static void InvokeOptional<T>(FSharpOption<FSharpFunc<T, Unit>> f, T x)
        {
            if (f != null)
            {
                f.Value.Invoke(x);
            }
        }

        /// <summary>
        /// Keeps the alpha channel, unlike Utils.colToBrush.
        /// </summary>
        public static Brush colToBrush(CrossPlatformUI.Color c)
        {
            // Example: alpha 0x80 gives a half-transparent brush, and alpha 0 a fully transparent
            // one that, unlike a null brush, still takes hit tests.
            return new SolidColorBrush(System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B));
        }

        /// <summary>
        /// Takes a new monitor scale, from the window's first load (no rectangle) or from a
        /// WM_DPICHANGED message (with the rectangle Windows suggests): stores it, publishes it,
        /// and moves the window to the suggested place.
        /// </summary>
        internal static void handleEvent(CWindow win, BehaviorSubject<double> uiScale, FSharpRef<double> currentScale, Tuple<double, FSharpOption<_RECT>> scaleAndRect)
        {
            // The scale is stored before it is published, so anything the publish runs that reads
            // currentScale already sees the new value.
            currentScale.contents = scaleAndRect.Item1;
            uiScale.OnNext(scaleAndRect.Item1);
            FSharpOption<_RECT> rect = scaleAndRect.Item2;
            // On the first load there is no rectangle and the window stays where it is; with one,
            // only its left and top are used, and its right and bottom are dropped.
            if (rect != null)
            {
                win.left.OnNext(rect.Value.left);
                win.top.OnNext(rect.Value.top);
            }
        }

        /// <summary>
        /// Updates the keys held in a window from one key going down (true) or up (false), or,
        /// with None, after a focus change, by dropping the keys no longer held. Publishes the
        /// modifiers and the held keys as Windows Forms keys.
        /// </summary>
        internal static void InputKeyPressHandler(CWindow win, FSharpFunc<Key, FSharpOption<Keys>> InputKeyToFormsKey, FSharpRef<Tuple<ModifierKeys, Key[]>> pressedKeys, FSharpOption<Tuple<Key, bool>> keyEvent)
        {
            // Starts from the keys recorded by the previous call; the array is replaced each time,
            // never changed in place.
            Key[] keys = pressedKeys.contents.Item2;
            if (keyEvent == null)
            {
                // After a focus change, key-up messages may have gone elsewhere, so each recorded
                // key is checked against the live keyboard state and kept only while
                // Keyboard.IsKeyDown reports it.
                keys = ArrayModule.Filter(FuncConvert.FromFunc<Key, bool>(Keyboard.IsKeyDown), keys);
            }
            else
            {
                Key key = keyEvent.Value.Item1;
                // Removing the key before any append keeps each key at most once: with [A] held,
                // an auto-repeated key-down of A filters to [] and appends back to [A], while a
                // key-up of A just leaves [].
                keys = ArrayModule.Filter(new KeyNotEqualPredicate(key), keys);
                if (keyEvent.Value.Item2)
                {
                    keys = ArrayModule.Append(keys, new[] { key });
                }
            }
            // Modifiers are read fresh from Keyboard.Modifiers, not derived from the key array.
            pressedKeys.contents = new Tuple<ModifierKeys, Key[]>(Keyboard.Modifiers, keys);
            // Choose drops keys that InputKeyToFormsKey maps to None, so the published held keys
            // can be fewer than the WPF keys kept in pressedKeys.
            win.pressedKeys.OnNext(new Tuple<Keys[], Keys[]>(GetModifierKeys(Keyboard.Modifiers), ArrayModule.Choose(InputKeyToFormsKey, keys)));
        }

        /// <summary>
        /// The room between the window and the edges of the working area of its screen (left,
        /// right, top, bottom, in UI units) and that screen's device name, at each move, resize
        /// or scale change.
        /// </summary>
        internal static IObservable<Tuple<double, double, double, double, string>> screenEdgeDist(BehaviorSubject<double> uiScale, System.Windows.Window window)
        {
            // System.Tuple compares its items by value, so DistinctUntilChanged lets through only
            // results whose distances or screen name differ from the last one.
            return Observable.DistinctUntilChanged(ObservableModule.map(new ScreenEdgeDistWithScreen(window), ObserveDpiBounds(uiScale, window)));
        }

        /// <summary>
        /// Widens the four integer distances to doubles and adds the device name of the window's
        /// screen, read afresh at each call.
        /// </summary>
        internal sealed class ScreenEdgeDistWithScreen : FSharpFunc<Tuple<int, int, int, int>, Tuple<double, double, double, double, string>>
        {
            public System.Windows.Window window;

            internal ScreenEdgeDistWithScreen(System.Windows.Window window)
            {
                this.window = window;
            }

            public override Tuple<double, double, double, double, string> Invoke(Tuple<int, int, int, int> d)
            {
                // Screen.FromHandle picks the screen holding the largest part of the window, so a
                // window straddling two monitors reports the one with most of it.
                string screen = System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(window).Handle).DeviceName;
                return new Tuple<double, double, double, double, string>(d.Item1, d.Item2, d.Item3, d.Item4, screen);
            }
        }

        /// <summary>
        /// Builds the WPF element of a content, with every subscription it needs. Item2 ends them
        /// all; a Window ends them itself when it closes.
        /// </summary>
        public static Tuple<T, IDisposable> abstractToWPF<T>(CContent content)
        {
            // No window is passed, so a root that is not itself a Window gets its own uiScale
            // fixed at 1.0 (see contentToElement).
            Tuple<UIElement, IDisposable> result = toWPF(content, null);
            // The cast goes through object, so T must be the element's own type or a base of it,
            // such as Grid or UIElement for a Grid content; otherwise it throws
            // InvalidCastException.
            return new Tuple<T, IDisposable>((T)(object)result.Item1, result.Item2);
        }

        private static Tuple<UIElement, IDisposable> toWPF(CContent content, FSharpOption<CWindow> win)
        {
            // One list per built element: its own subscriptions and the disposables of every child
            // and tooltip built beneath it are added here, so disposing this list ends the whole
            // subtree.
            FSharpRef<FSharpList<IDisposable>> dispList = new FSharpRef<FSharpList<IDisposable>>(FSharpList<IDisposable>.Empty);
            FSharpFunc<IDisposable, Unit> addToDispList = new DisposableCollector(dispList);
            UIElement element = contentToElement(addToDispList, dispList, win, content);
            // The returned disposable, the container's dispose subject and a window's Closed
            // handler all call disposeAll on this same list.
            return new Tuple<UIElement, IDisposable>(element, Disposable.Create(() => disposeAll(dispList)));
        }

        private static void disposeAll(FSharpRef<FSharpList<IDisposable>> dispList)
        {
            FSharpList<IDisposable> list = dispList.contents;
            // The list is emptied before anything is disposed, so a disposal that leads back here,
            // or a second call, finds nothing left and no entry is disposed twice; anything added
            // afterwards waits for a later call.
            dispList.contents = FSharpList<IDisposable>.Empty;
            foreach (IDisposable d in list)
            {
                d.Dispose();
            }
        }

        /// <summary>
        /// Every binding's subscription goes into the list, which is how disposeAll ends it.
        /// </summary>
        private static void bind<T>(FSharpFunc<IDisposable, Unit> addToDispList, FSharpFunc<T, Unit> f, IObservable<T> source)
        {
            addToDispList.Invoke(robustSubscribe(f, source));
        }

        /// <summary>
        /// Subscribes to a .NET event given as its add, remove and delegate-making functions; the
        /// handler is removed when the subscription ends.
        /// </summary>
        private static void bindEvent<D, A>(FSharpFunc<IDisposable, Unit> addToDispList, FSharpFunc<D, Unit> add, FSharpFunc<D, Unit> remove, FSharpFunc<FSharpFunc<object, FSharpFunc<A, Unit>>, D> makeHandler, FSharpFunc<A, Unit> f) where D : Delegate
        {
            bind(addToDispList, f, RuntimeHelpers.CreateEvent(add, remove, makeHandler));
        }

        private static UIElement contentToElement(FSharpFunc<IDisposable, Unit> addToDispList, FSharpRef<FSharpList<IDisposable>> dispList, FSharpOption<CWindow> win, CContent content)
        {
            // Inside a window the window's uiScale is shared; outside one, each call makes its own
            // subject fixed at 1.0, so images always take the normal bitmap and videos see scale
            // 1.
            BehaviorSubject<double> uiScale = win == null ? new BehaviorSubject<double>(1.0) : win.Value.uiScale;
            switch (content.Tag)
            {
                case CContent.Tags.TextBox:
                {
                    var c = (CContent.TextBox)content;
                    CrossPlatformUI.TextBox t = c.Item2;
                    // With background, border and padding taken away, only the text itself is
                    // drawn; AcceptsReturn makes Enter insert a line break into the text.
                    var textBox = new System.Windows.Controls.TextBox();
                    textBox.Background = Brushes.Transparent;
                    textBox.BorderThickness = new Thickness(0.0);
                    textBox.Padding = new Thickness(0.0);
                    textBox.AcceptsReturn = true;
                    // The grid, not the text box, is what containerBinder receives, so container
                    // size, margin and events apply to the grid, and the text box's vertical
                    // alignment places the text inside it.
                    var grid = new Grid();
                    grid.Children.Add(textBox);
                    bind(addToDispList, new TextBoxFontFamilySetter(textBox), t.fontFamily);
                    bind(addToDispList, FuncConvert.FromAction<CrossPlatformUI.FontWeight>(w => textBox.FontWeight = toFontWeight(w)), t.fontWeight);
                    bind(addToDispList, new TextBoxFontSizeSetter(textBox), t.fontSize);
                    bind(addToDispList, FuncConvert.FromAction<CrossPlatformUI.Color>(col => textBox.Foreground = colToBrush(col)), t.color);
                    bind(addToDispList, FuncConvert.FromAction<CrossPlatformUI.TextAlignment>(a => textBox.TextAlignment = toTextAlignment(a)), t.textAlignment);
                    bind(addToDispList, FuncConvert.FromAction<CrossPlatformUI.VerticalTextAlignment>(a => textBox.VerticalAlignment = toVerticalAlignment(a)), t.verticalAlignment);
                    bind(addToDispList, new TextBoxWrapSetter(textBox), t.wordWrap);
                    // None means no limit; PositiveInfinity is also WPF's default MaxWidth.
                    bind(addToDispList, FuncConvert.FromAction<FSharpOption<double>>(m => textBox.MaxWidth = m == null ? double.PositiveInfinity : m.Value), t.maxWidth);
                    // CombineLatest waits until all six sources have given a value and then
                    // re-measures on each change of any of them; text boxes have no font style
                    // subject, so they are always measured upright.
                    bind(addToDispList, new SizeSubjectNotifier(t.expectedSize), Observable.CombineLatest(t.text, t.fontFamily, t.fontWeight, t.fontSize, t.wordWrap, t.maxWidth,
                        (text, family, weight, size, wrap, maxWidth) => measureText(text, family, weight, CrossPlatformUI.FontStyle.Normal, size, wrap, maxWidth)));
                    bind(addToDispList, new TextBoxTextSetter(textBox), t.text);
                    bindEvent(addToDispList, new TextBoxTextChangedAdder(textBox), new TextBoxTextChangedRemover(textBox), TextChangedHandlerFactory.Instance,
                        FuncConvert.FromAction<TextChangedEventArgs>(e => new TextBoxTextPublisher(t, textBox).Invoke(e)));
                    bind(addToDispList, new SelectionSubjectPusher(t.selection), ObservableModule.map(new TextBoxSelectionGetter(textBox),
                        Observable.Select(RuntimeHelpers.CreateEvent(new TextBoxSelectionChangedAdder(textBox), new TextBoxSelectionChangedRemover(textBox), SelectionChangedHandlerFactory.Instance), e => (object)e)));
                    // One handler serves both events and reads IsKeyboardFocused instead of the
                    // event kind, so gaining focus publishes true and losing it publishes false.
                    KeyboardFocusChangedEventHandler focusChanged = (sender, e) => t.focused.OnNext(textBox.IsKeyboardFocused);
                    textBox.GotKeyboardFocus += focusChanged;
                    textBox.LostKeyboardFocus += focusChanged;
                    // The plain .NET handlers are wrapped in a disposable that removes both, so
                    // disposeAll detaches them like the other bindings.
                    addToDispList.Invoke(Disposable.Create(() => { textBox.GotKeyboardFocus -= focusChanged; textBox.LostKeyboardFocus -= focusChanged; }));
                    bind(addToDispList, new TextBoxFocusSetter(textBox), t.focus);
                    // Pushed once at build time; it is a value, not a subscription, so nothing for
                    // it goes into the list.
                    t.getRectFromCharacterIndex.OnNext(new TextBoxCharacterRectGetter(textBox));
                    bind(addToDispList, new TextBoxCaretBrushSetter(textBox), t.caratVisible);
                    bind(addToDispList, new TextBoxReadOnlySetter(textBox), t.editable);
                    // Like every case with a container, this one binds the container last, after
                    // its own subjects.
                    new GridElementContinuation(containerBinder(addToDispList, dispList, win, c.Item1, content)).Invoke(grid);
                    return grid;
                }
                case CContent.Tags.Image:
                {
                    var c = (CContent.Image)content;
                    var image = new System.Windows.Controls.Image();
                    // combineLatest first fires once both the image and the scale have a value,
                    // then on any change of either, so a scale change alone is enough to swap
                    // between image and imageX2; None clears the source.
                    bind(addToDispList, FuncConvert.FromAction<Tuple<FSharpOption<CrossPlatformUI.BitmapImage<NativeImage>>, bool>>(x =>
                        {
                            // The double-size bitmap is shown on screens scaled above 100%.
                            image.Source = x.Item1 == null ? null : (x.Item2 ? x.Item1.Value.imageX2 : x.Item1.Value.image);
                        }),
                        ObservableModule.combineLatest(c.Item2, ObservableModule.map(IsScaleAboveOne.Instance, uiScale)));
                    new ImageFrameworkElementAdapter(containerBinder(addToDispList, dispList, win, c.Item1, content)).Invoke(image);
                    return image;
                }
                case CContent.Tags.Video:
                {
                    var c = (CContent.Video)content;
                    CrossPlatformUI.Video abstractVideo = c.Item2;
                    var video = new MediaElement();
                    // With both behaviors Manual, the element neither starts on load nor stops on
                    // unload; playback starts only through a Play call such as the one below.
                    video.LoadedBehavior = MediaState.Manual;
                    video.UnloadedBehavior = MediaState.Manual;
                    bindEvent(addToDispList, new MediaEndedAdder(video), new MediaEndedRemover(video), MediaEndedHandlerFactory.Instance, new MediaEndedNotifier(abstractVideo));
                    // The player receives the scale itself and, paired with the source, the scale
                    // mapped through GreaterThanOnePredicate, so it is called again when either
                    // the scale or the source changes.
                    bind(addToDispList, new VideoPlayer(video), ObservableModule.combineLatest(uiScale, ObservableModule.combineLatest(ObservableModule.map(GreaterThanOnePredicate.Instance, uiScale), abstractVideo.source)));
                    bind(addToDispList, FuncConvert.FromAction<TimeSpan>(position =>
                        {
                            // The position is set before Play so playback resumes from the
                            // requested point; a Manual element needs the Play call to start at
                            // all.
                            video.Position = position;
                            video.Play();
                        }), abstractVideo.seekToAndPlay);
                    new FrameworkElementAdapter(containerBinder(addToDispList, dispList, win, c.Item1, content)).Invoke(video);
                    return video;
                }
                case CContent.Tags.TextBlock:
                {
                    var c = (CContent.TextBlock)content;
                    CrossPlatformUI.TextBlock t = c.Item2;
                    var textBlock = new System.Windows.Controls.TextBlock();
                    // As with the text box, the grid wraps the text block, so the container's
                    // layout applies to the grid and the vertical alignment places the text inside
                    // it.
                    var grid = new Grid();
                    grid.Children.Add(textBlock);
                    bind(addToDispList, new TextBlockFontFamilySetter(textBlock), t.fontFamily);
                    bind(addToDispList, FuncConvert.FromAction<CrossPlatformUI.FontWeight>(w => textBlock.FontWeight = toFontWeight(w)), t.fontWeight);
                    // Only italic is honoured; every other style is shown upright.
                    bind(addToDispList, FuncConvert.FromAction<CrossPlatformUI.FontStyle>(s => textBlock.FontStyle = s.IsItalic ? FontStyles.Italic : FontStyles.Normal), t.fontStyle);
                    bind(addToDispList, new TextBlockFontSizeSetter(textBlock), t.fontSize);
                    bind(addToDispList, FuncConvert.FromAction<CrossPlatformUI.Color>(col => textBlock.Foreground = colToBrush(col)), t.color);
                    bind(addToDispList, FuncConvert.FromAction<CrossPlatformUI.TextAlignment>(a => textBlock.TextAlignment = toTextAlignment(a)), t.textAlignment);
                    bind(addToDispList, FuncConvert.FromAction<CrossPlatformUI.VerticalTextAlignment>(a => textBlock.VerticalAlignment = toVerticalAlignment(a)), t.verticalAlignment);
                    bind(addToDispList, new TextBlockWrapSetter(textBlock), t.wordWrap);
                    bind(addToDispList, FuncConvert.FromAction<FSharpOption<double>>(m => textBlock.MaxWidth = m == null ? double.PositiveInfinity : m.Value), t.maxWidth);
                    bind(addToDispList, new TextBlockTextSetter(textBlock), t.text);
                    // Unlike the text box, the measurement here follows the font style too, so all
                    // seven sources must give a value before the first size is published.
                    bind(addToDispList, new SizeSubjectPusher(t.expectedSize), Observable.CombineLatest(t.text, t.fontFamily, t.fontWeight, t.fontStyle, t.fontSize, t.wordWrap, t.maxWidth,
                        (text, family, weight, style, size, wrap, maxWidth) => measureText(text, family, weight, style, size, wrap, maxWidth)));
                    new GridContinuationAdapter(containerBinder(addToDispList, dispList, win, c.Item1, content)).Invoke(grid);
                    return grid;
                }
                case CContent.Tags.ComboBox:
                {
                    var c = (CContent.ComboBox)content;
                    CrossPlatformUI.ComboBox cb = c.Item2;
                    // The native combo box gives the drop-down list; over it a frame shows the
                    // selected text and an arrow, and opens the list when pressed.
                    var comboBox = new System.Windows.Controls.ComboBox();
                    // Trimmed with an ellipsis, the text stops 20 units before the right edge: the
                    // 8-unit arrow sits 8 from the edge and so spans 8 to 16 from it, leaving 4
                    // units between text and arrow.
                    var textBlock = new System.Windows.Controls.TextBlock();
                    textBlock.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                    textBlock.Margin = new Thickness(6.0, 0.0, 20.0, 0.0);
                    textBlock.TextTrimming = TextTrimming.CharacterEllipsis;
                    var polygon = new System.Windows.Shapes.Polygon();
                    // The three points make a downward triangle 8 wide and 4 tall.
                    polygon.Points = new PointCollection(new[] { new System.Windows.Point(0.0, 0.0), new System.Windows.Point(8.0, 0.0), new System.Windows.Point(4.0, 4.0) });
                    polygon.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                    polygon.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                    polygon.Margin = new Thickness(0.0, 0.0, 8.0, 0.0);
                    var inner = new Grid();
                    inner.Children.Add(textBlock);
                    inner.Children.Add(polygon);
                    var border = new System.Windows.Controls.Border();
                    border.BorderThickness = new Thickness(1.0);
                    border.Background = Brushes.White;
                    border.Child = inner;
                    var grid = new Grid();
                    // A grid draws later children above earlier ones, so the border, added second,
                    // covers the combo box and receives the clicks, and the combo box shows only
                    // its drop-down.
                    grid.Children.Add(comboBox);
                    grid.Children.Add(border);
                    bind(addToDispList, new ComboItemsReplacer(comboBox), cb.items);
                    // The value is shown again after the items change, since its text may have.
                    bind(addToDispList, new SelectedValueBinder(textBlock, comboBox), Observable.Select(ObservableModule.combineLatest(cb.items, cb.value), x => x.Item2));
                    bindEvent(addToDispList, new SelectionChangedAdder(comboBox), new SelectionChangedRemover(comboBox), SelectionChangedWrapperFactory.Instance, new SelectionValuePublisher(cb, comboBox));
                    // The enabled flag drives three bindings: the combo box itself, the overlay
                    // text, and the frame with its arrow.
                    bind(addToDispList, new ComboEnabledSetter(comboBox), cb.enabled);
                    bind(addToDispList, new TextBlockToggle(textBlock), cb.enabled);
                    bind(addToDispList, new BorderPolygonToggle(border, polygon), cb.enabled);
                    // The model opens and closes the list through this subject; both
                    // DropDownOpened and DropDownClosed are handled by a DropDownStateForwarder
                    // for the same pair.
                    bind(addToDispList, FuncConvert.FromAction<bool>(open => comboBox.IsDropDownOpen = open), cb.isDropDownOpen);
                    bindEvent(addToDispList, new DropDownOpenedAdder(comboBox), new DropDownOpenedRemover(comboBox), DropDownOpenedWrapperFactory.Instance, new DropDownStateForwarder(cb, comboBox));
                    bindEvent(addToDispList, new DropDownClosedAdder(comboBox), new DropDownClosedRemover(comboBox), EventHandlerWrapperFactory.Instance, new DropDownStateForwarder(cb, comboBox));
                    // A press on the overlay opens the list only while the combo box is enabled;
                    // marking it handled keeps it from reaching handlers further up the tree that
                    // skip handled events.
                    bindEvent(addToDispList, new BorderMouseDownAdder(border), new BorderMouseDownRemover(border), BorderMouseCallbackFactory.Instance, FuncConvert.FromAction<MouseButtonEventArgs>(e =>
                        {
                            if (comboBox.IsEnabled)
                            {
                                cb.isDropDownOpen.OnNext(true);
                                e.Handled = true;
                            }
                        }));
                    new GridFrameworkAdapter(containerBinder(addToDispList, dispList, win, c.Item1, content)).Invoke(grid);
                    return grid;
                }
                case CContent.Tags.Grid:
                {
                    var c = (CContent.Grid)content;
                    var grid = new Grid();
                    // Children are built by toWPF with the same window, so they share its uiScale,
                    // and their disposables join this element's list.
                    bindChildren(addToDispList, win, new ElementFuncDiscarder(new ChildAdder(grid.Children)), new ElementRemover(grid.Children), c.Item2);
                    new GridElementAdapter(containerBinder(addToDispList, dispList, win, c.Item1, content)).Invoke(grid);
                    return grid;
                }
                case CContent.Tags.ScrollViewer:
                {
                    var c = (CContent.ScrollViewer)content;
                    CrossPlatformUI.ScrollViewer scrollViewer = c.Item3;
                    var viewer = new System.Windows.Controls.ScrollViewer();
                    // Only vertical scrolling: with the horizontal bar disabled, the content is
                    // laid out at the viewport's width instead of its own.
                    viewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                    viewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                    bindChild(addToDispList, win, c.Item2, FuncConvert.FromAction<UIElement>(e => viewer.Content = e));
                    // Only an offset that differs scrolls; with VerticalOffset already at 120, a
                    // value of 120 makes no call.
                    bind(addToDispList, FuncConvert.FromAction<double>(offset =>
                        {
                            if (viewer.VerticalOffset != offset)
                            {
                                viewer.ScrollToVerticalOffset(offset);
                            }
                        }), scrollViewer.scrollOffset);
                    bindEvent(addToDispList, new ScrollChangedSubscriber(viewer), new ScrollChangedUnsubscriber(viewer), ScrollChangedEventHandlerFactory.Instance, new ScrollOffsetPublisher(scrollViewer));
                    new ScrollViewerAdapter(containerBinder(addToDispList, dispList, win, c.Item1, content)).Invoke(viewer);
                    return viewer;
                }
                case CContent.Tags.Canvas:
                {
                    var c = (CContent.Canvas)content;
                    var canvas = new System.Windows.Controls.Canvas();
                    bindChildren(addToDispList, win, new ElementFuncSink(new ElementAdder(canvas.Children)), new UIElementRemover(canvas.Children), c.Item2);
                    new CanvasAdapter(containerBinder(addToDispList, dispList, win, c.Item1, content)).Invoke(canvas);
                    return canvas;
                }
                case CContent.Tags.Border:
                {
                    var c = (CContent.Border)content;
                    CrossPlatformUI.Border b = c.Item3;
                    var border = new System.Windows.Controls.Border();
                    bind(addToDispList, FuncConvert.FromAction<CrossPlatformUI.Color>(col => border.BorderBrush = colToBrush(col)), b.color);
                    bind(addToDispList, new BorderThicknessSetter(border), b.thickness);
                    bindChild(addToDispList, win, c.Item2, FuncConvert.FromAction<UIElement>(e => border.Child = e));
                    new BorderFrameworkElementAdapter(containerBinder(addToDispList, dispList, win, c.Item1, content)).Invoke(border);
                    return border;
                }
                case CContent.Tags.Rectangle:
                {
                    var c = (CContent.Rectangle)content;
                    var rectangle = new System.Windows.Shapes.Rectangle();
                    bind(addToDispList, FuncConvert.FromAction<double>(radius =>
                        {
                            // One radius rounds both axes of every corner alike.
                            rectangle.RadiusX = radius;
                            rectangle.RadiusY = radius;
                        }), c.Item2);
                    // A Rectangle is already a FrameworkElement, so the binder is invoked on it
                    // without an adapter.
                    containerBinder(addToDispList, dispList, win, c.Item1, content).Invoke(rectangle);
                    return rectangle;
                }
                case CContent.Tags.Ellipse:
                {
                    var c = (CContent.Ellipse)content;
                    var ellipse = new System.Windows.Shapes.Ellipse();
                    // An ellipse has only its container; its size comes from the container's
                    // bindings and its fill from the container background through setBackground.
                    containerBinder(addToDispList, dispList, win, c.Item, content).Invoke(ellipse);
                    return ellipse;
                }
                case CContent.Tags.ContentShape:
                {
                    var c = (CContent.ContentShape)content;
                    // A content shape has no container: it is marked for hit testing by hand, gets
                    // no tooltip, layout or dispose binding, and each value of its animation
                    // subject starts a storyboard of its own.
                    System.Windows.Shapes.Shape shape = shapeToWPF(addToDispList, c.Item1);
                    shape.SetValue(ContentOfElementProperty, content);
                    bind(addToDispList, FuncConvert.FromAction<CShapeAnimation>(a =>
                        beginAnimations(ListModule.OfArray(new[] { animationTimelines(shape, a.Item1, a.Item2, a.Item3, a.Item4, a.Item5, a.Item6, a.Item7) }))), c.Item2);
                    return shape;
                }
                case CContent.Tags.Window:
                    return windowToWPF(addToDispList, dispList, (CContent.Window)content);
                // Any tag not handled above is taken as a WPFElement whose ready-made element is
                // returned as it is; nothing is bound or marked, so hitTest cannot find it.
                default:
                {
                    var c = (CContent.WPFElement)content;
                    return (UIElement)c.Item;
                }
            }
        }

        /// <summary>
        /// The common step of every case with a Container: its WPF element is handed to this,
        /// which binds the container's tooltip and then all its other subjects.
        /// </summary>
        private static FSharpFunc<FrameworkElement, Unit> containerBinder(FSharpFunc<IDisposable, Unit> addToDispList, FSharpRef<FSharpList<IDisposable>> dispList, FSharpOption<CWindow> win, CContainer container, CContent content)
        {
            // The element is not known until a case has built it, so this returns a function that
            // the case calls with it; each call gets its own tooltip subject.
            return FuncConvert.FromAction<FrameworkElement>(element =>
            {
                // Starts with no tooltip.
                var toolTip = new BehaviorSubject<FSharpOption<UIElement>>(null);
                var toolTipDisposable = new SerialDisposable();
                addToDispList.Invoke(toolTipDisposable);
                bind(addToDispList, FuncConvert.FromAction<FSharpOption<Tuple<IObservable<Tuple<string, FSharpOption<string>>>, CContent>>>(tip =>
                    {
                        if (tip == null)
                        {
                            // Setting the serial disposable to null ends the previous tooltip's
                            // subscriptions.
                            toolTipDisposable.Disposable = null;
                            toolTip.OnNext(null);
                        }
                        else
                        {
                            // The tooltip content is built with the same window; only the content
                            // half of the pair becomes an element.
                            Tuple<UIElement, IDisposable> tipElement = toWPF(tip.Value.Item2, win);
                            // Assigning to the serial disposable disposes the one it held, so the
                            // old tooltip's subscriptions end right after the new tooltip is
                            // built.
                            toolTipDisposable.Disposable = tipElement.Item2;
                            toolTip.OnNext(FSharpOption<UIElement>.Some(tipElement.Item1));
                        }
                    }), container.tooltip);
                bindContainerProperties(addToDispList, dispList, win, container, toolTip, element, content);
            });
        }

        /// <summary>
        /// Binds every subject of a Container to a WPF element: layout, look and tooltip from the
        /// container to the element; size, mouse, pen, wheel and load events from the element to
        /// the container; animations; and the functions that reach the native element and hit-test
        /// it.
        /// </summary>
        public static void bindContainerProperties(FSharpFunc<IDisposable, Unit> addToDispList, FSharpRef<FSharpList<IDisposable>> dispList, FSharpOption<CWindow> win, CContainer container, BehaviorSubject<FSharpOption<UIElement>> toolTip, FrameworkElement grid, CContent content)
        {
            // The mark lets hitTest, run from any ancestor, map the WPF element back to this
            // content.
            grid.SetValue(ContentOfElementProperty, content);
            grid.Tag = container.tag;
            // nativeElement is given once here; animations read it back through its Value to find
            // their target element.
            container.nativeElement.OnNext(new GridGetter(grid));
            // The point is taken in this element's own coordinates.
            container.inputHitTest.OnNext(FuncConvert.FromFunc<CrossPlatformUI.Point, FSharpOption<CContent>>(p => hitTest(grid, p)));
            bind(addToDispList, new NameSetter(grid), container.name);
            // A window is sized from desktopWidth and desktopHeight (see windowToWPF), and shown
            // and hidden by its show and hide commands only.
            if (!(grid is System.Windows.Window))
            {
                bind(addToDispList, new WidthSetter2(grid), container.width);
                bind(addToDispList, new HeightSetter(grid), container.height);
                bind(addToDispList, new VisibilitySetter(grid), container.visible);
            }
            bind(addToDispList, FuncConvert.FromAction<CrossPlatformUI.HorizontalAlignment>(a => grid.HorizontalAlignment = toHorizontalAlignment(a)), container.horizontalAlignment);
            bind(addToDispList, FuncConvert.FromAction<CrossPlatformUI.VerticalAlignment>(a => grid.VerticalAlignment = toVerticalAlignment(a)), container.verticalAlignment);
            // The private margin (a stacked child's offset) adds to the margin the model sets.
            bind(addToDispList, new MarginSetter(grid), Observable.CombineLatest(container.margin, container.marginPrivate,
                (m, p) => new Tuple<double, double, double, double>(m.Item1 + p.Item1, m.Item2 + p.Item2, m.Item3 + p.Item3, m.Item4 + p.Item4)));
            bind(addToDispList, FuncConvert.FromAction<FSharpOption<CrossPlatformUI.Color>>(col => setBackground(grid, col)), container.background);
            bind(addToDispList, new OpacitySetter(grid), container.opacity);
            // A render scale other than 1 caches the element as a bitmap drawn at that scale.
            var cache = new BitmapCache();
            var renderScaleSetter = new RenderScaleSetter(cache);
            bind(addToDispList, FuncConvert.FromAction<double>(scale =>
                {
                    // One cache per element: it is attached the first time the scale is other than
                    // 1 and never detached, and every value, 1 included, goes to
                    // renderScaleSetter. Example: 1 leaves CacheMode unset, 2 attaches the cache,
                    // and a later 1 keeps it attached.
                    if (scale != 1.0 && grid.CacheMode == null)
                    {
                        grid.CacheMode = cache;
                    }
                    renderScaleSetter.Invoke(scale);
                }), container.renderScale);
            // None clears the cursor; IBeam gives the text cursor and any other value the hand.
            bind(addToDispList, FuncConvert.FromAction<FSharpOption<CrossPlatformUI.Cursor>>(cur => grid.Cursor = cur == null ? null : (cur.Value.IsIBeam ? Cursors.IBeam : Cursors.Hand)), container.cursor);
            bind(addToDispList, new ClipToBoundsSetter(grid), container.clipToBounds);
            bind(addToDispList, new HitTestVisibleSetter(grid), container.hitTestVisible);
            bind(addToDispList, new ToolTipSetter(grid), toolTip);

            // On each size change the width goes through SizeChangedWidthPublisher, and the actual
            // height is read straight from the element.
            bindEvent(addToDispList, new SizeChangedSubscriber(grid), new SizeChangedUnsubscriber(grid), SizeChangedHandlerFactory.Instance,
                FuncConvert.FromAction<SizeChangedEventArgs>(e =>
                {
                    new SizeChangedWidthPublisher(grid, container).Invoke(e);
                    container.actualHeight.OnNext(grid.ActualHeight);
                }));
            bindEvent(addToDispList, new MouseDownAttacher(grid), new MouseDownDetacher(grid), MouseButtonHandlerFactory.Instance,
                FuncConvert.FromAction<MouseButtonEventArgs>(e => container.mouseDown.OnNext(mouseArgs(grid, e))));
            bindEvent(addToDispList, new MouseDownAttachHandler(grid), new MouseDownDetachHandler(grid), MouseButtonDelegateFactory.Instance,
                FuncConvert.FromAction<MouseButtonEventArgs>(new WindowDragHandler(grid, container).Invoke));
            bindEvent(addToDispList, new MouseUpAttacher(grid), new MouseUpDetacher(grid), MouseButtonCallbackFactory.Instance,
                FuncConvert.FromAction<MouseButtonEventArgs>(e => container.mouseUp.OnNext(mouseArgs(grid, e))));
            bindEvent(addToDispList, new MouseEnterAttacher(grid), new MouseEnterDetacher(grid), MouseEventHandlerFactory.Instance,
                FuncConvert.FromAction<MouseEventArgs>(e => container.mouseEnter.OnNext(mouseArgs(grid, e))));
            bindEvent(addToDispList, new MouseLeaveAttacher(grid), new MouseLeaveDetacher(grid), MouseEventDelegateFactory.Instance,
                FuncConvert.FromAction<MouseEventArgs>(e => container.mouseLeave.OnNext(mouseArgs(grid, e))));
            bindEvent(addToDispList, new MouseMoveAttacher(grid), new MouseMoveDetacher(grid), MouseEventCallbackFactory.Instance,
                FuncConvert.FromAction<MouseEventArgs>(e => container.mouseMove.OnNext(mouseArgs(grid, e))));
            bindEvent(addToDispList, new StylusDownAttacher(grid), new StylusDownDetacher(grid), StylusDownHandlerFactory.Instance,
                FuncConvert.FromAction<StylusDownEventArgs>(e => container.stylusDown.OnNext(stylusArgs(grid, e))));
            bindEvent(addToDispList, new StylusEventWrapper(grid), new StylusUpRemover(grid), StylusEventHandlerFactory.Instance,
                FuncConvert.FromAction<StylusEventArgs>(e => container.stylusUp.OnNext(stylusArgs(grid, e))));
            // Stylus move, enter and leave use plain handlers kept in locals, so the same
            // delegates can be removed on disposal.
            StylusEventHandler stylusMove = (sender, e) => container.stylusMove.OnNext(stylusArgs(grid, e));
            StylusEventHandler stylusEnter = (sender, e) => container.stylusEnter.OnNext(stylusArgs(grid, e));
            StylusEventHandler stylusLeave = (sender, e) => container.stylusLeave.OnNext(stylusArgs(grid, e));
            grid.StylusMove += stylusMove;
            grid.StylusEnter += stylusEnter;
            grid.StylusLeave += stylusLeave;
            addToDispList.Invoke(Disposable.Create(() =>
            {
                grid.StylusMove -= stylusMove;
                grid.StylusEnter -= stylusEnter;
                grid.StylusLeave -= stylusLeave;
            }));
            bindEvent(addToDispList, new MouseWheelAdder(grid), new MouseWheelRemover(grid), MouseWheelEventHandlerFactory.Instance,
                FuncConvert.FromAction<MouseWheelEventArgs>(new MouseWheelSubjectForwarder(container).Invoke));
            bindEvent(addToDispList, new LoadedAdder(grid), new LoadedRemover(grid), RoutedEventHandlerFactory.Instance,
                FuncConvert.FromAction<RoutedEventArgs>(new LoadedSubjectForwarder(container).Invoke));
            // Each animation names its own container, so one request can move several elements;
            // the target comes from that container's nativeElement, and an animation whose
            // function gives None or a non-FrameworkElement yields None and is left out by
            // beginAnimations.
            bind(addToDispList, FuncConvert.FromAction<FSharpList<CAnimation>>(animations =>
                beginAnimations(ListModule.Map(FuncConvert.FromFunc<CAnimation, FSharpOption<FSharpList<Timeline>>>(a =>
                    {
                        // Passing null passes F#'s unit to the getter.
                        FSharpOption<object> target = a.Item1.nativeElement.Value.Invoke(null);
                        return target != null && target.Value is FrameworkElement element
                            ? animationTimelines(element, a.Item2, a.Item3, a.Item4, a.Item5, a.Item6, a.Item7, a.Rest.Item1)
                            : null;
                    }), animations))), container.animate);
            // The model ends the element's subscriptions before it drops the element for good.
            bind(addToDispList, FuncConvert.FromAction<Unit>(u => disposeAll(dispList)), container.dispose);
        }

        private static CrossPlatformUI.MouseArgs mouseArgs(FrameworkElement grid, MouseEventArgs e)
        {
            // Positions are relative to this element; pressed means the left button only, and
            // there are no pen samples.
            System.Windows.Point p = e.GetPosition(grid);
            return new CrossPlatformUI.MouseArgs(new CrossPlatformUI.Point(p.X, p.Y), e.LeftButton == MouseButtonState.Pressed, null, new MouseArgsHandledSetter(e));
        }

        /// <summary>
        /// A pen event, with the pressure of each sample since the last event.
        /// </summary>
        private static CrossPlatformUI.MouseArgs stylusArgs(FrameworkElement grid, StylusEventArgs e)
        {
            // Samples are in this element's coordinates; an event carrying no samples gives an
            // empty array.
            StylusPointCollection points = e.GetStylusPoints(grid);
            var samples = new CrossPlatformUI.StylusPoint[points.Count];
            for (int i = 0; i < samples.Length; i++)
            {
                samples[i] = new CrossPlatformUI.StylusPoint(new CrossPlatformUI.Point(points[i].X, points[i].Y), PressureFactorGetter.Instance.Invoke(points[i]));
            }
            System.Windows.Point p = e.GetPosition(grid);
            // For a pen, pressed means touching the surface, not hovering over it.
            return new CrossPlatformUI.MouseArgs(new CrossPlatformUI.Point(p.X, p.Y), !e.InAir, FSharpOption<CrossPlatformUI.StylusPoint[]>.Some(samples), new StylusArgsHandledSetter(e));
        }

        /// <summary>
        /// The content of the outermost element under the point below the given one, that is of
        /// the child of this element that was hit.
        /// </summary>
        private static FSharpOption<CContent> hitTest(FrameworkElement grid, CrossPlatformUI.Point point)
        {
            // A miss gives null and so None. Walking up from the hit element to this one, each
            // marked element overwrites found, so the last one kept is the marked element nearest
            // this one. Example: this > A (marked) > B (marked) > text that was hit; the walk
            // visits the text, then B, then A, and returns A.
            DependencyObject hit = grid.InputHitTest(new System.Windows.Point(point.X, point.Y)) as DependencyObject;
            CContent found = null;
            while (hit != null && hit != grid)
            {
                if (hit.GetValue(ContentOfElementProperty) is CContent c)
                {
                    found = c;
                }
                // Objects outside the visual tree, such as text runs, have no visual parent, so
                // the logical parent is taken instead.
                hit = hit is Visual ? VisualTreeHelper.GetParent(hit) : LogicalTreeHelper.GetParent(hit);
            }
            return found == null ? null : FSharpOption<CContent>.Some(found);
        }

        /// <summary>
        /// Keeps the children of a panel equal to the contents of the subject, through the
        /// platform-neutral child diff; each child's subscriptions end with the panel's.
        /// </summary>
        private static void bindChildren(FSharpFunc<IDisposable, Unit> addToDispList, FSharpOption<CWindow> win, FSharpFunc<UIElement, Unit> add, FSharpFunc<UIElement, Unit> remove, BehaviorSubject<CContent[]> children)
        {
            // A child later removed from the panel keeps its entry in this list until the list
            // itself is disposed.
            FSharpFunc<CContent, UIElement> absToNative = FuncConvert.FromFunc<CContent, UIElement>(c =>
            {
                Tuple<UIElement, IDisposable> child = toWPF(c, win);
                addToDispList.Invoke(child.Item2);
                return child.Item1;
            });
            // The subscriber itself is added too, so the panel stops following the subject when
            // its list is disposed.
            addToDispList.Invoke(EpicPenUIImplementationUtils.childSubscriber(absToNative, add, remove, false, children));
        }

        /// <summary>
        /// Keeps the single child of an element equal to the content of the subject.
        /// </summary>
        private static void bindChild(FSharpFunc<IDisposable, Unit> addToDispList, FSharpOption<CWindow> win, BehaviorSubject<CContent> child, FSharpFunc<UIElement, Unit> setChild)
        {
            // The serial disposable holds the current child's subscriptions; assigning the next
            // one disposes the previous.
            var childDisposable = new SerialDisposable();
            addToDispList.Invoke(childDisposable);
            bind(addToDispList, FuncConvert.FromAction<CContent>(c =>
            {
                // The new child is built and put in place first, and only then do the old child's
                // subscriptions end.
                Tuple<UIElement, IDisposable> entry = toWPF(c, win);
                setChild.Invoke(entry.Item1);
                childDisposable.Disposable = entry.Item2;
            }), child);
        }

        private static System.Windows.Shapes.Shape shapeToWPF(FSharpFunc<IDisposable, Unit> addToDispList, CrossPlatformUI.Shape shape)
        {
            // A polygon has only a fill and points, with no stroke.
            if (shape is CrossPlatformUI.Shape.Polygon polygonShape)
            {
                var polygon = new System.Windows.Shapes.Polygon();
                bind(addToDispList, FuncConvert.FromAction<CrossPlatformUI.Color>(col => polygon.Fill = colToBrush(col)), polygonShape.Item1);
                bind(addToDispList, FuncConvert.FromAction<CrossPlatformUI.Point[]>(points =>
                    polygon.Points = new PointCollection(ArrayModule.Map(FuncConvert.FromFunc<CrossPlatformUI.Point, System.Windows.Point>(p => new System.Windows.Point(p.X, p.Y)), points))), polygonShape.Item2);
                return polygon;
            }
            // Every other shape is a StrokedShape carrying stroke properties and two point
            // subjects.
            var stroked = (CrossPlatformUI.Shape.StrokedShape)shape;
            CrossPlatformUI.StrokeProperties stroke = stroked.Item1;
            BehaviorSubject<CrossPlatformUI.Point> first = stroked.Item2.Item1;
            BehaviorSubject<CrossPlatformUI.Point> second = stroked.Item2.Item2;
            System.Windows.Shapes.Shape result;
            if (shape is CrossPlatformUI.Shape.Line)
            {
                // A line runs from the first point to the second.
                var line = new System.Windows.Shapes.Line();
                bind(addToDispList, FuncConvert.FromAction<CrossPlatformUI.Point>(p => { line.X1 = p.X; line.Y1 = p.Y; }), first);
                bind(addToDispList, FuncConvert.FromAction<CrossPlatformUI.Point>(p => { line.X2 = p.X; line.Y2 = p.Y; }), second);
                result = line;
            }
            else
            {
                // A rectangle or an ellipse stands at the first point with the second as its size.
                result = shape is CrossPlatformUI.Shape.Rectangle ? new System.Windows.Shapes.Rectangle() : (System.Windows.Shapes.Shape)new System.Windows.Shapes.Ellipse();
                // Top-left alignment makes the margin a plain offset from the parent's top-left
                // corner.
                result.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                result.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                System.Windows.Shapes.Shape placed = result;
                bind(addToDispList, FuncConvert.FromAction<CrossPlatformUI.Point>(p => placed.Margin = new Thickness(p.X, p.Y, 0.0, 0.0)), first);
                // Negative sizes clamp to 0, as WPF refuses a negative Width or Height: a size of
                // (-5, 10) gives width 0 and height 10.
                bind(addToDispList, FuncConvert.FromAction<CrossPlatformUI.Point>(p => { placed.Width = Math.Max(0.0, p.X); placed.Height = Math.Max(0.0, p.Y); }), second);
            }
            System.Windows.Shapes.Shape target = result;
            bind(addToDispList, FuncConvert.FromAction<double>(thickness => target.StrokeThickness = thickness), stroke.thickness);
            bind(addToDispList, FuncConvert.FromAction<CrossPlatformUI.Color>(col => target.Stroke = colToBrush(col)), stroke.color);
            // Rounded gives round caps and joins; otherwise flat caps and mitred joins.
            bind(addToDispList, FuncConvert.FromAction<bool>(rounded =>
                {
                    PenLineCap cap = rounded ? PenLineCap.Round : PenLineCap.Flat;
                    target.StrokeStartLineCap = cap;
                    target.StrokeEndLineCap = cap;
                    target.StrokeDashCap = cap;
                    target.StrokeLineJoin = rounded ? PenLineJoin.Round : PenLineJoin.Miter;
                }), stroke.rounded);
            // WPF reads dash lengths in multiples of the stroke thickness: [2, 1] at thickness 3
            // gives dashes 6 long with gaps of 3.
            bind(addToDispList, FuncConvert.FromAction<double[]>(dash => target.StrokeDashArray = new DoubleCollection(dash)), stroke.dash);
            // Hidden rather than Collapsed, so the shape keeps its layout space while unseen.
            bind(addToDispList, FuncConvert.FromAction<bool>(visible => target.Visibility = visible ? Visibility.Visible : Visibility.Hidden), stroke.visible);
            return result;
        }

        /// <summary>
        /// The timelines of one animation of an element, each aimed at its property: opacity,
        /// width and height directly, the four sides through the margin, and the scale through a
        /// scale transform about the centre. The completion function runs when it ends.
        /// </summary>
        private static FSharpOption<FSharpList<Timeline>> animationTimelines(FrameworkElement element, CrossPlatformUI.AnimationType type, FSharpOption<double> from, double to, FSharpOption<TimeSpan> delay, TimeSpan duration, CrossPlatformUI.AnimationEase ease, FSharpOption<FSharpFunc<Unit, Unit>> complete)
        {
            // Only the exponential ease is mapped, easing out with the given exponent; any other
            // ease leaves no easing function, which plays linearly.
            ExponentialEase easing = ease is CrossPlatformUI.AnimationEase.Expodential exponential
                ? new ExponentialEase { Exponent = exponential.Item, EasingMode = EasingMode.EaseOut }
                : null;
            // No delay means the timeline starts at once.
            TimeSpan beginTime = delay == null ? TimeSpan.Zero : delay.Value;
            if (type.IsScale)
            {
                // An existing unfrozen ScaleTransform is reused, so the scale goes on from its
                // current values; a frozen one, or any other transform, is replaced by a fresh one
                // at 1.
                var scale = element.RenderTransform as ScaleTransform;
                if (scale == null || scale.IsFrozen)
                {
                    scale = new ScaleTransform(1.0, 1.0);
                    element.RenderTransform = scale;
                }
                element.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
                // Two animations from one factory, one for each axis; when from is given, both
                // start at that same value.
                FSharpList<DoubleAnimation> scaleAnimations = ListModule.Initialize(2, new DoubleAnimationFactory(delay, duration, easing));
                DoubleAnimation scaleX = scaleAnimations.Head;
                DoubleAnimation scaleY = scaleAnimations.Tail.Head;
                if (from != null)
                {
                    scaleX.From = from.Value;
                    scaleY.From = from.Value;
                }
                Storyboard.SetTarget(scaleX, element);
                // The path (0).(1) reads RenderTransform and then the ScaleTransform's ScaleX,
                // which is why the element's transform must be a ScaleTransform.
                Storyboard.SetTargetProperty(scaleX, new PropertyPath("(0).(1)", UIElement.RenderTransformProperty, ScaleTransform.ScaleXProperty));
                Storyboard.SetTarget(scaleY, element);
                Storyboard.SetTargetProperty(scaleY, new PropertyPath("(0).(1)", UIElement.RenderTransformProperty, ScaleTransform.ScaleYProperty));
                // Completion is watched on the X animation only, so the completion function runs
                // once, not once per axis.
                bindAnimationCompleted(new DoubleAnimationCompletedAdder(scaleX), new DoubleAnimationCompletedRemover(scaleX), EventArgsHandlerFactory.Instance, new CompletionNotifierAlt(complete));
                return FSharpOption<FSharpList<Timeline>>.Some(FSharpList<Timeline>.Cons(scaleX, FSharpList<Timeline>.Cons(scaleY, FSharpList<Timeline>.Empty)));
            }
            if (type.IsOpacity || type.IsWidth || type.IsHeight)
            {
                // The type picks Opacity, Width or Height.
                DependencyProperty property = type.IsOpacity ? UIElement.OpacityProperty : (type.IsWidth ? FrameworkElement.WidthProperty : FrameworkElement.HeightProperty);
                var animation = new DoubleAnimation(to, new Duration(duration));
                // Without a from value, WPF animates from the property's current value.
                if (from != null)
                {
                    animation.From = from.Value;
                }
                animation.BeginTime = beginTime;
                animation.EasingFunction = easing;
                Storyboard.SetTarget(animation, element);
                Storyboard.SetTargetProperty(animation, new PropertyPath(property));
                bindAnimationCompleted(new CompletedAdder(animation), new CompletedRemover(animation), EventHandlerFactory.Instance, new CompletionNotifier(complete));
                return FSharpOption<FSharpList<Timeline>>.Some(FSharpList<Timeline>.Cons(animation, FSharpList<Timeline>.Empty));
            }
            // Left, Right, Top and Bottom move one side of the margin.
            Thickness margin = element.Margin;
            // The margin is read once, just above, so the three sides not animated hold their
            // values from that moment. Example: margin (5, 10, 0, 0) animated on Top from 0 to 40
            // runs from (5, 0, 0, 0) to (5, 40, 0, 0).
            FSharpFunc<double, Thickness> withSide = FuncConvert.FromFunc<double, Thickness>(v =>
                type.IsLeft ? new Thickness(v, margin.Top, margin.Right, margin.Bottom)
                : type.IsRight ? new Thickness(margin.Left, margin.Top, v, margin.Bottom)
                : type.IsTop ? new Thickness(margin.Left, v, margin.Right, margin.Bottom)
                : new Thickness(margin.Left, margin.Top, margin.Right, v));
            var thicknessAnimation = new ThicknessAnimation(withSide.Invoke(to), new Duration(duration));
            if (from != null)
            {
                thicknessAnimation.From = withSide.Invoke(from.Value);
            }
            thicknessAnimation.BeginTime = beginTime;
            thicknessAnimation.EasingFunction = easing;
            Storyboard.SetTarget(thicknessAnimation, element);
            Storyboard.SetTargetProperty(thicknessAnimation, new PropertyPath(FrameworkElement.MarginProperty));
            bindAnimationCompleted(new ThicknessCompletedAdder(thicknessAnimation), new ThicknessCompletedRemover(thicknessAnimation), EventArgsCallbackFactory.Instance, new CompletionNotifierOptional(complete));
            return FSharpOption<FSharpList<Timeline>>.Some(FSharpList<Timeline>.Cons(thicknessAnimation, FSharpList<Timeline>.Empty));
        }

        /// <summary>
        /// The completion handler of an animation lives as long as the animation, so its
        /// subscription is not kept.
        /// </summary>
        private static void bindAnimationCompleted(FSharpFunc<EventHandler, Unit> add, FSharpFunc<EventHandler, Unit> remove, FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Unit>>, EventHandler> makeHandler, FSharpFunc<EventArgs, Unit> onCompleted)
        {
            robustSubscribe(onCompleted, RuntimeHelpers.CreateEvent(add, remove, makeHandler));
        }

        /// <summary>
        /// Starts the animations of one request together; one whose element is gone is skipped.
        /// </summary>
        private static void beginAnimations(FSharpList<FSharpOption<FSharpList<Timeline>>> timelines)
        {
            var storyboard = new Storyboard();
            // Choose drops the None entries of elements that are gone and Concat flattens the
            // rest, so all timelines share one storyboard and start together; an empty request
            // begins an empty storyboard and nothing moves.
            foreach (Timeline timeline in ListModule.Concat(ListModule.Choose(TimelineListIdentity.Instance, timelines)))
            {
                storyboard.Children.Add(timeline);
            }
            // Begin with no argument works because each timeline carries its own target from
            // Storyboard.SetTarget.
            storyboard.Begin();
        }

        private static UIElement windowToWPF(FSharpFunc<IDisposable, Unit> addToDispList, FSharpRef<FSharpList<IDisposable>> dispList, CContent.Window content)
        {
            // Item1 is the container, Item2 the child subject and Item3 the abstract window.
            CContainer container = content.Item1;
            CWindow win = content.Item3;
            FSharpOption<CWindow> someWin = FSharpOption<CWindow>.Some(win);
            var window = new System.Windows.Window();
            // A borderless window is drawn with transparency, which can only be chosen before it
            // is first shown.
            bool borderless = win.style.Value.IsBorderless;
            // WPF requires WindowStyle None whenever AllowsTransparency is set, so both come from
            // the same flag here, and later style changes apply only to windows without
            // transparency.
            window.AllowsTransparency = borderless;
            window.WindowStyle = borderless ? WindowStyle.None : WindowStyle.SingleBorderWindow;
            // The size is set only by the model, and the place only by the left and top bindings.
            window.ResizeMode = ResizeMode.NoResize;
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Background = Brushes.Transparent;
            // The window's content is a grid holding the content of the abstract window; the
            // UI scale is applied to it as a layout transform.
            var rootGrid = new Grid();
            // Clearing before each add keeps exactly one child in the root grid.
            window.Content = rootGrid;
            bindChild(addToDispList, someWin, content.Item2, FuncConvert.FromAction<UIElement>(e =>
            {
                rootGrid.Children.Clear();
                rootGrid.Children.Add(e);
            }));
            // The window gets the container bindings too, except width, height and visibility (see
            // bindContainerProperties).
            new WindowToElementAdapter(containerBinder(addToDispList, dispList, someWin, container, content)).Invoke(window);

            // UI scale: the renderer is kept at 1:1 pixels and the monitor's scale, read when the
            // window loads and at each WM_DPICHANGED, becomes the window's uiScale.
            var osRecomendedUIScale = new BehaviorSubject<double>(win.uiScale.Value);
            // currentScale starts at the window's present uiScale and is replaced by each new
            // monitor scale.
            var currentScale = new FSharpRef<double>(win.uiScale.Value);
            DpiScaleUpdater dpiScaleUpdater = makeDpiScaleUpdater(window);
            // Null when reflection finds a private member missing; the window then works without
            // the DPI reset.
            if (dpiScaleUpdater != null)
            {
                bindEvent(addToDispList, new AddSourceInitializedHandler(window), new RemoveSourceInitializedHandler(window), PlainEventBridgeFactory.Instance, dpiScaleUpdater);
            }
            // A plain Subject keeps nothing for late subscribers, so the binding below is made
            // before the SourceInitialized hook that is handed this subject.
            var onStartAndDPIChangeSubject = new System.Reactive.Subjects.Subject<Tuple<double, FSharpOption<_RECT>>>();
            bind(addToDispList, new ScaleChangeHandler(win, osRecomendedUIScale, currentScale), onStartAndDPIChangeSubject);
            bindEvent(addToDispList, new SubscribeSourceInitialized(window), new UnsubscribeSourceInitialized(window), EventArgsBridgeFactory.Instance, new DpiHookInstaller(window, onStartAndDPIChangeSubject));
            bindEvent(addToDispList, new AddLoadedHandler(window), new RemoveLoadedHandler(window), RoutedEventBridgeFactory.Instance, new LoadedDpiScaleHandler(win, window, osRecomendedUIScale, currentScale));
            // osRecomendedUIScale is a BehaviorSubject, so binding it pushes its starting value to
            // win.uiScale at once, and every later scale follows.
            bind(addToDispList, new ScaleValuePusher(win.uiScale), osRecomendedUIScale);

            // Place, size, title and look. The window's size in pixels is its container's size
            // times the UI scale, the content being laid out in UI units and scaled.
            bind(addToDispList, FuncConvert.FromAction<Tuple<FSharpOption<double>, double>>(x =>
                {
                    // Example: a width of 300 UI units at scale 1.5 gives a desktop width of 450;
                    // a width of None leaves the desktop width as it was.
                    if (x.Item1 != null)
                    {
                        win.desktopWidth.OnNext(x.Item1.Value * x.Item2);
                    }
                }), ObservableModule.combineLatest(container.width, win.uiScale));
            bind(addToDispList, FuncConvert.FromAction<Tuple<FSharpOption<double>, double>>(x =>
                {
                    if (x.Item1 != null)
                    {
                        win.desktopHeight.OnNext(x.Item1.Value * x.Item2);
                    }
                }), ObservableModule.combineLatest(container.height, win.uiScale));
            // The size is followed from the window's load on (DesktopSizeSubscriber); it is
            // given here too so the window first appears at it.
            window.Width = win.desktopWidth.Value;
            window.Height = win.desktopHeight.Value;
            // DistinctUntilChanged skips repeated values, so the same left given twice does not
            // touch the window again.
            bind(addToDispList, new LeftSetter(window), Observable.DistinctUntilChanged(win.left));
            bind(addToDispList, new TopSetter(window), Observable.DistinctUntilChanged(win.top));
            bindEvent(addToDispList, new LocationChangedAttacher(window), new LocationChangedDetacher(window), LocationChangedHandlerFactory.Instance,
                FuncConvert.FromAction<EventArgs>(e =>
                {
                    new LocationPublisher(win, window).Invoke(e);
                    // The device name of the screen holding most of the window is published with
                    // the new position, which is in WPF units.
                    string screen = System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(window).Handle).DeviceName;
                    win.topLeft.OnNext(new Tuple<CrossPlatformUI.Point, FSharpOption<string>>(new CrossPlatformUI.Point(window.Left, window.Top), FSharpOption<string>.Some(screen)));
                }));
            bindEvent(addToDispList, new WindowLoadedAttacher(window), new WindowLoadedDetacher(window), WindowLoadedHandlerFactory.Instance, new DesktopSizeSubscriber(win, dispList, window, osRecomendedUIScale));
            bindEvent(addToDispList, new RoutedLoadedAttacher(window), new RoutedLoadedDetacher(window), RoutedEventHandlerForwarderFactory.Instance, new OpacityDispatcher(container, window));
            bind(addToDispList, new WindowTitleSetter(window), win.title);
            bind(addToDispList, FuncConvert.FromAction<CrossPlatformUI.Style>(style =>
                {
                    if (!window.AllowsTransparency)
                    {
                        window.WindowStyle = style.IsBorderless ? WindowStyle.None : WindowStyle.SingleBorderWindow;
                    }
                }), win.style);
            bind(addToDispList, FuncConvert.FromAction<bool>(show => window.ShowInTaskbar = show), win.showInTaskbar);
            // A window that is not focusable does not take the focus when it is shown.
            bind(addToDispList, FuncConvert.FromAction<bool>(focusable => window.ShowActivated = focusable), win.focusable);
            FSharpFunc<CrossPlatformUI.Point, CrossPlatformUI.Point> toScreen = FuncConvert.FromFunc<CrossPlatformUI.Point, CrossPlatformUI.Point>(p =>
            {
                // Until the window has a presentation source, PointToScreen and PointFromScreen
                // throw, so points are returned unchanged; after that, points relative to the root
                // grid are converted to and from screen pixels.
                if (PresentationSource.FromVisual(rootGrid) == null)
                {
                    return p;
                }
                System.Windows.Point s = rootGrid.PointToScreen(new System.Windows.Point(p.X, p.Y));
                return new CrossPlatformUI.Point(s.X, s.Y);
            });
            FSharpFunc<CrossPlatformUI.Point, CrossPlatformUI.Point> fromScreen = FuncConvert.FromFunc<CrossPlatformUI.Point, CrossPlatformUI.Point>(p =>
            {
                if (PresentationSource.FromVisual(rootGrid) == null)
                {
                    return p;
                }
                System.Windows.Point s = rootGrid.PointFromScreen(new System.Windows.Point(p.X, p.Y));
                return new CrossPlatformUI.Point(s.X, s.Y);
            });
            // The model receives both conversion functions once; they check for a presentation
            // source at each call.
            win.windowSpaceToScreenSpace.OnNext(toScreen);
            win.screenSpaceToWindowSpace.OnNext(fromScreen);

            // Keyboard: Alt+F4 asks to close; each key down and up, and the keys held, are
            // published as Windows Forms keys.
            bindEvent(addToDispList, new KeyDownAttacher(window), new KeyDownDetacher(window), KeyEventHandlerFactory.Instance, new CloseShortcutHandler(win));
            // Held keys are tracked per window, starting empty with no modifiers; the key-down,
            // key-up and focus trackers share this reference.
            var pressedKeys = new FSharpRef<Tuple<ModifierKeys, Key[]>>(new Tuple<ModifierKeys, Key[]>(ModifierKeys.None, new Key[0]));
            KeyEventHandler keyDown = new KeyDownPublisher(win).Invoke;
            KeyEventHandler keyUp = new KeyUpPublisher(win).Invoke;
            KeyEventHandler keyDownTracker = new KeyDownTracker(win, KeyToFormsKeyConverter.Instance, pressedKeys).Invoke;
            KeyEventHandler keyUpTracker = new KeyUpTracker(win, KeyToFormsKeyConverter.Instance, pressedKeys).Invoke;
            // One tracker serves both focus events, since either change may leave keys recorded
            // that are no longer held.
            KeyboardFocusChangedEventHandler focusTracker = new FocusChangedTracker(win, KeyToFormsKeyConverter.Instance, pressedKeys).Invoke;
            window.KeyDown += keyDown;
            window.KeyUp += keyUp;
            window.KeyDown += keyDownTracker;
            window.KeyUp += keyUpTracker;
            window.GotKeyboardFocus += focusTracker;
            window.LostKeyboardFocus += focusTracker;
            // All six handlers come off together when the list is disposed.
            addToDispList.Invoke(Disposable.Create(() =>
            {
                window.KeyDown -= keyDown;
                window.KeyUp -= keyUp;
                window.KeyDown -= keyDownTracker;
                window.KeyUp -= keyUpTracker;
                window.GotKeyboardFocus -= focusTracker;
                window.LostKeyboardFocus -= focusTracker;
            }));

            // Focus, click-through and top-most.
            bindEvent(addToDispList, new ActivatedAttacher(window), new ActivatedDetacher(window), ActivatedEventHandlerFactory.Instance, FuncConvert.FromAction<EventArgs>(new ActivatedActiveSetter(win).Invoke));
            bindEvent(addToDispList, new DeactivatedSubscriber(window), new DeactivatedUnsubscriber(window), DeactivatedEventHandlerFactory.Instance, FuncConvert.FromAction<EventArgs>(new DeactivatedActiveSetter(win).Invoke));
            // Each window keeps its own setter and extended style: a shared one would write one
            // window's style onto another.
            var setWindowLong = new FSharpRef<FSharpOption<FSharpFunc<Tuple<nint, int, int>, int>>>(null);
            // Both start as None and are handed to the initializer that runs on SourceInitialized,
            // when the window first has a native handle.
            var extendedStyle = new FSharpRef<FSharpOption<int>>(null);
            bindEvent(addToDispList, new SourceInitializedSubscriber(window), new SourceInitializedUnsubscriber(window), SourceInitializedEventHandlerFactory.Instance, new ClickThroughInitializer(win, dispList, window, setWindowLong, extendedStyle));
            // Any mode other than TopMost clears Topmost.
            bind(addToDispList, FuncConvert.FromAction<CrossPlatformUI.TopMostMode>(mode => window.Topmost = mode.IsTopMost), win.topMostMode);
            bind(addToDispList, new TopmostRefresher(win, window), win.updateTopMost);

            // Commands from the model, and the end of the window.
            bind(addToDispList, FuncConvert.FromAction<Unit>(u => window.Show()), win.show);
            // Hiding keeps the window and its bindings alive; only closing ends them.
            bind(addToDispList, FuncConvert.FromAction<Unit>(u => window.Hide()), win.hide);
            bind(addToDispList, new WindowActivator(window), win.activate);
            bind(addToDispList, new WindowCloser(window), win.close);
            bind(addToDispList, new DispatcherInvoker(window), win.dispatch);
            // Declared as null first so the handler can remove itself; it then publishes closed
            // and ends every subscription in the window's list. WPF cannot show a closed window
            // again.
            EventHandler closed = null;
            closed = (sender, e) =>
            {
                window.Closed -= closed;
                win.closed.OnNext(null);
                disposeAll(dispList);
            };
            window.Closed += closed;
            return window;
        }

        /// <summary>
        /// The DPI reset of DpiScaleUpdater reaches into WPF's private render target; where this
        /// framework lacks one of its members, no reset is made.
        /// </summary>
        private static DpiScaleUpdater makeDpiScaleUpdater(System.Windows.Window window)
        {
            // Only private instance members of HwndTarget are searched.
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            Type target = typeof(HwndTarget);
            FieldInfo currentDPIScale = null;
            // The field is matched by a case-insensitive substring of its name; if several match,
            // the last one wins.
            foreach (FieldInfo field in target.GetFields(flags))
            {
                if (field.Name.IndexOf("CurrentDpiScale", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    currentDPIScale = field;
                }
            }
            MethodInfo notify = null, updateWorldTransform = null, updateWindowSettings = null;
            // Methods are matched by exact name and parameter count (one, one and none), which
            // picks out a single overload of each.
            foreach (MethodInfo method in target.GetMethods(flags))
            {
                int parameters = method.GetParameters().Length;
                if (method.Name == "NotifyRendererOfDpiChange" && parameters == 1)
                {
                    notify = method;
                }
                else if (method.Name == "UpdateWorldTransform" && parameters == 1)
                {
                    updateWorldTransform = method;
                }
                else if (method.Name == "UpdateWindowSettings" && parameters == 0)
                {
                    updateWindowSettings = method;
                }
            }
            // If any of the four is missing, null is returned.
            if (currentDPIScale == null || notify == null || updateWorldTransform == null || updateWindowSettings == null)
            {
                return null;
            }
            return new DpiScaleUpdater(window, currentDPIScale, notify, updateWorldTransform, updateWindowSettings);
        }

        private static Tuple<double, double> measureText(string text, string fontFamily, CrossPlatformUI.FontWeight weight, CrossPlatformUI.FontStyle style, double size, bool wrap, FSharpOption<double> maxWidth)
        {
            // Null text is measured as empty; the brush does not affect the size, and pixelsPerDip
            // 1.0 leaves the result in device-independent units.
            var formatted = new FormattedText(text ?? "", CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                new Typeface(new FontFamily(fontFamily), style.IsItalic ? FontStyles.Italic : FontStyles.Normal, toFontWeight(weight), FontStretches.Normal),
                size, Brushes.Black, 1.0);
            // A width limit is applied only when wrapping with a positive maximum; otherwise the
            // text breaks only at the line breaks it contains.
            if (wrap && maxWidth != null && maxWidth.Value > 0.0)
            {
                formatted.MaxTextWidth = maxWidth.Value;
            }
            // Trailing spaces count: "ab " measures wider than "ab", so the size grows as spaces
            // are typed.
            return new Tuple<double, double>(formatted.WidthIncludingTrailingWhitespace, formatted.Height);
        }

        private static System.Windows.FontWeight toFontWeight(CrossPlatformUI.FontWeight weight)
        {
            // Any weight that is neither bold nor semibold maps to Normal.
            return weight.IsBold ? FontWeights.Bold : (weight.IsSemiBold ? FontWeights.SemiBold : FontWeights.Normal);
        }

        private static System.Windows.TextAlignment toTextAlignment(CrossPlatformUI.TextAlignment alignment)
        {
            // Neither centre nor right gives Left.
            return alignment.IsCentre ? System.Windows.TextAlignment.Center : (alignment.IsRight ? System.Windows.TextAlignment.Right : System.Windows.TextAlignment.Left);
        }

        private static System.Windows.VerticalAlignment toVerticalAlignment(CrossPlatformUI.VerticalTextAlignment alignment)
        {
            // Neither top nor bottom gives Center.
            return alignment.IsTop ? System.Windows.VerticalAlignment.Top : (alignment.IsBottom ? System.Windows.VerticalAlignment.Bottom : System.Windows.VerticalAlignment.Center);
        }

        private static System.Windows.VerticalAlignment toVerticalAlignment(CrossPlatformUI.VerticalAlignment alignment)
        {
            // Any other value gives Stretch.
            return alignment.IsTop ? System.Windows.VerticalAlignment.Top
                : alignment.IsCentre ? System.Windows.VerticalAlignment.Center
                : alignment.IsBottom ? System.Windows.VerticalAlignment.Bottom
                : System.Windows.VerticalAlignment.Stretch;
        }

        private static System.Windows.HorizontalAlignment toHorizontalAlignment(CrossPlatformUI.HorizontalAlignment alignment)
        {
            // Any other value gives Stretch.
            return alignment.IsLeft ? System.Windows.HorizontalAlignment.Left
                : alignment.IsCentre ? System.Windows.HorizontalAlignment.Center
                : alignment.IsRight ? System.Windows.HorizontalAlignment.Right
                : System.Windows.HorizontalAlignment.Stretch;
        }

        /// <summary>
        /// None leaves a panel, border, control or shape without a brush (so clicks pass through
        /// it); a window gets a transparent one.
        /// </summary>
        private static void setBackground(FrameworkElement element, FSharpOption<CrossPlatformUI.Color> color)
        {
            Brush brush = color == null ? null : colToBrush(color.Value);
            // Window comes first because a window is also a Control; the Control case then covers
            // the other controls, such as text boxes, combo boxes and scroll viewers. An element
            // matching no case, such as an Image or a MediaElement, keeps its background
            // unchanged.
            switch (element)
            {
                case System.Windows.Window window:
                    window.Background = brush ?? Brushes.Transparent;
                    break;
                case Panel panel:
                    panel.Background = brush;
                    break;
                case System.Windows.Controls.Border border:
                    border.Background = brush;
                    break;
                case Control control:
                    control.Background = brush;
                    break;
                case System.Windows.Shapes.Shape shape:
                    shape.Fill = brush;
                    break;
                case System.Windows.Controls.TextBlock textBlock:
                    textBlock.Background = brush;
                    break;
            }
        }
    }
}
