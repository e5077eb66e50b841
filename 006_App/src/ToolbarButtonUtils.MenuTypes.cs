/*
 * Defines menu and toolbar-button value types as F# union and record shapes. MenuGridTypes and
 * MenuPositionMode are case types that hold an integer tag and hand out stored case instances
 * through static properties; their ordering, hashing and equality in the members shown depend only
 * on that tag. MenuUIElements groups three Content values for the centre, left and right slots,
 * and compares and hashes them field by field. ButtonRenderInfo is an abstract union whose cases
 * hold either sets of bitmaps or a custom render function. Text output for ToString and the
 * debugger goes through FSharp.Core's structured %A printer.
 */
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using static CrossPlatformUI;

public static partial class ToolbarButtonUtils
{
    public sealed partial class MenuGridTypes : IEquatable<MenuGridTypes>, IStructuralEquatable, IComparable<MenuGridTypes>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Hands out the stored RightMenu case object instead of building a new one, so every
        /// caller gets the same instance; IsRightMenu identifies this case by tag 2.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static MenuGridTypes RightMenu
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
            get
            {
                return _unique_RightMenu;
            }
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsRightMenu
        {
            [DebuggerNonUserCode]
            get
            {
                // Tests the tag, not the reference, so any MenuGridTypes whose tag is 2 counts as
                // RightMenu.
                return Tag == 2;
            }
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag
        {
            [DebuggerNonUserCode]
            get
            {
                return _tag;
            }
        }

        [SpecialName]
        [DebuggerNonUserCode]
        internal object __DebugDisplay()
        {
            // Builds the debugger text with the FSharp.Core %A printer; the '+' flag asks it to
            // include field and case names where the value has them.
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<MenuGridTypes, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
        }

        public override string ToString()
        {
            // Uses the same %A printer as the debugger display, so ToString prints the case name
            // and not the CLR type name.
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<MenuGridTypes, string>, Unit, string, string, MenuGridTypes>("%+A")).Invoke(this);
        }

        /// <summary>
        /// Orders cases by tag alone, so the order follows tag numbering and not case names; a null
        /// argument sorts below any instance and gives 1.
        /// </summary>
        public int CompareTo(MenuGridTypes obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    int num = _tag;
                    int tag = obj._tag;
                    if (num == tag)
                    {
                        return 0;
                    }

                    // Returns the raw tag difference, so the sign gives the order and the size can
                    // be more than 1; callers should test only the sign.
                    return num - tag;
                }

