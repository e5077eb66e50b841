/*
 * Defines the immutable values and small view models this layer passes around: an opaque RGB ink
 * colour, licence and trial records, an update notice, advert media and adverts, and view models
 * that expose Rx subjects. Most records compare field by field in declaration order and hash from
 * the same fields, so values that are equal also hash equally. The view models create their
 * subjects in their constructors. A Subject keeps no value, while a BehaviorSubject replays its
 * latest value. Utils converts colours to and from CrossPlatformUI.Color, lists pen sizes up to a
 * limit, and maps a brush mode to the size subject of its tool.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;

public static partial class ViewModel
{
    /// <summary>
    /// An ink colour as three bytes, fully opaque. CrossPlatformUI.Color adds the alpha byte;
    /// Utils converts between the two.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Color : IEquatable<Color>, IStructuralEquatable, IComparable<Color>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Each channel's range of 0 to 255 comes from its byte type, and GetHashCode packs all
        /// three channels into the low 24 bits of an int.
        /// </summary>
        internal readonly byte redField;
        internal readonly byte greenField;
        internal readonly byte blueField;

        public Color(byte red, byte green, byte blue)
        {
            this.redField = red;
            this.greenField = green;
            this.blueField = blue;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public byte Red { [DebuggerNonUserCode] get { return this.redField; } }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public byte Green { [DebuggerNonUserCode] get { return this.greenField; } }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public byte Blue { [DebuggerNonUserCode] get { return this.blueField; } }

        /// <summary>
        /// Formats through F# structured "%+A" printing, so the text follows F#'s record layout
        /// rather than a hand-written format.
        /// </summary>
        public override string ToString() { return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Color, string>, Unit, string, string, Color>("%+A")).Invoke(this); }

        /// <summary>
        /// Compares red first, then green, then blue, as F# does for the fields of a record.
        /// </summary>
        public int CompareTo(Color obj)
        {
            // A null argument sorts below any colour, so this returns 1 rather than throwing.
            if (obj == null)
            {
                return 1;
            }
            // Green is only looked at when the reds tie. For example, (10, 200, 0) against (10, 5,
            // 255) ties on red, then green gives a positive result, and blue is never compared.
            int num = this.redField.CompareTo(obj.redField);
            if (num != 0)
            {
                return num;
            }
            num = this.greenField.CompareTo(obj.greenField);
            return num != 0 ? num : this.blueField.CompareTo(obj.blueField);
        }

        /// <summary>
        /// A null argument casts to null and returns 1, while an object of any other type throws
        /// InvalidCastException.
        /// </summary>
        public int CompareTo(object obj) { return this.CompareTo((Color)obj); }

        /// <summary>
        /// The comparer is ignored, and the order is the same fixed channel order.
        /// </summary>
        public int CompareTo(object obj, IComparer comp) { return this.CompareTo((Color)obj); }

        /// <summary>
        /// The channels fall into separate bit ranges, so the hash never collides for distinct
        /// colours. For example, (1, 2, 3) gives 0x010203, which is 66051.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        { return (this.redField << 16) | (this.greenField << 8) | this.blueField; }

        public override int GetHashCode() { return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer); }

        /// <summary>
        /// Matches the hash: two colours are equal exactly when all three channels are equal,
        /// whatever the instances.
        /// </summary>
        public bool Equals(Color obj)
        { return obj != null && this.redField == obj.redField && this.greenField == obj.greenField && this.blueField == obj.blueField; }

        /// <summary>
        /// The comparer is unused. "as" turns a value of another type into null, which gives false.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) { return this.Equals(obj as Color); }

        public override bool Equals(object obj) { return this.Equals(obj as Color); }
    }

    /// <summary>
    /// Each read builds a new instance, so callers must compare with Equals, not by reference.
    /// </summary>
    public static Color black { get { return new Color(0, 0, 0); } }

    /// <summary>
    /// All channels are 255, so the hash is 0xFFFFFF, which is 16777215, the largest any colour can
    /// have.
    /// </summary>
    public static Color white { get { return new Color(255, 255, 255); } }

    /// <summary>
    /// Never read: it only marks which features a build previews, and is handed on unchanged.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class PreviewFeatures
    {
    }

    /// <summary>
    /// Pairs a trial's expiry time with a separate expired flag, and orders and hashes by both.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class TrialLicenceInfo : IEquatable<TrialLicenceInfo>, IStructuralEquatable, IComparable<TrialLicenceInfo>, IComparable, IStructuralComparable
    {
        internal readonly DateTimeOffset expirayDateField;
        /// <summary>
        /// Stored as given: nothing here derives it from the expiry date, so the flag and the date
        /// can disagree.
        /// </summary>
        internal readonly bool expiredField;

        public TrialLicenceInfo(DateTimeOffset expirayDate, bool expired)
        {
            this.expirayDateField = expirayDate;
            this.expiredField = expired;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public DateTimeOffset expirayDate { [DebuggerNonUserCode] get { return this.expirayDateField; } }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public bool expired { [DebuggerNonUserCode] get { return this.expiredField; } }

        public int CompareTo(TrialLicenceInfo obj)
        {
            if (obj == null)
            {
                return 1;
            }
            // DateTimeOffset compares the UTC instants, so the same moment written with different
            // offsets ties, and the flag then decides, with false before true.
            int num = this.expirayDateField.CompareTo(obj.expirayDateField);
            return num != 0 ? num : this.expiredField.CompareTo(obj.expiredField);
        }

        public int CompareTo(object obj) { return this.CompareTo((TrialLicenceInfo)obj); }

        public int CompareTo(object obj, IComparer comp) { return this.CompareTo((TrialLicenceInfo)obj); }

        /// <summary>
        /// Both DateTimeOffset hashing and DateTimeOffset equality go by the UTC instant, so values
        /// that Equals calls equal also hash equally. The expired flag flips only the lowest bit.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp) { return this.expirayDateField.GetHashCode() ^ (this.expiredField ? 1 : 0); }

        public override int GetHashCode() { return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer); }

        public bool Equals(TrialLicenceInfo obj)
        { return obj != null && this.expirayDateField.Equals(obj.expirayDateField) && this.expiredField == obj.expiredField; }

        public bool Equals(object obj, IEqualityComparer comp) { return this.Equals(obj as TrialLicenceInfo); }

        public override bool Equals(object obj) { return this.Equals(obj as TrialLicenceInfo); }
    }

    /// <summary>
    /// What the licence server answered for an activation code. A trial licence carries its expiry
    /// in trialInfo; a full licence has None there.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class LicenceInfo : IEquatable<LicenceInfo>, IStructuralEquatable, IComparable<LicenceInfo>, IComparable, IStructuralComparable
    {
        internal readonly LicenceType licenceTypeField;
        internal readonly string licenceeNameField;
        internal readonly string signatureField;
        /// <summary>
        /// In F#, None is represented by null, so a full licence stores null here.
        /// </summary>
        internal readonly FSharpOption<TrialLicenceInfo> trialInfoField;

        /// <summary>
        /// Nothing is checked: null names, null signatures and a None trial are all stored as
        /// passed.
        /// </summary>
        public LicenceInfo(LicenceType licenceType, string licenceeName, string signature, FSharpOption<TrialLicenceInfo> trialInfo)
        {
            this.licenceTypeField = licenceType;
            this.licenceeNameField = licenceeName;
            this.signatureField = signature;
            this.trialInfoField = trialInfo;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public LicenceType licenceType { [DebuggerNonUserCode] get { return this.licenceTypeField; } }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string licenceeName { [DebuggerNonUserCode] get { return this.licenceeNameField; } }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string signature { [DebuggerNonUserCode] get { return this.signatureField; } }

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpOption<TrialLicenceInfo> trialInfo { [DebuggerNonUserCode] get { return this.trialInfoField; } }

        public override string ToString() { return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<LicenceInfo, string>, Unit, string, string, LicenceInfo>("%+A")).Invoke(this); }

        public int CompareTo(object obj, IComparer comp)
        {
            // The cast throws InvalidCastException for a value of another type, while null gets
            // past it and sorts below any instance.
            LicenceInfo other = (LicenceInfo)obj;
            if (other == null)
            {
                return 1;
            }
            // The licence type is compared first, by its tag, so a Personal licence sorts before
            // an Acedemic one, and an Acedemic one before a Business one, whatever the names.
            int num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, this.licenceTypeField, other.licenceTypeField);
            if (num != 0)
            {
                return num;
            }
            // Ordinal comparison goes by UTF-16 code units and ignores culture, so "Z" sorts
            // before "a". A null name sorts below any string.
            num = string.CompareOrdinal(this.licenceeNameField, other.licenceeNameField);
            if (num != 0)
            {
                return num;
            }
            num = string.CompareOrdinal(this.signatureField, other.signatureField);
            // The trial info is only reached when type, name and signature all tie. F# generic
            // comparison puts None (null) before any Some.
            return num != 0 ? num : LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, this.trialInfoField, other.trialInfoField);
        }

        /// <summary>
        /// Routes through the comparer overload with F#'s default comparer, so all three CompareTo
        /// forms share one ordering.
        /// </summary>
        public int CompareTo(LicenceInfo obj) { return this.CompareTo(obj, LanguagePrimitives.GenericComparer); }

        public int CompareTo(object obj) { return this.CompareTo(obj, LanguagePrimitives.GenericComparer); }

        public int GetHashCode(IEqualityComparer comp)
        {
            // The hash is built from the last field back to the first, each step mixing the
            // previous value with shifts before adding the next field's hash. A None trial hashes
            // as null, which F# hashes to 0, so the first step then reduces to the constant plus
            // the signature's hash.
            int num = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.trialInfoField);
            // In C#'s default unchecked context, these sums and shifts wrap around rather than
            // throw on overflow.
            num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.signatureField) + ((num << 6) + (num >> 2)));
            num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.licenceeNameField) + ((num << 6) + (num >> 2)));
            return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.licenceTypeField) + ((num << 6) + (num >> 2)));
        }

        public override int GetHashCode() { return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer); }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            LicenceInfo other = obj as LicenceInfo;
            // The name and the signature are compared with string.Equals, which is ordinal and
            // case-sensitive whatever comparer is passed. Only the type and the trial info go
            // through comp.
            return other != null
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, this.licenceTypeField, other.licenceTypeField)
                && string.Equals(this.licenceeNameField, other.licenceeNameField)
                && string.Equals(this.signatureField, other.signatureField)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, this.trialInfoField, other.trialInfoField);
        }

        /// <summary>
        /// Uses F#'s default equality comparer, which gives the same result as the object overload.
        /// </summary>
        public bool Equals(LicenceInfo obj) { return this.Equals(obj, LanguagePrimitives.GenericEqualityComparer); }

        public override bool Equals(object obj) { return this.Equals(obj, LanguagePrimitives.GenericEqualityComparer); }
    }

    /// <summary>
    /// The update notice: the running version, the newest one and where to download it.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class UpdateScreenInfo
    {
        /// <summary>
        /// This record overrides neither Equals nor GetHashCode, so two instances with the same
        /// strings are still different objects for equality and hashing.
        /// </summary>
        internal readonly string currentField;
        internal readonly string latestField;
        internal readonly string downloadURLField;

        public UpdateScreenInfo(string current, string latest, string downloadURL)
        {
            this.currentField = current;
            this.latestField = latest;
            this.downloadURLField = downloadURL;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string current { [DebuggerNonUserCode] get { return this.currentField; } }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string latest { [DebuggerNonUserCode] get { return this.latestField; } }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string downloadURL { [DebuggerNonUserCode] get { return this.downloadURLField; } }
    }

    /// <summary>
    /// Groups the advert media union and the advert record that AdvertisingViewModel pushes to its
    /// subscribers.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Advertising
    {
        /// <summary>
        /// An advert's picture: an Image holds the normal and the double-size bitmap bytes, a Video
        /// the paths of the two clips.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.SumType)]
        public abstract class Media : IEquatable<Media>, IStructuralEquatable
        {
            /// <summary>
            /// These constants match the Tag property, which yields 1 for a Video and 0 otherwise.
            /// </summary>
            public static class Tags
            {
                public const int Image = 0;
                public const int Video = 1;
            }

            [Serializable]
            public class Image : Media
            {
                /// <summary>
                /// The arrays are kept by reference: readonly stops reassignment, not writes, so a
                /// caller that changes its array afterwards also changes this image.
                /// </summary>
                internal readonly byte[] item1;
                internal readonly byte[] item2;

                internal Image(byte[] item1, byte[] item2)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                }

                [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
                public byte[] Item1 { [DebuggerNonUserCode] get { return this.item1; } }

                [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
                public byte[] Item2 { [DebuggerNonUserCode] get { return this.item2; } }
            }

            [Serializable]
            public class Video : Media
            {
                internal readonly string item1;
                internal readonly string item2;

                internal Video(string item1, string item2)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                }

                [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
                public string Item1 { [DebuggerNonUserCode] get { return this.item1; } }

                [CompilationMapping(SourceConstructFlags.Field, 1, 1)]
                public string Item2 { [DebuggerNonUserCode] get { return this.item2; } }
            }

            /// <summary>
            /// Only code in this assembly can derive from Media, so the methods here treat anything
            /// that is not a Video as an Image.
            /// </summary>
            internal Media() { }

            /// <summary>
            /// The case constructors are internal, so callers outside this assembly build media
            /// only through these two factories.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
            public static Media NewImage(byte[] item1, byte[] item2) { return new Image(item1, item2); }

            [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
            public static Media NewVideo(string item1, string item2) { return new Video(item1, item2); }

            public bool IsImage { [DebuggerNonUserCode] get { return this is Image; } }

            public bool IsVideo { [DebuggerNonUserCode] get { return this is Video; } }

            public int Tag { [DebuggerNonUserCode] get { return this is Video ? 1 : 0; } }

            public override string ToString() { return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Media, string>, Unit, string, string, Media>("%+A")).Invoke(this); }

            public int GetHashCode(IEqualityComparer comp)
            {
                // A video adds a constant to its XOR while an image does not, which keeps a video
                // and an image with equal item hashes apart. Because XOR is symmetric, swapping
                // the two items gives the same hash even though Equals treats the swapped values
                // as different.
                if (this is Video video)
                {
                    return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, video.item1) ^ LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, video.item2));
                }
                Image image = (Image)this;
                return LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, image.item1) ^ LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, image.item2);
            }

            public override int GetHashCode() { return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer); }

            /// <summary>
            /// Same case and equal items; image bytes compare element by element.
            /// </summary>
            public bool Equals(object obj, IEqualityComparer comp)
            {
                Media other = obj as Media;
                // Checking the tag first guarantees that the casts below match this instance's
                // case and cannot throw.
                if (other == null || other.Tag != this.Tag)
                {
                    return false;
                }
                if (this is Video video)
                {
                    Video otherVideo = (Video)other;
                    // The static string.Equals accepts nulls, so two videos with null paths in the
                    // same places are equal.
                    return string.Equals(video.item1, otherVideo.item1) && string.Equals(video.item2, otherVideo.item2);
                }
                Image image = (Image)this;
                Image otherImage = (Image)other;
                return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, image.item1, otherImage.item1)
                    && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, image.item2, otherImage.item2);
            }

            /// <summary>
            /// Delegates to the comparer overload with F#'s default equality comparer, the same
            /// path the object override takes.
            /// </summary>
            public bool Equals(Media obj) { return this.Equals(obj, LanguagePrimitives.GenericEqualityComparer); }

            public override bool Equals(object obj) { return this.Equals(obj, LanguagePrimitives.GenericEqualityComparer); }
        }

        /// <summary>
        /// One advert as the popup shows it. impression runs when it is shown and click when it
        /// is clicked; the texts are looked up in langs like any interface text.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class Advertisment
        {
            internal readonly Media mediaField;
            internal readonly string urlField;
            internal readonly string textField;
            /// <summary>
            /// Each pair links a language to a string, kept in list order.
            /// </summary>
            internal readonly FSharpList<Tuple<Lang, string>> langsField;
            /// <summary>
            /// Both callbacks take and return unit, and this record only stores them; they run when
            /// some other code invokes them.
            /// </summary>
            internal readonly FSharpFunc<Unit, Unit> impressionField;
            internal readonly FSharpFunc<Unit, Unit> clickField;

            public Advertisment(Media media, string url, string text, FSharpList<Tuple<Lang, string>> langs, FSharpFunc<Unit, Unit> impression, FSharpFunc<Unit, Unit> click)
            {
                this.mediaField = media;
                this.urlField = url;
                this.textField = text;
                this.langsField = langs;
                this.impressionField = impression;
                this.clickField = click;
            }

            [CompilationMapping(SourceConstructFlags.Field, 0)]
            public Media media { [DebuggerNonUserCode] get { return this.mediaField; } }

            [CompilationMapping(SourceConstructFlags.Field, 1)]
            public string url { [DebuggerNonUserCode] get { return this.urlField; } }

            [CompilationMapping(SourceConstructFlags.Field, 2)]
            public string text { [DebuggerNonUserCode] get { return this.textField; } }

            [CompilationMapping(SourceConstructFlags.Field, 3)]
            public FSharpList<Tuple<Lang, string>> langs { [DebuggerNonUserCode] get { return this.langsField; } }

            [CompilationMapping(SourceConstructFlags.Field, 4)]
            public FSharpFunc<Unit, Unit> impression { [DebuggerNonUserCode] get { return this.impressionField; } }

            [CompilationMapping(SourceConstructFlags.Field, 5)]
            public FSharpFunc<Unit, Unit> click { [DebuggerNonUserCode] get { return this.clickField; } }
        }
    }

    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class AdvertisingViewModel
    {
        /// <summary>
        /// Both subjects are created once in the constructor and are never replaced in this code,
        /// so early subscribers stay attached.
        /// </summary>
        internal Subject<Advertising.Advertisment> AdvertismentSubject;
        internal Subject<Unit> showAdvertSubject;

        /// <summary>
        /// Plain Subjects keep no value, so an advert or show request pushed before anyone
        /// subscribes is lost.
        /// </summary>
        public AdvertisingViewModel()
        {
            this.AdvertismentSubject = new Subject<Advertising.Advertisment>();
            this.showAdvertSubject = new Subject<Unit>();
        }

        /// <summary>
        /// Each advert chosen for showing; the popup shows the latest one.
        /// </summary>
        public Subject<Advertising.Advertisment> Advertisment { [DebuggerNonUserCode] get { return this.AdvertismentSubject; } }

        /// <summary>
        /// A request to pick and show an advert now.
        /// </summary>
        public Subject<Unit> showAdvert { [DebuggerNonUserCode] get { return this.showAdvertSubject; } }
    }

    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class UpgradeViewModel
    {
        /// <summary>
        /// Seeded with false, so a new subscriber receives false at once until some code pushes a
        /// different value.
        /// </summary>
        internal BehaviorSubject<bool> IsRallaTraPeerSubject;
        internal Subject<Unit> quitSubject;
        /// <summary>
        /// An FSharpRef is a mutable cell: assigning a new function to its Value changes activation
        /// for every holder of this ref, without replacing the ref itself.
        /// </summary>
        internal FSharpRef<FSharpFunc<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, FSharpAsync<ActivationResult>>> activateField;

        /// <summary>
        /// Until the start-up code sets Activate, every activation fails with a network error: no
        /// code is accepted without the licence server.
        /// </summary>
        public UpgradeViewModel()
        {
            this.IsRallaTraPeerSubject = new BehaviorSubject<bool>(false);
            this.quitSubject = new Subject<Unit>();
            // The default ignores the code it is given and returns an async that completes at once
            // with the failure when it is run.
            this.activateField = new FSharpRef<FSharpFunc<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, FSharpAsync<ActivationResult>>>(
                FSharpFunc<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, FSharpAsync<ActivationResult>>.FromConverter(
                    code => ExtraTopLevelOperators.DefaultAsyncBuilder.Return(ActivationResult.NewFailure(ActivationFailure.NetworkError))));
        }

        public BehaviorSubject<bool> IsRallaTraPeer { [DebuggerNonUserCode] get { return this.IsRallaTraPeerSubject; } }

        public Subject<Unit> quit { [DebuggerNonUserCode] get { return this.quitSubject; } }

        /// <summary>
        /// Sends the six-part activation code to the licence server and answers with the result.
        /// </summary>
        public FSharpRef<FSharpFunc<Tuple<ushort, ushort, ushort, ushort, ushort, ushort>, FSharpAsync<ActivationResult>>> Activate { [DebuggerNonUserCode] get { return this.activateField; } }
    }

    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class EpicPenUIViewModel
    {
        /// <summary>
        /// Carries no data: each push is only a signal, and only subscribers already attached when
        /// it is pushed receive it.
        /// </summary>
        internal Subject<Unit> MakeInkWindowsTopMostSubject;

        public EpicPenUIViewModel()
        {
            this.MakeInkWindowsTopMostSubject = new Subject<Unit>();
        }

        public Subject<Unit> MakeInkWindowsTopMost { [DebuggerNonUserCode] get { return this.MakeInkWindowsTopMostSubject; } }
    }

    public partial class AboutViewModel
    {
        /// <summary>
        /// The SHA and the build date are stored as plain values, while the other five arguments
        /// seed BehaviorSubjects, so a view that binds to them gets the value at once.
        /// </summary>
        public AboutViewModel(string gitSHA, DateTimeOffset buildDate, bool testMode, bool debugMode, EpicPenCommonUtils.ReleaseChannel releaseChannel, Tuple<int, int, int> currentVersion, LicencingStatus licencingStatus)
        {
            this.GitShaText = gitSHA;
            this.BuildTimestamp = buildDate;
            this.TestModeSubject = new BehaviorSubject<bool>(testMode);
            this.DebugModeSubject = new BehaviorSubject<bool>(debugMode);
            this.ReleaseChannelSubject = new BehaviorSubject<EpicPenCommonUtils.ReleaseChannel>(releaseChannel);
            this.CurrentVersionSubject = new BehaviorSubject<Tuple<int, int, int>>(currentVersion);
            this.LicencingStatusSubject = new BehaviorSubject<LicencingStatus>(licencingStatus);
        }
    }

    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Utils
    {
        public static CrossPlatformUI.Color VMColorToCPColor(Color color)
        {
            // A fixed alpha of 255 makes each converted colour opaque. A round trip from this
            // model to CrossPlatformUI.Color and back gives the same channels, but a
            // CrossPlatformUI.Color whose alpha is below 255 loses it after converting there and
            // back.
            return new CrossPlatformUI.Color(255, color.Red, color.Green, color.Blue);
        }

        /// <summary>
        /// Drops the alpha byte: ink colours are always opaque.
        /// </summary>
        public static Color CPColorToVMColor(CrossPlatformUI.Color color)
        {
            return new Color(color.R, color.G, color.B);
        }

        /// <summary>
        /// Every size from the smallest up to max, smallest first.
        /// </summary>
        public static PenSize[] CreatePenSizeList(PenSize max)
        {
            // The filter keeps the list order and includes max itself, which compares as 0. If the
            // sizes order as listed, max = Medium gives VerySmall, Small and Medium.
            PenSize[] all = new PenSize[] { PenSize.VerySmall, PenSize.Small, PenSize.Medium, PenSize.Large, PenSize.VeryLarge };
            return ArrayModule.Filter(FSharpFunc<PenSize, bool>.FromConverter(size => size.CompareTo(max) <= 0), all);
        }

        /// <summary>
        /// The size subject of the tool that mode selects; the pen, the eraser and the modes that
        /// draw nothing share PenSize.
        /// </summary>
        public static BehaviorSubject<PenSize> BrushModeToVMSize(BrushMode mode, ToolsViewModel toolsViewModel)
        {
            // The default branch also catches any mode without its own case, so a newly added
            // drawing mode that is not handled here silently shares the pen's size subject.
            switch (mode.Tag)
            {
                case BrushMode.Tags.Highlighter:
                    return toolsViewModel.HighlighterSize;
                case BrushMode.Tags.Text:
                    return toolsViewModel.TextSize;
                case BrushMode.Tags.Line:
                    return toolsViewModel.LineSize;
                case BrushMode.Tags.Ellipse:
                    return toolsViewModel.EllipseSize;
                case BrushMode.Tags.Rectangle:
                    return toolsViewModel.RectangleSize;
                case BrushMode.Tags.Arrow:
                    return toolsViewModel.ArrowSize;
                default:
                    return toolsViewModel.PenSize;
            }
        }
    }
}
