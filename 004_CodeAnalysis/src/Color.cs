/*
 * Defines the plain data records of the cross-platform UI: an ARGB colour with a full ordering, a
 * palette of named colours, points, rectangles, pen samples and the arguments of mouse and stylus
 * events. Each record keeps its data in internal fields that the constructor sets and exposes them
 * through getter-only properties. Color, Point and Rectangle compare and hash by field values,
 * while StylusPoint and MouseArgs define no equality and compare by reference. ToString formats a
 * record with the F# %+A printer.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Microsoft.FSharp.Core;

public static partial class CrossPlatformUI
{
    /// <summary>
    /// An ARGB colour. Equality, hashing and ordering go by the four bytes, A first.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Color : IEquatable<Color>, IStructuralEquatable, IComparable<Color>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// _A is compared first in CompareTo and folded last into the hash.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal byte _A;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal byte _R;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal byte _G;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal byte _B;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public byte A => _A;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public byte R => _R;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public byte G => _G;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public byte B => _B;

        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Color))]
        public Color(byte A, byte R, byte G, byte B)
        {
            _A = A;
            _R = R;
            _G = G;
            _B = B;
        }

        /// <summary>
        /// Formats through the F# printf machinery with %+A each time it is called; nothing here
        /// parses the text back.
        /// </summary>
        public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Color, string>, Unit, string, string, Color>("%+A")).Invoke(this);

        /// <summary>
        /// Orders by A, then R, G and B; a null argument sorts first.
        /// </summary>
        public int CompareTo(Color obj)
        {
            if (obj == null)
            {
                return 1;
            }
            // Bytes compare as unsigned numbers, alpha first: Colors.black (255,0,0,0) against
            // Colors.transparent (0,255,255,255) is settled by 255 against 0 alone, so black sorts
            // after transparent despite its lower red, green and blue.
            int c = _A.CompareTo(obj._A);
            if (c != 0) return c;
            c = _R.CompareTo(obj._R);
            if (c != 0) return c;
            c = _G.CompareTo(obj._G);
            if (c != 0) return c;
            return _B.CompareTo(obj._B);
        }

        /// <summary>
        /// A non-Color argument throws InvalidCastException at the cast; null casts to a null Color
        /// and gets 1.
        /// </summary>
        public int CompareTo(object obj) => CompareTo((Color)obj);

        /// <summary>
        /// Bytes have one order only, so the comparer is not consulted.
        /// </summary>
        public int CompareTo(object obj, IComparer comp) => CompareTo((Color)obj);

        /// <summary>
        /// Folds B, G, R and then A: each step adds a fixed constant and the byte to the previous
        /// hash shifted left by 6 plus the previous hash shifted right by 2. The comparer is not
        /// used, and only the four bytes enter, so equal colours always hash alike.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            int hash = 0;
            hash = -1640531527 + _B + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + _G + ((hash << 6) + (hash >> 2));
            hash = -1640531527 + _R + ((hash << 6) + (hash >> 2));
            return -1640531527 + _A + ((hash << 6) + (hash >> 2));
        }

        /// <summary>
        /// Both hash overloads give the same number, so a Color keys a dictionary the same way
        /// whether it is hashed structurally or plainly.
        /// </summary>
        public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        /// <summary>
        /// A null or non-Color argument gives false rather than throwing.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) => Equals(obj as Color);

        public bool Equals(Color obj) => obj != null && _A == obj._A && _R == obj._R && _G == obj._G && _B == obj._B;

        public sealed override bool Equals(object obj) => Equals(obj as Color);
    }

    /// <summary>
    /// Named colours. The coloured ones have the values of the default theme's colours of the
    /// same use (see App.Settings.Theme).
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Colors
    {
        /// <summary>
        /// Each property builds a new instance on every read, so compare these with Equals, not by
        /// reference.
        /// </summary>
        public static Color black => new Color(255, 0, 0, 0);

        public static Color white => new Color(255, 255, 255, 255);

        /// <summary>
        /// Only its alpha of 0 sets it apart from white, so it equals no opaque colour and sorts
        /// before every colour whose alpha is above 0.
        /// </summary>
        public static Color transparent => new Color(0, 255, 255, 255);

        public static Color red => new Color(255, 237, 51, 51);

        public static Color green => new Color(255, 0, 176, 0);

        public static Color cyan => new Color(255, 51, 196, 237);

        public static Color magenta => new Color(255, 255, 11, 136);

        public static Color gray => new Color(255, 225, 225, 225);

        public static Color darkGray => new Color(255, 106, 106, 106);
    }

    /// <summary>
    /// A point, or a size, in device-independent units.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Point : IEquatable<Point>, IStructuralEquatable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double _X;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double _Y;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public double X => _X;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public double Y => _Y;

        public Point(double X, double Y)
        {
            _X = X;
            _Y = Y;
        }

        public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Point, string>, Unit, string, string, Point>("%+A")).Invoke(this);

        /// <summary>
        /// Hashes Y and then X through double.GetHashCode with the same fold as Color; the comparer
        /// is not used.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            int hash = 0;
            hash = -1640531527 + _Y.GetHashCode() + ((hash << 6) + (hash >> 2));
            return -1640531527 + _X.GetHashCode() + ((hash << 6) + (hash >> 2));
        }

        public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        /// <summary>
        /// Uses == on the doubles: 0.0 equals -0.0 here, and any NaN coordinate makes the points
        /// unequal, even a point compared with itself.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) => obj is Point other && _X == other._X && _Y == other._Y;

        /// <summary>
        /// ER equality: a NaN coordinate equals NaN here, unlike the comparer overload.
        /// </summary>
        public bool Equals(Point obj) => obj != null && _X.Equals(obj._X) && _Y.Equals(obj._Y);

        public sealed override bool Equals(object obj) => Equals(obj as Point);
    }

    /// <summary>
    /// A rectangle given by its top-left corner and its size.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Rectangle : IEquatable<Rectangle>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double _x;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double _y;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double _width;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double _height;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public double x => _x;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public double y => _y;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public double width => _width;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public double height => _height;

        public Rectangle(double x, double y, double width, double height)
        {
            _x = x;
            _y = y;
            _width = width;
            _height = height;
        }

        public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Rectangle, string>, Unit, string, string, Rectangle>("%+A")).Invoke(this);

        /// <summary>
        /// The tuple's hash combines the four doubles' own hashes, in line with Equals(Rectangle),
        /// which compares them with double.Equals.
        /// </summary>
        public sealed override int GetHashCode() => Tuple.Create(_x, _y, _width, _height).GetHashCode();

        /// <summary>
        /// double.Equals treats NaN as equal to NaN, so a rectangle with a NaN field still equals
        /// itself.
        /// </summary>
        public bool Equals(Rectangle obj) => obj != null && _x.Equals(obj._x) && _y.Equals(obj._y) && _width.Equals(obj._width) && _height.Equals(obj._height);

        public sealed override bool Equals(object obj) => Equals(obj as Rectangle);
    }

    /// <summary>
    /// One pen sample: where it was and how hard the pen pressed (0 to 1).
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class StylusPoint
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Point _point;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double _pressure;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public Point point => _point;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public double pressure => _pressure;

        /// <summary>
        /// StylusPoint overrides no equality, so two samples are equal only when they are the same
        /// object.
        /// </summary>
        public StylusPoint(Point point, double pressure)
        {
            _point = point;
            _pressure = pressure;
        }
    }

    /// <summary>
    /// What a mouse or stylus event hands to a container's subjects. pressure is Some only for a
    /// stylus, with the samples since the last event; setHandled stops the native event from
    /// reaching the elements below.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class MouseArgs
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Point _point;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _leftButtonDown;
        /// <summary>
        /// An F# option: None is null at runtime, so test it as an option rather than reading
        /// Value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<StylusPoint[]> _pressure;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpFunc<Unit, Unit> _setHandled;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public Point point => _point;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public bool leftButtonDown => _leftButtonDown;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<StylusPoint[]> pressure => _pressure;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpFunc<Unit, Unit> setHandled => _setHandled;

        /// <summary>
        /// MouseArgs defines no equality either and compares by reference; it holds a function,
        /// which has no value equality in any case.
        /// </summary>
        public MouseArgs(Point point, bool leftButtonDown, FSharpOption<StylusPoint[]> pressure, FSharpFunc<Unit, Unit> setHandled)
        {
            _point = point;
            _leftButtonDown = leftButtonDown;
            _pressure = pressure;
            _setHandled = setHandled;
        }
    }
}
