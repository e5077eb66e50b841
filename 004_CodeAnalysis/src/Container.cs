/*
 * Declares the observable records that describe a screen: Container holds any element's layout,
 * style and input, and Window, TextBox and ComboBox hold the state of those kinds. Almost every
 * field is an Rx subject that the constructor stores by reference. A BehaviorSubject holds state
 * and replays its latest value to each new subscriber, while a plain Subject carries events that
 * only current subscribers see. Screen code and the native side communicate by pushing into and
 * subscribing to these shared subjects. Equality and hashing follow the F# record pattern, with
 * subjects compared by identity.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

public static partial class CrossPlatformUI
{
    /// <summary>
    /// Layout, style and input of one element of a screen. Every property is a subject: the screen's
    /// code pushes values in, and the native side pushes input and layout results back.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Container<Key, NativeBitmapImage> : IEquatable<Container<Key, NativeBitmapImage>>, IStructuralEquatable
    {
        /// <summary>
        /// The fields are internal and can be assigned, but in this file only the constructor sets
        /// them; what changes over time is the value inside each subject, not the field.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<FSharpOption<string>> _name;
        /// <summary>
        /// A plain bool, not a subject: whether the element is a border is set at construction, and
        /// nobody can subscribe to changes of it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _isBorder;
        /// <summary>
        /// F# None is null at runtime, so the current value of this subject can be null rather than
        /// an option object.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<FSharpOption<double>> _width;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<FSharpOption<double>> _height;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<HorizontalAlignment> _horizontalAlignment;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<VerticalAlignment> _verticalAlignment;
        /// <summary>
        /// The tuple inside compares by value, but the record compares the subject that holds it by
        /// identity, so pushing an equal margin into a different subject makes the records unequal.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<Tuple<double, double, double, double>> _margin;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<Tuple<double, double, double, double>> _marginPrivate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<FSharpOption<Color>> _background;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<double> _opacity;
        /// <summary>
        /// A new subscriber first gets the initial value that the creator gave this
        /// BehaviorSubject, and sees the laid-out size only after the native side pushes it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<double> _actualWidth;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<double> _actualHeight;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<double> _renderScale;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<FSharpOption<Cursor>> _cursor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<bool> _visible;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<bool> _clipToBounds;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<bool> _hitTestVisible;
        /// <summary>
        /// The text is its own observable inside the option, so the tooltip's text can change while
        /// the same content stays attached, without a new push into this subject.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<FSharpOption<Tuple<IObservable<Tuple<string, FSharpOption<string>>>, Content<Key, NativeBitmapImage>>>> _tooltip;
        /// <summary>
        /// A plain string, compared and hashed by its text, unlike the subjects around it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _tag;
        /// <summary>
        /// Input events use plain Subjects: a subscriber receives only the events raised after it
        /// subscribes, never the last one before.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<MouseArgs> _mouseDown;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<MouseArgs> _mouseUp;
        /// <summary>
        /// OnNext calls every subscriber in turn on the pushing thread before it returns, so slow
        /// work in a move handler holds up whoever raises the next move.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<MouseArgs> _mouseMove;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<MouseArgs> _mouseEnter;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<MouseArgs> _mouseLeave;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<double> _mouseWheel;
        /// <summary>
        /// Stylus input has its own subjects apart from the mouse ones, so code that wants both
        /// kinds subscribes to each.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<MouseArgs> _stylusDown;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<MouseArgs> _stylusUp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<MouseArgs> _stylusMove;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<MouseArgs> _stylusEnter;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<MouseArgs> _stylusLeave;
        /// <summary>
        /// Subject&lt;Unit&gt; carries no data; a subscriber added after the element has loaded
        /// never receives this event.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<Unit> _loaded;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<Unit> _dispose;
        /// <summary>
        /// One push can start several animations at once, and each tuple names its own target
        /// container, which the type allows to be another element. The callback sits in a one-item
        /// Tuple because a System.Tuple holds at most seven items directly and nests the rest in an
        /// eighth.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>> _animate;
        /// <summary>
        /// A function rather than the element itself, so the lookup happens at each call, and its
        /// option result can be None.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<FSharpFunc<Unit, FSharpOption<object>>> _nativeElement;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<bool> _dragWindowOnMouseDown;
        /// <summary>
        /// Pushing a new function replaces hit testing for every later caller that reads Value;
        /// callers that kept an old function go on using it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<FSharpFunc<Point, FSharpOption<Content<Key, NativeBitmapImage>>>> _inputHitTest;

        /// <summary>
        /// Looked up by name in the screens' element maps.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public BehaviorSubject<FSharpOption<string>> name => _name;

        /// <summary>
        /// True for the container of a Border, whose child sits inside the border's thickness.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public bool isBorder => _isBorder;

        /// <summary>
        /// None sizes the element to its content or its alignment.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public BehaviorSubject<FSharpOption<double>> width => _width;

        /// <summary>
        /// Like every property of these records, this returns the stored subject itself: OnNext on
        /// it reaches all the record's subscribers, and Value reads the latest height.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public BehaviorSubject<FSharpOption<double>> height => _height;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public BehaviorSubject<HorizontalAlignment> horizontalAlignment => _horizontalAlignment;

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public BehaviorSubject<VerticalAlignment> verticalAlignment => _verticalAlignment;

        /// <summary>
        /// Left, top, right, bottom.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 6)]
        public BehaviorSubject<Tuple<double, double, double, double>> margin => _margin;

        /// <summary>
        /// A margin that layout helpers (such as a stack of children) own, apart from the screen's margin.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 7)]
        public BehaviorSubject<Tuple<double, double, double, double>> marginPrivate => _marginPrivate;

        /// <summary>
        /// None leaves the element see-through and lets clicks pass to what is below.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 8)]
        public BehaviorSubject<FSharpOption<Color>> background => _background;

        /// <summary>
        /// No range is enforced here; any double pushed is passed on as it is.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 9)]
        public BehaviorSubject<double> opacity => _opacity;

        /// <summary>
        /// Pushed by the native side after layout.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 10)]
        public BehaviorSubject<double> actualWidth => _actualWidth;

        /// <summary>
        /// Pushed by the native side after layout.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 11)]
        public BehaviorSubject<double> actualHeight => _actualHeight;

        /// <summary>
        /// Scale at which the native side caches the element's bitmap.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 12)]
        public BehaviorSubject<double> renderScale => _renderScale;

        [CompilationMapping(SourceConstructFlags.Field, 13)]
        public BehaviorSubject<FSharpOption<Cursor>> cursor => _cursor;

        [CompilationMapping(SourceConstructFlags.Field, 14)]
        public BehaviorSubject<bool> visible => _visible;

        [CompilationMapping(SourceConstructFlags.Field, 15)]
        public BehaviorSubject<bool> clipToBounds => _clipToBounds;

        /// <summary>
        /// Nothing in this record links visible, clipToBounds and hitTestVisible; each one is
        /// pushed and read on its own.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 16)]
        public BehaviorSubject<bool> hitTestVisible => _hitTestVisible;

        /// <summary>
        /// The tooltip's text (with an optional hotkey text) and the content it is shown beside.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 17)]
        public BehaviorSubject<FSharpOption<Tuple<IObservable<Tuple<string, FSharpOption<string>>>, Content<Key, NativeBitmapImage>>>> tooltip => _tooltip;

        /// <summary>
        /// Getter-only and a plain string, so unlike the subject properties the tag cannot be
        /// changed through the record after construction.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 18)]
        public string tag => _tag;

        /// <summary>
        /// Each MouseArgs goes to all current subscribers in turn, and any of them can call its
        /// setHandled; the Subject itself has no notion of a handled event.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 19)]
        public Subject<MouseArgs> mouseDown => _mouseDown;

        [CompilationMapping(SourceConstructFlags.Field, 20)]
        public Subject<MouseArgs> mouseUp => _mouseUp;

        [CompilationMapping(SourceConstructFlags.Field, 21)]
        public Subject<MouseArgs> mouseMove => _mouseMove;

        [CompilationMapping(SourceConstructFlags.Field, 22)]
        public Subject<MouseArgs> mouseEnter => _mouseEnter;

        [CompilationMapping(SourceConstructFlags.Field, 23)]
        public Subject<MouseArgs> mouseLeave => _mouseLeave;

        /// <summary>
        /// The wheel delta.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 24)]
        public Subject<double> mouseWheel => _mouseWheel;

        [CompilationMapping(SourceConstructFlags.Field, 25)]
        public Subject<MouseArgs> stylusDown => _stylusDown;

        [CompilationMapping(SourceConstructFlags.Field, 26)]
        public Subject<MouseArgs> stylusUp => _stylusUp;

        [CompilationMapping(SourceConstructFlags.Field, 27)]
        public Subject<MouseArgs> stylusMove => _stylusMove;

        [CompilationMapping(SourceConstructFlags.Field, 28)]
        public Subject<MouseArgs> stylusEnter => _stylusEnter;

        [CompilationMapping(SourceConstructFlags.Field, 29)]
        public Subject<MouseArgs> stylusLeave => _stylusLeave;

        /// <summary>
        /// A plain Subject, so code that subscribes after the element has loaded does not see this
        /// event.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 30)]
        public Subject<Unit> loaded => _loaded;

        /// <summary>
        /// The element is gone for good: the native side lets go of it.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 31)]
        public Subject<Unit> dispose => _dispose;

        /// <summary>
        /// Animations to run: target, property, from (None: the current value), to, delay, duration, ease, and what to call when done.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 32)]
        public Subject<FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>> animate => _animate;

        /// <summary>
        /// Gives the native element once the native side has made one.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 33)]
        public BehaviorSubject<FSharpFunc<Unit, FSharpOption<object>>> nativeElement => _nativeElement;

        /// <summary>
        /// A press on the element drags its window.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 34)]
        public BehaviorSubject<bool> dragWindowOnMouseDown => _dragWindowOnMouseDown;

        /// <summary>
        /// Set by the native side: the content under a point of the element, if any.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 35)]
        public BehaviorSubject<FSharpFunc<Point, FSharpOption<Content<Key, NativeBitmapImage>>>> inputHitTest => _inputHitTest;

        /// <summary>
        /// Stores every argument as given, with no null checks and no copying: the caller's
        /// subjects become the record's subjects, and two records built from the same subjects and
        /// values are equal.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Container<,>))]
        public Container(BehaviorSubject<FSharpOption<string>> name, bool isBorder, BehaviorSubject<FSharpOption<double>> width, BehaviorSubject<FSharpOption<double>> height, BehaviorSubject<HorizontalAlignment> horizontalAlignment, BehaviorSubject<VerticalAlignment> verticalAlignment, BehaviorSubject<Tuple<double, double, double, double>> margin, BehaviorSubject<Tuple<double, double, double, double>> marginPrivate, BehaviorSubject<FSharpOption<Color>> background, BehaviorSubject<double> opacity, BehaviorSubject<double> actualWidth, BehaviorSubject<double> actualHeight, BehaviorSubject<double> renderScale, BehaviorSubject<FSharpOption<Cursor>> cursor, BehaviorSubject<bool> visible, BehaviorSubject<bool> clipToBounds, BehaviorSubject<bool> hitTestVisible, BehaviorSubject<FSharpOption<Tuple<IObservable<Tuple<string, FSharpOption<string>>>, Content<Key, NativeBitmapImage>>>> tooltip, string tag, Subject<MouseArgs> mouseDown, Subject<MouseArgs> mouseUp, Subject<MouseArgs> mouseMove, Subject<MouseArgs> mouseEnter, Subject<MouseArgs> mouseLeave, Subject<double> mouseWheel, Subject<MouseArgs> stylusDown, Subject<MouseArgs> stylusUp, Subject<MouseArgs> stylusMove, Subject<MouseArgs> stylusEnter, Subject<MouseArgs> stylusLeave, Subject<Unit> loaded, Subject<Unit> dispose, Subject<FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>> animate, BehaviorSubject<FSharpFunc<Unit, FSharpOption<object>>> nativeElement, BehaviorSubject<bool> dragWindowOnMouseDown, BehaviorSubject<FSharpFunc<Point, FSharpOption<Content<Key, NativeBitmapImage>>>> inputHitTest)
        {
            // The assignments follow the parameter order, which is also the order in which Equals
            // compares fields and the reverse of the order in which GetHashCode folds them.
            _name = name;
            _isBorder = isBorder;
            _width = width;
            _height = height;
            _horizontalAlignment = horizontalAlignment;
            _verticalAlignment = verticalAlignment;
            _margin = margin;
            _marginPrivate = marginPrivate;
            _background = background;
            _opacity = opacity;
            _actualWidth = actualWidth;
            _actualHeight = actualHeight;
            _renderScale = renderScale;
            _cursor = cursor;
            _visible = visible;
            _clipToBounds = clipToBounds;
            _hitTestVisible = hitTestVisible;
            _tooltip = tooltip;
            _tag = tag;
            _mouseDown = mouseDown;
            _mouseUp = mouseUp;
            _mouseMove = mouseMove;
            _mouseEnter = mouseEnter;
            _mouseLeave = mouseLeave;
            _mouseWheel = mouseWheel;
            _stylusDown = stylusDown;
            _stylusUp = stylusUp;
            _stylusMove = stylusMove;
            _stylusEnter = stylusEnter;
            _stylusLeave = stylusLeave;
            _loaded = loaded;
            _dispose = dispose;
            _animate = animate;
            _nativeElement = nativeElement;
            _dragWindowOnMouseDown = dragWindowOnMouseDown;
            _inputHitTest = inputHitTest;
        }

        public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Container<Key, NativeBitmapImage>, string>, Unit, string, string, Container<Key, NativeBitmapImage>>("%+A")).Invoke(this);

        /// <summary>
        /// Folds the fields' hashes from the last field to the first. The subjects are hashed as
        /// objects, so pushing a value into one does not change the hash.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            // From hash = 0, the first step gives C + H(_inputHitTest), where C is the fixed
            // constant and H is the comparer's hash of the field. Each later step adds C and the
            // next field's hash to the previous hash shifted left 6 plus the previous hash shifted
            // right 2. The shift right on an int keeps the sign bit.
            int hash = 0;
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _inputHitTest) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _dragWindowOnMouseDown) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _nativeElement) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _animate) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _dispose) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _loaded) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _stylusLeave) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _stylusEnter) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _stylusMove) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _stylusUp) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _stylusDown) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _mouseWheel) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _mouseLeave) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _mouseEnter) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _mouseMove) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _mouseUp) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _mouseDown) + ((hash << 6) + (hash >> 2));
            // _tag is hashed by its text, so records with the same subjects and equal tags hash
            // alike even when the tags are different string instances.
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _tag) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _tooltip) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _hitTestVisible) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _clipToBounds) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _visible) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _cursor) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _renderScale) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _actualHeight) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _actualWidth) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _opacity) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _background) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _marginPrivate) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _margin) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _verticalAlignment) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _horizontalAlignment) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _height) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _width) + ((hash << 6) + (hash >> 2));
            // _isBorder is hashed by value, so two containers that share every subject but differ
            // in isBorder hash differently.
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _isBorder) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _name) + ((hash << 6) + (hash >> 2));
            return hash;
        }

        /// <summary>
        /// Uses the plain comparer while Equals(Container) uses the ER one; they differ only on NaN
        /// floats, and no field here is a float, so equal records still hash alike.
        /// </summary>
        public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        /// <summary>
        /// Field by field, in declaration order, stopping at the first mismatch. Subjects do not
        /// override Equals, so two records are equal only when they share the same subjects.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            // as gives null for a null argument or for any other type, including a Container with
            // different type arguments, so the result is then false without an exception.
            Container<Key, NativeBitmapImage> other = obj as Container<Key, NativeBitmapImage>;
            return other != null
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _name, other._name)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _isBorder, other._isBorder)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _width, other._width)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _height, other._height)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _horizontalAlignment, other._horizontalAlignment)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _verticalAlignment, other._verticalAlignment)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _margin, other._margin)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _marginPrivate, other._marginPrivate)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _background, other._background)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _opacity, other._opacity)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _actualWidth, other._actualWidth)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _actualHeight, other._actualHeight)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _renderScale, other._renderScale)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _cursor, other._cursor)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _visible, other._visible)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _clipToBounds, other._clipToBounds)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _hitTestVisible, other._hitTestVisible)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _tooltip, other._tooltip)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _tag, other._tag)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _mouseDown, other._mouseDown)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _mouseUp, other._mouseUp)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _mouseMove, other._mouseMove)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _mouseEnter, other._mouseEnter)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _mouseLeave, other._mouseLeave)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _mouseWheel, other._mouseWheel)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _stylusDown, other._stylusDown)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _stylusUp, other._stylusUp)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _stylusMove, other._stylusMove)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _stylusEnter, other._stylusEnter)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _stylusLeave, other._stylusLeave)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _loaded, other._loaded)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _dispose, other._dispose)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _animate, other._animate)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _nativeElement, other._nativeElement)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _dragWindowOnMouseDown, other._dragWindowOnMouseDown)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _inputHitTest, other._inputHitTest);
        }

        /// <summary>
        /// The ER comparer treats NaN as equal to NaN; with only subjects, a bool and a string as
        /// fields, it gives the same answer as the plain comparer.
        /// </summary>
        public bool Equals(Container<Key, NativeBitmapImage> obj) => Equals(obj, LanguagePrimitives.GenericEqualityERComparer);

        /// <summary>
        /// A null or non-Container argument reaches Equals(Container) as null and fails the first
        /// check there.
        /// </summary>
        public sealed override bool Equals(object obj) => Equals(obj as Container<Key, NativeBitmapImage>);

    }

    /// <summary>
    /// The state of a top-level window, on top of its container.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Window<Key> : IEquatable<Window<Key>>, IStructuralEquatable
    {
        /// <summary>
        /// An event Subject: only the subscribers present when Unit is pushed see it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<Unit> _close;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<TopMostMode> _topMostMode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<bool> _active;
        /// <summary>
        /// The position with its screen name sits beside the separate left and top subjects, and
        /// nothing in this record keeps the three in step.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<Tuple<Point, FSharpOption<string>>> _topLeft;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<double> _left;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<double> _top;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<bool> _clickThrough;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<double> _desktopWidth;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<double> _desktopHeight;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<FSharpOption<Rectangle>> _safeRegion;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<Unit> _show;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<Unit> _hide;
        /// <summary>
        /// Functions are pushed as values; because this is a plain Subject, a function pushed
        /// before anyone subscribes is dropped and never runs.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<FSharpFunc<Unit, Unit>> _dispatch;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<bool> _showInTaskbar;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<bool> _focusable;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<FSharpOption<Tuple<double, double, double, double, string>>> _screenEdgeDist;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<Unit> _activate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<Unit> _updateTopMost;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<Unit> _closeClicked;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<double> _uiScale;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<string> _title;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<Style> _style;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<Unit> _closed;
        /// <summary>
        /// The key array is held by reference in the tuple, so a subscriber that keeps it sees any
        /// later change made to that same array.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<Tuple<Key[], Key>> _keyDown;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<Tuple<Key[], Key>> _keyUp;
        /// <summary>
        /// State rather than an event: a new subscriber gets the latest pair of arrays at once,
        /// unlike the subscribers of keyDown and keyUp.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<Tuple<Key[], Key[]>> _pressedKeys;
        /// <summary>
        /// The conversions are functions inside BehaviorSubjects and can be replaced at any time,
        /// so read Value at each use instead of keeping an old function.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<FSharpFunc<Point, Point>> _windowSpaceToScreenSpace;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<FSharpFunc<Point, Point>> _screenSpaceToWindowSpace;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public Subject<Unit> close => _close;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public BehaviorSubject<TopMostMode> topMostMode => _topMostMode;

        /// <summary>
        /// Whether the window has the focus; pushed by the native side.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public BehaviorSubject<bool> active => _active;

        /// <summary>
        /// The window's top left corner and the name of the screen it is on.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public BehaviorSubject<Tuple<Point, FSharpOption<string>>> topLeft => _topLeft;

        /// <summary>
        /// left and top change through separate pushes, so a subscriber to both can see a new left
        /// paired with an old top.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public BehaviorSubject<double> left => _left;

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public BehaviorSubject<double> top => _top;

        /// <summary>
        /// Mouse input passes through the window to what is below.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 6)]
        public BehaviorSubject<bool> clickThrough => _clickThrough;

        [CompilationMapping(SourceConstructFlags.Field, 7)]
        public BehaviorSubject<double> desktopWidth => _desktopWidth;

        [CompilationMapping(SourceConstructFlags.Field, 8)]
        public BehaviorSubject<double> desktopHeight => _desktopHeight;

        /// <summary>
        /// The part of the window that must stay on the screen.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 9)]
        public BehaviorSubject<FSharpOption<Rectangle>> safeRegion => _safeRegion;

        /// <summary>
        /// show and hide are separate event subjects, and the record keeps no flag of which one was
        /// pushed last.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 10)]
        public Subject<Unit> show => _show;

        [CompilationMapping(SourceConstructFlags.Field, 11)]
        public Subject<Unit> hide => _hide;

        /// <summary>
        /// Functions to run on the window's own thread.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 12)]
        public Subject<FSharpFunc<Unit, Unit>> dispatch => _dispatch;

        [CompilationMapping(SourceConstructFlags.Field, 13)]
        public BehaviorSubject<bool> showInTaskbar => _showInTaskbar;

        [CompilationMapping(SourceConstructFlags.Field, 14)]
        public BehaviorSubject<bool> focusable => _focusable;

        /// <summary>
        /// Distances from the window to the left, top, right and bottom edges of its screen, and that screen's name.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 15)]
        public BehaviorSubject<FSharpOption<Tuple<double, double, double, double, string>>> screenEdgeDist => _screenEdgeDist;

        /// <summary>
        /// An event subject separate from the active state: pushing here does not by itself change
        /// the value of active.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 16)]
        public Subject<Unit> activate => _activate;

        [CompilationMapping(SourceConstructFlags.Field, 17)]
        public Subject<Unit> updateTopMost => _updateTopMost;

        /// <summary>
        /// The user asked to close the window (for example Alt+F4).
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 18)]
        public Subject<Unit> closeClicked => _closeClicked;

        [CompilationMapping(SourceConstructFlags.Field, 19)]
        public BehaviorSubject<double> uiScale => _uiScale;

        [CompilationMapping(SourceConstructFlags.Field, 20)]
        public BehaviorSubject<string> title => _title;

        [CompilationMapping(SourceConstructFlags.Field, 21)]
        public BehaviorSubject<Style> style => _style;

        [CompilationMapping(SourceConstructFlags.Field, 22)]
        public Subject<Unit> closed => _closed;

        /// <summary>
        /// The keys held and the key pressed.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 23)]
        public Subject<Tuple<Key[], Key>> keyDown => _keyDown;

        /// <summary>
        /// The keys held and the key released.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 24)]
        public Subject<Tuple<Key[], Key>> keyUp => _keyUp;

        [CompilationMapping(SourceConstructFlags.Field, 25)]
        public BehaviorSubject<Tuple<Key[], Key[]>> pressedKeys => _pressedKeys;

        [CompilationMapping(SourceConstructFlags.Field, 26)]
        public BehaviorSubject<FSharpFunc<Point, Point>> windowSpaceToScreenSpace => _windowSpaceToScreenSpace;

        [CompilationMapping(SourceConstructFlags.Field, 27)]
        public BehaviorSubject<FSharpFunc<Point, Point>> screenSpaceToWindowSpace => _screenSpaceToWindowSpace;

        /// <summary>
        /// Takes the subjects in field order and stores them as given, without null checks or
        /// copies.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Window<>))]
        public Window(Subject<Unit> close, BehaviorSubject<TopMostMode> topMostMode, BehaviorSubject<bool> active, BehaviorSubject<Tuple<Point, FSharpOption<string>>> topLeft, BehaviorSubject<double> left, BehaviorSubject<double> top, BehaviorSubject<bool> clickThrough, BehaviorSubject<double> desktopWidth, BehaviorSubject<double> desktopHeight, BehaviorSubject<FSharpOption<Rectangle>> safeRegion, Subject<Unit> show, Subject<Unit> hide, Subject<FSharpFunc<Unit, Unit>> dispatch, BehaviorSubject<bool> showInTaskbar, BehaviorSubject<bool> focusable, BehaviorSubject<FSharpOption<Tuple<double, double, double, double, string>>> screenEdgeDist, Subject<Unit> activate, Subject<Unit> updateTopMost, Subject<Unit> closeClicked, BehaviorSubject<double> uiScale, BehaviorSubject<string> title, BehaviorSubject<Style> style, Subject<Unit> closed, Subject<Tuple<Key[], Key>> keyDown, Subject<Tuple<Key[], Key>> keyUp, BehaviorSubject<Tuple<Key[], Key[]>> pressedKeys, BehaviorSubject<FSharpFunc<Point, Point>> windowSpaceToScreenSpace, BehaviorSubject<FSharpFunc<Point, Point>> screenSpaceToWindowSpace)
        {
            _close = close;
            _topMostMode = topMostMode;
            _active = active;
            _topLeft = topLeft;
            _left = left;
            _top = top;
            _clickThrough = clickThrough;
            _desktopWidth = desktopWidth;
            _desktopHeight = desktopHeight;
            _safeRegion = safeRegion;
            _show = show;
            _hide = hide;
            _dispatch = dispatch;
            _showInTaskbar = showInTaskbar;
            _focusable = focusable;
            _screenEdgeDist = screenEdgeDist;
            _activate = activate;
            _updateTopMost = updateTopMost;
            _closeClicked = closeClicked;
            _uiScale = uiScale;
            _title = title;
            _style = style;
            _closed = closed;
            _keyDown = keyDown;
            _keyUp = keyUp;
            _pressedKeys = pressedKeys;
            _windowSpaceToScreenSpace = windowSpaceToScreenSpace;
            _screenSpaceToWindowSpace = screenSpaceToWindowSpace;
        }

        public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Window<Key>, string>, Unit, string, string, Window<Key>>("%+A")).Invoke(this);

        /// <summary>
        /// Folds the fields' hashes from the last field to the first. The subjects are hashed as
        /// objects, so pushing a value into one does not change the hash.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            // Every field of Window is a subject, so the hash depends only on which subject
            // objects the record holds: two windows built from the same subjects always hash
            // alike, whatever values they carry.
            int hash = 0;
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _screenSpaceToWindowSpace) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _windowSpaceToScreenSpace) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _pressedKeys) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _keyUp) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _keyDown) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _closed) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _style) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _title) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _uiScale) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _closeClicked) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _updateTopMost) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _activate) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _screenEdgeDist) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _focusable) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _showInTaskbar) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _dispatch) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _hide) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _show) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _safeRegion) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _desktopHeight) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _desktopWidth) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _clickThrough) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _top) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _left) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _topLeft) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _active) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _topMostMode) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _close) + ((hash << 6) + (hash >> 2));
            return hash;
        }

        /// <summary>
        /// Gives the same number as the comparer overload called with the plain comparer.
        /// </summary>
        public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        /// <summary>
        /// Field by field, in declaration order, stopping at the first mismatch. Subjects do not
        /// override Equals, so two records are equal only when they share the same subjects.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            // A Window with another Key type is a different class, so the cast gives null and the
            // result is false.
            Window<Key> other = obj as Window<Key>;
            return other != null
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _close, other._close)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _topMostMode, other._topMostMode)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _active, other._active)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _topLeft, other._topLeft)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _left, other._left)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _top, other._top)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _clickThrough, other._clickThrough)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _desktopWidth, other._desktopWidth)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _desktopHeight, other._desktopHeight)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _safeRegion, other._safeRegion)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _show, other._show)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _hide, other._hide)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _dispatch, other._dispatch)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _showInTaskbar, other._showInTaskbar)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _focusable, other._focusable)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _screenEdgeDist, other._screenEdgeDist)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _activate, other._activate)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _updateTopMost, other._updateTopMost)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _closeClicked, other._closeClicked)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _uiScale, other._uiScale)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _title, other._title)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _style, other._style)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _closed, other._closed)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _keyDown, other._keyDown)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _keyUp, other._keyUp)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _pressedKeys, other._pressedKeys)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _windowSpaceToScreenSpace, other._windowSpaceToScreenSpace)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _screenSpaceToWindowSpace, other._screenSpaceToWindowSpace);
        }

        /// <summary>
        /// The ER and plain comparers agree here, since no field is a float.
        /// </summary>
        public bool Equals(Window<Key> obj) => Equals(obj, LanguagePrimitives.GenericEqualityERComparer);

        public sealed override bool Equals(object obj) => Equals(obj as Window<Key>);

    }

    /// <summary>
    /// An editable text box.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class TextBox : IEquatable<TextBox>, IStructuralEquatable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<string> _fontFamily;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<FontWeight> _fontWeight;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<double> _fontSize;
        /// <summary>
        /// Holds a Color record, which compares by its bytes, but the record still compares the
        /// subject around it by identity.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<Color> _color;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<TextAlignment> _textAlignment;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<VerticalTextAlignment> _verticalAlignment;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<bool> _wordWrap;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<FSharpOption<double>> _maxWidth;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<Tuple<double, double>> _expectedSize;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<FSharpOption<Tuple<int, int>>> _selection;
        /// <summary>
        /// focused is the state and focus, below, is the event subject; pushing focus does not
        /// update focused in this record.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<bool> _focused;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Subject<Unit> _focus;
        /// <summary>
        /// No range check happens here; what an index past the end of the text yields depends on
        /// the function the native side sets.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<FSharpFunc<int, Tuple<double, double, double, double>>> _getRectFromCharacterIndex;
        /// <summary>
        /// Either side can push text, and each push reaches every subscriber, including a
        /// subscription held by the code that pushed it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<string> _text;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<bool> _caratVisible;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<bool> _editable;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public BehaviorSubject<string> fontFamily => _fontFamily;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public BehaviorSubject<FontWeight> fontWeight => _fontWeight;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public BehaviorSubject<double> fontSize => _fontSize;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public BehaviorSubject<Color> color => _color;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public BehaviorSubject<TextAlignment> textAlignment => _textAlignment;

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public BehaviorSubject<VerticalTextAlignment> verticalAlignment => _verticalAlignment;

        /// <summary>
        /// Nothing in this record ties wordWrap to maxWidth; each is pushed and read on its own.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 6)]
        public BehaviorSubject<bool> wordWrap => _wordWrap;

        [CompilationMapping(SourceConstructFlags.Field, 7)]
        public BehaviorSubject<FSharpOption<double>> maxWidth => _maxWidth;

        /// <summary>
        /// Width and height of the text as laid out; pushed by the native side.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 8)]
        public BehaviorSubject<Tuple<double, double>> expectedSize => _expectedSize;

        /// <summary>
        /// Start and length of the selection, or None.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 9)]
        public BehaviorSubject<FSharpOption<Tuple<int, int>>> selection => _selection;

        [CompilationMapping(SourceConstructFlags.Field, 10)]
        public BehaviorSubject<bool> focused => _focused;

        /// <summary>
        /// Moves the keyboard focus into the box.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 11)]
        public Subject<Unit> focus => _focus;

        /// <summary>
        /// Set by the native side: the rectangle (x, y, width, height) of the character at an index.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 12)]
        public BehaviorSubject<FSharpFunc<int, Tuple<double, double, double, double>>> getRectFromCharacterIndex => _getRectFromCharacterIndex;

        /// <summary>
        /// Value gives the latest text without subscribing; Subscribe gives it now and at each
        /// later push.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 13)]
        public BehaviorSubject<string> text => _text;

        [CompilationMapping(SourceConstructFlags.Field, 14)]
        public BehaviorSubject<bool> caratVisible => _caratVisible;

        [CompilationMapping(SourceConstructFlags.Field, 15)]
        public BehaviorSubject<bool> editable => _editable;

        /// <summary>
        /// Stores the sixteen subjects as given, in field order.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(TextBox))]
        public TextBox(BehaviorSubject<string> fontFamily, BehaviorSubject<FontWeight> fontWeight, BehaviorSubject<double> fontSize, BehaviorSubject<Color> color, BehaviorSubject<TextAlignment> textAlignment, BehaviorSubject<VerticalTextAlignment> verticalAlignment, BehaviorSubject<bool> wordWrap, BehaviorSubject<FSharpOption<double>> maxWidth, BehaviorSubject<Tuple<double, double>> expectedSize, BehaviorSubject<FSharpOption<Tuple<int, int>>> selection, BehaviorSubject<bool> focused, Subject<Unit> focus, BehaviorSubject<FSharpFunc<int, Tuple<double, double, double, double>>> getRectFromCharacterIndex, BehaviorSubject<string> text, BehaviorSubject<bool> caratVisible, BehaviorSubject<bool> editable)
        {
            _fontFamily = fontFamily;
            _fontWeight = fontWeight;
            _fontSize = fontSize;
            _color = color;
            _textAlignment = textAlignment;
            _verticalAlignment = verticalAlignment;
            _wordWrap = wordWrap;
            _maxWidth = maxWidth;
            _expectedSize = expectedSize;
            _selection = selection;
            _focused = focused;
            _focus = focus;
            _getRectFromCharacterIndex = getRectFromCharacterIndex;
            _text = text;
            _caratVisible = caratVisible;
            _editable = editable;
        }

        public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<TextBox, string>, Unit, string, string, TextBox>("%+A")).Invoke(this);

        /// <summary>
        /// Folds the fields' hashes from the last field to the first. The subjects are hashed as
        /// objects, so pushing a value into one does not change the hash.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            // Folds _editable first and _fontFamily last, the reverse of the field order, and only
            // the identities of the subjects enter the hash.
            int hash = 0;
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _editable) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _caratVisible) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _text) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _getRectFromCharacterIndex) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _focus) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _focused) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _selection) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _expectedSize) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _maxWidth) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _wordWrap) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _verticalAlignment) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _textAlignment) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _color) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _fontSize) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _fontWeight) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _fontFamily) + ((hash << 6) + (hash >> 2));
            return hash;
        }

        public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        /// <summary>
        /// Field by field, in declaration order, stopping at the first mismatch. Subjects do not
        /// override Equals, so two records are equal only when they share the same subjects.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            // as gives null for a null argument or another type, which fails the first check.
            TextBox other = obj as TextBox;
            return other != null
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _fontFamily, other._fontFamily)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _fontWeight, other._fontWeight)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _fontSize, other._fontSize)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _color, other._color)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _textAlignment, other._textAlignment)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _verticalAlignment, other._verticalAlignment)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _wordWrap, other._wordWrap)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _maxWidth, other._maxWidth)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _expectedSize, other._expectedSize)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _selection, other._selection)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _focused, other._focused)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _focus, other._focus)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _getRectFromCharacterIndex, other._getRectFromCharacterIndex)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _text, other._text)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _caratVisible, other._caratVisible)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _editable, other._editable);
        }

        public bool Equals(TextBox obj) => Equals(obj, LanguagePrimitives.GenericEqualityERComparer);

        public sealed override bool Equals(object obj) => Equals(obj as TextBox);

    }

    /// <summary>
    /// A drop-down list.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class ComboBox : IEquatable<ComboBox>, IStructuralEquatable
    {
        /// <summary>
        /// The whole list is pushed at once; an F# list compares by value inside, but the record
        /// compares this subject by identity.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<FSharpList<Tuple<string, string>>> _items;
        /// <summary>
        /// Holds the value part of an item, not its shown text, and nothing here checks that it
        /// matches one of the values in items.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<FSharpOption<string>> _value;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<bool> _enabled;
        /// <summary>
        /// Either side can push this flag; a BehaviorSubject keeps no record of who set its value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<bool> _isDropDownOpen;

        /// <summary>
        /// Each item's shown text and its value.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public BehaviorSubject<FSharpList<Tuple<string, string>>> items => _items;

        /// <summary>
        /// The value of the selected item, or None.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public BehaviorSubject<FSharpOption<string>> value => _value;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public BehaviorSubject<bool> enabled => _enabled;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public BehaviorSubject<bool> isDropDownOpen => _isDropDownOpen;

        /// <summary>
        /// Stores the four subjects as given.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(ComboBox))]
        public ComboBox(BehaviorSubject<FSharpList<Tuple<string, string>>> items, BehaviorSubject<FSharpOption<string>> value, BehaviorSubject<bool> enabled, BehaviorSubject<bool> isDropDownOpen)
        {
            _items = items;
            _value = value;
            _enabled = enabled;
            _isDropDownOpen = isDropDownOpen;
        }

        public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<ComboBox, string>, Unit, string, string, ComboBox>("%+A")).Invoke(this);

        /// <summary>
        /// Folds the fields' hashes from the last field to the first. The subjects are hashed as
        /// objects, so pushing a value into one does not change the hash.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            // With four fields the fold is short: h1 = C + H(_isDropDownOpen), h2 = C +
            // H(_enabled) + (h1 << 6) + (h1 >> 2), and then _value and _items the same way. Here C
            // is the fixed constant and H is the comparer's hash of the subject object, and h4 is
            // returned.
            int hash = 0;
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _isDropDownOpen) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _enabled) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _value) + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _items) + ((hash << 6) + (hash >> 2));
            return hash;
        }

        public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        /// <summary>
        /// Field by field, in declaration order, stopping at the first mismatch. Subjects do not
        /// override Equals, so two records are equal only when they share the same subjects.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            // A null or non-ComboBox argument gives null here and false from the first check.
            ComboBox other = obj as ComboBox;
            return other != null
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _items, other._items)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _value, other._value)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _enabled, other._enabled)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _isDropDownOpen, other._isDropDownOpen);
        }

        /// <summary>
        /// ER comparison gives the same result as the plain comparer here, since all four fields
        /// are subjects.
        /// </summary>
        public bool Equals(ComboBox obj) => Equals(obj, LanguagePrimitives.GenericEqualityERComparer);

        public sealed override bool Equals(object obj) => Equals(obj as ComboBox);

    }
}
