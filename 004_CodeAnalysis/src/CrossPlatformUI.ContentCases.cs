/*
 * Defines part of the Content union inside CrossPlatformUI, where cases are nested subclasses told
 * apart by an integer Tag, built through static New* factories and tested through matching Is*
 * properties. Most cases pair a Container with case data such as reactive subjects carrying child
 * Content, numbers or animation requests, so a content tree is formed by subjects whose values are
 * further Content. The structural hash switches on Tag, casts this to the case class for that tag
 * and folds its fields into one integer, and the parameterless GetHashCode routes through it with
 * the generic equality comparer. ToString and the debugger display both use F# structured
 * printing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using static Microsoft.FSharp.Core.ExtraTopLevelOperators;

public static partial class CrossPlatformUI
{
    public abstract partial class Content<Key, NativeBitmapImage> : IEquatable<Content<Key, NativeBitmapImage>>, IStructuralEquatable
    {
        /// <summary>
        /// Video is tag 2; tags run from 0 for TextBox to 13 for WPFElement, as the hash branches
        /// show, and each Is* property compares Tag with one fixed number, so these numbers must
        /// stay in step with the case classes and with the branches of GetHashCode.
        /// </summary>
        public bool IsVideo
        {
            // DebuggerNonUserCode lets the debugger step over this accessor instead of into it.
            [DebuggerNonUserCode]
            get { return Tag == 2; }
        }

        /// <summary>
        /// The factory returns the case typed as the abstract base; item1 is the Container and
        /// item2 the text block settings, which the hash later folds in reverse order.
        /// </summary>
        public static Content<Key, NativeBitmapImage> NewTextBlock(
            Container<Key, NativeBitmapImage> item1,
            CrossPlatformUI.TextBlock item2)
        {
            return new TextBlock(item1, item2);
        }

        public bool IsTextBlock
        {
            [DebuggerNonUserCode]
            get
            {
                return Tag == 3;
            }
        }

        /// <summary>
        /// Same two-field shape as TextBlock, told apart only by tag 4.
        /// </summary>
        public static Content<Key, NativeBitmapImage> NewComboBox(
            Container<Key, NativeBitmapImage> item1,
            CrossPlatformUI.ComboBox item2)
        {
            return new ComboBox(item1, item2);
        }

        public bool IsComboBox
        {
            [DebuggerNonUserCode]
            get
            {
                return Tag == 4;
            }
        }

        /// <summary>
        /// Grid children come through a BehaviorSubject of arrays, so the child list is replaced by
        /// pushing a whole new array, and a new subscriber first receives the latest array.
        /// </summary>
        public static Content<Key, NativeBitmapImage> NewGrid(
            Container<Key, NativeBitmapImage> item1,
            BehaviorSubject<Content<Key, NativeBitmapImage>[]> item2)
        {
            return new Grid(item1, item2);
        }

        public bool IsGrid
        {
            [DebuggerNonUserCode]
            get
            {
                return Tag == 5;
            }
        }

        /// <summary>
        /// ScrollViewer holds a single child subject plus its own settings in item3.
        /// </summary>
        public static Content<Key, NativeBitmapImage> NewScrollViewer(
            Container<Key, NativeBitmapImage> item1,
            BehaviorSubject<Content<Key, NativeBitmapImage>> item2,
            CrossPlatformUI.ScrollViewer item3)
        {
            return new ScrollViewer(item1, item2, item3);
        }

        public bool IsScrollViewer
        {
            [DebuggerNonUserCode]
            get
            {
                return Tag ==6;
            }
        }

        /// <summary>
        /// Canvas has exactly the Grid field types; only its tag of 7 against Grid's 5 keeps the
        /// two apart in Is* tests and in the hash.
        /// </summary>
        public static Content<Key, NativeBitmapImage> NewCanvas(
            Container<Key, NativeBitmapImage> item1,
            BehaviorSubject<Content<Key, NativeBitmapImage>[]> item2)
        {
            return new Canvas(item1, item2);
        }

        public bool IsCanvas
        {
            [DebuggerNonUserCode]
            get
            {
                return Tag == 7;
            }
        }

        /// <summary>
        /// Border repeats the ScrollViewer layout of container, single child subject and settings.
        /// </summary>
        public static Content<Key, NativeBitmapImage> NewBorder(
        Container<Key, NativeBitmapImage> item1,
        BehaviorSubject<Content<Key, NativeBitmapImage>> item2,
        CrossPlatformUI.Border item3)
        {
            return new Border(item1, item2, item3);
        }

        public bool IsBorder
        {
            [DebuggerNonUserCode]
            get
            {
                return Tag == 8;
            }
        }

        /// <summary>
        /// The double arrives through a subject, so the hash covers the subject object, not the
        /// value it currently holds.
        /// </summary>
        public static Content<Key, NativeBitmapImage> NewRectangle(
            Container<Key, NativeBitmapImage> item1,
            BehaviorSubject<double> item2)
        {
            return new Rectangle(item1, item2);
        }

        public bool IsRectangle
        {
            [DebuggerNonUserCode]
            get { return Tag == 9; }
        }

        /// <summary>
        /// Ellipse carries only its Container, which makes its hash a single folding step.
        /// </summary>
        public static Content<Key, NativeBitmapImage> NewEllipse(
            Container<Key, NativeBitmapImage> item)
        {
            return new Ellipse(item);
        }

        public bool IsEllipse
        {
            [DebuggerNonUserCode]
            get
            {
                return Tag == 10;
            }
        }

        /// <summary>
        /// This case takes a Shape rather than a Container, and a plain Subject rather than a
        /// BehaviorSubject, so a tuple pushed before anyone subscribes is not replayed; optional
        /// tuple slots use FSharpOption, the last being an optional Unit-to-Unit callback.
        /// </summary>
        public static Content<Key, NativeBitmapImage> NewContentShape(
            Shape item1,
            Subject<
                Tuple<
                    AnimationType,
                    FSharpOption<double>,
                    double,
                    FSharpOption<TimeSpan>,
                    TimeSpan,
                    AnimationEase,
                    FSharpOption<FSharpFunc<Unit, Unit>>>> item2)
        {
            return new ContentShape(item1, item2);
        }

        public bool IsContentShape
        {
            [DebuggerNonUserCode]
            get
            {
                return Tag == 11;
            }
        }

        /// <summary>
        /// Window keeps the container, a single child subject and the Key-typed window settings.
        /// </summary>
        public static Content<Key, NativeBitmapImage> NewWindow(
            Container<Key, NativeBitmapImage> item1,
            BehaviorSubject<Content<Key, NativeBitmapImage>> item2,
            CrossPlatformUI.Window<Key> item3)
        {
            return new Window(item1, item2, item3);
        }

        public bool IsWindow
        {
            [DebuggerNonUserCode]
            get
            {
                return Tag == 12;
            }
        }

        /// <summary>
        /// WPFElement wraps an arbitrary object, which the hash passes to generic hashing typed as
        /// object.
        /// </summary>
        public static Content<Key, NativeBitmapImage> NewWPFElement(object item)
        {
            return new WPFElement(item);
        }

        public bool IsWPFElement
        {
            [DebuggerNonUserCode]
            get { return Tag == 13; }
        }

        /// <summary>
        /// Tag exposes _tag, which is only read in the code here; every Is* property and every hash
        /// branch depends on it.
        /// </summary>
        public int Tag
        {
            [DebuggerNonUserCode]
            get { return _tag; }
        }

        [DebuggerNonUserCode]
        internal object __DebugDisplay()
        {
            // Formats this with the %A structured printer, using extra flags in the format string,
            // for the debugger's display of the value.
            return PrintFormatToString(new PrintfFormat<FSharpFunc<Content<Key, NativeBitmapImage>, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
        }

        public override string ToString()
        {
            // ToString uses the same structured printer with the plain %+A format.
            return PrintFormatToString(new PrintfFormat<FSharpFunc<Content<Key, NativeBitmapImage>, string>, Unit, string, string, Content<Key, NativeBitmapImage>>("%+A")).Invoke(this);
        }

        /// <summary>
        /// Starts from the tag, then for each field from last to first computes C + (fieldHash +
        /// ((num &lt;&lt; 6) + (num &gt;&gt; 2))), where C is the fixed constant seen in every
        /// branch; int arithmetic wraps on overflow in the default unchecked context, so large
        /// values stay valid hashes. Including the tag as the seed keeps cases with identical field
        /// values, such as Grid and Canvas, from hashing alike.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {

            // If this check fails the method skips all branches and returns 0.
            if (this != null)
            {
                int num = 0;
                // The tag is read once and each branch casts to the matching case class; a tag and
                // class that disagreed would make the cast throw InvalidCastException.
                int tag = this.Tag;
                if (tag != 0)
                {
                    if (tag == 1)
                    {
                        Content<Key, NativeBitmapImage>.Image image = (Content<Key, NativeBitmapImage>.Image)(object)this;
                        num = 1;
                        // Image folds item2 first, then item1, with the seed 1 supplying the first
                        // mixing term (1 << 6) + (1 >> 2) = 64.
                        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>>>(comp, image.item2) + ((num << 6) + (num >> 2)));
                        return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Container<Key, NativeBitmapImage>>(comp, image.item1) + ((num << 6) + (num >> 2)));
                    }
                    else if (tag == 2)
                    {
                        Content<Key, NativeBitmapImage>.Video video = (Content<Key, NativeBitmapImage>.Video)(object)this;
                        num = 2;
                        // Fields whose types offer a comparer-taking GetHashCode are called
                        // directly and get comp passed on; worked trace: seed 2 gives mix (2 << 6)
                        // + (2 >> 2) = 128, so num = C + (h2 + 128), and the result is C + (h1 +
                        // ((num << 6) + (num >> 2))).
                        num = -1640531527 + (video.item2.GetHashCode(comp) + ((num << 6) + (num >> 2)));
                        return -1640531527 + (video.item1.GetHashCode(comp) + ((num << 6) + (num >> 2)));
                    }
                    else if (tag == 3)
                    {
                        Content<Key, NativeBitmapImage>.TextBlock textBlock = (Content<Key, NativeBitmapImage>.TextBlock)(object)this;
                        num = 3;
                        num = -1640531527 + (textBlock.item2.GetHashCode(comp) + ((num << 6) + (num >> 2)));
                        return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Container<Key, NativeBitmapImage>>(comp, textBlock.item1) + ((num << 6) + (num >> 2)));
                    }
                    else if (tag == 4)
                    {
                        Content<Key, NativeBitmapImage>.ComboBox comboBox = (Content<Key, NativeBitmapImage>.ComboBox)(object)this;
                        num = 4;
                        num = -1640531527 + (comboBox.item2.GetHashCode(comp) + ((num << 6) + (num >> 2)));
                        return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Container<Key, NativeBitmapImage>>(comp, comboBox.item1) + ((num << 6) + (num >> 2)));
                    }
                    else if (tag == 5)
                    {
                        Content<Key, NativeBitmapImage>.Grid grid = (Content<Key, NativeBitmapImage>.Grid)(object)this;
                        num = 5;
                        // The subject is hashed as an object, so two Grids holding equal arrays in
                        // different subjects are not expected to hash alike.
                        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<BehaviorSubject<Content<Key, NativeBitmapImage>[]>>(comp, grid.item2) + ((num << 6) + (num >> 2)));
                        return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Container<Key, NativeBitmapImage>>(comp, grid.item1) + ((num << 6) + (num >> 2)));
                    }
                    else if (tag == 6)
                    {
                        Content<Key, NativeBitmapImage>.ScrollViewer scrollViewer = (Content<Key, NativeBitmapImage>.ScrollViewer)(object)this;
                        num = 6;
                        // Three-field cases add one more step, folding item3, then item2, then
                        // item1, and each step's num feeds the next step's shifts.
                        num = -1640531527 + (scrollViewer.item3.GetHashCode(comp) + ((num << 6) + (num >> 2)));
                        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<BehaviorSubject<Content<Key, NativeBitmapImage>>>(comp, scrollViewer.item2) + ((num << 6) + (num >> 2)));
                        return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Container<Key, NativeBitmapImage>>(comp, scrollViewer.item1) + ((num << 6) + (num >> 2)));
                    }
                    else if (tag == 7)
                    {
                        Content<Key, NativeBitmapImage>.Canvas canvas = (Content<Key, NativeBitmapImage>.Canvas)(object)this;
                        num = 7;
                        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<BehaviorSubject<Content<Key, NativeBitmapImage>[]>>(comp, canvas.item2) + ((num << 6) + (num >> 2)));
                        return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Container<Key, NativeBitmapImage>>(comp, canvas.item1) + ((num << 6) + (num >> 2)));
                    }
                    else if (tag == 8)
                    {
                        Content<Key, NativeBitmapImage>.Border border = (Content<Key, NativeBitmapImage>.Border)(object)this;
                        num = 8;
                        num = -1640531527 + (border.item3.GetHashCode(comp) + ((num << 6) + (num >> 2)));
                        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<BehaviorSubject<Content<Key, NativeBitmapImage>>>(comp, border.item2) + ((num << 6) + (num >> 2)));
                        return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Container<Key, NativeBitmapImage>>(comp, border.item1) + ((num << 6) + (num >> 2)));
                    }
                    else if (tag == 9)
                    {
                        Content<Key, NativeBitmapImage>.Rectangle rectangle = (Content<Key, NativeBitmapImage>.Rectangle)(object)this;
                        num = 9;
                        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<BehaviorSubject<double>>(comp, rectangle.item2) + ((num << 6) + (num >> 2)));
                        return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Container<Key, NativeBitmapImage>>(comp, rectangle.item1) + ((num << 6) + (num >> 2)));
                    }
                    else if (tag == 10)
                    {
                        Content<Key, NativeBitmapImage>.Ellipse ellipse = (Content<Key, NativeBitmapImage>.Ellipse)(object)this;
                        num = 10;
                        // One field only: seed 10 gives (10 << 6) + (10 >> 2) = 640 + 2 = 642, so
                        // the result is C + (hash(item) + 642).
                        return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Container<Key, NativeBitmapImage>>(comp, ellipse.item) + ((num << 6) + (num >> 2)));
                    }
                    else if (tag == 11)
                    {
                        Content<Key, NativeBitmapImage>.ContentShape contentShape = (Content<Key, NativeBitmapImage>.ContentShape)(object)this;
                        num = 11;
                        // The whole seven-field tuple type is spelled out here, so a change to the
                        // ContentShape signature must be mirrored in this branch.
                        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Subject<Tuple<AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, FSharpOption<FSharpFunc<Unit, Unit>>>>>(comp, contentShape.item2) + ((num << 6) + (num >> 2)));
                        return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Shape>(comp, contentShape.item1) + ((num << 6) + (num >> 2)));
                    }
                    else if (tag == 12)
                    {
                        Content<Key, NativeBitmapImage>.Window window = (Content<Key, NativeBitmapImage>.Window)(object)this;
                        num = 12;
                        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<CrossPlatformUI.Window<Key>>(comp, window.item3) + ((num << 6) + (num >> 2)));
                        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<BehaviorSubject<Content<Key, NativeBitmapImage>>>(comp, window.item2) + ((num << 6) + (num >> 2)));
                        return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Container<Key, NativeBitmapImage>>(comp, window.item1) + ((num << 6) + (num >> 2)));
                    }
                    else
                    {
                        // The else arm takes every tag outside 0 through 12 and assumes it is
                        // WPFElement (tag 13).
                        Content<Key, NativeBitmapImage>.WPFElement wpfElement = (Content<Key, NativeBitmapImage>.WPFElement)(object)this;
                        num = 13;
                        return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<object>(comp, wpfElement.item) + ((num << 6) + (num >> 2)));
                    }
                }
                else
                {
                    // Tag 0 is TextBox; with seed 0 the mixing term (0 << 6) + (0 >> 2) is 0, so
                    // the first step reduces to C + hash(item2).
                    Content<Key, NativeBitmapImage>.TextBox textBox = (Content<Key, NativeBitmapImage>.TextBox)(object)this;
                    num = 0;
                    num = -1640531527 + (textBox.item2.GetHashCode(comp) + ((num << 6) + (num >> 2)));
                    return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Container<Key, NativeBitmapImage>>(comp, textBox.item1) + ((num << 6) + (num >> 2)));
                }
            }
            return 0;
        }

        public sealed override int GetHashCode()
        {

            // Passing GenericEqualityComparer makes this overload return the same value as the
            // comparer-taking overload called with that comparer; sealed keeps case subclasses
            // from replacing it.
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }
    }
}
