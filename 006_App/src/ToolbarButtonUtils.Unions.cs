/*
 * Declares two unions whose cases carry no data, so each value is just an integer tag with one
 * shared instance per case exposed through static properties. For MenuButtons, equality, hashing
 * and ordering all reduce to that tag. This is what lets MenuButtonEquality match a hovered or
 * pressed value from the shared subjects against a menu's own menuType: its Equals(object,
 * IEqualityComparer) call lands on the tag comparison here.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Core;

// The toolbar's two button unions: the rest of MenuGridTypes (its tag and cases; the
// comparison half is in ToolbarButtonUtils.MenuTypes.cs) and MenuButtons, the slide-menu and
// button identity that the toolbar's buttonPressed/buttonHovered subjects carry.
public static partial class ToolbarButtonUtils
{
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed partial class MenuGridTypes
    {
        /// <summary>
        /// Case number from 0 upward; it is fixed at construction and is the only state a value
        /// holds.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// Shared instances behind the case properties, so reading Button twice yields the same
        /// object.
        /// </summary>
        internal static readonly MenuGridTypes _unique_Button = new MenuGridTypes(0);
        internal static readonly MenuGridTypes _unique_LeftMenu = new MenuGridTypes(1);
        internal static readonly MenuGridTypes _unique_RightMenu = new MenuGridTypes(2);

        internal MenuGridTypes(int _tag)
        {
            this._tag = _tag;
        }

        /// <summary>
        /// These constants equal the numbers passed to the shared instances above, so code can
        /// switch on a tag with named cases.
        /// </summary>
        public static class Tags
        {
            public const int Button = 0;
            public const int LeftMenu = 1;
            public const int RightMenu = 2;
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static MenuGridTypes Button => _unique_Button;

        public bool IsButton => Tag == 0;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static MenuGridTypes LeftMenu => _unique_LeftMenu;

        public bool IsLeftMenu => Tag == 1;
    }

    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class MenuButtons : IEquatable<MenuButtons>, IStructuralEquatable, IComparable<MenuButtons>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// One instance per case, with tags 0 through 9 in declaration order; that order is also
        /// the sort order used by CompareTo.
        /// </summary>
        internal static readonly MenuButtons _unique_OtherButton = new MenuButtons(0);
        internal static readonly MenuButtons _unique_Advertising = new MenuButtons(1);
        internal static readonly MenuButtons _unique_ColorPickerButton = new MenuButtons(2);
        internal static readonly MenuButtons _unique_ShapeTypeButton = new MenuButtons(3);
        internal static readonly MenuButtons _unique_PenTypeButton = new MenuButtons(4);
        internal static readonly MenuButtons _unique_WhiteboardTypeButton = new MenuButtons(5);
        internal static readonly MenuButtons _unique_CursorModeTypeButton = new MenuButtons(6);
        internal static readonly MenuButtons _unique_ContextMenuButton = new MenuButtons(7);
        internal static readonly MenuButtons _unique_PenSizeButton = new MenuButtons(8);
        internal static readonly MenuButtons _unique_FadingInkTypeButton = new MenuButtons(9);

        internal MenuButtons(int _tag)
        {
            this._tag = _tag;
        }

        /// <summary>
        /// Mirrors the tags given to the shared instances, for switching on Tag without hard-coded
        /// numbers.
        /// </summary>
        public static class Tags
        {
            public const int OtherButton = 0;
            public const int Advertising = 1;
            public const int ColorPickerButton = 2;
            public const int ShapeTypeButton = 3;
            public const int PenTypeButton = 4;
            public const int WhiteboardTypeButton = 5;
            public const int CursorModeTypeButton = 6;
            public const int ContextMenuButton = 7;
            public const int PenSizeButton = 8;
            public const int FadingInkTypeButton = 9;
        }

        public int Tag => _tag;

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static MenuButtons OtherButton => _unique_OtherButton;
        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static MenuButtons Advertising => _unique_Advertising;
        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static MenuButtons ColorPickerButton => _unique_ColorPickerButton;
        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static MenuButtons ShapeTypeButton => _unique_ShapeTypeButton;
        [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
        public static MenuButtons PenTypeButton => _unique_PenTypeButton;
        [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
        public static MenuButtons WhiteboardTypeButton => _unique_WhiteboardTypeButton;
        [CompilationMapping(SourceConstructFlags.UnionCase, 6)]
        public static MenuButtons CursorModeTypeButton => _unique_CursorModeTypeButton;
        [CompilationMapping(SourceConstructFlags.UnionCase, 7)]
        public static MenuButtons ContextMenuButton => _unique_ContextMenuButton;
        [CompilationMapping(SourceConstructFlags.UnionCase, 8)]
        public static MenuButtons PenSizeButton => _unique_PenSizeButton;
        [CompilationMapping(SourceConstructFlags.UnionCase, 9)]
        public static MenuButtons FadingInkTypeButton => _unique_FadingInkTypeButton;

        public bool IsOtherButton => _tag == 0;
        public bool IsAdvertising => _tag == 1;
        public bool IsColorPickerButton => _tag == 2;
        public bool IsShapeTypeButton => _tag == 3;
        public bool IsPenTypeButton => _tag == 4;
        public bool IsWhiteboardTypeButton => _tag == 5;
        public bool IsCursorModeTypeButton => _tag == 6;
        public bool IsContextMenuButton => _tag == 7;
        public bool IsPenSizeButton => _tag == 8;
        public bool IsFadingInkTypeButton => _tag == 9;

        public override string ToString()
        {
            // F# structured formatting prints a data-free union case by its name, for example
            // PenTypeButton.
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<MenuButtons, string>, Unit, string, string, MenuButtons>("%+A")).Invoke(this);
        }

        /// <summary>
        /// Null sorts before every case. Otherwise the tags are compared, so PenTypeButton (4)
        /// against ColorPickerButton (2) returns 1 and equal tags return 0.
        /// </summary>
        public int CompareTo(MenuButtons obj)
        {
            if (obj == null)
            {
                return 1;
            }
            return _tag < obj._tag ? -1 : (_tag > obj._tag ? 1 : 0);
        }

        /// <summary>
        /// The cast throws InvalidCastException for a non-MenuButtons argument, while a null
        /// argument passes through and yields 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return CompareTo((MenuButtons)obj);
        }

        /// <summary>
        /// The supplied comparer is ignored, because tag order alone decides the result.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            return CompareTo((MenuButtons)obj);
        }

        /// <summary>
        /// The hash is the tag itself, so values that compare equal always hash equally and the ten
        /// cases never collide.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            return _tag;
        }

        public override int GetHashCode()
        {
            return _tag;
        }

        /// <summary>
        /// The comparer is ignored. Null or any other type becomes null through the as cast and so
        /// compares unequal.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            return Equals(obj as MenuButtons);
        }

        public bool Equals(MenuButtons obj)
        {
            // Compares tags rather than references, so two separately constructed instances with
            // the same tag are still equal.
            return obj != null && _tag == obj._tag;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MenuButtons);
        }
    }
}