                return 1;
            }

            if (obj != null)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// The cast throws InvalidCastException when obj is some other type; a null obj casts to
        /// null and falls into the branch that returns 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return CompareTo((MenuGridTypes)obj);
        }

        /// <summary>
        /// The comparer argument is ignored, so this gives the same tag order as the typed
        /// CompareTo, including 1 for a null obj.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {MenuGridTypes menuGridTypes = (MenuGridTypes)obj;
            if (this != null)
            {
                if ((MenuGridTypes)obj != null)
                {
                    int num = _tag;
                    int tag = menuGridTypes._tag;
                    if (num == tag)
                    {
                        return 0;
                    }

                    return num - tag;
                }

                return 1;
            }

            if ((MenuGridTypes)obj != null)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// The hash is the tag itself, so two instances of the same case always hash alike; comp is
        /// not consulted.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this != null)
            {
                return _tag;
            }

            return 0;
        }

        public sealed override int GetHashCode()
        {
            // Goes through the comparer overload with FSharp.Core's generic equality comparer,
            // which that overload ignores, so the result is the tag.
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Any obj that is not a MenuGridTypes, null included, gives false; otherwise the two tags
        /// are compared and comp is unused.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this != null)
            {
                if (obj is MenuGridTypes menuGridTypes)
                {
                    int num = _tag;
                    int tag = menuGridTypes._tag;
                    return num == tag;
                }

                return false;
            }

            return !(obj != null);
        }

        /// <summary>
        /// Equality is tag equality, which matches CompareTo returning 0 and GetHashCode returning
        /// the same value.
        /// </summary>
        public bool Equals(MenuGridTypes obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    int tag = _tag;
                    int tag2 = obj._tag;
                    return tag == tag2;
                }

                return false;
            }

            return !(obj != null);
        }

        /// <summary>
        /// A null obj or one of another type gives false before the typed Equals is reached, so
        /// that overload never sees a foreign type.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            if (!(obj is MenuGridTypes menuGridTypes))
            {
                return false;
            }

            return Equals(menuGridTypes);
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class MenuPositionMode : IEquatable<MenuPositionMode>, IStructuralEquatable, IComparable<MenuPositionMode>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Case number that all ordering, hashing and equality below rely on: 0 for Centre, 1 for
        /// Left, 2 for Right.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// Created once when the type is initialised; the Centre, Left and Right properties return
        /// these objects, so reading a case allocates nothing.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly MenuPositionMode _unique_Centre=new MenuPositionMode(0);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly MenuPositionMode _unique_Left = new MenuPositionMode(1);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly MenuPositionMode _unique_Right = new MenuPositionMode(2);

        /// <summary>
        /// Internal, so code outside the assembly must use the static case properties;
        /// DynamicDependency keeps the listed members from being trimmed away, since
        /// reflection-based printing reads them.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(MenuPositionMode))]
        [DebuggerNonUserCode]
        internal MenuPositionMode(int _tag)
        {
            this._tag = _tag;
        }

        /// <summary>
        /// Returns the stored Centre object, whose tag is 0.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static MenuPositionMode Centre
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
            get
            {
                return _unique_Centre;
            }
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsCentre
        {
            [DebuggerNonUserCode]
            get
            {
                // Case test by tag, so it holds for any MenuPositionMode built with tag 0, not
                // only the stored instance.
                return Tag == 0;
            }
        }

        /// <summary>
        /// Returns the stored Left object, whose tag is 1.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static MenuPositionMode Left
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
            get
            {
                return _unique_Left;
            }
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsLeft
        {
            [DebuggerNonUserCode]
            get
            {
                return Tag == 1;
            }
        }

        /// <summary>
        /// Returns the stored Right object, whose tag is 2.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static MenuPositionMode Right
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
            get
            {
                return _unique_Right;
            }
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsRight
        {
            [DebuggerNonUserCode]
            get
            {
                return Tag == 2;
            }
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag
        {
            [DebuggerNonUserCode]
            get
            {
                return _tag;
            }
        }

        [SpecialName]
        [DebuggerNonUserCode]
        internal object __DebugDisplay()
        {
            // Debugger text from FSharp.Core's %A printer, giving the case name, for example Left.
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<MenuPositionMode, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
        }

        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<MenuPositionMode, string>, Unit, string, string, MenuPositionMode>("%+A")).Invoke(this);
        }

        /// <summary>
        /// Orders by tag, so Centre &lt; Left &lt; Right; for example Left (1) against Right (2)
        /// gives 1 - 2 = -1, and Right against Centre gives 2. A null argument gives 1.
        /// </summary>
        public int CompareTo(MenuPositionMode obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    int num = _tag;
                    int tag = obj._tag;
                    if (num == tag)
                    {
                        return 0;
                    }

                    return num - tag;
                }

                return 1;
            }

            if (obj != null)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Casts and delegates to the typed comparison; an object of another type throws
        /// InvalidCastException.
        /// </summary>
        public int CompareTo(object obj)
        {
            return CompareTo((MenuPositionMode)obj);
        }

        /// <summary>
        /// Ignores the comparer and repeats the typed tag ordering, so structural sorts order
        /// MenuPositionMode values the same way as plain sorts.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        { MenuPositionMode menuPositionMode = (MenuPositionMode)obj;
            if (this != null)
            {
                if ((MenuPositionMode)obj != null)
                {
                    int num = _tag;
                    int tag = menuPositionMode._tag;
                    if (num == tag)
                    {
                        return 0;
                    }

                    return num - tag;
                }

                return 1;
            }

            if ((MenuPositionMode)obj != null)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Returns the tag as the hash, so Centre, Left and Right hash to 0, 1 and 2.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this != null)
            {
                return _tag;
            }

            return 0;
        }

        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Tag comparison for structural equality; an obj of another type or null gives false, and
        /// comp is not used.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this != null)
            {
                if (obj is MenuPositionMode menuPositionMode)
                {
                    int num = _tag;
                    int tag = menuPositionMode._tag;
                    return num == tag;
                }

                return false;
            }

            return !(obj != null);
        }

        /// <summary>
        /// Two values are equal exactly when their tags match, in line with CompareTo returning 0.
        /// </summary>
        public bool Equals(MenuPositionMode obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    int tag = _tag;
                    int tag2 = obj._tag;
                    return tag == tag2;
                }

                return false;
            }

            return !(obj != null);
        }

        /// <summary>
        /// Rejects null and foreign types first, then defers to the typed Equals.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            if (!(obj is MenuPositionMode menuPositionMode))
            {
                return false;
            }

            return Equals(menuPositionMode);
        }
    }

    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class MenuUIElements<Key,NativeBitmapImage> : IEquatable<MenuUIElements<Key, NativeBitmapImage>>, IStructuralEquatable
    {
        /// <summary>
        /// Content for the centre slot, field 0 of the record; it is set in the constructor and
        /// read through the centre property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Content<Key,NativeBitmapImage> centreContent;

        /// <summary>
        /// Content for the left slot, field 1 of the record.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Content<Key,NativeBitmapImage> leftContent;

        /// <summary>
        /// Content for the right slot, field 2 of the record.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Content<Key,NativeBitmapImage> rightContent;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public Content<Key,NativeBitmapImage> centre
        {
            [DebuggerNonUserCode]
            get
            {
                return centreContent;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public Content<Key,NativeBitmapImage> left
        {
            [DebuggerNonUserCode]
            get
            {
                return leftContent;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public Content<Key,NativeBitmapImage> right
        {
            [DebuggerNonUserCode]
            get
            {
                return rightContent;
            }
        }

        /// <summary>
        /// Argument order is centre, left, right, the same as the field indices 0, 1 and 2;
        /// swapping arguments puts content in the wrong slot without any error.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(MenuUIElements<,>))]
        public MenuUIElements(Content<Key,NativeBitmapImage> centre, Content<Key,NativeBitmapImage> left, Content<Key,NativeBitmapImage> right)
        {
            centreContent = centre;
            leftContent = left;
            rightContent = right;
        }

        public override string ToString()
        {
            // Prints the record with field names through the %A printer, in the form { centre =
            // ...; left = ...; right = ... }.
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<MenuUIElements<Key, NativeBitmapImage>, string>, Unit, string, string, MenuUIElements<Key, NativeBitmapImage>>("%+A")).Invoke(this);
        }

        /// <summary>
        /// Every Content field must be non-null here, because GetHashCode is called on each one
        /// directly.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this != null)
            {
                int num = 0;
                // Mixes the fields in reverse order, right, then left, then centre. Each step adds
                // the field hash and shifted copies of the running value to a fixed constant.
                // Starting from 0, the first step yields the constant plus the right hash, because
                // both shifts of 0 are 0. Swapping two equal-typed fields therefore usually
                // changes the result.
                num = -1640531527 + (rightContent.GetHashCode(comp) + ((num << 6) + (num >> 2)));
                num = -1640531527 + (leftContent.GetHashCode(comp) + ((num << 6) + (num >> 2)));
                return -1640531527 + (centreContent.GetHashCode(comp) + ((num << 6) + (num >> 2)));
            }

            return 0;
        }

        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Compares centre, then left, then right with the given comparer, stopping at the first
        /// mismatch; an obj of another type gives false.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this != null)
            {
                if (obj is MenuUIElements<Key, NativeBitmapImage> menuUIElements)
                {
                    if (centreContent.Equals((object)menuUIElements.centreContent, comp))
                    {
                        if (leftContent.Equals((object)menuUIElements.leftContent, comp))
                        {
                            return rightContent.Equals((object)menuUIElements.rightContent, comp);
                        }

                        return false;
                    }

                    return false;
                }

                return false;
            }

            return obj == null;
        }

        /// <summary>
        /// Same field order as the structural overload, but each Content's own Equals is used with
        /// no comparer, so the two overloads can differ if Content equality depends on the
        /// comparer.
        /// </summary>
        public bool Equals(MenuUIElements<Key, NativeBitmapImage> obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    if (centreContent.Equals(obj.centreContent))
                    {
                        if (leftContent.Equals(obj.leftContent))
                        {
                            return rightContent.Equals(obj.rightContent);
                        }

                        return false;
                    }

                    return false;
                }

                return false;
            }

            return obj == null;
        }

        /// <summary>
        /// A null obj or one of another type gives false before the field-by-field typed comparison
        /// runs.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            if (!(obj is MenuUIElements<Key, NativeBitmapImage> menuUIElements))
            {
                return false;
            }

            return Equals(menuUIElements);
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract partial class ButtonRenderInfo<Key,NativeBitmapImage>
    {
        /// <summary>
        /// Internal, so only types in this assembly, such as the ButtonBitmaps and Custom case
        /// classes, can derive from it; callers create values through the New* factories.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(ButtonRenderInfo<,>))]
        [DebuggerNonUserCode]
        internal ButtonRenderInfo()
        {
        }

        /// <summary>
        /// Creates the bitmap case from a tuple of four bitmaps for the button and an optional
        /// second tuple of four for the menu button; a None option is passed as null.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static ButtonRenderInfo<Key,NativeBitmapImage> NewButtonBitmaps(Tuple<BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>> _buttonStates, FSharpOption<Tuple<BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>, BitmapImage<NativeBitmapImage>>> _menuButtonStates)
        {
            return new ButtonBitmaps(_buttonStates, _menuButtonStates);
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsButtonBitmaps
        {
            [DebuggerNonUserCode]
            get
            {
                // Case test by runtime type, not by a stored tag, because each case is its own
                // subclass.
                return this is ButtonBitmaps;
            }
        }

        /// <summary>
        /// Creates the custom case around an F# function that takes a container, a BehaviorSubject
        /// of Content arrays and a bool, and returns Unit.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static ButtonRenderInfo<Key,NativeBitmapImage> NewCustom(FSharpFunc<Tuple<Container<Key,NativeBitmapImage>, BehaviorSubject<Content<Key,NativeBitmapImage>[]>, bool>, Unit> item)
        {
            return new Custom(item);
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsCustom
        {
            [DebuggerNonUserCode]
            get
            {
                return this is Custom;
            }
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag
        {
            [DebuggerNonUserCode]
            get
            {
                // Derives the tag from the runtime type: Custom gives 1 and any other instance
                // gives 0, matching the UnionCase numbers on the two factories.
                int result = ((!(this is Custom)) ? 
                0 :
                1);
                return result;
            }
        }

        [SpecialName]
        [DebuggerNonUserCode]
        internal object __DebugDisplay()
        {
            // Debugger text from the %A printer, showing the case name and its fields.
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<ButtonRenderInfo<Key,NativeBitmapImage>, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
        }

        public override string ToString()
        {
            // Prints the case through the %A printer, so a Custom value shows as its case and not
            // as the function inside it.
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<ButtonRenderInfo<Key,NativeBitmapImage>, string>, Unit, string, string, ButtonRenderInfo<Key,NativeBitmapImage>>("%+A")).Invoke(this);
        }
    }
}
