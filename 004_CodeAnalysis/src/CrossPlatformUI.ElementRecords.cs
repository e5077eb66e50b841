/*
 * Gives F#-style record and union types in the CrossPlatformUI module value equality, hashing,
 * ordering and structured printing. Each record's fields are fixed by its constructor and exposed
 * through read-only properties. The typed Equals does the real field comparison; Equals(object)
 * casts and defers to it, and GetHashCode() defers to the comparer overload with F#'s default
 * generic comparer. The IStructuralEquatable and IStructuralComparable overloads run the same
 * field walk but take the caller's comparer. For records holding reactive subjects, equality and
 * hashing apply to the subject objects themselves, never to the values they carry.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Disposables;
using System.Reactive.Threading.Tasks;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Concurrency;
using System.Reflection;
using System.Runtime.InteropServices;
using FSharp.Control.Reactive;
using global::Microsoft.FSharp.Core;
using System.Collections;
using global::Microsoft.FSharp.Collections;

[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Module)]
public static partial class CrossPlatformUI
{
  public sealed partial class ScrollViewer : IEquatable<ScrollViewer>
  {
    /// <summary>
    /// A null receiver equals only a null argument; when exactly one side is null the result is
    /// false before any field is read.
    /// </summary>
    public bool Equals(ScrollViewer obj)
    {
      // Equality rests only on the scroll offset; no other member takes part.
      return (((((object)this) == ((object)null)) && (((object)obj) == ((object)null))) || ((((object)this) != ((object)null)) && (((object)obj) != ((object)null)) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<global::System.Reactive.Subjects.BehaviorSubject<double>>(this._scrollOffset, obj._scrollOffset)));
    }

    /// <summary>
    /// The `as` cast yields null for a null or differently typed argument, so both fall to false
    /// without reaching the typed overload.
    /// </summary>
    public override sealed bool Equals(object obj)
    {
      ScrollViewer tmp = obj as ScrollViewer;
      if ((object)tmp != null)
      {
        return this.Equals(tmp);
      }
      else
      {
        return false;
      }
    }
  }

  [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.RecordType)]
  [global::System.Serializable()]
  public sealed partial class Border : IEquatable<Border>, IStructuralEquatable
  {
    /// <summary>
    /// Field backing `color`; hidden from the debugger so only the property appears when inspecting
    /// a Border.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal global::System.Reactive.Subjects.BehaviorSubject<global::CrossPlatformUI.Color> _color;
    /// <summary>
    /// Four doubles packed in one tuple and carried by a subject, so a listener can see a new
    /// thickness without the record being replaced.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal global::System.Reactive.Subjects.BehaviorSubject<global::System.Tuple<double, double, double, double>> _thickness;
    /// <summary>
    /// The index in CompilationMapping gives the field's declaration position, which F# reflection
    /// and printing use to order the fields.
    /// </summary>
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0)]
    public global::System.Reactive.Subjects.BehaviorSubject<global::CrossPlatformUI.Color> color { [DebuggerNonUserCode] get { return _color; } }
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1)]
    public global::System.Reactive.Subjects.BehaviorSubject<global::System.Tuple<double, double, double, double>> thickness { [DebuggerNonUserCode] get { return _thickness; } }

    /// <summary>
    /// DynamicDependency tells the trimmer to keep Border's fields and properties whenever this
    /// constructor is kept, so reflection-based code such as the %+A printing in ToString can still
    /// find them.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(global::CrossPlatformUI.Border))]
    public Border(global::System.Reactive.Subjects.BehaviorSubject<global::CrossPlatformUI.Color> color, global::System.Reactive.Subjects.BehaviorSubject<global::System.Tuple<double, double, double, double>> thickness)
    {
      // Stores the given subjects by reference with no null check, so a null argument shows up
      // only later when a member is used.
      this._color = color;
      this._thickness = thickness;
    }

    /// <summary>
    /// Builds text with F#'s %+A structured format, which lists each field by name.
    /// </summary>
    public override string ToString()
    {
      return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<global::Microsoft.FSharp.Core.FSharpFunc<global::CrossPlatformUI.Border, string>>(new global::Microsoft.FSharp.Core.PrintfFormat<global::Microsoft.FSharp.Core.FSharpFunc<global::CrossPlatformUI.Border, string>, global::Microsoft.FSharp.Core.Unit, string, string, global::CrossPlatformUI.Border>("%+A")).Invoke(this);
    }

    /// <summary>
    /// Mixes the two field hashes through the same formula that the other records in this file use,
    /// with fields taken in reverse order: thickness first, then color.
    /// </summary>
    public int GetHashCode(IEqualityComparer comp)
    {
      // Gives 0 for a null receiver instead of throwing.
      if (this == null) return 0;
      else
      {
        // Hashing starts from 0, so the first step reduces to the constant plus the first field's
        // hash.
        int hash = 0;
        // Step: hash = -1640531527 + fieldHash + (hash << 6) + (hash >> 2); for instance with hash
        // 0 and a thickness hash of 10 the result is -1640531517, and in the default unchecked
        // context any overflow wraps.
        hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<global::System.Reactive.Subjects.BehaviorSubject<global::System.Tuple<double, double, double, double>>>(comp, this._thickness) + (((int)hash << 6) + ((int)hash >> 2));
        // The color hash folds in the running value through the shifts, so swapping the two field
        // hashes usually gives a different result.
        hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<global::System.Reactive.Subjects.BehaviorSubject<global::CrossPlatformUI.Color>>(comp, this._color) + (((int)hash << 6) + ((int)hash >> 2));
        return hash;
      }
    }

    /// <summary>
    /// Uses F#'s generic equality comparer, so this hash agrees with the Equals overloads below,
    /// which compare the same two fields.
    /// </summary>
    public override sealed int GetHashCode()
    {
      return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }

    /// <summary>
    /// Structural equality: each field is compared with the comparer the caller supplies instead of
    /// the default one.
    /// </summary>
    public bool Equals(object obj, IEqualityComparer comp)
    {
      // A null receiver counts as equal only to a null argument.
      if ((object)this == null) return obj == null;
      else
      {
        // Any object that is not a Border, null included, gives false below.
        global::CrossPlatformUI.Border tmp = obj as global::CrossPlatformUI.Border;
        if ((object)tmp != null)
        {
          // Color is checked first; the && stops at the first mismatch, so thickness is compared
          // only when the colors match.
          return ((LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<global::System.Reactive.Subjects.BehaviorSubject<global::CrossPlatformUI.Color>>(comp, this._color, tmp._color)) && (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<global::System.Reactive.Subjects.BehaviorSubject<global::System.Tuple<double, double, double, double>>>(comp, this._thickness, tmp._thickness)));
        }
        else
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Both references null gives true; exactly one null gives false; otherwise color and then
    /// thickness must match.
    /// </summary>
    public bool Equals(Border obj)
    {
      return (((((object)this) == ((object)null)) && (((object)obj) == ((object)null))) || ((((object)this) != ((object)null)) && (((object)obj) != ((object)null)) && ((LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<global::System.Reactive.Subjects.BehaviorSubject<global::CrossPlatformUI.Color>>(this._color, obj._color)) && (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<global::System.Reactive.Subjects.BehaviorSubject<global::System.Tuple<double, double, double, double>>>(this._thickness, obj._thickness)))));
    }

    /// <summary>
    /// Non-Border arguments and null give false; everything else goes to the typed Equals.
    /// </summary>
    public override sealed bool Equals(object obj)
    {
      Border tmp = obj as Border;
      if ((object)tmp != null)
      {
        return this.Equals(tmp);
      }
      else
      {
        return false;
      }
    }
  }

  [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.RecordType)]
  [global::System.Serializable()]
  public sealed partial class BitmapImage<NativeBitmapImage> : IEquatable<BitmapImage<NativeBitmapImage>>, IComparable<BitmapImage<NativeBitmapImage>>, IComparable, IStructuralEquatable, IStructuralComparable
  {
    /// <summary>
    /// Base image in whatever native bitmap type the platform supplies as NativeBitmapImage.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal NativeBitmapImage _image;
    /// <summary>
    /// Second image of the same native type, kept beside `image` and compared and hashed together
    /// with it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal NativeBitmapImage _imageX2;
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0)]
    public NativeBitmapImage image { [DebuggerNonUserCode] get { return _image; } }
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1)]
    public NativeBitmapImage imageX2 { [DebuggerNonUserCode] get { return _imageX2; } }

    /// <summary>
    /// Keeps BitmapImage's fields and properties from being trimmed whenever this constructor is
    /// kept, for any type argument.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(global::CrossPlatformUI.BitmapImage<>))]
    public BitmapImage(NativeBitmapImage image, NativeBitmapImage imageX2)
    {
      this._image = image;
      this._imageX2 = imageX2;
    }

    /// <summary>
    /// Same %+A structured printing as Border; how the native images print depends on their own
    /// type.
    /// </summary>
    public override string ToString()
    {
      return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<global::Microsoft.FSharp.Core.FSharpFunc<global::CrossPlatformUI.BitmapImage<NativeBitmapImage>, string>>(new global::Microsoft.FSharp.Core.PrintfFormat<global::Microsoft.FSharp.Core.FSharpFunc<global::CrossPlatformUI.BitmapImage<NativeBitmapImage>, string>, global::Microsoft.FSharp.Core.Unit, string, string, global::CrossPlatformUI.BitmapImage<NativeBitmapImage>>("%+A")).Invoke(this);
    }

    /// <summary>
    /// Orders lexicographically: `image` decides, and `imageX2` breaks ties only when the images
    /// compare equal.
    /// </summary>
    public int CompareTo(BitmapImage<NativeBitmapImage> obj)
    {
      // A null sorts before any instance, and two nulls compare equal.
      if ((object)this == null) return ((object)obj == null) ? 0 : -1;
      else
      {
        // A non-null receiver always sorts after a null argument.
        if ((object)obj == null) return 1;
        else
        {
          int comparison;
          // Uses F#'s generic comparer, so NativeBitmapImage must be comparable or this call fails
          // at run time.
          comparison = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<NativeBitmapImage>(LanguagePrimitives.GenericComparer, this._image, obj._image);
          // A nonzero result is returned as is; for instance image comparison -1 returns -1
          // without reading imageX2.
          if (comparison < 0) return comparison;
          else if (comparison > 0) return comparison;
          // Reached only when the images compare equal (0), so the imageX2 comparison becomes the
          // whole result.
          return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<NativeBitmapImage>(LanguagePrimitives.GenericComparer, this._imageX2, obj._imageX2);
        }
      }
    }

    /// <summary>
    /// The explicit cast throws InvalidCastException for an argument of another type; a null
    /// argument passes through and sorts as described above.
    /// </summary>
    public int CompareTo(object obj)
    {
      // Delegates to the typed CompareTo, which holds the null and field ordering.
      return this.CompareTo((BitmapImage<NativeBitmapImage>)obj);
    }

    /// <summary>
    /// Same ordering as the typed CompareTo, but each field is compared with the caller's comparer.
    /// </summary>
    public int CompareTo(object obj, IComparer comp)
    {
      // The cast runs before any null check, so an argument of another type throws here whether or
      // not the receiver is null.
      BitmapImage<NativeBitmapImage> tmp = (BitmapImage<NativeBitmapImage>)obj;
      // The null cases mirror the typed overload: null before instance, two nulls equal.
      if ((object)this == null) return ((object)((BitmapImage<NativeBitmapImage>)obj) == null) ? 0 : -1;
      else
      {
        if ((object)((BitmapImage<NativeBitmapImage>)obj) == null) return 1;
        else
        {
          int comparison;
          // As in the typed CompareTo, a nonzero image comparison ends the method and imageX2 is
          // read only on a tie.
          comparison = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<NativeBitmapImage>(comp, this._image, tmp._image);
          if (comparison < 0) return comparison;
          else if (comparison > 0) return comparison;
          return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<NativeBitmapImage>(comp, this._imageX2, tmp._imageX2);
        }
      }
    }

    /// <summary>
    /// Same mixing formula as Border, with imageX2 hashed first and image second, which is the
    /// reverse of field order.
    /// </summary>
    public int GetHashCode(IEqualityComparer comp)
    {
      if (this == null) return 0;
      else
      {
        int hash = 0;
        // First step from 0: the constant plus the imageX2 hash, since both shift terms are 0.
        hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<NativeBitmapImage>(comp, this._imageX2) + (((int)hash << 6) + ((int)hash >> 2));
        hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<NativeBitmapImage>(comp, this._image) + (((int)hash << 6) + ((int)hash >> 2));
        return hash;
      }
    }

    /// <summary>
    /// Default hash via F#'s generic comparer, matching Equals, which compares the same two fields.
    /// </summary>
    public override sealed int GetHashCode()
    {
      return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }

    /// <summary>
    /// Structural equality over both images using the caller's comparer; a null receiver equals
    /// only null.
    /// </summary>
    public bool Equals(object obj, IEqualityComparer comp)
    {
      if ((object)this == null) return obj == null;
      else
      {
        // A null or non-BitmapImage argument makes tmp null and gives false.
        global::CrossPlatformUI.BitmapImage<NativeBitmapImage> tmp = obj as global::CrossPlatformUI.BitmapImage<NativeBitmapImage>;
        if ((object)tmp != null)
        {
          // image is checked first; the && skips imageX2 when the images differ.
          return ((LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<NativeBitmapImage>(comp, this._image, tmp._image)) && (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<NativeBitmapImage>(comp, this._imageX2, tmp._imageX2)));
        }
        else
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Null handling as in Border; with both sides non-null, image and then imageX2 must be equal
    /// under F# generic equality.
    /// </summary>
    public bool Equals(BitmapImage<NativeBitmapImage> obj)
    {
      return (((((object)this) == ((object)null)) && (((object)obj) == ((object)null))) || ((((object)this) != ((object)null)) && (((object)obj) != ((object)null)) && ((LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<NativeBitmapImage>(this._image, obj._image)) && (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<NativeBitmapImage>(this._imageX2, obj._imageX2)))));
    }

    /// <summary>
    /// Casts and defers to the typed Equals; other types and null give false.
    /// </summary>
    public override sealed bool Equals(object obj)
    {
      BitmapImage<NativeBitmapImage> tmp = obj as BitmapImage<NativeBitmapImage>;
      if ((object)tmp != null)
      {
        return this.Equals(tmp);
      }
      else
      {
        return false;
      }
    }
  }

  [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.RecordType)]
  [global::System.Serializable()]
  public sealed partial class Video : IEquatable<Video>, IStructuralEquatable
  {
    /// <summary>
    /// Holds the current optional source string; None and Some are separate states and both are
    /// valid.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal global::System.Reactive.Subjects.BehaviorSubject<global::Microsoft.FSharp.Core.FSharpOption<string>> _source;
    /// <summary>
    /// Carries Unit notifications with no payload.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal global::System.Reactive.Subjects.Subject<global::Microsoft.FSharp.Core.Unit> _mediaEnded;
    /// <summary>
    /// Carries TimeSpan values; being a plain Subject, it keeps no last value, so a late subscriber
    /// sees only later pushes.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal global::System.Reactive.Subjects.Subject<global::System.TimeSpan> _seekToAndPlay;
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0)]
    public global::System.Reactive.Subjects.BehaviorSubject<global::Microsoft.FSharp.Core.FSharpOption<string>> source { [DebuggerNonUserCode] get { return _source; } }
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1)]
    public global::System.Reactive.Subjects.Subject<global::Microsoft.FSharp.Core.Unit> mediaEnded { [DebuggerNonUserCode] get { return _mediaEnded; } }
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 2)]
    public global::System.Reactive.Subjects.Subject<global::System.TimeSpan> seekToAndPlay { [DebuggerNonUserCode] get { return _seekToAndPlay; } }

    /// <summary>
    /// Keeps Video's fields and properties from being trimmed whenever this constructor is kept.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(global::CrossPlatformUI.Video))]
    public Video(global::System.Reactive.Subjects.BehaviorSubject<global::Microsoft.FSharp.Core.FSharpOption<string>> source, global::System.Reactive.Subjects.Subject<global::Microsoft.FSharp.Core.Unit> mediaEnded, global::System.Reactive.Subjects.Subject<global::System.TimeSpan> seekToAndPlay)
    {
      this._source = source;
      this._mediaEnded = mediaEnded;
      this._seekToAndPlay = seekToAndPlay;
    }

    /// <summary>
    /// %+A printing of the three subject fields by name.
    /// </summary>
    public override string ToString()
    {
      return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<global::Microsoft.FSharp.Core.FSharpFunc<global::CrossPlatformUI.Video, string>>(new global::Microsoft.FSharp.Core.PrintfFormat<global::Microsoft.FSharp.Core.FSharpFunc<global::CrossPlatformUI.Video, string>, global::Microsoft.FSharp.Core.Unit, string, string, global::CrossPlatformUI.Video>("%+A")).Invoke(this);
    }

    /// <summary>
    /// Hashes the three subjects with the shared formula, in reverse field order: seekToAndPlay,
    /// mediaEnded, source.
    /// </summary>
    public int GetHashCode(IEqualityComparer comp)
    {
      if (this == null) return 0;
      else
      {
        int hash = 0;
        // First step from 0 reduces to the constant plus the seekToAndPlay hash.
        hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<global::System.Reactive.Subjects.Subject<global::System.TimeSpan>>(comp, this._seekToAndPlay) + (((int)hash << 6) + ((int)hash >> 2));
        hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<global::System.Reactive.Subjects.Subject<global::Microsoft.FSharp.Core.Unit>>(comp, this._mediaEnded) + (((int)hash << 6) + ((int)hash >> 2));
        hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<global::System.Reactive.Subjects.BehaviorSubject<global::Microsoft.FSharp.Core.FSharpOption<string>>>(comp, this._source) + (((int)hash << 6) + ((int)hash >> 2));
        return hash;
      }
    }

    /// <summary>
    /// Default hash through F#'s generic comparer, consistent with the Equals overloads over the
    /// same three fields.
    /// </summary>
    public override sealed int GetHashCode()
    {
      return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }

    /// <summary>
    /// Structural equality across all three subjects using the caller's comparer.
    /// </summary>
    public bool Equals(object obj, IEqualityComparer comp)
    {
      if ((object)this == null) return obj == null;
      else
      {
        global::CrossPlatformUI.Video tmp = obj as global::CrossPlatformUI.Video;
        if ((object)tmp != null)
        {
          // Checks source, then mediaEnded, then seekToAndPlay, stopping at the first mismatch;
          // the subjects are compared, not what they carry.
          return ((LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<global::System.Reactive.Subjects.BehaviorSubject<global::Microsoft.FSharp.Core.FSharpOption<string>>>(comp, this._source, tmp._source)) && ((LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<global::System.Reactive.Subjects.Subject<global::Microsoft.FSharp.Core.Unit>>(comp, this._mediaEnded, tmp._mediaEnded)) && (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<global::System.Reactive.Subjects.Subject<global::System.TimeSpan>>(comp, this._seekToAndPlay, tmp._seekToAndPlay))));
        }
        else
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Two nulls are equal and one null is not; otherwise all three subjects must be equal under F#
    /// generic equality.
    /// </summary>
    public bool Equals(Video obj)
    {
      return (((((object)this) == ((object)null)) && (((object)obj) == ((object)null))) || ((((object)this) != ((object)null)) && (((object)obj) != ((object)null)) && ((LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<global::System.Reactive.Subjects.BehaviorSubject<global::Microsoft.FSharp.Core.FSharpOption<string>>>(this._source, obj._source)) && ((LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<global::System.Reactive.Subjects.Subject<global::Microsoft.FSharp.Core.Unit>>(this._mediaEnded, obj._mediaEnded)) && (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<global::System.Reactive.Subjects.Subject<global::System.TimeSpan>>(this._seekToAndPlay, obj._seekToAndPlay))))));
    }

    /// <summary>
    /// Casts and defers to the typed Equals; null and other types give false.
    /// </summary>
    public override sealed bool Equals(object obj)
    {
      Video tmp = obj as Video;
      if ((object)tmp != null)
      {
        return this.Equals(tmp);
      }
      else
      {
        return false;
      }
    }
  }

  [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType)]
  [global::System.Serializable()]
  [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
  [DebuggerDisplay("{__DebugDisplay(),nq}")]
  public sealed partial class AnimationType : IEquatable<AnimationType>, IComparable, IComparable<AnimationType>, IStructuralEquatable, IStructuralComparable
  {
    /// <summary>
    /// Case number set once by the constructor; the case properties and the Is checks all read it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly int _tag;
    /// <summary>
    /// One shared instance per case, built once when the type is initialized, with tags 0 through 7
    /// in the order Opacity, Scale, Left, Right, Top, Bottom, Width, Height.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly global::CrossPlatformUI.AnimationType _unique_Opacity = new global::CrossPlatformUI.AnimationType(0);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly global::CrossPlatformUI.AnimationType _unique_Scale = new global::CrossPlatformUI.AnimationType(1);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly global::CrossPlatformUI.AnimationType _unique_Left = new global::CrossPlatformUI.AnimationType(2);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly global::CrossPlatformUI.AnimationType _unique_Right = new global::CrossPlatformUI.AnimationType(3);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly global::CrossPlatformUI.AnimationType _unique_Top = new global::CrossPlatformUI.AnimationType(4);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly global::CrossPlatformUI.AnimationType _unique_Bottom = new global::CrossPlatformUI.AnimationType(5);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly global::CrossPlatformUI.AnimationType _unique_Width = new global::CrossPlatformUI.AnimationType(6);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly global::CrossPlatformUI.AnimationType _unique_Height = new global::CrossPlatformUI.AnimationType(7);

    /// <summary>
    /// The constructor is internal, so outside code can obtain values only through the static case
    /// properties.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicNestedTypes | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicNestedTypes | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(global::CrossPlatformUI.AnimationType))]
    [DebuggerNonUserCode()]
    internal AnimationType(int _tag)
    {
      // No range check: any int is stored, though the static fields pass only 0 to 7.
      this._tag = _tag;
    }

    /// <summary>
    /// Returns the shared Opacity instance, so each read gives the same object.
    /// </summary>
    [DebuggerNonUserCode()]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static global::CrossPlatformUI.AnimationType Opacity { [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 0)] get { return global::CrossPlatformUI.AnimationType._unique_Opacity; } }

    /// <summary>
    /// True only when Tag is 0, the number given to Opacity.
    /// </summary>
    [DebuggerNonUserCode()]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsOpacity { [DebuggerNonUserCode()] get { return this.Tag == 0; } }

    /// <summary>
    /// Returns the shared Scale instance, whose tag is 1.
    /// </summary>
    [DebuggerNonUserCode()]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static global::CrossPlatformUI.AnimationType Scale { [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 1)] get { return global::CrossPlatformUI.AnimationType._unique_Scale; } }

    [DebuggerNonUserCode()]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsScale { [DebuggerNonUserCode()] get { return this.Tag == 1; } }

    /// <summary>
    /// Returns the shared Left instance, whose tag is 2.
    /// </summary>
    [DebuggerNonUserCode()]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static global::CrossPlatformUI.AnimationType Left { [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 2)] get { return global::CrossPlatformUI.AnimationType._unique_Left; } }

    [DebuggerNonUserCode()]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsLeft { [DebuggerNonUserCode()] get { return this.Tag == 2; } }

    /// <summary>
    /// Returns the shared Right instance, whose tag is 3.
    /// </summary>
    [DebuggerNonUserCode()]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static global::CrossPlatformUI.AnimationType Right { [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 3)] get { return global::CrossPlatformUI.AnimationType._unique_Right; } }
  }
}
