/*
 * Models the outcome of licence activation and the app's licensing state as closed sets of cases,
 * and holds build and settings data for an about screen. ActivationFailure is a fixed set of six
 * shared instances told apart only by an integer tag, so its equality, hashing and ordering all
 * reduce to comparing tags. ActivationResult wraps either a LicenceInfo on success or an
 * ActivationFailure on failure. It orders results first by case and then by the wrapped value.
 * LicencingStatus.Licenced carries a licence and has debugger proxies that show its payload.
 * AboutViewModel holds plain build values plus BehaviorSubjects that replay their latest value to
 * subscribers and accept new values from callers.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Microsoft.FSharp.Core;
using EpicPenCommonUtils;

public static partial class ViewModel
{
  // Licencing

  [Serializable]
  [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
  [DebuggerDisplay("{__DebugDisplay(),nq}")]
  [CompilationMapping(SourceConstructFlags.SumType)]
  public sealed class ActivationFailure :
                          IEquatable<ActivationFailure>
                            , IStructuralEquatable
                            , IComparable<ActivationFailure>
                            , IComparable
                            , IStructuralComparable
  {
    /// <summary>
    /// These constants match the values stored in _tag and returned by Tag, so callers can switch
    /// on Tag instead of testing each Is property. The numbers must stay in step with the _unique_
    /// instances and the Is checks below.
    /// </summary>
    public static class Tags
    {
      public const int NetworkError = 0;
      public const int CouldNotParseResponse = 1;
      public const int InvalidActivationCode = 2;
      public const int TooManyDevicesActivated = 3;
      public const int ExpiredTrialCode = 4;
      public const int InternalServerError = 5;
    }

    /// <summary>
    /// This is the only state of an ActivationFailure. It is set once in the constructor and
    /// decides every comparison, equality check and hash.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly int _tag;

    /// <summary>
    /// There is one shared instance per case, created when the type initialises. The static
    /// properties below hand these out, so every NetworkError obtained through them is the same
    /// object. Equals still compares tags, so it does not rely on that identity.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly ActivationFailure _unique_NetworkError = new ActivationFailure(0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly ActivationFailure _unique_CouldNotParseResponse = new ActivationFailure(1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly ActivationFailure _unique_InvalidActivationCode = new ActivationFailure(2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly ActivationFailure _unique_TooManyDevicesActivated = new ActivationFailure(3);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly ActivationFailure _unique_ExpiredTrialCode = new ActivationFailure(4);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly ActivationFailure _unique_InternalServerError = new ActivationFailure(5);

    /// <summary>
    /// The constructor is internal, so outside code gets failures only through the six static
    /// properties. The DynamicDependency attribute keeps fields, properties and nested types
    /// available to reflection in trimmed builds.
    /// </summary>
    [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(ActivationFailure))]
    [DebuggerNonUserCode]
    internal ActivationFailure(int _tag) {
      this._tag = _tag;
    }

    /// <summary>
    /// Returns the shared instance rather than allocating, so repeated reads give the identical
    /// object.
    /// </summary>
    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static ActivationFailure NetworkError { [CompilationMapping(SourceConstructFlags.UnionCase, 0)] get { return _unique_NetworkError; } }

    /// <summary>
    /// Tests the tag, not the reference, so it also holds for any internally built instance with
    /// tag 0.
    /// </summary>
    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsNetworkError { [DebuggerNonUserCode] get { return this.Tag == 0; } }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static ActivationFailure CouldNotParseResponse { [CompilationMapping(SourceConstructFlags.UnionCase, 1)] get { return _unique_CouldNotParseResponse; } }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsCouldNotParseResponse { [DebuggerNonUserCode] get { return this.Tag == 1; } }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static ActivationFailure InvalidActivationCode { [CompilationMapping(SourceConstructFlags.UnionCase, 2)] get { return _unique_InvalidActivationCode; } }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsInvalidActivationCode { [DebuggerNonUserCode] get { return this.Tag == 2; } }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static ActivationFailure TooManyDevicesActivated { [CompilationMapping(SourceConstructFlags.UnionCase, 3)] get { return _unique_TooManyDevicesActivated; } }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsTooManyDevicesActivated { [DebuggerNonUserCode] get { return this.Tag == 3; } }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static ActivationFailure ExpiredTrialCode { [CompilationMapping(SourceConstructFlags.UnionCase, 4)] get { return _unique_ExpiredTrialCode; } }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsExpiredTrialCode { [DebuggerNonUserCode] get { return this.Tag == 4; } }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static ActivationFailure InternalServerError { [CompilationMapping(SourceConstructFlags.UnionCase, 5)] get { return _unique_InternalServerError; } }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsInternalServerError { [DebuggerNonUserCode] get { return this.Tag == 5; } }

    /// <summary>
    /// Public view of _tag; the shared instances use 0 to 5, as listed in Tags.
    /// </summary>
    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Tag { [DebuggerNonUserCode] get { return this._tag; } }

    /// <summary>
    /// Backs the DebuggerDisplay attribute on the class by rendering the value through
    /// FSharp.Core's structured %A formatting.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, DebuggerNonUserCode] internal object __DebugDisplay() { return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<ActivationFailure, string>>(new PrintfFormat<FSharpFunc<ActivationFailure, string>, Unit, string, string, string>("%+0.8A")).Invoke(this); }
    /// <summary>
    /// Uses the plain %+A format, unlike the debugger display, so ToString yields the formatted
    /// case as text.
    /// </summary>
    public override string ToString() { return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<ActivationFailure, string>>(new PrintfFormat<FSharpFunc<ActivationFailure, string>, Unit, string, string, ActivationFailure>("%+A")).Invoke(this); }

    /// <summary>
    /// Orders failures by tag, so NetworkError sorts first and InternalServerError last. A null
    /// argument sorts before any instance, which gives 1.
    /// </summary>
    public int CompareTo(ActivationFailure obj) {
      if (this != null) {
        if (obj != null) {
          int thisTag = this._tag;
          int otherTag = obj._tag;
          // The sign of the subtraction gives the order. Tags lie in 0 to 5, so the difference
          // stays between -5 and 5. Example: ExpiredTrialCode (4) compared with
          // InvalidActivationCode (2) returns 2, meaning this sorts later.
          return thisTag == otherTag ? 0 : thisTag - otherTag;
        } else return 1; } else if (obj != null) { return -1; } else return 0;
    }

    /// <summary>
    /// The cast throws InvalidCastException for objects of another type. Null casts to null and
    /// compares as smaller.
    /// </summary>
    public int CompareTo(object obj) { return this.CompareTo((ActivationFailure)obj); }
    /// <summary>
    /// Uses the same tag ordering as the typed overload. The comparer goes unused because a
    /// tag-only value has no fields to hand it.
    /// </summary>
    public int CompareTo(object obj, System.Collections.IComparer comp) { var other = (ActivationFailure)obj;
      if (this != null)
      {
        if (other != null)
        {
          int thisTag = this._tag;
          int otherTag = other._tag;
          return thisTag == otherTag ? 0 : thisTag - otherTag;
        }
        else return 1;
      }
      else if (other != null) { return -1; } else return 0;
    }

    /// <summary>
    /// The hash is the tag itself, so equal values always hash alike and the six cases hash to 0
    /// through 5. The comparer is ignored.
    /// </summary>
    public int GetHashCode(IEqualityComparer comp) {
      if (this != null) { return this._tag; } else return 0;
    }

    /// <summary>
    /// Routes through the structural overload with FSharp.Core's generic equality comparer, which
    /// still yields the tag.
    /// </summary>
    public sealed override int GetHashCode() { return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer); }

    /// <summary>
    /// Returns true only when obj is an ActivationFailure with the same tag. Any other type, and
    /// null, give false.
    /// </summary>
    public bool Equals(object obj, IEqualityComparer comp) {
      if (this != null) {
        var other = obj as ActivationFailure;
        if (other != null) { return this._tag == other._tag; } else return false;
      } else return obj == null;
    }

    /// <summary>
    /// Typed equality by tag; a null argument is unequal.
    /// </summary>
    public bool Equals(ActivationFailure obj) {
      if (this != null) {
        if (obj != null) { return this._tag == obj._tag; } else return false;
      } else return obj == null;
    }

    /// <summary>
    /// The as cast turns null and objects of other types into null, which returns false before the
    /// typed Equals is reached.
    /// </summary>
    public sealed override bool Equals(object obj) {
      var other = obj as ActivationFailure;
      if (other != null) { return this.Equals(other); } else return false;
    }
  }

  [Serializable]
  [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
  [DebuggerDisplay("{__DebugDisplay(),nq}")]
  [CompilationMapping(SourceConstructFlags.SumType)]
  public abstract partial class ActivationResult :
                          IEquatable<ActivationResult>
                            , IComparable
                            , IComparable<ActivationResult>
                            , IStructuralEquatable
                            , IStructuralComparable
  {
    /// <summary>
    /// The constructor is internal, so instances come from NewSuccess and NewFailure.
    /// </summary>
    [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(ActivationResult))]
    [DebuggerNonUserCode] internal ActivationResult() { }

    /// <summary>
    /// Wraps a licence as the success case, which has tag 0.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
    public static ActivationResult NewSuccess(LicenceInfo item) { return new Success(item); }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsSuccess { [DebuggerNonUserCode] get { return this is Success; } }

    /// <summary>
    /// Wraps a failure reason as the failure case, which has tag 1.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
    public static ActivationResult NewFailure(ActivationFailure item) { return new Failure(item); }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsFailure { [DebuggerNonUserCode] get { return this is Failure; } }

    /// <summary>
    /// Any instance that is not a Failure reports 0, the same tag the comparison methods compute.
    /// </summary>
    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Tag { [DebuggerNonUserCode] get { return this is Failure ? 1 : 0; } }

    [System.Runtime.CompilerServices.SpecialName, DebuggerNonUserCode] internal object __DebugDisplay() { return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<ActivationResult, string>>(new PrintfFormat<FSharpFunc<ActivationResult, string>, Unit, string, string, string>("%+0.8A")).Invoke(this); }
    public override string ToString() { return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<ActivationResult, string>>(new PrintfFormat<FSharpFunc<ActivationResult, string>, Unit, string, string, ActivationResult>("%+A")).Invoke(this); }

    /// <summary>
    /// Puts every success before every failure, and compares payloads only when both sides are the
    /// same case. Payloads are compared with FSharp.Core's generic comparer.
    /// </summary>
    public int CompareTo(ActivationResult obj) {
      if (this != null) {
        if (obj != null ) {
          int thisTag = this is Failure ? 1 : 0;
          int otherTag = obj is Failure ? 1 : 0;
          // Both tags agree here, so obj is the same case as this and the casts applied to obj
          // below match its type.
          if (thisTag == otherTag) {
            IComparer comparer = LanguagePrimitives.GenericComparer;
            if (this is Success) {
              // Delegates to LicenceInfo's structural CompareTo, so two successes sort by their
              // licence data.
              return ((Success)this).item.CompareTo((object)((Success)obj).item, comparer);
            }
            // Two failures sort by failure tag; for example, a NetworkError result comes before an
            // InternalServerError result.
            return ((Failure)this).item.CompareTo((object)((Failure)obj).item, comparer);
          }
          // Yields -1 when this is a success and obj is a failure, and 1 the other way round.
          return thisTag - otherTag;
        } else return 1; } else if (obj != null) { return -1; } else return 0;
    }

    /// <summary>
    /// The cast throws for objects of other types. Null compares as smaller.
    /// </summary>
    public int CompareTo(object obj) { return this.CompareTo((ActivationResult)obj); }
    /// <summary>
    /// Same ordering as CompareTo(ActivationResult), but it passes the caller's comparer down to
    /// the payload's CompareTo instead of the generic one.
    /// </summary>
    public int CompareTo(object obj, System.Collections.IComparer comp) { var other = (ActivationResult)obj;
      if (this != null)
      {
        if (other != null)
        {
          int thisTag = this is Failure ? 1 : 0;
          int otherTag = other is Failure ? 1 : 0;
          if (thisTag == otherTag)
          {
            if (this is Success)
            {
              return ((Success)this).item.CompareTo((object)((Success)other).item, comp);
            }
            return ((Failure)this).item.CompareTo((object)((Failure)other).item, comp);
          }
          return thisTag - otherTag;
        }
        else return 1;
      }
      else if (other != null) { return -1; } else return 0;
    }
  }

  public abstract partial class LicencingStatus :
                          IEquatable<LicencingStatus>
                            , IComparable
                            , IComparable<LicencingStatus>
                            , IStructuralEquatable
                            , IStructuralComparable
  {
    /// <summary>
    /// This case of LicencingStatus carries the licence held. The debugger shows it through
    /// LicencedDebugProxy.
    /// </summary>
    [Serializable]
    [System.Runtime.CompilerServices.SpecialName]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [DebuggerTypeProxy(typeof(LicencedDebugProxy))]
    public class Licenced : LicencingStatus
    {
      /// <summary>
      /// The payload is fixed at construction and exposed read-only through Item.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly LicenceInfo item;

      [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(LicencingStatus))]
      [DebuggerNonUserCode]
      internal Licenced(LicenceInfo item) {
        this.item = item;
      }

      /// <summary>
      /// The CompilationMapping attribute marks Item as field 0 of union case 1, which FSharp.Core
      /// reflection uses to locate the payload.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
      [DebuggerNonUserCode]
      public LicenceInfo Item { [DebuggerNonUserCode] get { return this.item; } }
    }

    /// <summary>
    /// Debugger view of the not-licenced case. It exposes no members beyond the hidden reference,
    /// so the expanded view has no fields to show.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal class NotLicencedDebugProxy
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal LicencingStatus._NotLicenced _obj;

      [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(LicencingStatus))]
      [DebuggerNonUserCode]
      public NotLicencedDebugProxy(LicencingStatus._NotLicenced obj) {
        this._obj = obj;
      }
    }

    /// <summary>
    /// Debugger view of Licenced that shows only Item and hides the internal field.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal class LicencedDebugProxy
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal LicencingStatus.Licenced _obj;

      [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(LicencingStatus))]
      [DebuggerNonUserCode]
      public LicencedDebugProxy(LicencingStatus.Licenced obj) {
        this._obj = obj;
      }

      /// <summary>
      /// Reads the wrapped case's field directly, so the debugger shows the same licence as
      /// Licenced.Item.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
      [DebuggerNonUserCode]
      public LicenceInfo Item { [DebuggerNonUserCode] get { return this._obj.item; } }
    }
  }

  // About

  [CompilationMapping(SourceConstructFlags.ObjectType)]
  [Serializable]
  public partial class AboutViewModel
  {
    /// <summary>
    /// Text of the build identifier, read by consumers through GitSHA.
    /// </summary>
    internal string GitShaText;

    /// <summary>
    /// Build time including its UTC offset, exposed as BuildDate.
    /// </summary>
    internal DateTimeOffset BuildTimestamp;

    /// <summary>
    /// New subscribers receive the current test-mode flag at once and then every later value.
    /// </summary>
    internal BehaviorSubject<bool> TestModeSubject;

    internal BehaviorSubject<bool> DebugModeSubject;

    internal BehaviorSubject<ReleaseChannel> ReleaseChannelSubject;

    internal BehaviorSubject<Tuple<int, int, int>> CurrentVersionSubject;

    /// <summary>
    /// Subscribers get the current LicencingStatus when they subscribe and each change after that.
    /// </summary>
    internal BehaviorSubject<LicencingStatus> LicencingStatusSubject;

    public string GitSHA { [DebuggerNonUserCode] get { return this.GitShaText; } }

    public DateTimeOffset BuildDate { [DebuggerNonUserCode] get { return this.BuildTimestamp; } }

    /// <summary>
    /// Returns the subject itself, not a snapshot. A consumer calling OnNext therefore changes the
    /// value that every other subscriber sees.
    /// </summary>
    public BehaviorSubject<bool> TestMode { [DebuggerNonUserCode] get { return this.TestModeSubject; } }

    public BehaviorSubject<bool> DebugMode { [DebuggerNonUserCode] get { return this.DebugModeSubject; } }

    public BehaviorSubject<ReleaseChannel> ReleaseChannel { [DebuggerNonUserCode] get { return this.ReleaseChannelSubject; } }

    /// <summary>
    /// The version is a tuple of three integers, replayed to subscribers like the other subjects.
    /// </summary>
    public BehaviorSubject<Tuple<int, int, int>> CurrentVersion { [DebuggerNonUserCode] get { return this.CurrentVersionSubject; } }

    public BehaviorSubject<LicencingStatus> LicencingStatus { [DebuggerNonUserCode] get { return this.LicencingStatusSubject; } }
  }
}
