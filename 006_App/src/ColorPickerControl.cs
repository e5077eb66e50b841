/*
 * Builds a color-picker popup from named containers, using immutable records for its inputs and F#
 * function objects that act as subscribers and commands. ColorPickerLayoutParams carries three
 * margins and compares, hashes and equates them structurally; CreateColorPickerParams bundles the
 * observables that feed layout, arrow offset, side and pro mode. The updater closures each take
 * one pushed value and write widths, margins or visibility to containers they look up by name
 * through getContainer. Shared FSharpRef cells tie them together: ProModeLayoutUpdater writes
 * isProVal and ShowOnRightSetter writes showOnRight, and ShowPickerAction reads both when it runs.
 * Those cells must therefore be current before show is invoked, or the show animation uses stale
 * sizes and offsets; HidePickerAction and IsShowingQuery share the isShowing cell with
 * ShowPickerAction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using Microsoft.FSharp.Collections;
using static CrossPlatformUI;

public static partial class ColorPickerControl {
    /// <summary>
    /// Immutable record of three margins. Equality, ordering and hashing all work on leftMargin,
    /// rightMargin and topMargin. PickerPositionUpdater reads leftMargin and topMargin directly to
    /// place the popup.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class ColorPickerLayoutParams : IEquatable<ColorPickerLayoutParams>, IStructuralEquatable, IComparable<ColorPickerLayoutParams>, IComparable, IStructuralComparable {
        /// <summary>
        /// The backing fields are internal, so closures in this class can read them without the
        /// property getters; only the constructor assigns them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double leftMarginValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double rightMarginValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double topMarginValue;
        public double leftMargin {
            get { return this.leftMarginValue; }
        }

        public double rightMargin {
            get { return this.rightMarginValue; }
        }

        public double topMargin {
            get { return this.topMarginValue; }
        }

        /// <summary>
        /// Stores the three values exactly as given, with no range or NaN checks, so negative or
        /// NaN margins are kept and take part in comparisons.
        /// </summary>
        public ColorPickerLayoutParams(double leftMargin, double rightMargin, double topMargin) {
            this.leftMarginValue = leftMargin;
            this.rightMarginValue = rightMargin;
            this.topMarginValue = topMargin;
        }

        /// <summary>
        /// Formats with the F# "%+A" structured printer, which writes the record with its field
        /// names and values.
        /// </summary>
        public override string ToString() {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<ColorPickerLayoutParams, string>>(new PrintfFormat<FSharpFunc<ColorPickerLayoutParams, string>, Unit, string, string, ColorPickerLayoutParams>("%+A")).Invoke(this);
        }

        /// <summary>
        /// Orders lexicographically: leftMargin first, rightMargin only on a tie, and topMargin
        /// only if both tie. For example, (10,5,0) against (10,7,0) ties on left and returns -1
        /// from right. A null instance sorts before a non-null one, and two nulls compare equal.
        /// </summary>
        public int CompareTo(ColorPickerLayoutParams obj) {
            ColorPickerLayoutParams compareToLayoutParams = this;
            if (compareToLayoutParams != null) {
                if (obj != null) {
                    int a3;
                    System.Collections.IComparer b3 = LanguagePrimitives.GenericComparer;
                    double c3 = leftMarginValue;
                    double d3 = obj.leftMarginValue;
                    int num;
                    if (c3 < d3) {
                        num = -1;
                    }
                    else if (c3 > d3) {
                        num = 1;
                    }
                    else if (c3 == d3) {
                        num = 0;
                    }
                    else {
                        // Reached only when none of <, > or == holds, which for doubles means at
                        // least one side is NaN; the F# generic comparer then supplies the result
                        // so NaN still gets a consistent order.
                        num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(b3, c3, d3);
                    }
                    a3 = num;
                    // Any nonzero result for leftMargin ends the comparison here, so later fields
                    // matter only on exact ties.
                    if (a3 < 0) {
                        return a3;
                    }
                    else if (a3 > 0) {
                        return a3;
                    }
                    else {
                        int a4;
                        System.Collections.IComparer b4 = LanguagePrimitives.GenericComparer;
                        double c4 = rightMarginValue;
                        double d4 = obj.rightMarginValue;
                        int num2;
                        if (c4 < d4) {
                            num2 = -1;
                        }
                        else if (c4 > d4) {
                            num2 = 1;
                        }
                        else if (c4 == d4) {
                            num2 = 0;
                        }
                        else {
                            num2 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(b4, c4, d4);
                        }
                        a4 = num2;
                        if (a4 < 0) {
                            return a4;
                        }
                        else if (a4 > 0) {
                            return a4;
                        }
                        else {
                            // topMargin is the last key, so its result is returned directly with
                            // no further tie-break.
                            System.Collections.IComparer x = LanguagePrimitives.GenericComparer;
                            double y = topMarginValue;
                            double num3 = obj.topMarginValue;
                            if (y < num3) {
                                return -1;
                            }
                            else if (y > num3) {
                                return 1;
                            }
                            else if (y == num3) {
                                return 0;
                            }
                            else {
                                return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(x, y, num3);
                            }
                        }
                    }
                }
                else {
                    // A non-null instance compared with a null argument sorts after it.
                    return 1;
                }
            }
            else if (obj != null) {
                return -1;
            }
            else {
                return 0;
            }
        }
        /// <summary>
        /// Casts before delegating. A non-null object of another type throws InvalidCastException,
        /// and null takes the typed overload's null branch.
        /// </summary>
        public int CompareTo(object obj) {
            return this.CompareTo((ColorPickerLayoutParams)obj);
        }
        /// <summary>
        /// Same three-key order as the typed overload. The supplied comparer is used only in the
        /// NaN fallback, and the direct cast throws for an argument of another type.
        /// </summary>
        public int CompareTo(object obj, System.Collections.IComparer comp) {
            ColorPickerLayoutParams a = (ColorPickerLayoutParams)obj;
            ColorPickerLayoutParams compareToLayoutParams2 = a;
            ColorPickerLayoutParams compareToLayoutParams3 = this;
            if (compareToLayoutParams3 != null) {
                if ((ColorPickerLayoutParams)obj != null) {
                    int a5;
                    System.Collections.IComparer b5 = comp;
                    double c5 = leftMarginValue;
                    double d5 = compareToLayoutParams2.leftMarginValue;
                    int num;
                    if (c5 < d5) {
                        num = -1;
                    }
                    else if (c5 > d5) {
                        num = 1;
                    }
                    else if (c5 == d5) {
                        num = 0;
                    }
                    else {
                        num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(b5, c5, d5);
                    }
                    a5 = num;
                    if (a5 < 0) {
                        return a5;
                    }
                    else if (a5 > 0) {
                        return a5;
                    }
                    else {
                        int a6;
                        System.Collections.IComparer b6 = comp;
                        double c6 = rightMarginValue;
                        double d6 = compareToLayoutParams2.rightMarginValue;
                        int num2;
                        if (c6 < d6) {
                            num2 = -1;
                        }
                        else if (c6 > d6) {
                            num2 = 1;
                        }
                        else if (c6 == d6) {
                            num2 = 0;
                        }
                        else {
                            num2 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(b6, c6, d6);
                        }
                        a6 = num2;
                        if (a6 < 0) {
                            return a6;
                        }
                        else if (a6 > 0) {
                            return a6;
                        }
                        else {
                            System.Collections.IComparer x = comp;
                            double y = topMarginValue;
                            double num3 = compareToLayoutParams2.topMarginValue;
                            if (y < num3) {
                                return -1;
                            }
                            else if (y > num3) {
                                return 1;
                            }
                            else if (y == num3) {
                                return 0;
                            }
                            else {
                                return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(x, y, num3);
                            }
                        }
                    }
                }
                else {
                    return 1;
                }
            }
            else if ((ColorPickerLayoutParams)obj != null) {
                return -1;
            }
            else {
                return 0;
            }
        }
        /// <summary>
        /// Starts from 0 and folds the fields in reverse order: topMargin, then rightMargin, then
        /// leftMargin. Each step adds the field hash, the accumulator shifted left by 6 and right
        /// by 2, and a fixed constant, so field order affects the result. A null instance hashes to
        /// 0.
        /// </summary>
        public int GetHashCode(System.Collections.IEqualityComparer comp) {
            ColorPickerLayoutParams gethashthis = this;
            if (gethashthis != null) {
                int c2 = 0;
                c2 = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, topMarginValue) + ((c2 << 6) + (c2 >> 2)));
                c2 = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, rightMarginValue) + ((c2 << 6) + (c2 >> 2)));
                c2 = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, leftMarginValue) + ((c2 << 6) + (c2 >> 2)));
                return c2;
            }
            return 0;
        }
        /// <summary>
        /// Hashes with the F# generic equality comparer, so records that Equals(object) treats as
        /// equal get equal hashes.
        /// </summary>
        public sealed override int GetHashCode() {
            ColorPickerLayoutParams a = this;
            return a.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }
        /// <summary>
        /// Tests the three doubles with ==, stopping at the first difference. Because == is false
        /// for NaN, a record with a NaN margin never equals another here, not even one with the
        /// same NaN. The result depends only on these tests.
        /// </summary>
        public bool Equals(object obj, System.Collections.IEqualityComparer comp) {
            ColorPickerLayoutParams equalsthis2 = this;
            if ((equalsthis2 != null)) {
                if (obj is ColorPickerLayoutParams a1) {
                    ColorPickerLayoutParams equalsthat = a1;
                    System.Collections.IEqualityComparer c = comp;
                    if (leftMarginValue == equalsthat.leftMarginValue) {
                        System.Collections.IEqualityComparer d = comp;
                        if (rightMarginValue == equalsthat.rightMarginValue) {
                            System.Collections.IEqualityComparer e = comp;
                            return topMarginValue == equalsthat.topMarginValue;
                        }
                        else {
                            return false;
                        }
                    }
                    else {
                        return false;
                    }
                }
                else {
                    return false;
                }
            }
            else {
                // With a null instance, the result is true only when obj is also null.
                return !((object)obj != null);
            }
        }
        /// <summary>
        /// Field-by-field equality in which NaN matches NaN: a != a holds only for NaN, so NaN
        /// against NaN gives true and NaN against a number gives false. For example, (NaN,1,2)
        /// equals (NaN,1,2) here but not in the comparer overload above.
        /// </summary>
        public bool Equals(ColorPickerLayoutParams obj) {
            ColorPickerLayoutParams equalsthisr2 = this;
            if ((equalsthisr2 != null)) {
                if ((obj != null)) {
                    ColorPickerLayoutParams equalsthatr2 = obj;
                    double a = leftMarginValue;
                    double y = equalsthatr2.leftMarginValue;
                    bool x;
                    if (a == y) {
                        x = true;
                    }
                    else if (a != a) {
                        x = (y != y);
                    }
                    else {
                        x = false;
                    }
                    if (x) {
                        double a2 = rightMarginValue;
                        double y2 = equalsthatr2.rightMarginValue;
                        bool x2;
                        if (a2 == y2) {
                            x2 = true;
                        }
                        else if (a2 != a2) {
                            x2 = (y2 != y2);
                        }
                        else {
                            x2 = false;
                        }
                        if (x2) {
                            double a3 = topMarginValue;
                            double y3 = equalsthatr2.topMarginValue;
                            if (a3 == y3) {
                                return true;
                            }
                            else if (a3 != a3) {
                                return y3 != y3;
                            }
                            else {
                                return false;
                            }
                        }
                        else {
                            return false;
                        }
                    }
                    else {
                        return false;
                    }
                }
                else {
                    return false;
                }
            }
            else {
                // With a null instance, the result is true only when obj is also null.
                return (object)obj == null;
            }
        }
        /// <summary>
        /// Returns false for null and for objects of other types; otherwise it uses the typed
        /// Equals, so NaN fields count as equal through this path too.
        /// </summary>
        public sealed override bool Equals(object obj) {
            ColorPickerLayoutParams a1 = this;
            if (obj is ColorPickerLayoutParams a) {
                return a1.Equals(a);
            }
            else {
                return false;
            }
        }
    }

    /// <summary>
    /// Record handed to callers: the picker's root content plus show, hide and isShowing functions.
    /// The function fields have the same shapes as ShowPickerAction, HidePickerAction and
    /// IsShowingQuery. It does not override Equals, so two instances are equal only if they are the
    /// same object.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class ColourPickerController<Key, NativeBitmapImage> {
        /// <summary>
        /// All four fields are assigned once in the constructor and exposed through read-only
        /// properties, so a controller never changes after it is built.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Content<Key, NativeBitmapImage> colorPickerContent;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpFunc<Unit, Unit> showAction;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpFunc<Unit, Unit> hideAction;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpFunc<Unit, bool> isShowingFunc;
        public Content<Key, NativeBitmapImage> colorPicker {
            get { return this.colorPickerContent; }
        }

        public FSharpFunc<Unit, Unit> show {
            get { return this.showAction; }
        }

        public FSharpFunc<Unit, Unit> hide {
            get { return this.hideAction; }
        }

        public FSharpFunc<Unit, bool> isShowing {
            get { return this.isShowingFunc; }
        }

        /// <summary>
        /// Stores the content and functions as given, with no null checks; calling a null function
        /// later would fail at that call.
        /// </summary>
        public ColourPickerController(Content<Key, NativeBitmapImage> colorPicker, FSharpFunc<Unit, Unit> show, FSharpFunc<Unit, Unit> hide, FSharpFunc<Unit, bool> isShowing) {
            this.colorPickerContent = colorPicker;
            this.showAction = show;
            this.hideAction = hide;
            this.isShowingFunc = isShowing;
        }

        /// <summary>
        /// Prints through the F# "%+A" structured printer. The function fields appear in the output
        /// as opaque function values.
        /// </summary>
        public override string ToString() {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<ColourPickerController<Key, NativeBitmapImage>, string>>(new PrintfFormat<FSharpFunc<ColourPickerController<Key, NativeBitmapImage>, string>, Unit, string, string, ColourPickerController<Key, NativeBitmapImage>>("%+A")).Invoke(this);
        }
    }

    /// <summary>
    /// Inputs needed to build a picker: a stream of layout margins, an optional arrow vertical
    /// offset, a side flag and the pro-mode flag. Equality and hashing delegate to F# generic
    /// equality on each of the four fields in turn.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class CreateColorPickerParams : IEquatable<CreateColorPickerParams>, IStructuralEquatable {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IObservable<ColorPickerLayoutParams> paramsObvSource;
        /// <summary>
        /// A None from this stream, when passed to ArrowOffsetUpdater, puts both arrows at the
        /// default vertical offset of 223.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IObservable<FSharpOption<double>> arrowOffsetSource;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IObservable<bool> showOnRightSource;
        /// <summary>
        /// isPro is a BehaviorSubject rather than a plain observable, so it always holds a current
        /// value that can be read synchronously as well as pushed to subscribers.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BehaviorSubject<bool> isProSubject;
        public IObservable<ColorPickerLayoutParams> paramsObv {
            get { return this.paramsObvSource; }
        }

        public IObservable<FSharpOption<double>> arrowVerticalOffset {
            get { return this.arrowOffsetSource; }
        }

        public IObservable<bool> showOnRightObv {
            get { return this.showOnRightSource; }
        }

        public BehaviorSubject<bool> isPro {
            get { return this.isProSubject; }
        }

        /// <summary>
        /// Keeps the four references as given; no subscriptions are made here.
        /// </summary>
        public CreateColorPickerParams(IObservable<ColorPickerLayoutParams> paramsObv, IObservable<FSharpOption<double>> arrowVerticalOffset, IObservable<bool> showOnRightObv, BehaviorSubject<bool> isPro) {
            this.paramsObvSource = paramsObv;
            this.arrowOffsetSource = arrowVerticalOffset;
            this.showOnRightSource = showOnRightObv;
            this.isProSubject = isPro;
        }

        public override string ToString() {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<CreateColorPickerParams, string>>(new PrintfFormat<FSharpFunc<CreateColorPickerParams, string>, Unit, string, string, CreateColorPickerParams>("%+A")).Invoke(this);
        }

        /// <summary>
        /// Folds the fields in reverse declaration order (isPro, showOnRight, arrowVerticalOffset,
        /// paramsObv) with the same shift-and-add mixing as ColorPickerLayoutParams. A null
        /// instance hashes to 0.
        /// </summary>
        public int GetHashCode(System.Collections.IEqualityComparer comp) {
            CreateColorPickerParams gethashthis = this;
            if (gethashthis != null) {
                int c = 0;
                c = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<BehaviorSubject<bool>>(comp, isProSubject) + ((c << 6) + (c >> 2)));
                c = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<IObservable<bool>>(comp, showOnRightSource) + ((c << 6) + (c >> 2)));
                c = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<IObservable<FSharpOption<double>>>(comp, arrowOffsetSource) + ((c << 6) + (c >> 2)));
                c = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<IObservable<ColorPickerLayoutParams>>(comp, paramsObvSource) + ((c << 6) + (c >> 2)));
                return c;
            }
            return 0;
        }
        public sealed override int GetHashCode() {
            CreateColorPickerParams a = this;
            return a.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }
        /// <summary>
        /// Compares the fields in declaration order with the supplied comparer and returns false at
        /// the first mismatch. A null instance equals only null.
        /// </summary>
        public bool Equals(object obj, System.Collections.IEqualityComparer comp) {
            CreateColorPickerParams equalsthis2 = this;
            if ((equalsthis2 != null)) {
                if (obj is CreateColorPickerParams a1) {
                    CreateColorPickerParams equalsthat = a1;
                    if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<IObservable<ColorPickerLayoutParams>>(comp, paramsObvSource, equalsthat.paramsObvSource)) {
                        if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<IObservable<FSharpOption<double>>>(comp, arrowOffsetSource, equalsthat.arrowOffsetSource)) {
                            if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<IObservable<bool>>(comp, showOnRightSource, equalsthat.showOnRightSource)) {
                                return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<BehaviorSubject<bool>>(comp, isProSubject, equalsthat.isProSubject);
                            }
                            else {
                                return false;
                            }
                        }
                        else {
                            return false;
                        }
                    }
                    else {
                        return false;
                    }
                }
                else {
                    return false;
                }
            }
            else {
                return !((object)obj != null);
            }
        }
        /// <summary>
        /// Uses F# equivalence-relation equality for each field in declaration order, stopping at
        /// the first mismatch. A null argument gives false, unless the instance is null too.
        /// </summary>
        public bool Equals(CreateColorPickerParams obj) {
            CreateColorPickerParams equalsthisr2 = this;
            if ((equalsthisr2 != null)) {
                if ((obj != null)) {
                    CreateColorPickerParams equalsthatr2 = obj;
                    if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<IObservable<ColorPickerLayoutParams>>(paramsObvSource, equalsthatr2.paramsObvSource)) {
                        if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<IObservable<FSharpOption<double>>>(arrowOffsetSource, equalsthatr2.arrowOffsetSource)) {
                            if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<IObservable<bool>>(showOnRightSource, equalsthatr2.showOnRightSource)) {
                                return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<BehaviorSubject<bool>>(isProSubject, equalsthatr2.isProSubject);
                            }
                            else {
                                return false;
                            }
                        }
                        else {
                            return false;
                        }
                    }
                    else {
                        return false;
                    }
                }
                else {
                    return false;
                }
            }
            else {
                return (object)obj == null;
            }
        }
        /// <summary>
        /// Returns false for null and for other types, and otherwise uses the typed Equals.
        /// </summary>
        public sealed override bool Equals(object obj) {
            CreateColorPickerParams a1 = this;
            if (obj is CreateColorPickerParams a) {
                return a1.Equals(a);
            }
            else {
                return false;
            }
        }
    }

    /// <summary>
    /// Sets the picker width from a pair (a, b). If b is false the width is 0; if b is true it is
    /// 142 when a is true and 112 otherwise. For example, (true,true) gives 142, (false,true) gives
    /// 112, and (true,false) gives 0. The 142/112 pair matches the widths ShowPickerAction animates
    /// rootGrid to for isProVal true and false.
    /// </summary>
    [Serializable]
    internal sealed class PickerWidthSetter<Key, NativeBitmapImage> : FSharpFunc<Tuple<bool, bool>, Unit> {
        /// <summary>
        /// getContainer resolves a container by name. This class asks for "rootGrid", so that name
        /// must resolve when the setter runs.
        /// </summary>
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
        public Content<Key, NativeBitmapImage> colorPickerControl;
        [DebuggerNonUserCode]
        internal PickerWidthSetter(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, Content<Key, NativeBitmapImage> colorPickerControl) {
            this.getContainer = getContainer;
            this.colorPickerControl = colorPickerControl;
        }

        public override Unit Invoke(Tuple<bool, bool> tupledArg) {
            bool a = tupledArg.Item1;
            bool b = tupledArg.Item2;
            double num;
            if (b) {
                if (a) {
                    num = 142.0;
                }
                else {
                    num = 112.0;
                }
            }
            else {
                num = 0.0;
            }
            double width = num;
            // Pushes the same Some(width) to the content's own container and then to rootGrid, so
            // both hold the same width after each call, including 0 when collapsed.
            getContentContainer<Key, NativeBitmapImage>(this.colorPickerControl).width.OnNext(FSharpOption<double>.Some(width));
            this.getContainer.Invoke("rootGrid").width.OnNext(FSharpOption<double>.Some(width));
            // Returning null is how the F# unit value is represented.
            return null;
        }
    }

    /// <summary>
    /// Moves both arrow polygons vertically when an optional offset arrives. The offset replaces
    /// the second margin component of each arrow, and None falls back to 223.
    /// </summary>
    [Serializable]
    internal sealed class ArrowOffsetUpdater<Key, NativeBitmapImage> : FSharpFunc<FSharpOption<double>, Unit> {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
        [DebuggerNonUserCode]
        internal ArrowOffsetUpdater(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer) {
            this.getContainer = getContainer;
        }

        public override Unit Invoke(FSharpOption<double> offsetOption) {
            Container<Key, NativeBitmapImage> arg00 = this.getContainer.Invoke("leftArrowPolygon");
            // Reads the arrow's current margin so that only the second component changes; the
            // first, third and fourth are carried over. For example, a margin of (5,100,0,0)
            // becomes (5,223,0,0) for None and (5,40,0,0) for Some 40.
            Tuple<double, double, double, double> a = arg00.margin.Value;
            double item = a.Item3;
            double item2 = a.Item1;
            double item3 = a.Item4;
            arg00.margin.OnNext(new Tuple<double, double, double, double>(item2, OptionModule.DefaultValue<double>(223.0, offsetOption), item, item3));
            // Applies the same offset to the right arrow. Both arrows stay level even though
            // PickerPositionUpdater shows only one of them at a time.
            Container<Key, NativeBitmapImage> arg001 = this.getContainer.Invoke("rightArrowPolygon");
            Tuple<double, double, double, double> tuple = arg001.margin.Value;
            double item4 = tuple.Item3;
            double item5 = tuple.Item1;
            double item6 = tuple.Item4;
            arg001.margin.OnNext(new Tuple<double, double, double, double>(item5, OptionModule.DefaultValue<double>(223.0, offsetOption), item4, item6));
            return null;
        }
    }

    /// <summary>
    /// Stateless function that wraps a width in Some, because container width streams take optional
    /// doubles. One shared Instance serves every call.
    /// </summary>
    [Serializable]
    internal sealed class AlignmentWidthWrapper : FSharpFunc<double, FSharpOption<double>> {
        [DebuggerNonUserCode]
        internal AlignmentWidthWrapper() {
        }

        public override FSharpOption<double> Invoke(double arg0) {
            return FSharpOption<double>.Some(arg0);
        }

        internal static readonly AlignmentWidthWrapper Instance = new AlignmentWidthWrapper();
    }

    /// <summary>
    /// Stateless wrapper, like AlignmentWidthWrapper, used for the palletStackPanel width.
    /// </summary>
    [Serializable]
    internal sealed class PalletWidthWrapper : FSharpFunc<double, FSharpOption<double>> {
        [DebuggerNonUserCode]
        internal PalletWidthWrapper() {
        }

        public override FSharpOption<double> Invoke(double arg0) {
            return FSharpOption<double>.Some(arg0);
        }

        internal static readonly PalletWidthWrapper Instance = new PalletWidthWrapper();
    }

    /// <summary>
    /// Stateless wrapper, like AlignmentWidthWrapper, used for the palletStackPanelParent width.
    /// </summary>
    [Serializable]
    internal sealed class PalletParentWidthWrapper : FSharpFunc<double, FSharpOption<double>> {
        [DebuggerNonUserCode]
        internal PalletParentWidthWrapper() {
        }

        public override FSharpOption<double> Invoke(double arg0) {
            return FSharpOption<double>.Some(arg0);
        }

        internal static readonly PalletParentWidthWrapper Instance = new PalletParentWidthWrapper();
    }

    /// <summary>
    /// Resizes the inner panels whenever the pro-mode flag changes, and records the flag for later
    /// use by ShowPickerAction.
    /// </summary>
    [Serializable]
    internal sealed class ProModeLayoutUpdater<Key, NativeBitmapImage> : FSharpFunc<bool, Unit> {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
        /// <summary>
        /// This FSharpRef is shared with ShowPickerAction; a write here changes the sizes used by
        /// the next show.
        /// </summary>
        public FSharpRef<bool> isProVal;
        [DebuggerNonUserCode]
        internal ProModeLayoutUpdater(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, FSharpRef<bool> isProVal) {
            this.getContainer = getContainer;
            this.isProVal = isProVal;
        }

        public override Unit Invoke(bool isPro) {
            // The flag is stored before any container is touched, so a show that runs after this
            // call always uses the new mode.
            this.isProVal.Value = isPro;
            double width;
            // Each pro/standard width pair in this method differs by 30: alignmentGrid 102/72,
            // palletStackPanel 90/60, palletStackPanelParent 94/64. That matches the 142/112
            // difference in the overall picker width.
            if (isPro) {
                width = 102.0;
            }
            else {
                width = 72.0;
            }
            this.getContainer.Invoke("alignmentGrid").width.OnNext(AlignmentWidthWrapper.Instance.Invoke(width));
            double width2;
            if (isPro) {
                width2 = 90.0;
            }
            else {
                width2 = 60.0;
            }
            // The pallet stack panel is 4 narrower than its parent in both modes (90 against 94,
            // 60 against 64).
            this.getContainer.Invoke("palletStackPanel").width.OnNext(PalletWidthWrapper.Instance.Invoke(width2));
            double width3;
            if (isPro) {
                width3 = 94.0;
            }
            else {
                width3 = 64.0;
            }
            this.getContainer.Invoke("palletStackPanelParent").width.OnNext(PalletParentWidthWrapper.Instance.Invoke(width3));
            // Only the first margin component of the right arrow changes, to 98 or 68.
            // ArrowOffsetUpdater changes only the second, and each updater reads the current
            // margin first, so neither overwrites the other's value whichever order they run in.
            Container<Key, NativeBitmapImage> arg00 = this.getContainer.Invoke("rightArrowPolygon");
            Tuple<double, double, double, double> a = arg00.margin.Value;
            double item = a.Item3;
            double item2 = a.Item2;
            double item3 = a.Item1;
            double item4 = a.Item4;
            double item5;
            if (isPro) {
                item5 = 98.0;
            }
            else {
                item5 = 68.0;
            }
            arg00.margin.OnNext(new Tuple<double, double, double, double>(item5, item2, item, item4));
            return null;
        }
    }

    /// <summary>
    /// Returns true for a Rectangle and throws MatchFailureException for any other case; it never
    /// returns false. Used as a filter predicate, it passes every child through and requires all of
    /// them to be Rectangles.
    /// </summary>
    [Serializable]
    internal sealed class IsRectangleTest<Key, NativeBitmapImage> : FSharpFunc<Content<Key, NativeBitmapImage>, bool> {
        [DebuggerNonUserCode]
        internal IsRectangleTest() {
        }

        public override bool Invoke(Content<Key, NativeBitmapImage> o) {
            Content<Key, NativeBitmapImage> a = o;
            if (a.Tag != Content<Key, NativeBitmapImage>.Tags.Rectangle) {
                throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\ColorPickerControl.fs", 114, 54);
            }
            else {
                return true;
            }
        }

        internal static readonly IsRectangleTest<Key, NativeBitmapImage> Instance = new IsRectangleTest<Key, NativeBitmapImage>();
    }

    /// <summary>
    /// Wraps Seq.filter, which is lazy: the predicate runs only when the result is enumerated, so
    /// an exception from IsRectangleTest appears at enumeration time, not when Invoke returns.
    /// </summary>
    [Serializable]
    internal sealed class FilterContents<Key, NativeBitmapImage> : FSharpFunc<Content<Key, NativeBitmapImage>[], IEnumerable<Content<Key, NativeBitmapImage>>> {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<Content<Key, NativeBitmapImage>, bool> predicate;
        [DebuggerNonUserCode]
        internal FilterContents(FSharpFunc<Content<Key, NativeBitmapImage>, bool> predicate) {
            this.predicate = predicate;
        }

        public override IEnumerable<Content<Key, NativeBitmapImage>> Invoke(Content<Key, NativeBitmapImage>[] source) {
            return SeqModule.Filter<Content<Key, NativeBitmapImage>>(this.predicate, source);
        }
    }

    /// <summary>
    /// Extracts the container held in a Rectangle's first item, and throws MatchFailureException
    /// for any other case.
    /// </summary>
    [Serializable]
    internal sealed class RectangleContainerSelector<Key, NativeBitmapImage> : FSharpFunc<Content<Key, NativeBitmapImage>, Container<Key, NativeBitmapImage>> {
        [DebuggerNonUserCode]
        internal RectangleContainerSelector() {
        }

        public override Container<Key, NativeBitmapImage> Invoke(Content<Key, NativeBitmapImage> _arg1) {
            Content<Key, NativeBitmapImage> a = _arg1;
            if (a.Tag != Content<Key, NativeBitmapImage>.Tags.Rectangle) {
                throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\ColorPickerControl.fs", 115, 36);
            }
            else {
                Content<Key, NativeBitmapImage>.Rectangle i1 = (Content<Key, NativeBitmapImage>.Rectangle)(object)a;
                return i1.Item1;
            }
        }

        internal static readonly RectangleContainerSelector<Key, NativeBitmapImage> Instance = new RectangleContainerSelector<Key, NativeBitmapImage>();
    }

    /// <summary>
    /// Turns a Grid content into the sequence of containers of its Rectangle children. Any content
    /// that is not a Grid throws MatchFailureException.
    /// </summary>
    [Serializable]
    internal sealed class GridChildContainers<Key, NativeBitmapImage> : FSharpFunc<Content<Key, NativeBitmapImage>, IEnumerable<Container<Key, NativeBitmapImage>>> {
        [DebuggerNonUserCode]
        internal GridChildContainers() {
        }

        public override IEnumerable<Container<Key, NativeBitmapImage>> Invoke(Content<Key, NativeBitmapImage> grid2) {
            Content<Key, NativeBitmapImage> a = grid2;
            if (a.Tag != Content<Key, NativeBitmapImage>.Tags.Grid) {
                throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\ColorPickerControl.fs", 111, 26);
            }
            else {
                Content<Key, NativeBitmapImage>.Grid i1 = (Content<Key, NativeBitmapImage>.Grid)(object)a;
                // The Grid's second item keeps its children in a BehaviorSubject. Reading .Value
                // takes the array as it is at this call, so children added or replaced later are
                // not reflected in the returned sequence.
                BehaviorSubject<Content<Key, NativeBitmapImage>[]> arg00 = i1.Item2;
                FSharpFunc<Content<Key, NativeBitmapImage>, bool> arg001 = IsRectangleTest<Key, NativeBitmapImage>.Instance;
                // The result is a lazy filter followed by a lazy map, so each child is checked and
                // converted only when a caller enumerates the sequence.
                return SeqModule.Map<Content<Key, NativeBitmapImage>, Container<Key, NativeBitmapImage>>(RectangleContainerSelector<Key, NativeBitmapImage>.Instance, new FilterContents<Key, NativeBitmapImage>(arg001).Invoke(arg00.Value));
            }
        }

        internal static readonly GridChildContainers<Key, NativeBitmapImage> Instance = new GridChildContainers<Key, NativeBitmapImage>();
    }

    /// <summary>
    /// Hides the picker: publishes false on the shared showing subject and collapses rootGrid to
    /// width 0 at once, without the animation ShowPickerAction uses to open it.
    /// </summary>
    [Serializable]
    internal sealed class HidePickerAction<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit> {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
        public FSharpRef<BehaviorSubject<bool>> isShowing;
        [DebuggerNonUserCode]
        internal HidePickerAction(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, FSharpRef<BehaviorSubject<bool>> isShowing) {
            this.getContainer = getContainer;
            this.isShowing = isShowing;
        }

        public override Unit Invoke(Unit unitVar0) {
            // The subject is read through the ref at call time, so if the ref is pointed at
            // another subject later, the new one receives this value.
            this.isShowing.Value.OnNext(false);
            this.getContainer.Invoke("rootGrid").width.OnNext(FSharpOption<double>.Some(0.0));
            return null;
        }
    }

    /// <summary>
    /// Mouse-down handler for a single color swatch. It closes the picker and reports the swatch's
    /// background color to the current colorPicked callback.
    /// </summary>
    [Serializable]
    internal sealed class ColorSampleHandler<Key, NativeBitmapImage> : FSharpFunc<MouseArgs, Unit> {
        public FSharpRef<FSharpFunc<CrossPlatformUI.Color, Unit>> colorPicked;
        public FSharpFunc<Unit, Unit> hide;
        public Container<Key, NativeBitmapImage> rect;
        [DebuggerNonUserCode]
        internal ColorSampleHandler(FSharpRef<FSharpFunc<CrossPlatformUI.Color, Unit>> colorPicked, FSharpFunc<Unit, Unit> hide, Container<Key, NativeBitmapImage> rect) {
            this.colorPicked = colorPicked;
            this.hide = hide;
            this.rect = rect;
        }

        public override Unit Invoke(MouseArgs _arg1) {
            // Hiding runs before the callback, so the picker is already closed when the chosen
            // color is delivered.
            this.hide.Invoke((Unit)null);
            // The first .Value reads the swatch's current background option and the second unwraps
            // it. F# represents None as null, so a swatch with no background throws here.
            CrossPlatformUI.Color color = this.rect.background.Value.Value;
            // Rebuilds the color from its A, R, G and B bytes through an int tuple and toCol in
            // the same order. Every component stays in 0..255, so each value round-trips
            // unchanged.
            Tuple<int, int, int, int> tuple = new Tuple<int, int, int, int>((int)color.A, (int)color.R, (int)color.G, (int)color.B);
            CrossPlatformUI.Color color2 = UIUtils.UIColors.toCol((byte)tuple.Item1, (byte)tuple.Item2, (byte)tuple.Item3, (byte)tuple.Item4);
            // The callback is read from the ref at click time, so reassigning the ref later sends
            // future picks to the new callback without resubscribing.
            return this.colorPicked.Value.Invoke(color2);
        }
    }

    /// <summary>
    /// Called once per swatch container. It attaches a ColorSampleHandler bound to that container,
    /// so each swatch reports its own background.
    /// </summary>
    [Serializable]
    internal sealed class MouseDownSubscriber<Key, NativeBitmapImage> : FSharpFunc<Container<Key, NativeBitmapImage>, Unit> {
        public FSharpRef<FSharpFunc<CrossPlatformUI.Color, Unit>> colorPicked;
        public FSharpFunc<Unit, Unit> hide;
        [DebuggerNonUserCode]
        internal MouseDownSubscriber(FSharpRef<FSharpFunc<CrossPlatformUI.Color, Unit>> colorPicked, FSharpFunc<Unit, Unit> hide) {
            this.colorPicked = colorPicked;
            this.hide = hide;
        }

        public override Unit Invoke(Container<Key, NativeBitmapImage> rect) {
            Subject<MouseArgs> mouseDown = rect.mouseDown;
            // Registers through the robustSubscribe helper. The returned handle is kept only in
            // this local variable.
            IDisposable mouseHandler = EpicPenCommonUtils.Utils.robustSubscribe<MouseArgs>(new ColorSampleHandler<Key, NativeBitmapImage>(this.colorPicked, this.hide, rect), mouseDown);
            return null;
        }
    }

    /// <summary>
    /// Records the latest side flag in a shared ref, so ShowPickerAction can read it synchronously
    /// at show time.
    /// </summary>
    [Serializable]
    internal sealed class ShowOnRightSetter : FSharpFunc<bool, Unit> {
        public FSharpRef<bool> showOnRight;
        [DebuggerNonUserCode]
        internal ShowOnRightSetter(FSharpRef<bool> showOnRight) {
            this.showOnRight = showOnRight;
        }

        public override Unit Invoke(bool a) {
            this.showOnRight.Value = a;
            return null;
        }
    }

    /// <summary>
    /// Positions the popup from (a, (onRight, layout)) and shows the arrow on the matching side.
    /// When onRight is true, the horizontal base is leftMargin; otherwise it is leftMargin minus
    /// 110, minus a further 30 when a is true.
    /// </summary>
    [Serializable]
    internal sealed class PickerPositionUpdater<Key, NativeBitmapImage> : FSharpFunc<Tuple<bool, Tuple<bool, ColorPickerLayoutParams>>, Unit> {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
        public Content<Key, NativeBitmapImage> colorPickerControl;
        [DebuggerNonUserCode]
        internal PickerPositionUpdater(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, Content<Key, NativeBitmapImage> colorPickerControl) {
            this.getContainer = getContainer;
            this.colorPickerControl = colorPickerControl;
        }

        public override Unit Invoke(Tuple<bool, Tuple<bool, ColorPickerLayoutParams>> tupledArg) {
            bool a = tupledArg.Item1;
            Tuple<bool, ColorPickerLayoutParams> tuple = tupledArg.Item2;
            Tuple<bool, ColorPickerLayoutParams> tuple2 = tuple;
            bool item = tuple2.Item1;
            ColorPickerLayoutParams colorPickerLayoutParams = tuple2.Item2;
            // The content container is the element moved here; rootGrid is not touched by this
            // updater.
            Container<Key, NativeBitmapImage> arg00 = getContentContainer<Key, NativeBitmapImage>(this.colorPickerControl);
            double num;
            if (item) {
                num = colorPickerLayoutParams.leftMarginValue;
            }
            else {
                double num2 = colorPickerLayoutParams.leftMarginValue - 110.0;
                double num3;
                if (a) {
                    num3 = 30.0;
                }
                else {
                    num3 = 0.0;
                }
                num = num2 - num3;
            }
            // The base is shifted by -20 horizontally and the top by -21. For example, leftMargin
            // 500, topMargin 300, onRight false and a true give 500-110-30=360, so the margin is
            // (340,279,0,0). With onRight true the result is (480,279,0,0).
            arg00.margin.OnNext(new Tuple<double, double, double, double>(num - 20.0, colorPickerLayoutParams.topMarginValue - 21.0, 0.0, 0.0));
            // The two arrows get opposite visibility, so exactly one is shown: the left arrow when
            // the popup is on the right, the right arrow otherwise.
            this.getContainer.Invoke("leftArrowPolygon").visible.OnNext(item);
            this.getContainer.Invoke("rightArrowPolygon").visible.OnNext(!item);
            return null;
        }
    }

    /// <summary>
    /// Opens the picker. It publishes true on the showing subject, then sends three 200 ms
    /// exponential animations (ease 7) to rootGrid, sized from isProVal and offset from
    /// showOnRight.
    /// </summary>
    [Serializable]
    internal sealed class ShowPickerAction<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit> {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;
        public FSharpRef<bool> isProVal;
        public FSharpRef<BehaviorSubject<bool>> isShowing;
        public FSharpRef<bool> showOnRight;
        [DebuggerNonUserCode]
        internal ShowPickerAction(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer, FSharpRef<bool> isProVal, FSharpRef<BehaviorSubject<bool>> isShowing, FSharpRef<bool> showOnRight) {
            this.getContainer = getContainer;
            this.isProVal = isProVal;
            this.isShowing = isShowing;
            this.showOnRight = showOnRight;
        }

        public override Unit Invoke(Unit unitVar0) {
            // The showing flag is set before the animation starts, so IsShowingQuery reports true
            // during the opening animation.
            this.isShowing.Value.OnNext(true);
            bool isPro = this.isProVal.Value;
            double arg003;
            // The target width is 142 in pro mode and 112 otherwise, the same values
            // PickerWidthSetter uses.
            if (isPro) {
                arg003 = 142.0;
            }
            else {
                arg003 = 112.0;
            }
            double num = arg003;
            Container<Key, NativeBitmapImage> arg006 = this.getContainer.Invoke("rootGrid");
            CrossPlatformUI.AnimationType right = AnimationType.Width;
            double width = num;
            Tuple<FSharpOption<FSharpFunc<Unit, Unit>>> tuple = new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>((FSharpOption<FSharpFunc<Unit, Unit>>)null);
            // Tuple order: target container, animated property, start value Some 0, end value, an
            // option left as None, a 200 ms duration, an exponential ease of 7, and a one-element
            // tuple holding None.
            Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>> arg004 = new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(arg006, right, FSharpOption<double>.Some(0.0), width, (FSharpOption<TimeSpan>)null, new TimeSpan(0, 0, 0, 0, 200), AnimationEase.NewExpodential(7.0), tuple);
            Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>> head = arg004;
            Container<Key, NativeBitmapImage> arg0 = this.getContainer.Invoke("rootGrid");
            CrossPlatformUI.AnimationType left = AnimationType.Left;
            bool onRight = this.showOnRight.Value;
            double arg003_2;
            // When the popup is shown on the left, rootGrid's Left starts at the full width and
            // ends at 0 while its width grows from 0, so left plus width is the same at start and
            // end. In pro mode, for example, Left goes 142 to 0 as the width goes 0 to 142. On the
            // right, Left stays at 0.
            if (onRight) {
                arg003_2 = 0.0;
            }
            else {
                bool item4 = this.isProVal.Value;
                if (item4) {
                    arg003_2 = 142.0;
                }
                else {
                    arg003_2 = 112.0;
                }
            }
            FSharpOption<double> some2 = FSharpOption<double>.Some(arg003_2);
            Tuple<FSharpOption<FSharpFunc<Unit, Unit>>> tuple2 = new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>((FSharpOption<FSharpFunc<Unit, Unit>>)null);
            Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>> arg00_2 = new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(arg0, left, some2, 0.0, (FSharpOption<TimeSpan>)null, new TimeSpan(0, 0, 0, 0, 200), AnimationEase.NewExpodential(7.0), tuple2);
            Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>> head2 = arg00_2;
            Container<Key, NativeBitmapImage> arg002_2 = this.getContainer.Invoke("alignmentGrid");
            CrossPlatformUI.AnimationType left2 = AnimationType.Left;
            bool onRight2 = this.showOnRight.Value;
            double arg003_5;
            // alignmentGrid's Left always ends at 20. On the left side it starts the full picker
            // width earlier: -122 in pro mode (20-142) or -92 otherwise (20-112), so the inner
            // content slides the same distance rootGrid shifts. On the right it starts at 20 and
            // does not move.
            if (onRight2) {
                arg003_5 = 20.0;
            }
            else {
                bool item5 = this.isProVal.Value;
                if (item5) {
                    arg003_5 = -122.0;
                }
                else {
                    arg003_5 = -92.0;
                }
            }
            FSharpOption<double> some3 = FSharpOption<double>.Some(arg003_5);
            Tuple<FSharpOption<FSharpFunc<Unit, Unit>>> tuple3 = new Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>((FSharpOption<FSharpFunc<Unit, Unit>>)null);
            Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>> arg001_3 = new Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>(arg002_2, left2, some3, 20.0, (FSharpOption<TimeSpan>)null, new TimeSpan(0, 0, 0, 0, 200), AnimationEase.NewExpodential(7.0), tuple3);
            Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>> tuple4 = arg001_3;
            // Sends the three animations as one list (rootGrid width, rootGrid Left, alignmentGrid
            // Left) on rootGrid's animate stream, so a single push to that stream carries all
            // three.
            this.getContainer.Invoke("rootGrid").animate.OnNext(FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Cons(head, FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Cons(head2, FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Cons(tuple4, FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>.Empty))));
            return null;
        }
    }

    /// <summary>
    /// Reports whether the picker is showing by reading the current value of the subject held in
    /// the shared ref. It returns the last value published by ShowPickerAction or HidePickerAction.
    /// </summary>
    [Serializable]
    internal sealed class IsShowingQuery : FSharpFunc<Unit, bool> {
        public FSharpRef<BehaviorSubject<bool>> isShowing;
        [DebuggerNonUserCode]
        internal IsShowingQuery(FSharpRef<BehaviorSubject<bool>> isShowing) {
            this.isShowing = isShowing;
        }

        public override bool Invoke(Unit unitVar0) {
            return this.isShowing.Value.Value;
        }
    }
}
