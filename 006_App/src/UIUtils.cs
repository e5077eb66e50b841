/*
 * Static helpers connect reactive streams to a cross-platform UI layer: language-dependent text
 * lookup, mouse-driven button state, image buttons, check boxes, radio buttons, delayed calls and
 * theme colours. Most helpers seed a BehaviorSubject and feed it from element events through
 * robustSubscribe, so a new subscriber gets the current value at once and each later event pushes
 * an update. ButtonState is the shared three-case state built by UIElementToButtonsStateObv;
 * imageToButton uses it to pick a bitmap, and the check box and radio helpers use it to pick a
 * background colour. C# lambdas become F# functions through FSharpFunc.FromConverter, and a null
 * return serves as the F# unit value.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using LangText = Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>;

public static class UIUtils
{
    /// <summary>
    /// Read from the current theme on every access, so each caller sees the theme as it is at that
    /// moment.
    /// </summary>
    internal static string[] BackgroundImages => App.Settings.Theme.ResourceNames;

    internal static string[] BackgroundImagesHighRes => App.Settings.Theme.SourceNames;

    /// <summary>
    /// Adapts an Action to an F# function for the F# subscribe helpers; the null return is how unit
    /// is represented at run time.
    /// </summary>
    private static FSharpFunc<T, Unit> ToFunc<T>(Action<T> action) =>
        FSharpFunc<T, Unit>.FromConverter(x =>
        {
            action(x);
            return null;
        });

    /// <summary>
    /// The Normal state gets an opaque grey with channels at 184. Hover and MouseDown both get the
    /// lighter grey at 204.
    /// </summary>
    private static CrossPlatformUI.Color HoverBackground(ButtonState state) =>
        state.IsNormal
            ? new CrossPlatformUI.Color(255, 184, 184, 184)
            : new CrossPlatformUI.Color(255, 204, 204, 204);

    /// <summary>
    /// Each language the subject emits becomes a lookup function bound to that language, which
    /// calls UIStrings.getString. Because the source is a BehaviorSubject, a subscriber gets a
    /// function for the current language straight away.
    /// </summary>
    public static IObservable<FSharpFunc<LangText, string>> langMap(BehaviorSubject<ViewModel.Lang> lang) =>
        global::FSharp.Control.Reactive.ObservableModule.map(
            FSharpFunc<ViewModel.Lang, FSharpFunc<LangText, string>>.FromConverter(
                l => FSharpFunc<LangText, string>.FromConverter(o => UIStrings.getString(l, o))),
            lang);

    /// <summary>
    /// Runs func with the text lookup of the current language at once, and again on every change of
    /// language.
    /// </summary>
    public static IDisposable langSubscribe(FSharpFunc<FSharpFunc<LangText, string>, Unit> func, BehaviorSubject<ViewModel.Lang> lang) =>
        EpicPenCommonUtils.Utils.robustSubscribe(func, langMap(lang));

    /// <summary>
    /// Forwards unchanged; the threading behaviour is whatever
    /// EpicPenCommonUtils.Utils.subscribeOnThread does.
    /// </summary>
    public static IDisposable subscribeOnThread<T>(FSharpFunc<T, Unit> func, IObservable<T> obv) =>
        EpicPenCommonUtils.Utils.subscribeOnThread(func, obv);

    /// <summary>
    /// Pass-through to the ViewModel colour conversion; absColToVMCol below is its counterpart.
    /// </summary>
    public static CrossPlatformUI.Color vmColToAbsCol(ViewModel.Color color) => ViewModel.Utils.VMColorToCPColor(color);

    public static ViewModel.Color absColToVMCol(CrossPlatformUI.Color color) => ViewModel.Utils.CPColorToVMColor(color);

    /// <summary>
    /// Emits the text in the current language, then emits again whenever the language subject
    /// changes.
    /// </summary>
    public static IObservable<string> textToString(BehaviorSubject<ViewModel.Lang> lang, LangText text) =>
        global::FSharp.Control.Reactive.ObservableModule.map(
            FSharpFunc<FSharpFunc<LangText, string>, string>.FromConverter(getString => getString.Invoke(text)),
            langMap(lang));

    /// <summary>
    /// Turns pointer events on an element into a state stream that starts at Normal. Example:
    /// enter, press, release, leave yields Hover, MouseDown, Hover, Normal.
    /// </summary>
    public static BehaviorSubject<ButtonState> UIElementToButtonsStateObv<Key, NativeBitmapImage>(CrossPlatformUI.Container<Key, NativeBitmapImage> elem)
    {
        var obv = new BehaviorSubject<ButtonState>(ButtonState.Normal);
        CommonExtensions.AddToObservable(elem.mouseEnter, ToFunc<CrossPlatformUI.MouseArgs>(_ => obv.OnNext(ButtonState.Hover)));
        CommonExtensions.AddToObservable(elem.mouseLeave, ToFunc<CrossPlatformUI.MouseArgs>(_ => obv.OnNext(ButtonState.Normal)));
        CommonExtensions.AddToObservable(elem.mouseDown, ToFunc<CrossPlatformUI.MouseArgs>(_ => obv.OnNext(ButtonState.MouseDown)));
        // A stylus press counts the same as a mouse press.
        CommonExtensions.AddToObservable(elem.stylusDown, ToFunc<CrossPlatformUI.MouseArgs>(_ => obv.OnNext(ButtonState.MouseDown)));
        // Release returns to Hover, not Normal, because the pointer is still over the element.
        CommonExtensions.AddToObservable(elem.mouseUp, ToFunc<CrossPlatformUI.MouseArgs>(_ => obv.OnNext(ButtonState.Hover)));
        return obv;
    }

    /// <summary>
    /// The flag is fixed when the selector is made: true picks the first item of the pair and false
    /// picks the second.
    /// </summary>
    internal static FSharpFunc<Tuple<b, b>, b> CreateHighResSelector<b>(bool isHighRes) =>
        FSharpFunc<Tuple<b, b>, b>.FromConverter(choices => isHighRes ? choices.Item1 : choices.Item2);

    /// <summary>
    /// Before calling func for a new value, this disposes every disposable that the previous call
    /// returned, so only the latest set stays alive. The list starts empty, so the first value
    /// disposes nothing. The closure captures dispList, and the last list stays in place until
    /// another value arrives.
    /// </summary>
    public static IDisposable subscribeAndDispose<T>(FSharpFunc<T, FSharpList<IDisposable>> func, IObservable<T> obv)
    {
        FSharpList<IDisposable> dispList = FSharpList<IDisposable>.Empty;
        return EpicPenCommonUtils.Utils.robustSubscribe(ToFunc<T>(o =>
        {
            foreach (IDisposable disposable in dispList)
            {
                disposable.Dispose();
            }
            dispList = func.Invoke(o);
        }), obv);
    }

    /// <summary>
    /// Builds a hand-cursor image whose bitmap follows pointer state, selection and an optional
    /// marketing overlay. It adds the image, and optionally a small lock dot, to gridChildren. It
    /// returns the grid the caller passed in, not the image.
    /// </summary>
    public static CrossPlatformUI.Container<Key, NativeBitmapImage> imageToButton<Key, NativeBitmapImage>(
        CrossPlatformUI.BitmapImage<NativeBitmapImage> normal,
        CrossPlatformUI.BitmapImage<NativeBitmapImage> hover,
        CrossPlatformUI.BitmapImage<NativeBitmapImage> mouseDown,
        CrossPlatformUI.BitmapImage<NativeBitmapImage> select,
        FSharpOption<Tuple<CrossPlatformUI.BitmapImage<NativeBitmapImage>, IObservable<bool>, IObservable<bool>, CrossPlatformUI.Color, double>> proMarketing,
        IObservable<bool> selected,
        FSharpOption<BehaviorSubject<bool>> isHovering,
        FSharpFunc<IDisposable, Unit> handleDisp,
        IObservable<bool> useHighRes,
        CrossPlatformUI.Container<Key, NativeBitmapImage> grid,
        BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> gridChildren)
    {
        CrossPlatformUI.Container<Key, NativeBitmapImage> image = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
        // Seeded with the normal bitmap so the image has content before the combined stream first
        // fires.
        var imageBitmap = new BehaviorSubject<FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>>(
            FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>.Some(normal));
        image.cursor.OnNext(FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand));
        BehaviorSubject<ButtonState> buttonState = UIElementToButtonsStateObv(image);

        // A null option is F# None, in which case a private subject is used. A caller-supplied
        // subject is overwritten on every state change by the next line.
        BehaviorSubject<bool> hovering = isHovering == null ? new BehaviorSubject<bool>(false) : isHovering.Value;
        EpicPenCommonUtils.Utils.robustSubscribe(ToFunc<ButtonState>(state => hovering.OnNext(state.IsHover)), buttonState);

        IObservable<FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>> marketImage;
        if (proMarketing == null)
        {
            // Emitting None once keeps combineLatest from stalling, since it waits for every
            // source to produce a value.
            marketImage = new BehaviorSubject<FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>>(null);
        }
        else
        {
            CrossPlatformUI.BitmapImage<NativeBitmapImage> marketImg = proMarketing.Value.Item1;
            // Maps the show flag to Some marketing image when true, and to None when false.
            marketImage = global::FSharp.Control.Reactive.ObservableModule.map(
                FSharpFunc<bool, FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>>.FromConverter(
                    show => show ? FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>.Some(marketImg) : null),
                proMarketing.Value.Item2);
        }

        IObservable<bool> showMarket = proMarketing == null ? new BehaviorSubject<bool>(false) : proMarketing.Value.Item2;

        // The nesting follows the combineLatest order below: (showMarket, (marketImage,
        // (useHighRes, (hovering, (selected, buttonState))))).
        var updateImage = ToFunc<Tuple<bool, Tuple<FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>, Tuple<bool, Tuple<bool, Tuple<bool, ButtonState>>>>>>(args =>
        {
            FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>> market = args.Item2.Item1;
            bool isHover = args.Item2.Item2.Item2.Item1;
            bool isSelected = args.Item2.Item2.Item2.Item2.Item1;
            ButtonState state = args.Item2.Item2.Item2.Item2.Item2;

            CrossPlatformUI.BitmapImage<NativeBitmapImage> bitmap;
            // Priority runs marketing image, then hovering, then press, then hover state, then
            // rest. Selection swaps hover or normal for the select bitmap but never overrides
            // mouseDown. Example: while selected, pressing shows mouseDown and releasing shows
            // select again.
            if (market != null)
            {
                bitmap = market.Value;
            }
            else if (isHover)
            {
                bitmap = isSelected ? select : hover;
            }
            else if (state.IsMouseDown)
            {
                bitmap = mouseDown;
            }
            else if (state.IsHover)
            {
                bitmap = isSelected ? select : hover;
            }
            else
            {
                bitmap = isSelected ? select : normal;
            }
            imageBitmap.OnNext(FSharpOption<CrossPlatformUI.BitmapImage<NativeBitmapImage>>.Some(bitmap));
        });

        // The subscription is handed to handleDisp so the caller owns its lifetime.
        // DistinctUntilChanged stops repeated hover values from redrawing the bitmap.
        handleDisp.Invoke(EpicPenCommonUtils.Utils.robustSubscribe(updateImage,
            global::FSharp.Control.Reactive.ObservableModule.combineLatest(showMarket,
                global::FSharp.Control.Reactive.ObservableModule.combineLatest(marketImage,
                    global::FSharp.Control.Reactive.ObservableModule.combineLatest(useHighRes,
                        global::FSharp.Control.Reactive.ObservableModule.combineLatest(hovering.DistinctUntilChanged(),
                            global::FSharp.Control.Reactive.ObservableModule.combineLatest(selected, buttonState)))))));

        // The image is added before the lock dot, so it comes earlier in the children array.
        CrossPlatformUI.addChild(gridChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewImage(image, imageBitmap));

        if (proMarketing != null)
        {
            IObservable<bool> marketShown = proMarketing.Value.Item2;
            IObservable<bool> lockShown = proMarketing.Value.Item3;
            double offset = proMarketing.Value.Item5;
            CrossPlatformUI.Color color = proMarketing.Value.Item4;

            // An 8×8 ellipse in the theme colour sits at the top left with a left margin of 22
            // minus the offset. For example, an offset of 4 gives a margin of 18. It is not
            // hit-test visible, so clicks reach the image beneath it.
            CrossPlatformUI.Container<Key, NativeBitmapImage> lockIcon = CrossPlatformUI.createNewContainer<Key, NativeBitmapImage>();
            lockIcon.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(color));
            lockIcon.width.OnNext(FSharpOption<double>.Some(8.0));
            lockIcon.height.OnNext(FSharpOption<double>.Some(8.0));
            lockIcon.margin.OnNext(Tuple.Create(22.0 - offset, 2.0, 0.0, 0.0));
            lockIcon.verticalAlignment.OnNext(CrossPlatformUI.VerticalAlignment.Top);
            lockIcon.horizontalAlignment.OnNext(CrossPlatformUI.HorizontalAlignment.Left);
            lockIcon.hitTestVisible.OnNext(false);
            CrossPlatformUI.addChild(gridChildren, CrossPlatformUI.Content<Key, NativeBitmapImage>.NewEllipse(lockIcon));

            // The dot shows only while the lock stream is true and the marketing image is not
            // shown. Updates are marshalled to the SynchronizationContext that was current when
            // imageToButton ran.
            EpicPenCommonUtils.Utils.robustSubscribe(
                ToFunc<Tuple<bool, bool>>(args => lockIcon.visible.OnNext(args.Item2 && !args.Item1)),
                global::FSharp.Control.Reactive.ObservableModule.combineLatest(marketShown, lockShown)
                    .ObserveOn(SynchronizationContext.Current));
        }
        return grid;
    }

    /// <summary>
    /// Hover on either the box or its label shades the box, and a mouse-up on either toggles the
    /// value. The two state streams are merged, so the box takes the colour of whichever element
    /// reported last.
    /// </summary>
    public static void createCheckBox<Key, NativeBitmapImage>(
        CrossPlatformUI.Container<Key, NativeBitmapImage> textBlockContainer,
        CrossPlatformUI.TextBlock textBlock,
        CrossPlatformUI.Container<Key, NativeBitmapImage> checkBoxGrid,
        BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> checkBoxGridChildren,
        BehaviorSubject<bool> boolVal,
        bool flipVal)
    {
        EpicPenCommonUtils.Utils.robustSubscribe(
            ToFunc<ButtonState>(state => checkBoxGrid.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(HoverBackground(state)))),
            UIElementToButtonsStateObv(checkBoxGrid).Merge(UIElementToButtonsStateObv(textBlockContainer)));

        // Toggles by reading the subject's current Value and pushing its negation, for example
        // true becomes false.
        EpicPenCommonUtils.Utils.robustSubscribe(
            ToFunc<CrossPlatformUI.MouseArgs>(_ => boolVal.OnNext(!boolVal.Value)),
            checkBoxGrid.mouseUp.Merge(textBlockContainer.mouseUp));
    }

    /// <summary>
    /// Finds the first TextBlock and the first Grid among the children. LINQ First throws
    /// InvalidOperationException if either is missing. It then wires them the same way as
    /// createCheckBox.
    /// </summary>
    public static void createCheckBox2<Key, NativeBitmapImage>(
        CrossPlatformUI.Container<Key, NativeBitmapImage> grid,
        BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> gridCildren,
        BehaviorSubject<bool> boolVal,
        bool flipVal)
    {
        var textBlock = (CrossPlatformUI.Content<Key, NativeBitmapImage>.TextBlock)gridCildren.Value.First(c => c.IsTextBlock);
        CrossPlatformUI.Container<Key, NativeBitmapImage> textBlockContainer = textBlock.Item1;

        var checkBox = (CrossPlatformUI.Content<Key, NativeBitmapImage>.Grid)gridCildren.Value.First(c => c.IsGrid);
        CrossPlatformUI.Container<Key, NativeBitmapImage> checkBoxGrid = checkBox.Item1;

        EpicPenCommonUtils.Utils.robustSubscribe(
            ToFunc<ButtonState>(state => checkBoxGrid.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(HoverBackground(state)))),
            UIElementToButtonsStateObv(checkBoxGrid).Merge(UIElementToButtonsStateObv(textBlockContainer)));

        EpicPenCommonUtils.Utils.robustSubscribe(
            ToFunc<CrossPlatformUI.MouseArgs>(_ => boolVal.OnNext(!boolVal.Value)),
            checkBoxGrid.mouseUp.Merge(textBlockContainer.mouseUp));
    }

    /// <summary>
    /// Looks up the label, the first Grid and the first Ellipse inside that grid. Hover shades the
    /// ellipse, and a mouse-up on the grid or label pushes value into valObv. Clicking an already
    /// chosen option pushes the same value again.
    /// </summary>
    public static void createRadioButton<Key, NativeBitmapImage, T>(
        CrossPlatformUI.Container<Key, NativeBitmapImage> grid,
        BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> gridChildren,
        T value,
        BehaviorSubject<T> valObv)
    {
        var textBlock = (CrossPlatformUI.Content<Key, NativeBitmapImage>.TextBlock)gridChildren.Value.First(c => c.IsTextBlock);
        CrossPlatformUI.Container<Key, NativeBitmapImage> textBlockContainer = textBlock.Item1;

        var radioGrid = (CrossPlatformUI.Content<Key, NativeBitmapImage>.Grid)gridChildren.Value.First(c => c.IsGrid);
        CrossPlatformUI.Container<Key, NativeBitmapImage> radioContainer = radioGrid.Item1;
        BehaviorSubject<CrossPlatformUI.Content<Key, NativeBitmapImage>[]> radioChildren = radioGrid.Item2;

        var ellipse = (CrossPlatformUI.Content<Key, NativeBitmapImage>.Ellipse)radioChildren.Value.First(c => c.IsEllipse);
        CrossPlatformUI.Container<Key, NativeBitmapImage> bigCircle = ellipse.Item;

        EpicPenCommonUtils.Utils.robustSubscribe(
            ToFunc<ButtonState>(state => bigCircle.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(HoverBackground(state)))),
            UIElementToButtonsStateObv(radioContainer).Merge(UIElementToButtonsStateObv(textBlockContainer)));

        EpicPenCommonUtils.Utils.robustSubscribe(
            ToFunc<CrossPlatformUI.MouseArgs>(_ => valObv.OnNext(value)),
            radioContainer.mouseUp.Merge(textBlockContainer.mouseUp));
    }

    /// <summary>
    /// Calls func after delay milliseconds without blocking the caller. The call runs on the
    /// SynchronizationContext that was current when delayFunc was called.
    /// </summary>
    public static void delayFunc(int delay, FSharpFunc<Unit, Unit> func)
    {
        // Must be captured before the async starts, because after the sleep the work resumes off
        // the calling thread.
        SynchronizationContext context = SynchronizationContext.Current;
        FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
        FSharpAsync<Unit> work = builder.Delay(FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(start =>
            builder.Bind(FSharpAsync.Sleep(delay), FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(slept =>
                builder.Bind(FSharpAsync.SwitchToContext(context), FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(switched =>
                {
                    func.Invoke(null);
                    return builder.Zero();
                }))))));
        // A null cancellation token is F# None, so the work uses the default token.
        FSharpAsync.Start(work, null);
    }

    /// <summary>
    /// Academic is checked first, then Business; any other licence type maps to "Personal".
    /// </summary>
    public static string licenceTypeToStr(ViewModel.LicenceType licenceType)
    {
        if (licenceType.IsAcedemic)
        {
            return "Acedemic";
        }
        if (licenceType.IsBusiness)
        {
            return "Business";
        }
        return "Personal";
    }

    /// <summary>
    /// The returned function ignores its argument and writes nothing, unlike TraceWriter.
    /// </summary>
    public static FSharpFunc<a, Unit> trace<a>() =>
        FSharpFunc<a, Unit>.FromConverter(str => null);

    /// <summary>
    /// Writes each string it is given to the trace log.
    /// </summary>
    [Serializable]
    internal sealed class TraceWriter : FSharpFunc<string, Unit>
    {
        /// <summary>
        /// A single shared instance, so callers need not allocate their own writer.
        /// </summary>
        internal static readonly TraceWriter TraceInstance = new TraceWriter();

        public override Unit Invoke(string str)
        {
            EpicPenCommonUtils.Utils.trace(str);
            return null;
        }
    }

    /// <summary>
    /// Read from the theme on each access, like the other theme-backed members.
    /// </summary>
    public static CrossPlatformUI.AnimationEase animationEase => App.Settings.Theme.ExponentialEase;

    /// <summary>
    /// A closed three-case union whose cases are told apart by Tag: Normal 0, Hover 1, MouseDown 2.
    /// Equality, hashing and ordering all rest on Tag alone.
    /// </summary>
    public sealed class ButtonState : IEquatable<ButtonState>, IStructuralEquatable, IComparable<ButtonState>, IComparable, IStructuralComparable
    {
        public static class Tags
        {
            public const int Normal = 0;
            public const int Hover = 1;
            public const int MouseDown = 2;
        }

        /// <summary>
        /// Cached singletons returned by the static properties. Any other instance with the same
        /// tag still compares equal.
        /// </summary>
        private static readonly ButtonState normal = new ButtonState(0);
        private static readonly ButtonState hover = new ButtonState(1);
        private static readonly ButtonState mouseDown = new ButtonState(2);

        internal ButtonState(int tag)
        {
            Tag = tag;
        }

        public static ButtonState Normal => normal;

        public bool IsNormal => Tag == 0;

        public static ButtonState Hover => hover;

        public bool IsHover => Tag == 1;

        public static ButtonState MouseDown => mouseDown;

        public bool IsMouseDown => Tag == 2;

        public int Tag { get; }

        public override string ToString()
        {
            if (IsHover)
            {
                return "Hover";
            }
            if (IsMouseDown)
            {
                return "MouseDown";
            }
            return "Normal";
        }

        /// <summary>
        /// A null argument sorts below this instance. Otherwise the result is the tag difference,
        /// for example MouseDown against Normal gives 2.
        /// </summary>
        public int CompareTo(ButtonState obj) => obj == null ? 1 : Tag - obj.Tag;

        /// <summary>
        /// The cast throws InvalidCastException for any object that is not a ButtonState.
        /// </summary>
        public int CompareTo(object obj) => CompareTo((ButtonState)obj);

        /// <summary>
        /// The comparer is ignored; ordering is by tag only.
        /// </summary>
        public int CompareTo(object obj, IComparer comp) => CompareTo((ButtonState)obj);

        /// <summary>
        /// The comparer is ignored; the hash is the tag, consistent with Equals.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp) => Tag;

        public override int GetHashCode() => Tag;

        /// <summary>
        /// Through the as cast, any object that is not a ButtonState compares unequal.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) => Equals(obj as ButtonState);

        public bool Equals(ButtonState obj) => obj != null && Tag == obj.Tag;

        public override bool Equals(object obj) => Equals(obj as ButtonState);
    }

    /// <summary>
    /// Named colours that read the current theme on each access. toCol takes its channels in alpha,
    /// red, green, blue order.
    /// </summary>
    public static class UIColors
    {
        public static CrossPlatformUI.Color toCol(byte a, byte r, byte g, byte b) => new CrossPlatformUI.Color(a, r, g, b);

        public static CrossPlatformUI.Color yellow => App.Settings.Theme.Ivory;

        public static CrossPlatformUI.Color magenta => App.Settings.Theme.Pink;

        public static CrossPlatformUI.Color cyan => App.Settings.Theme.SkyBlue;

        public static CrossPlatformUI.Color gray => App.Settings.Theme.LightGray;

        public static CrossPlatformUI.Color green => App.Settings.Theme.Green;

        public static CrossPlatformUI.Color red => App.Settings.Theme.Red;

        public static CrossPlatformUI.Color darkGray => App.Settings.Theme.Gray;

        public static CrossPlatformUI.Color veryDarkGray => App.Settings.Theme.DarkGray;

        public static CrossPlatformUI.Color nearBlack => App.Settings.Theme.Charcoal;

        public static CrossPlatformUI.Color veryNearBlack => App.Settings.Theme.NearBlack;

        public static CrossPlatformUI.Color black => App.Settings.Theme.Black;

        public static CrossPlatformUI.Color white => App.Settings.Theme.White;

        public static CrossPlatformUI.Color veryLightGray => App.Settings.Theme.SmokeWhite;
    }
}
