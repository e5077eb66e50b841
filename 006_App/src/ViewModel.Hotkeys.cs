/*
 * Exposes a settings view model's reactive state as public properties and defines two small tagged
 * value types. Each settings property hands out its backing Rx subject directly, so a view can
 * subscribe to the current value and also push new ones with OnNext through the same object. Most
 * are BehaviorSubjects, which replay their latest value to each new subscriber. The click streams
 * are plain Subjects that carry only events raised after subscription. OSType and LicenceType wrap
 * an integer tag in a fixed set of shared instances and base equality, hashing, ordering and text
 * on that tag alone.
 */
using System;
using System.Collections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

public static partial class ViewModel {
  public partial class SettingsViewModel<Key> {
    /// <summary>
    /// Every hotkey property below has this same tuple shape and just returns its matching backing
    /// subject. The getter creates nothing, so all callers observe and change the same stream.
    /// </summary>
    public System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>,
    bool>> PencilHotkey {
      get { return PencilHotkeySubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>,
    bool>> HighlighterHotkey {
      get { return HighlighterHotkeySubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> EraserHotkey {
      get { return EraserHotkeySubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> UndoHotkey {
      get { return UndoHotkeySubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>,
    bool>> ClearScreenHotkey {
      get { return ClearScreenHotkeySubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>,
    bool>> TakeScreenshotHotkey {
      get { return TakeScreenshotHotkeySubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>,
    bool>> StrokeSizeUpHotkey {
      get { return StrokeSizeUpHotkeySubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>,
    bool>> StrokeSizeDownHotkey {
      get { return StrokeSizeDownHotkeySubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> LastColorHotkey {
      get { return LastColorHotkeySubject; }
    }

    /// <summary>
    /// From here on the property names are spelled HotKey while their backing subjects use Hotkey,
    /// so search for both spellings when renaming.
    /// </summary>
    public System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> LineHotKey {
      get { return LineHotkeySubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>,
    bool>> EllipseHotKey {
      get { return EllipseHotkeySubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>,
    bool>> RectangleHotKey {
      get { return RectangleHotkeySubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> ArrowHotKey {
      get { return ArrowHotkeySubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> TextHotKey {
      get { return TextHotkeySubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>,
    bool>> WhiteboardHotKey {
      get { return WhiteboardHotkeySubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>,
    bool>> BlackboardHotKey {
      get { return BlackboardHotkeySubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>,
    bool>> ToggleToolbarVisibleHotKey {
      get { return ToggleToolbarVisibleHotkeySubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>,
    bool>> MiniColorPallet1HotKey {
      get { return MiniColorPallet1HotkeySubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>,
    bool>> MiniColorPallet2HotKey {
      get { return MiniColorPallet2HotkeySubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>,
    bool>> MiniColorPallet3HotKey {
      get { return MiniColorPallet3HotkeySubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>,
    bool>> MiniColorPallet4HotKey {
      get { return MiniColorPallet4HotkeySubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>,
    bool>> MiniColorPallet5HotKey {
      get { return MiniColorPallet5HotkeySubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<Tuple<Key, FSharpList<Key>,
    bool>> MiniColorPallet6HotKey {
      get { return MiniColorPallet6HotkeySubject; }
    }

    /// <summary>
    /// Enabled and temporarily suspended are two separate streams, and nothing here combines them
    /// into one state.
    /// </summary>
    public System.Reactive.Subjects.BehaviorSubject<bool> HotkeysEnabled {
      get { return HotkeysEnabledSubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<bool> HotkeysTemporailySuspended {
      get { return HotkeysTemporailySuspendedSubject; }
    }

    /// <summary>
    /// This is a plain Subject with no stored value, so a subscriber added after a click never sees
    /// that click, unlike the BehaviorSubject properties.
    /// </summary>
    public System.Reactive.Subjects.Subject<Unit> ResetHotkeysClick {
      get { return ResetHotkeysClickSubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<ViewModel.RallaTraMode> RallaTraPrefferedMode {
      get { return RallaTraPrefferedModeSubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<ViewModel.RallaTraMode> RallaTraPermittedMode {
      get { return RallaTraPermittedModeSubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<ViewModel.SaveScreenShotMode> SaveScreenShotMode {
      get { return SaveScreenShotModeSubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<string> SaveScreenFolderPath {
      get { return SaveScreenFolderPathSubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<bool> ScreenshotOfRegion {
      get { return ScreenshotOfRegionSubject; }
    }

    /// <summary>
    /// This stream carries events only, like ResetHotkeysClick. DeactivationState and
    /// DeactivateError below keep their latest values and replay them.
    /// </summary>
    public System.Reactive.Subjects.Subject<Unit> DeactivateClick {
      get { return DeactivateClickSubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<ViewModel.DeactivationState> DeactivationState {
      get { return DeactivationStateSubject; }
    }

    public System.Reactive.Subjects.BehaviorSubject<string> DeactivateError {
      get { return DeactivateErrorSubject; }
    }

  }
  [Serializable()]
  public class DonateViewModel {
    /// <summary>
    /// The field is internal, so code in the same assembly can replace the subject. The public
    /// property only reads this field, so replacing it after a view has subscribed leaves that view
    /// on the old subject.
    /// </summary>
    internal System.Reactive.Subjects.BehaviorSubject<bool> SendStatisticsSubject;
    public System.Reactive.Subjects.BehaviorSubject<bool> SendStatistics {
      get { return SendStatisticsSubject; }
    }

  }
  [Serializable()]
  public sealed class OSType: IEquatable<OSType>, IStructuralEquatable, IComparable<OSType>,
    IComparable, IStructuralComparable {
    /// <summary>
    /// These constants match the values passed to the constructor for the two shared instances, so
    /// switches on Tag can use names instead of numbers.
    /// </summary>
    public static class Tags {
      public const int Windows = 0;
      public const int Mac = 1;
    }

    /// <summary>
    /// This is the only state; every comparison, hash and string below is derived from it.
    /// </summary>
    internal readonly int _tag;

    internal static readonly OSType _unique_Windows = new OSType(0);
    internal static readonly OSType _unique_Mac = new OSType(1);

    /// <summary>
    /// The internal constructor stops other assemblies from creating instances. Equality is by tag,
    /// so two instances with the same tag still compare equal even if they are not the shared
    /// singletons.
    /// </summary>
    internal OSType(int _tag) {
      this._tag = _tag;
    }

    public static OSType Windows {
      get { return _unique_Windows; }
    }

    public bool IsWindows {
      get { return Tag == 0; }
    }

    public static OSType Mac {
      get { return _unique_Mac; }
    }

    public bool IsMac {
      get { return Tag == 1; }
    }

    public int Tag {
      get { return _tag; }
    }

    /// <summary>
    /// Any tag other than zero prints as Mac.
    /// </summary>
    public override string ToString() {
      return _tag == 0 ? "Windows" : "Mac";
    }

    /// <summary>
    /// Null sorts before every instance, so comparing against null gives 1. Otherwise the tag
    /// difference decides, e.g. Windows.CompareTo(Mac) is 0 - 1 = -1.
    /// </summary>
    public int CompareTo(OSType obj) {
      if (obj == null) {
        return 1;
      }
      return _tag - obj._tag;
    }

    /// <summary>
    /// The cast throws InvalidCastException for an argument that is not an OSType. A null argument
    /// casts to null and yields 1.
    /// </summary>
    public int CompareTo(object obj) {
      return CompareTo((OSType)obj);
    }

    /// <summary>
    /// The comparer argument is ignored, so ordering is always by tag.
    /// </summary>
    public int CompareTo(object obj, IComparer comp) {
      return CompareTo((OSType)obj);
    }

    /// <summary>
    /// The hash is the tag itself, 0 or 1, and the comparer is unused. The parameterless
    /// GetHashCode routes through here so both overloads agree.
    /// </summary>
    public int GetHashCode(IEqualityComparer comp) {
      return _tag;
    }

    public override int GetHashCode() {
      return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }

    /// <summary>
    /// Any object that is not an OSType, including null, is unequal.
    /// </summary>
    public bool Equals(object obj, IEqualityComparer comp) {
      OSType other = obj as OSType;
      return other != null && _tag == other._tag;
    }

    public bool Equals(OSType obj) {
      return obj != null && _tag == obj._tag;
    }

    /// <summary>
    /// After the type check this delegates to the typed Equals, so all three Equals overloads
    /// compare only the tag.
    /// </summary>
    public override bool Equals(object obj) {
      OSType other = obj as OSType;
      return other != null && Equals(other);
    }
  }
  /// <summary>
  /// Uses the same tag-based design as OSType but with three cases and no nested Tags constants.
  /// Code must therefore compare Tag with 0, 1 and 2 directly or use the Is properties.
  /// </summary>
  [Serializable()]
  [CompilationMapping(SourceConstructFlags.SumType)]
  public sealed class LicenceType: IEquatable<LicenceType>, IStructuralEquatable, IComparable<LicenceType>,
    IComparable, IStructuralComparable {
    internal readonly int _tag;

    /// <summary>
    /// The tags 0, 1 and 2 match the numbers in the UnionCase attributes on the getters below.
    /// </summary>
    internal static readonly LicenceType _unique_Personal = new LicenceType(0);
    internal static readonly LicenceType _unique_Acedemic = new LicenceType(1);
    internal static readonly LicenceType _unique_Business = new LicenceType(2);

    internal LicenceType(int _tag) {
      this._tag = _tag;
    }

    public static LicenceType Personal {
      [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
      get { return _unique_Personal; }
    }

    public bool IsPersonal {
      get { return Tag == 0; }
    }

    public static LicenceType Acedemic {
      [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
      get { return _unique_Acedemic; }
    }

    public bool IsAcedemic {
      get { return Tag == 1; }
    }

    public static LicenceType Business {
      [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
      get { return _unique_Business; }
    }

    public bool IsBusiness {
      get { return Tag == 2; }
    }

    public int Tag {
      get { return _tag; }
    }

    public override string ToString() {
      switch (_tag) {
        case 0:
          return "Personal";
        case 1:
          return "Acedemic";
        // Tag 2, and any other value, falls through to Business.
        default:
          return "Business";
      }
    }

    /// <summary>
    /// The tag difference gives the order Personal, Acedemic, Business. For example,
    /// Personal.CompareTo(Business) is 0 - 2 = -2, so callers should test only the sign.
    /// </summary>
    public int CompareTo(LicenceType obj) {
      if (obj == null) {
        return 1;
      }
      return _tag - obj._tag;
    }

    public int CompareTo(object obj) {
      return CompareTo((LicenceType)obj);
    }

    /// <summary>
    /// As in OSType, the comparer is ignored and an argument of another type throws on the cast.
    /// </summary>
    public int CompareTo(object obj, IComparer comp) {
      return CompareTo((LicenceType)obj);
    }

    /// <summary>
    /// The hash equals the tag, 0 to 2, so each case hashes to a different value.
    /// </summary>
    public int GetHashCode(IEqualityComparer comp) {
      return _tag;
    }

    public override int GetHashCode() {
      return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }

    public bool Equals(object obj, IEqualityComparer comp) {
      LicenceType other = obj as LicenceType;
      return other != null && _tag == other._tag;
    }

    public bool Equals(LicenceType obj) {
      return obj != null && _tag == obj._tag;
    }

    /// <summary>
    /// A null or foreign-typed argument fails the type check and returns false before the tag
    /// comparison runs.
    /// </summary>
    public override bool Equals(object obj) {
      LicenceType other = obj as LicenceType;
      return other != null && Equals(other);
    }
  }
}
