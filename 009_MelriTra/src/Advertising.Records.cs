/*
 * Gives two ad record types structural ordering, hashing and equality, and adds a chain of curried
 * function wrappers and an async step. Advertisment orders, hashes and tests equality over the
 * same ten fields. It hands the option, region, media and list fields to F# structural helpers,
 * passing on the caller's comparer. AdvertismentList pairs a (double, optional TimeSpan) tuple
 * with a list of Advertisment values and orders first by the tuple, then by the list. The
 * Format*Argument classes each take one argument and return the next wrapper: four strings, then a
 * bool that yields a string. ReportDoneActivation completes an async computation with unit.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using System;
using System.Collections;
using System.Diagnostics;

public static partial class Advertising
{
    public sealed partial class Advertisment : IEquatable<Advertising.Advertisment>, IStructuralEquatable, IComparable<Advertising.Advertisment>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Orders with F#'s generic comparer. A null argument sorts before any instance, so
        /// x.CompareTo(null) returns 1.
        /// </summary>
        public int CompareTo(Advertising.Advertisment obj)
        {
            if (this == null)
            {
                return obj == null ? 0 : -1;
            }
            if (obj == null)
            {
                return 1;
            }
            return this.CompareTo(obj, LanguagePrimitives.GenericComparer);
        }

        /// <summary>
        /// Casts before comparing, so a non-Advertisment argument throws InvalidCastException,
        /// while null casts cleanly and gives 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo((Advertising.Advertisment)obj);
        }

        /// <summary>
        /// Field-by-field ordering with a caller-supplied comparer. The same comp is passed to the
        /// lang, regions, media and translations steps, so one comparer governs every nested
        /// comparison.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            Advertising.Advertisment other = (Advertising.Advertisment)obj;
            if (this == null)
            {
                return other == null ? 0 : -1;
            }
            if (other == null)
            {
                return 1;
            }
            // Fields are compared in declaration order, from id to translations, and the first
            // non-zero result decides. Strings compare ordinally, so the order does
            // not depend on culture, and a null string sorts before any non-null one.
            int result = string.CompareOrdinal(this.idField, other.idField);
            if (result != 0)
            {
                return result;
            }
            result = string.CompareOrdinal(this.nameField, other.nameField);
            if (result != 0)
            {
                return result;
            }
            // false counts as 0 and true as 1, so a disabled ad sorts before an enabled one with
            // the same id and name (0 - 1 = -1).
            result = (this.enabledField ? 1 : 0) - (other.enabledField ? 1 : 0);
            if (result != 0)
            {
                return result;
            }
            double left = this.weightField;
            double right = other.weightField;
            // The first three tests settle every ordinary pair; only when a weight is NaN do all
            // of them fail, and then comp decides the order.
            result = left < right ? -1
                : left > right ? 1
                : left == right ? 0
                : LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, left, right);
            if (result != 0)
            {
                return result;
            }
            // The optional language is compared through F# generic comparison with comp, so
            // ordering of None against Some follows that library's rules.
            result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<ViewModel.Lang>>(comp, this.langField, other.langField);
            if (result != 0)
            {
                return result;
            }
            // regions and media use their own structural CompareTo with the same comp.
            result = this.regionsField.CompareTo((object)other.regionsField, comp);
            if (result != 0)
            {
                return result;
            }
            result = this.mediaField.CompareTo((object)other.mediaField, comp);
            if (result != 0)
            {
                return result;
            }
            result = string.CompareOrdinal(this.urlField, other.urlField);
            if (result != 0)
            {
                return result;
            }
            result = string.CompareOrdinal(this.textField, other.textField);
            if (result != 0)
            {
                return result;
            }
            // translations, the key/value list, is compared last and element by element.
            return this.translationsField.CompareTo((object)other.translationsField, comp);
        }

        /// <summary>
        /// Uses the same ten fields as Equals(object, comp), so two values equal under a comparer
        /// also hash alike under it. Strings use their own GetHashCode, and a null string adds 0.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this == null)
            {
                return 0;
            }
            int hash = 0;
            // Fields are folded in reverse order, translations first and id last. Each step adds the
            // constant, the field hash, hash << 6 and hash >> 2 (an arithmetic shift), and relies
            // on unchecked int arithmetic to wrap. Starting from 0, the first step gives
            // -1640531527 plus the hash of translations.
            hash = -1640531527 + (this.translationsField.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + ((this.textField == null ? 0 : this.textField.GetHashCode()) + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + ((this.urlField == null ? 0 : this.urlField.GetHashCode()) + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + (this.mediaField.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + (this.regionsField.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
            // Option and double hashes go through comp, while strings and the bool are hashed
            // directly.
            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<ViewModel.Lang>>(comp, this.langField) + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, this.weightField) + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + ((this.enabledField ? 1 : 0) + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + ((this.nameField == null ? 0 : this.nameField.GetHashCode()) + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + ((this.idField == null ? 0 : this.idField.GetHashCode()) + ((hash << 6) + (hash >> 2)));
            return hash;
        }

        /// <summary>
        /// Default hash with F#'s generic equality comparer, matching the comparer used by the
        /// default CompareTo path.
        /// </summary>
        public override int GetHashCode()
        {
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Returns false for null or for an object of another type. Weights are tested with plain
        /// ==, so two NaN weights are not equal here, unlike the typed Equals.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this == null)
            {
                return obj == null;
            }
            Advertising.Advertisment advertisment = obj as Advertising.Advertisment;
            return advertisment != null
                && string.Equals(this.idField, advertisment.idField)
                && string.Equals(this.nameField, advertisment.nameField)
                && this.enabledField == advertisment.enabledField
                && this.weightField == advertisment.weightField
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<ViewModel.Lang>>(comp, this.langField, advertisment.langField)
                && this.regionsField.Equals((object)advertisment.regionsField, comp)
                && this.mediaField.Equals((object)advertisment.mediaField, comp)
                && string.Equals(this.urlField, advertisment.urlField)
                && string.Equals(this.textField, advertisment.textField)
                && this.translationsField.Equals((object)advertisment.translationsField, comp);
        }

        /// <summary>
        /// Typed equality: a NaN weight equals another NaN weight, and the lang and translations
        /// fields use the F# ER equality helper instead of a passed comparer. The &amp;&amp; chain
        /// stops at the first mismatch, so id and name are checked before the costlier list
        /// comparisons.
        /// </summary>
        public bool Equals(Advertising.Advertisment obj)
        {
            if (this == null)
            {
                return obj == null;
            }
            return obj != null
                && string.Equals(this.idField, obj.idField)
                && string.Equals(this.nameField, obj.nameField)
                && this.enabledField == obj.enabledField
                && (this.weightField == obj.weightField || (double.IsNaN(this.weightField) && double.IsNaN(obj.weightField)))
                && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<ViewModel.Lang>>(this.langField, obj.langField)
                && this.regionsField.Equals(obj.regionsField)
                && this.mediaField.Equals(obj.mediaField)
                && string.Equals(this.urlField, obj.urlField)
                && string.Equals(this.textField, obj.textField)
                && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<Tuple<string, string>>>(this.translationsField, obj.translationsField);
        }

        /// <summary>
        /// Only an Advertisment instance can match; any other type, or null, returns false before
        /// the typed Equals runs.
        /// </summary>
        public override bool Equals(object obj)
        {
            Advertising.Advertisment advertisment = obj as Advertising.Advertisment;
            return advertisment != null && this.Equals(advertisment);
        }
    }

    /// <summary>
    /// Record of a (double, optional TimeSpan) tuple and a list of Advertisment. Both fields are
    /// set once in the constructor and read through getters only.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class AdvertismentList : IEquatable<Advertising.AdvertismentList>, IStructuralEquatable, IComparable<Advertising.AdvertismentList>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Backing store for decideToRunMode; CompareTo, GetHashCode and Equals read its Item1 and
        /// Item2 directly.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Tuple<double, FSharpOption<TimeSpan>> zg;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpList<Advertising.Advertisment> advertismentsField;

        /// <summary>
        /// Returns the stored tuple itself, so callers see the same reference passed to the
        /// constructor.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public Tuple<double, FSharpOption<TimeSpan>> decideToRunMode
        {
            [DebuggerNonUserCode]
            get
            {
                return this.zg;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpList<Advertising.Advertisment> advertisments
        {
            [DebuggerNonUserCode]
            get
            {
                return this.advertismentsField;
            }
        }

        /// <summary>
        /// Stores both arguments as given with no null checks. A null tuple or list would throw
        /// later, in CompareTo, GetHashCode or Equals, when their members are read.
        /// </summary>
        public AdvertismentList(Tuple<double, FSharpOption<TimeSpan>> decideToRunMode, FSharpList<Advertising.Advertisment> advertisments)
        {
            this.zg = decideToRunMode;
            this.advertismentsField = advertisments;
        }

        /// <summary>
        /// Renders the record through F#'s %+A structured formatting, building the format each
        /// call.
        /// </summary>
        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Advertising.AdvertismentList, string>>(new PrintfFormat<FSharpFunc<Advertising.AdvertismentList, string>, Unit, string, string, Advertising.AdvertismentList>("%+A")).Invoke(this);
        }

        public int CompareTo(Advertising.AdvertismentList obj)
        {
            if (this == null)
            {
                return obj == null ? 0 : -1;
            }
            if (obj == null)
            {
                return 1;
            }
            return this.CompareTo(obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            return this.CompareTo((Advertising.AdvertismentList)obj);
        }

        /// <summary>
        /// Orders by the tuple's double, then its optional TimeSpan, then the list. Item2 is
        /// compared only when the doubles tie, and the list only when the whole tuple ties.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            Advertising.AdvertismentList advertismentList = (Advertising.AdvertismentList)obj;
            if (this == null)
            {
                return advertismentList == null ? 0 : -1;
            }
            if (advertismentList == null)
            {
                return 1;
            }
            double left = this.zg.Item1;
            double right = advertismentList.zg.Item1;
            int num = left < right ? -1
                : left > right ? 1
                : left == right ? 0
                : LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, left, right);
            if (num == 0)
            {
                // Reached only when Item1 compared equal, including the NaN case that comp
                // resolved to 0.
                num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<TimeSpan>>(comp, this.zg.Item2, advertismentList.zg.Item2);
            }
            if (num != 0)
            {
                return num;
            }
            return this.advertismentsField.CompareTo((object)advertismentList.advertismentsField, comp);
        }

        /// <summary>
        /// Folds the list first and the tuple second, with the same constant and shifts as
        /// Advertisment.GetHashCode.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this == null)
            {
                return 0;
            }
            int hash = 0;
            hash = -1640531527 + (this.advertismentsField.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
            int firstHash = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, this.zg.Item1);
            // Tuple hash is 33 times the double's hash, XOR the option's hash; for example, a
            // first hash of 2 gives 66 XOR the second hash.
            int tupleHash = ((firstHash << 5) + firstHash) ^ LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<TimeSpan>>(comp, this.zg.Item2);
            hash = -1640531527 + (tupleHash + ((hash << 6) + (hash >> 2)));
            return hash;
        }

        public override int GetHashCode()
        {
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Compares Item1 with ==, so NaN never matches here. Item2 and the list go through comp.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this == null)
            {
                return obj == null;
            }
            Advertising.AdvertismentList advertismentList = obj as Advertising.AdvertismentList;
            return advertismentList != null
                && this.zg.Item1 == advertismentList.zg.Item1
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<TimeSpan>>(comp, this.zg.Item2, advertismentList.zg.Item2)
                && this.advertismentsField.Equals((object)advertismentList.advertismentsField, comp);
        }

        public bool Equals(Advertising.AdvertismentList obj)
        {
            // The ?: has the lowest precedence, so when this is not null the result is obj !=
            // null, tuple equal and list equal, all joined by &&. Tuple and list both use the ER
            // equality helper rather than a passed comparer.
            return this == null ? obj == null : (obj != null && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Tuple<double, FSharpOption<TimeSpan>>>(this.zg, obj.zg)) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<Advertising.Advertisment>>(this.advertismentsField, obj.advertismentsField);
        }

        public override bool Equals(object obj)
        {
            Advertising.AdvertismentList advertismentList = obj as Advertising.AdvertismentList;
            return advertismentList != null && this.Equals(advertismentList);
        }
    }

    /// <summary>
    /// Last link of the chain: applying the bool returns the inner function's string unchanged.
    /// </summary>
    [Serializable]
    internal sealed class FormatFlagArgument : FSharpFunc<bool, string>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<bool, string> inner;

        [DebuggerNonUserCode]
        internal FormatFlagArgument(FSharpFunc<bool, string> inner)
        {
            this.inner = inner;
        }

        /// <summary>
        /// Passes the flag through; the wrapper adds no behaviour beyond forwarding.
        /// </summary>
        public override string Invoke(bool value)
        {
            return this.inner.Invoke(value);
        }
    }

    /// <summary>
    /// Fourth link: takes a string and wraps the inner function's result in FormatFlagArgument.
    /// </summary>
    [Serializable]
    internal sealed class FormatFourthArgument : FSharpFunc<string, FSharpFunc<bool, string>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<bool, string>> inner;

        [DebuggerNonUserCode]
        internal FormatFourthArgument(FSharpFunc<string, FSharpFunc<bool, string>> inner)
        {
            this.inner = inner;
        }

        public override FSharpFunc<bool, string> Invoke(string value)
        {
            FSharpFunc<bool, string> next = this.inner.Invoke(value);
            return new Advertising.FormatFlagArgument(next);
        }
    }

    /// <summary>
    /// Third link: takes a string, returns FormatFourthArgument around the inner result.
    /// </summary>
    [Serializable]
    internal sealed class FormatThirdArgument : FSharpFunc<string, FSharpFunc<string, FSharpFunc<bool, string>>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, FSharpFunc<bool, string>>> inner;

        [DebuggerNonUserCode]
        internal FormatThirdArgument(FSharpFunc<string, FSharpFunc<string, FSharpFunc<bool, string>>> inner)
        {
            this.inner = inner;
        }

        public override FSharpFunc<string, FSharpFunc<bool, string>> Invoke(string value)
        {
            FSharpFunc<string, FSharpFunc<bool, string>> next = this.inner.Invoke(value);
            return new Advertising.FormatFourthArgument(next);
        }
    }

    /// <summary>
    /// Second link: takes a string, returns FormatThirdArgument around the inner result.
    /// </summary>
    [Serializable]
    internal sealed class FormatSecondArgument : FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<bool, string>>>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<bool, string>>>> inner;

        [DebuggerNonUserCode]
        internal FormatSecondArgument(FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<bool, string>>>> inner)
        {
            this.inner = inner;
        }

        public override FSharpFunc<string, FSharpFunc<string, FSharpFunc<bool, string>>> Invoke(string value)
        {
            FSharpFunc<string, FSharpFunc<string, FSharpFunc<bool, string>>> next = this.inner.Invoke(value);
            return new Advertising.FormatThirdArgument(next);
        }
    }

    /// <summary>
    /// First link: applying four strings and then a bool, one call at a time, gives the same string
    /// the wrapped function would give alone. Each step allocates one new wrapper.
    /// </summary>
    [Serializable]
    internal sealed class FormatFirstArgument : FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<bool, string>>>>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<bool, string>>>>> inner;

        [DebuggerNonUserCode]
        internal FormatFirstArgument(FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<bool, string>>>>> inner)
        {
            this.inner = inner;
        }

        /// <summary>
        /// Applies the inner function to the first string at once, so any work the inner stage does
        /// happens here, not when the bool arrives.
        /// </summary>
        public override FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<bool, string>>>> Invoke(string value)
        {
            FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<bool, string>>>> next = this.inner.Invoke(value);
            return new Advertising.FormatSecondArgument(next);
        }
    }

    [Serializable]
    internal sealed partial class ReportDoneActivation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
        /// <summary>
        /// Holds no state, so one instance can serve any number of activations.
        /// </summary>
        [DebuggerNonUserCode]
        internal ReportDoneActivation()
        {
        }

        /// <summary>
        /// Completes the activation successfully at once with unit, which F# represents as null.
        /// </summary>
        public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
        {
            return AsyncActivation<Unit>.Success(ctxt, null);
        }
    }
}
