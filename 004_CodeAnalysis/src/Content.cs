/*
 * Models a closed set of screen element kinds as a tagged class hierarchy. Each case subclass
 * passes a fixed case number to the base constructor, which stores it in _tag, so callers can
 * branch on a number instead of testing types. Cases are built through the static New… factories
 * or internal constructors, and the CompilationMapping attributes let F# pattern matching and
 * reflection see the class as a union. Most cases pair a Container with case-specific state, and
 * layout cases keep their children in BehaviorSubjects so observers get the current children and
 * every later replacement. ContentShape instead carries a stream of animation requests, and
 * WPFElement wraps an untyped object.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Core;

public static partial class CrossPlatformUI
{
    /// <summary>
    /// One element of a screen: the union of the element kinds, each with its container (except
    /// ContentShape and WPFElement) and its own state. The rest of the union is in
    /// CrossPlatformUI.ContentCases.cs and CrossPlatformUI.ContentEquality.cs.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract partial class Content<Key, NativeBitmapImage>
    {
        /// <summary>
        /// The case number is written once by the constructor and never changes afterwards. Each
        /// subclass passes a literal that must equal its Tags constant; for example, Grid passes 5,
        /// which is Tags.Grid. If the two disagree, any branch on the tag will treat the element as
        /// the wrong kind.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// Because the constructor is internal, only types in this assembly can derive from
        /// Content, so the set of cases listed in Tags stays closed to outside code.
        /// </summary>
        [DebuggerNonUserCode]
        internal Content(int _tag)
        {
            this._tag = _tag;
        }

        /// <summary>
        /// These numbers must agree in three places: the base(n) call in each case constructor, the
        /// index in its UnionCase and Field attributes, and the Is… properties, which compare
        /// against bare literals. If cases are reordered or inserted, all of these must be updated
        /// together.
        /// </summary>
        public static class Tags
        {
            public const int TextBox = 0;
            public const int Image = 1;
            public const int Video = 2;
            public const int TextBlock = 3;
            public const int ComboBox = 4;
            public const int Grid = 5;
            public const int ScrollViewer = 6;
            public const int Canvas = 7;
            public const int Border = 8;
            public const int Rectangle = 9;
            public const int Ellipse = 10;
            /// <summary>
            /// ContentShape (11) and WPFElement (13) are the only cases here whose constructors
            /// take no Container.
            /// </summary>
            public const int ContentShape = 11;
            public const int Window = 12;
            public const int WPFElement = 13;
        }

        /// <summary>
        /// The factory returns the base type, so callers keep a Content value and recover the case
        /// from the tag, an Is… property or a type test.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static Content<Key, NativeBitmapImage> NewTextBox(Container<Key, NativeBitmapImage> item1, CrossPlatformUI.TextBox item2) => new TextBox(item1, item2);

        /// <summary>
        /// The property compares Tag with the literal 0 rather than Tags.TextBox, so a renumbering
        /// in Tags does not carry over to it.
        /// </summary>
        public bool IsTextBox
        {
            [DebuggerNonUserCode]
            get { return Tag == 0; }
        }

        /// <summary>
        /// The image is held as an optional bitmap in a BehaviorSubject. None stands for no bitmap,
        /// and a new subscriber immediately receives the latest value. For example, after
        /// OnNext(Some bmp), a late subscriber sees bmp straight away.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static Content<Key, NativeBitmapImage> NewImage(Container<Key, NativeBitmapImage> item1, BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>> item2) => new Image(item1, item2);

        public bool IsImage
        {
            [DebuggerNonUserCode]
            get { return Tag == 1; }
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static Content<Key, NativeBitmapImage> NewVideo(Container<Key, NativeBitmapImage> item1, CrossPlatformUI.Video item2) => new Video(item1, item2);

        public partial class Video
        {
            /// <summary>
            /// When this constructor is kept, DynamicDependency tells the trimmer to keep the
            /// public and non-public fields and properties of Content&lt;,&gt; as well. This stops
            /// reflection over the union's fields from failing in trimmed builds. The same
            /// attribute appears on every case constructor below.
            /// </summary>
            [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Content<,>))]
            [DebuggerNonUserCode]
            internal Video(Container<Key, NativeBitmapImage> item1, CrossPlatformUI.Video item2) : base(2)
            {
                this.item1 = item1;
                this.item2 = item2;
            }

            /// <summary>
            /// Field 2, 0 marks this as field 0 of case 2. F# reflection reads the fields in this
            /// order, so Item1 must stay at index 0 and Item2 at index 1.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
            public Container<Key, NativeBitmapImage> Item1 => item1;

            [CompilationMapping(SourceConstructFlags.Field, 2, 1)]
            public CrossPlatformUI.Video Item2 => item2;
        }

        /// <summary>
        /// The element pairs its Container with the case-specific TextBlock settings. Both are
        /// readonly and set only in the constructor, so a value of this case cannot be changed to
        /// point at different state later.
        /// </summary>
        [Serializable]
        public class TextBlock : Content<Key, NativeBitmapImage>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Container<Key, NativeBitmapImage> item1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly CrossPlatformUI.TextBlock item2;

            [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Content<,>))]
            [DebuggerNonUserCode]
            internal TextBlock(Container<Key, NativeBitmapImage> item1, CrossPlatformUI.TextBlock item2) : base(3)
            {
                this.item1 = item1;
                this.item2 = item2;
            }

            [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
            public Container<Key, NativeBitmapImage> Item1 => item1;

            [CompilationMapping(SourceConstructFlags.Field, 3, 1)]
            public CrossPlatformUI.TextBlock Item2 => item2;
        }

        /// <summary>
        /// The ComboBox case follows the same layout as TextBlock: a Container plus the ComboBox
        /// state object, stored under tag 4.
        /// </summary>
        [Serializable]
        public class ComboBox : Content<Key, NativeBitmapImage>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Container<Key, NativeBitmapImage> item1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly CrossPlatformUI.ComboBox item2;

            [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Content<,>))]
            [DebuggerNonUserCode]
            internal ComboBox(Container<Key, NativeBitmapImage> item1, CrossPlatformUI.ComboBox item2) : base(4)
            {
                this.item1 = item1;
                this.item2 = item2;
            }

            [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
            public Container<Key, NativeBitmapImage> Item1 => item1;

            [CompilationMapping(SourceConstructFlags.Field, 4, 1)]
            public CrossPlatformUI.ComboBox Item2 => item2;
        }

        /// <summary>
        /// The Grid's children are an array held in a BehaviorSubject. To change the children, push
        /// a new array with OnNext. Editing the current array in place sends nothing, so
        /// subscribers keep showing the old layout.
        /// </summary>
        [Serializable]
        public class Grid : Content<Key, NativeBitmapImage>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Container<Key, NativeBitmapImage> item1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly BehaviorSubject<Content<Key, NativeBitmapImage>[]> item2;

            /// <summary>
            /// The Grid passes case number 5 to the base constructor. Canvas has the same field
            /// types, so only the tag and the runtime type tell the two cases apart.
            /// </summary>
            [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Content<,>))]
            [DebuggerNonUserCode]
            internal Grid(Container<Key, NativeBitmapImage> item1, BehaviorSubject<Content<Key, NativeBitmapImage>[]> item2) : base(5)
            {
                this.item1 = item1;
                this.item2 = item2;
            }

            [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
            public Container<Key, NativeBitmapImage> Item1 => item1;

            [CompilationMapping(SourceConstructFlags.Field, 5, 1)]
            public BehaviorSubject<Content<Key, NativeBitmapImage>[]> Item2 => item2;
        }

        /// <summary>
        /// A ScrollViewer holds exactly one child, in a BehaviorSubject of Content rather than an
        /// array. The CrossPlatformUI.ScrollViewer settings are its third field.
        /// </summary>
        [Serializable]
        public class ScrollViewer : Content<Key, NativeBitmapImage>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Container<Key, NativeBitmapImage> item1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly BehaviorSubject<Content<Key, NativeBitmapImage>> item2;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly CrossPlatformUI.ScrollViewer item3;

            [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Content<,>))]
            [DebuggerNonUserCode]
            internal ScrollViewer(Container<Key, NativeBitmapImage> item1, BehaviorSubject<Content<Key, NativeBitmapImage>> item2, CrossPlatformUI.ScrollViewer item3) : base(6)
            {
                this.item1 = item1;
                this.item2 = item2;
                this.item3 = item3;
            }

            [CompilationMapping(SourceConstructFlags.Field, 6, 0)]
            public Container<Key, NativeBitmapImage> Item1 => item1;

            /// <summary>
            /// Replacing the scrolled content is done by pushing a new Content into this subject.
            /// Subscribers then receive it, and new subscribers get the current child first.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 6, 1)]
            public BehaviorSubject<Content<Key, NativeBitmapImage>> Item2 => item2;

            [CompilationMapping(SourceConstructFlags.Field, 6, 2)]
            public CrossPlatformUI.ScrollViewer Item3 => item3;
        }

        /// <summary>
        /// The Canvas has the same field shape as Grid, an array of children in a BehaviorSubject,
        /// but is stored under tag 7.
        /// </summary>
        [Serializable]
        public class Canvas : Content<Key, NativeBitmapImage>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Container<Key, NativeBitmapImage> item1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly BehaviorSubject<Content<Key, NativeBitmapImage>[]> item2;

            [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Content<,>))]
            [DebuggerNonUserCode]
            internal Canvas(Container<Key, NativeBitmapImage> item1, BehaviorSubject<Content<Key, NativeBitmapImage>[]> item2) : base(7)
            {
                this.item1 = item1;
                this.item2 = item2;
            }

            [CompilationMapping(SourceConstructFlags.Field, 7, 0)]
            public Container<Key, NativeBitmapImage> Item1 => item1;

            [CompilationMapping(SourceConstructFlags.Field, 7, 1)]
            public BehaviorSubject<Content<Key, NativeBitmapImage>[]> Item2 => item2;
        }

        /// <summary>
        /// The Border wraps a single child subject plus its own CrossPlatformUI.Border settings. It
        /// has the same three-field layout as ScrollViewer and Window, under tag 8.
        /// </summary>
        [Serializable]
        public class Border : Content<Key, NativeBitmapImage>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Container<Key, NativeBitmapImage> item1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly BehaviorSubject<Content<Key, NativeBitmapImage>> item2;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly CrossPlatformUI.Border item3;

            [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Content<,>))]
            [DebuggerNonUserCode]
            internal Border(Container<Key, NativeBitmapImage> item1, BehaviorSubject<Content<Key, NativeBitmapImage>> item2, CrossPlatformUI.Border item3) : base(8)
            {
                this.item1 = item1;
                this.item2 = item2;
                this.item3 = item3;
            }

            [CompilationMapping(SourceConstructFlags.Field, 8, 0)]
            public Container<Key, NativeBitmapImage> Item1 => item1;

            [CompilationMapping(SourceConstructFlags.Field, 8, 1)]
            public BehaviorSubject<Content<Key, NativeBitmapImage>> Item2 => item2;

            [CompilationMapping(SourceConstructFlags.Field, 8, 2)]
            public CrossPlatformUI.Border Item3 => item3;
        }

        /// <summary>
        /// Besides its Container, the Rectangle carries one double in a BehaviorSubject. Observers
        /// read the current number on subscribe and receive each later OnNext.
        /// </summary>
        [Serializable]
        public class Rectangle : Content<Key, NativeBitmapImage>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Container<Key, NativeBitmapImage> item1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly BehaviorSubject<double> item2;

            [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Content<,>))]
            [DebuggerNonUserCode]
            internal Rectangle(Container<Key, NativeBitmapImage> item1, BehaviorSubject<double> item2) : base(9)
            {
                this.item1 = item1;
                this.item2 = item2;
            }

            [CompilationMapping(SourceConstructFlags.Field, 9, 0)]
            public Container<Key, NativeBitmapImage> Item1 => item1;

            [CompilationMapping(SourceConstructFlags.Field, 9, 1)]
            public BehaviorSubject<double> Item2 => item2;
        }

        /// <summary>
        /// The Ellipse has a single field, so its accessor is named Item rather than Item1. Its
        /// attribute index is 10, 0.
        /// </summary>
        [Serializable]
        public class Ellipse : Content<Key, NativeBitmapImage>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Container<Key, NativeBitmapImage> item;

            [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Content<,>))]
            [DebuggerNonUserCode]
            internal Ellipse(Container<Key, NativeBitmapImage> item) : base(10)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 10, 0)]
            public Container<Key, NativeBitmapImage> Item => item;
        }

        /// <summary>
        /// A ContentShape has no Container; it holds a Shape and a stream of animation requests.
        /// The stream is a plain Subject, not a BehaviorSubject, so requests pushed before anyone
        /// subscribes are dropped and are not replayed to later subscribers.
        /// </summary>
        [Serializable]
        public class ContentShape : Content<Key, NativeBitmapImage>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Shape item1;
            /// <summary>
            /// Each request is a seven-part tuple: the AnimationType, an optional double, a double,
            /// an optional TimeSpan, a TimeSpan, an AnimationEase and an optional callback taking
            /// unit. Producers and consumers must agree on this order, since the tuple gives its
            /// parts no names.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Subject<Tuple<AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, FSharpOption<FSharpFunc<Unit, Unit>>>> item2;

            [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Content<,>))]
            [DebuggerNonUserCode]
            internal ContentShape(Shape item1, Subject<Tuple<AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, FSharpOption<FSharpFunc<Unit, Unit>>>> item2) : base(11)
            {
                this.item1 = item1;
                this.item2 = item2;
            }

            [CompilationMapping(SourceConstructFlags.Field, 11, 0)]
            public Shape Item1 => item1;

            [CompilationMapping(SourceConstructFlags.Field, 11, 1)]
            public Subject<Tuple<AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, FSharpOption<FSharpFunc<Unit, Unit>>>> Item2 => item2;
        }

        /// <summary>
        /// The Window case holds a Container, a subject for its single content and
        /// CrossPlatformUI.Window&lt;Key&gt;. It is the only case shown whose own state type is
        /// generic over Key.
        /// </summary>
        [Serializable]
        public class Window : Content<Key, NativeBitmapImage>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Container<Key, NativeBitmapImage> item1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly BehaviorSubject<Content<Key, NativeBitmapImage>> item2;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly CrossPlatformUI.Window<Key> item3;

            [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Content<,>))]
            [DebuggerNonUserCode]
            internal Window(Container<Key, NativeBitmapImage> item1, BehaviorSubject<Content<Key, NativeBitmapImage>> item2, CrossPlatformUI.Window<Key> item3) : base(12)
            {
                this.item1 = item1;
                this.item2 = item2;
                this.item3 = item3;
            }

            [CompilationMapping(SourceConstructFlags.Field, 12, 0)]
            public Container<Key, NativeBitmapImage> Item1 => item1;

            [CompilationMapping(SourceConstructFlags.Field, 12, 1)]
            public BehaviorSubject<Content<Key, NativeBitmapImage>> Item2 => item2;

            [CompilationMapping(SourceConstructFlags.Field, 12, 2)]
            public CrossPlatformUI.Window<Key> Item3 => item3;
        }

        /// <summary>
        /// The WPFElement stores its payload as a plain object with no type check at construction.
        /// Any consumer must cast it, and a wrong type only fails at that cast.
        /// </summary>
        [Serializable]
        public class WPFElement : Content<Key, NativeBitmapImage>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly object item;

            [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Content<,>))]
            [DebuggerNonUserCode]
            internal WPFElement(object item) : base(13)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 13, 0)]
            public object Item => item;
        }

    }
}
