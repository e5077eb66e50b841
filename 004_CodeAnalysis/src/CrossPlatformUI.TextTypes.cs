/*
 * Defines two enumeration-like alignment types and a text block record whose properties are all
 * reactive subjects. Each alignment value is a cached singleton that carries an integer tag. Every
 * comparison, equality test and hash for those types is computed from that tag alone, so ordering
 * follows tag order: Top 0, Centre 1 and Bottom 2 for the vertical type, and Centre 1 and Right 2
 * for the horizontal one. TextBlock keeps the eleven BehaviorSubject references given to its
 * constructor, so any code holding the same subjects can push or observe changes the block shares.
 * Its equality and hashing hand part of the work to the CrossPlatformUI helpers textBlockHash,
 * textBlockRestEqual and textBlockRestEqualER.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Reactive.Linq;
using Newtonsoft.Json;
using EpicPenCommonUtils;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

public static partial class CrossPlatformUI
{
  public sealed partial class TextAlignment : IEquatable<TextAlignment>, IStructuralEquatable, IComparable<TextAlignment>, IComparable, IStructuralComparable
  {
    /// <summary>
    /// Returns the shared instance with tag 1. IsCentre tests the tag rather than the reference, so
    /// any instance whose tag is 1 counts as Centre.
    /// </summary>
    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static TextAlignment Centre => _unique_Centre;
    
    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsCentre => Tag == 1;
    
    /// <summary>
    /// Returns the shared instance with tag 2, which IsRight recognises by tag.
    /// </summary>
    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static TextAlignment Right => _unique_Right;
    
    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsRight => Tag == 2;
    
    /// <summary>
    /// The Is properties and all comparison, equality and hash members read _tag, so it is the only
    /// state that distinguishes one value from another.
    /// </summary>
    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Tag => _tag;
    
    /// <summary>
    /// Formats the value with F# structured %A printing for the debugger view.
    /// </summary>
    [SpecialName]
    [DebuggerNonUserCode]
    internal object __DebugDisplay() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<TextAlignment, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
    
    /// <summary>
    /// Uses F# %A structured printing, so the text is the union case as F# prints it.
    /// </summary>
    public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<TextAlignment, string>, Unit, string, string, TextAlignment>("%+A")).Invoke(this);
    
    /// <summary>
    /// A null reference sorts before any instance, and two nulls are equal. Otherwise the tag
    /// difference is returned: Right (2) against Centre (1) gives 1, and the reverse gives -1.
    /// Callers should rely on the sign, not the size.
    /// </summary>
    public int CompareTo(TextAlignment obj)
    {
      if (this != null)
      {
        if (obj != null)
        {
          int tag = _tag;
          int tag2 = obj._tag;
          if (tag == tag2)
          {
            return 0;
          }
          return tag - tag2;
        }
        return 1;
      }
      else if (obj != null)
      {
        return -1;
      }
      return 0;
    }
    
    /// <summary>
    /// The cast throws InvalidCastException when obj is not a TextAlignment. A null obj casts to
    /// null, so a live instance compared with null returns 1.
    /// </summary>
    public int CompareTo(object obj) => CompareTo((TextAlignment)obj);
    
    /// <summary>
    /// The comparer is never consulted, so the result is the same as CompareTo(TextAlignment) for
    /// the same argument.
    /// </summary>
    public int CompareTo(object obj, IComparer comp)
    {
      TextAlignment other = (TextAlignment)obj;
      if (this != null)
      {
        if ((TextAlignment)obj != null)
        {
          int tag = _tag;
          int tag2 = other._tag;
          if (tag == tag2)
          {
            return 0;
          }
          return tag - tag2;
        }
        return 1;
      }
      else if ((TextAlignment)obj != null)
      {
        return -1;
      }
      return 0;
    }
    /// <summary>
    /// Returns the tag itself, so equal values hash alike: Centre hashes to 1 and Right to 2. The
    /// comparer is ignored.
    /// </summary>
    public int GetHashCode(IEqualityComparer comp)
    {
      if (this != null)
      {
        return _tag;
      }
      return 0;
    }
    /// <summary>
    /// Passes F#'s generic equality comparer to the overload above, which ignores it, so the hash
    /// is still the tag.
    /// </summary>
    public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    /// <summary>
    /// An argument that is not a TextAlignment, including null, is unequal. The comparer plays no
    /// part, and only the tags decide.
    /// </summary>
    public bool Equals(object obj, IEqualityComparer comp)
    {
      if (this != null)
      {
        TextAlignment textAlignment = obj as TextAlignment;
        if (textAlignment != null)
        {
          int tag = _tag;
          int tag2 = textAlignment._tag;
          return tag == tag2;
        }
        return false;
      }
      return obj == null;
    }
    /// <summary>
    /// Two instances are equal exactly when their tags match, whether or not they are the same
    /// shared object.
    /// </summary>
    public bool Equals(TextAlignment obj)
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
      return obj == null;
    }
    /// <summary>
    /// The as-cast turns null or a foreign type into false before the typed Equals runs.
    /// </summary>
    public sealed override bool Equals(object obj)
    {
      TextAlignment textAlignment = obj as TextAlignment;
      if (textAlignment != null)
      {
        return Equals(textAlignment);
      }
      return false;
    }
  }
  
  /// <summary>
  /// Three-case counterpart for vertical placement. Its cases are singletons built by the static
  /// fields below, and DebuggerDisplay shows __DebugDisplay's result without quotes.
  /// </summary>
  [Serializable]
  [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
  [DebuggerDisplay("{__DebugDisplay(),nq}")]
  [CompilationMapping(SourceConstructFlags.SumType)]
  public sealed class VerticalTextAlignment : IEquatable<VerticalTextAlignment>, IStructuralEquatable, IComparable<VerticalTextAlignment>, IComparable, IStructuralComparable
  {
    /// <summary>
    /// 0 for Top, 1 for Centre and 2 for Bottom. It is set once by the constructor and read by
    /// every comparison, equality and hash member.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly int _tag;
    
    /// <summary>
    /// Returns the singleton with tag 0. The other two static properties work the same way for tags
    /// 1 and 2.
    /// </summary>
    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static VerticalTextAlignment Top => _unique_Top;
    
    /// <summary>
    /// Tests the tag, so an instance built separately with tag 0 also reports true.
    /// </summary>
    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsTop => Tag == 0;
    
    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static VerticalTextAlignment Centre => _unique_Centre;
    
    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsCentre => Tag == 1;
    
    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static VerticalTextAlignment Bottom => _unique_Bottom;
    
    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsBottom => Tag == 2;
    
    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Tag => _tag;
    
    [SpecialName]
    [DebuggerNonUserCode]
    internal object __DebugDisplay() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<VerticalTextAlignment, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
    
    public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<VerticalTextAlignment, string>, Unit, string, string, VerticalTextAlignment>("%+A")).Invoke(this);
    
    /// <summary>
    /// Each static field builds its instance once when the type initialises, and the public Top,
    /// Centre and Bottom properties hand out these same objects.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly VerticalTextAlignment _unique_Top = new VerticalTextAlignment(0);
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly VerticalTextAlignment _unique_Centre = new VerticalTextAlignment(1);
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly VerticalTextAlignment _unique_Bottom = new VerticalTextAlignment(2);
    /// <summary>
    /// Keeps the type's fields, properties and nested types when the assembly is trimmed, so
    /// members reached through reflection stay present. The constructor is internal, so code
    /// outside the assembly can only use the three singletons.
    /// </summary>
    [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(VerticalTextAlignment))]
    [DebuggerNonUserCode]
    internal VerticalTextAlignment(int _tag)
    {
      this._tag = _tag;
    }
    
    /// <summary>
    /// Orders by tag, so Top comes before Centre and Centre before Bottom. Bottom against Top gives
    /// 2 - 0 = 2, and Top against Bottom gives -2. A null sorts first.
    /// </summary>
    public int CompareTo(VerticalTextAlignment obj)
    {
      if (this != null)
      {
        if (obj != null)
        {
          int tag = _tag;
          int tag2 = obj._tag;
          if (tag == tag2)
          {
            return 0;
          }
          return tag - tag2;
        }
        return 1;
      }
      else if (obj != null)
      {
        return -1;
      }
      return 0;
    }
    
    /// <summary>
    /// Throws InvalidCastException for a non-VerticalTextAlignment argument. A null argument is
    /// handled as in the typed overload.
    /// </summary>
    public int CompareTo(object obj) => CompareTo((VerticalTextAlignment)obj);
    /// <summary>
    /// The comparer argument is unused, and the logic repeats the typed CompareTo.
    /// </summary>
    public int CompareTo(object obj, IComparer comp)
    {
      VerticalTextAlignment other = (VerticalTextAlignment)obj;
      if (this != null)
      {
        if ((VerticalTextAlignment)obj != null)
        {
          int tag = _tag;
          int tag2 = other._tag;
          if (tag == tag2)
          {
            return 0;
          }
          return tag - tag2;
        }
        return 1;
      }
      else if ((VerticalTextAlignment)obj != null)
      {
        return -1;
      }
      return 0;
    }
    /// <summary>
    /// The hash is the tag (0, 1 or 2), which keeps it consistent with the tag-based Equals.
    /// </summary>
    public int GetHashCode(IEqualityComparer comp)
    {
      if (this != null)
      {
        return _tag;
      }
      return 0;
    }
    public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    /// <summary>
    /// Any non-VerticalTextAlignment argument is unequal, and matching tags mean equal. The
    /// comparer is not used.
    /// </summary>
    public bool Equals(object obj, IEqualityComparer comp)
    {
      if (this != null)
      {
        VerticalTextAlignment verticalTextAlignment = obj as VerticalTextAlignment;
        if (verticalTextAlignment != null)
        {
          int tag = _tag;
          int tag2 = verticalTextAlignment._tag;
          return tag == tag2;
        }
        return false;
      }
      return obj == null;
    }
    public bool Equals(VerticalTextAlignment obj)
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
      return obj == null;
    }
    /// <summary>
    /// Delegates to the typed Equals after an as-cast, so a null or foreign argument returns false.
    /// </summary>
    public sealed override bool Equals(object obj)
    {
      VerticalTextAlignment verticalTextAlignment = obj as VerticalTextAlignment;
      if (verticalTextAlignment != null)
      {
        return Equals(verticalTextAlignment);
      }
      return false;
    }
  }
  
  /// <summary>
  /// Record of eleven observable properties. It offers equality and hashing but no ordering, unlike
  /// the alignment types.
  /// </summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class TextBlock : IEquatable<TextBlock>, IStructuralEquatable
  {
    /// <summary>
    /// Each of these fields is assigned only by the constructor, so the subject is the same object
    /// the caller passed in and is shared with it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal BehaviorSubject<string> _text;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal BehaviorSubject<string> _fontFamily;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal BehaviorSubject<FontWeight> _fontWeight;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal BehaviorSubject<FontStyle> _fontStyle;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal BehaviorSubject<double> _fontSize;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal BehaviorSubject<Color> _color;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal BehaviorSubject<TextAlignment> _textAlignment;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal BehaviorSubject<VerticalTextAlignment> _verticalAlignment;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal BehaviorSubject<bool> _wordWrap;
    
    /// <summary>
    /// The subject carries an F# option, so at any time it holds either a width or None.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal BehaviorSubject<FSharpOption<double>> _maxWidth;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal BehaviorSubject<Tuple<double, double>> _expectedSize;
    /// <summary>
    /// The Field index gives this property's position in the record, and it matches the property's
    /// place in the constructor's parameter list, from 0 for text to 10 for expectedSize.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public BehaviorSubject<string> text
    {
      [DebuggerNonUserCode]
      get
      {
        return _text;
      }
    }
    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public BehaviorSubject<string> fontFamily
    {
      [DebuggerNonUserCode]
      get
      {
        return _fontFamily;
      }
    }
    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public BehaviorSubject<FontWeight> fontWeight
    {
      [DebuggerNonUserCode]
      get
      {
        return _fontWeight;
      }
    }
    [CompilationMapping(SourceConstructFlags.Field, 3)]
    public BehaviorSubject<FontStyle> fontStyle
    {
      [DebuggerNonUserCode]
      get
      {
        return _fontStyle;
      }
    }
    [CompilationMapping(SourceConstructFlags.Field, 4)]
    public BehaviorSubject<double> fontSize
    {
      [DebuggerNonUserCode]
      get
      {
        return _fontSize;
      }
    }
    [CompilationMapping(SourceConstructFlags.Field, 5)]
    public BehaviorSubject<Color> color
    {
      [DebuggerNonUserCode]
      get
      {
        return _color;
      }
    }
    [CompilationMapping(SourceConstructFlags.Field, 6)]
    public BehaviorSubject<TextAlignment> textAlignment
    {
      [DebuggerNonUserCode]
      get
      {
        return _textAlignment;
      }
    }
    [CompilationMapping(SourceConstructFlags.Field, 7)]
    public BehaviorSubject<VerticalTextAlignment> verticalAlignment
    {
      [DebuggerNonUserCode]
      get
      {
        return _verticalAlignment;
      }
    }
    [CompilationMapping(SourceConstructFlags.Field, 8)]
    public BehaviorSubject<bool> wordWrap
    {
      [DebuggerNonUserCode]
      get
      {
        return _wordWrap;
      }
    }
    [CompilationMapping(SourceConstructFlags.Field, 9)]
    public BehaviorSubject<FSharpOption<double>> maxWidth
    {
      [DebuggerNonUserCode]
      get
      {
        return _maxWidth;
      }
    }
    [CompilationMapping(SourceConstructFlags.Field, 10)]
    public BehaviorSubject<Tuple<double, double>> expectedSize
    {
      [DebuggerNonUserCode]
      get
      {
        return _expectedSize;
      }
    }
    /// <summary>
    /// Keeps fields and properties through trimming. The body stores each subject reference as
    /// given and checks nothing, so a null argument leaves that property null.
    /// </summary>
    [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(TextBlock))]
    public TextBlock(BehaviorSubject<string> text, BehaviorSubject<string> fontFamily, BehaviorSubject<FontWeight> fontWeight, BehaviorSubject<FontStyle> fontStyle, BehaviorSubject<double> fontSize, BehaviorSubject<Color> color, BehaviorSubject<TextAlignment> textAlignment, BehaviorSubject<VerticalTextAlignment> verticalAlignment, BehaviorSubject<bool> wordWrap, BehaviorSubject<FSharpOption<double>> maxWidth, BehaviorSubject<Tuple<double, double>> expectedSize)
    {
      this._text = text;
      this._fontFamily = fontFamily;
      this._fontWeight = fontWeight;
      this._fontStyle = fontStyle;
      this._fontSize = fontSize;
      this._color = color;
      this._textAlignment = textAlignment;
      this._verticalAlignment = verticalAlignment;
      this._wordWrap = wordWrap;
      this._maxWidth = maxWidth;
      this._expectedSize = expectedSize;
    }
    /// <summary>
    /// %+A prints the record with its field names and whatever F# structured printing shows for
    /// each subject.
    /// </summary>
    public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<TextBlock, string>, Unit, string, string, TextBlock>("%+A")).Invoke(this);
    /// <summary>
    /// The whole hash comes from textBlockHash, which receives the comparer and this block, with
    /// null as its third argument.
    /// </summary>
    public int GetHashCode(IEqualityComparer comp)
    {
      if (this != null)
      {
        return CrossPlatformUI.textBlockHash(comp, this, null);
      }
      return 0;
    }
    /// <summary>
    /// Supplies F#'s generic equality comparer so that plain hashing matches the comparer-based
    /// overload.
    /// </summary>
    public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    /// <summary>
    /// Passes the subjects themselves, not their current values. textBlockRestEqual is reached only after text,
    /// font family and weight all match, and any mismatch returns false without calling it.
    /// </summary>
    public bool Equals(object obj, IEqualityComparer comp)
    {
      if (this != null)
      {
        TextBlock textBlock = obj as TextBlock;
        if (textBlock != null)
        {
          // The fields are tested in record order with comp, first text, then fontFamily, then
          // fontWeight, and the first mismatch ends the check.
          if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _text, textBlock._text))
          {
            if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _fontFamily, textBlock._fontFamily))
            {
              if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _fontWeight, textBlock._fontWeight))
              {
                return CrossPlatformUI.textBlockRestEqual(this, textBlock, comp, null);
              }
              return false;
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
    /// Uses ER equality without a caller-supplied comparer, unlike Equals(object, comp). textBlockRestEqualER is
    /// reached only when the text subjects match.
    /// </summary>
    public bool Equals(TextBlock obj)
    {
      // A null receiver equals only a null argument, and a live block never equals null.
      if (this != null)
      {
        if (obj != null)
        {
          // Uses F# ER equality, under which NaN equals itself, so this can differ from the
          // comparer-based Equals whenever the two notions of equality diverge.
          if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(_text, obj._text))
          {
            return CrossPlatformUI.textBlockRestEqualER(this, obj, null);
          }
          return false;
        }
        return false;
      }
      return obj == null;
    }
    /// <summary>
    /// The as-cast maps null or a non-TextBlock argument to false. Otherwise the typed ER-based
    /// Equals decides.
    /// </summary>
    public sealed override bool Equals(object obj)
    {
      TextBlock textBlock = obj as TextBlock;
      if (textBlock != null)
      {
        return Equals(textBlock);
      }
      return false;
    }
  }
}
