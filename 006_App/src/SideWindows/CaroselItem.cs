/*
 * Holds one carousel entry: a video source, title and text lists that pair a ViewModel.Lang with a
 * string, and four icon images. Within this type the fields are written only by the constructor
 * and read through matching getters. Ordering compares the video ordinally, then the title list,
 * then the text list, and passes remaining ties to helpers in App.Settings.UpgradeWindowFunctions.
 * Those helpers also supply hashing and comparer-driven equality, while the typed Equals compares
 * all seven fields directly, so changing a field means updating both paths.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using static CrossPlatformUI;

namespace SideWindows {
    [System.Serializable]
    public sealed class CaroselItem<NativeBitmapImage> : IEquatable<CaroselItem<NativeBitmapImage>>, IStructuralEquatable, IComparable, IComparable<CaroselItem<NativeBitmapImage>>, IStructuralComparable {
        /// <summary>
        /// Compared ordinally in both CompareTo overloads and with String.Equals in the typed
        /// Equals, so case and culture both count.
        /// </summary>
        internal string videoSource;
        /// <summary>
        /// Each entry pairs a language with a string; comparison and equality go element by
        /// element, so the order of the list matters as well as its contents.
        /// </summary>
        internal FSharpList<Tuple<ViewModel.Lang, string>> titleEntries;
        internal FSharpList<Tuple<ViewModel.Lang, string>> textEntries;
        /// <summary>
        /// This and the next three images are compared in the typed Equals by calling Equals on the
        /// receiver's value, so a null here would throw there.
        /// </summary>
        internal BitmapImage<NativeBitmapImage> inactiveIconImage;
        internal BitmapImage<NativeBitmapImage> activeIconImage;
        internal BitmapImage<NativeBitmapImage> hoverIconImage;
        internal BitmapImage<NativeBitmapImage> clickIconImage;
        public string video {
            [DebuggerNonUserCode]
            get {
                return videoSource;
            }
        }
        public FSharpList<Tuple<ViewModel.Lang, string>> title {
            [DebuggerNonUserCode]
            get {
                return titleEntries;
            }
        }
        public FSharpList<Tuple<ViewModel.Lang, string>> text {
            [DebuggerNonUserCode]
            get {
                return textEntries;
            }
        }
        public BitmapImage<NativeBitmapImage> inactiveIcon {
            [DebuggerNonUserCode]
            get {
                return inactiveIconImage;
            }
        }
        public BitmapImage<NativeBitmapImage> activeIcon {
            [DebuggerNonUserCode]
            get {
                return activeIconImage;
            }
        }
        public BitmapImage<NativeBitmapImage> hoverIcon {
            [DebuggerNonUserCode]
            get {
                return hoverIconImage;
            }
        }
        public BitmapImage<NativeBitmapImage> clickIcon {
            [DebuggerNonUserCode]
            get {
                return clickIconImage;
            }
        }
        /// <summary>
        /// Stores each argument unchanged, with no null or emptiness checks; the lists and images
        /// are held by reference.
        /// </summary>
        public CaroselItem(string video, FSharpList<Tuple<ViewModel.Lang, string>> title, FSharpList<Tuple<ViewModel.Lang, string>> text, BitmapImage<NativeBitmapImage> inactiveIcon, BitmapImage<NativeBitmapImage> activeIcon, BitmapImage<NativeBitmapImage> hoverIcon, BitmapImage<NativeBitmapImage> clickIcon) {
            videoSource = video;
            titleEntries = title;
            textEntries = text;
            inactiveIconImage = inactiveIcon;
            activeIconImage = activeIcon;
            hoverIconImage = hoverIcon;
            clickIconImage = clickIcon;
        }
        /// <summary>
        /// Formats the item with the F# structured printer using the "%+A" format, so the text
        /// depends on the field values and is meant for display or debugging, not parsing.
        /// </summary>
        public override string ToString() {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<CaroselItem<NativeBitmapImage>, string>>(new PrintfFormat<FSharpFunc<CaroselItem<NativeBitmapImage>, string>, Unit, string, string, CaroselItem<NativeBitmapImage>>("%+A")).Invoke(this);
        }
        /// <summary>
        /// Orders in a fixed key sequence and returns at the first non-zero result. For example,
        /// video "a.mp4" against "b.mp4" gives a negative ordinal result, which is returned at
        /// once, so titles are never examined.
        /// </summary>
        public int CompareTo(CaroselItem<NativeBitmapImage> obj) {
            if (this != null) {
                if (obj != null) {
                    CaroselItem<NativeBitmapImage> other = obj;
                    int videoOrder;
                    // This comparer is assigned again before each list comparison; only the list
                    // comparisons use it.
                    IComparer comparer = LanguagePrimitives.GenericComparer;
                    // Ordinal comparison of UTF-16 code units; a null video sorts before any
                    // non-null one.
                    videoOrder = String.CompareOrdinal(videoSource, other.videoSource);
                    if (videoOrder < 0) {
                        return videoOrder;
                    }
                    else {
                        if (videoOrder > 0) {
                            return videoOrder;
                        }
                        else {
                            comparer = LanguagePrimitives.GenericComparer;
                            int titleOrder;
                            FSharpList<Tuple<ViewModel.Lang, string>> ownTitles;
                            FSharpList<Tuple<ViewModel.Lang, string>> otherTitles;
                            ownTitles = titleEntries;
                            otherTitles = other.titleEntries;
                            // F# list comparison is lexicographic, and each tuple compares its
                            // language first, then its string. A list that is a prefix of the
                            // other sorts first, so [(en,"A")] comes before [(en,"A");(de,"B")].
                            titleOrder = ownTitles.CompareTo((object)(otherTitles), comparer);
                            if (titleOrder < 0) {
                                return titleOrder;
                            }
                            else {
                                if (titleOrder > 0) {
                                    return titleOrder;
                                }
                                else {
                                    comparer = LanguagePrimitives.GenericComparer;
                                    FSharpList<Tuple<ViewModel.Lang, string>> ownTexts;
                                    FSharpList<Tuple<ViewModel.Lang, string>> otherTexts;
                                    ownTexts = textEntries;
                                    otherTexts = other.textEntries;
                                    int textOrder = ownTexts.CompareTo((object)(otherTexts), comparer);
                                    if (textOrder < 0) {
                                        return textOrder;
                                    }
                                    else {
                                        if (textOrder > 0) {
                                            return textOrder;
                                        }
                                        else {
                                            // Reached only when video, titles and texts all tie;
                                            // the result for the remaining fields comes from this
                                            // helper, whose code is not in this type.
                                            return App.Settings.UpgradeWindowFunctions.CompareItems<NativeBitmapImage>(this, other, null);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else {
                    // A non-null item sorts after a null argument.
                    return 1;
                }
            }
            else {
                // The branches for a null receiver mirror the ones above, so swapping the operands
                // flips the sign of the result.
                if (obj != null) {
                    return -1;
                }
                else {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Casts directly, so an argument of another type throws InvalidCastException instead of
        /// returning a value; null passes through and reaches the null branches.
        /// </summary>
        public int CompareTo(object obj) {
            return CompareTo((CaroselItem<NativeBitmapImage>)obj);
        }
        /// <summary>
        /// Follows the same key order as the typed CompareTo but hands the caller's comparer to the
        /// list comparisons, so a structural comparer can affect how languages and strings are
        /// ordered.
        /// </summary>
        public int CompareTo(object obj, IComparer comp) {
            CaroselItem<NativeBitmapImage> other = (CaroselItem<NativeBitmapImage>)obj;
            if (this != null) {
                // The cast shown here succeeded already when other was assigned, so reaching this
                // check means obj is either null or this type.
                if ((CaroselItem<NativeBitmapImage>)obj != null) {
                    int videoOrder;
                    videoOrder = String.CompareOrdinal(videoSource, other.videoSource);
                    if (videoOrder < 0) {
                        return videoOrder;
                    }
                    else {
                        if (videoOrder > 0) {
                            return videoOrder;
                        }
                        else {
                            int titleOrder;
                            FSharpList<Tuple<ViewModel.Lang, string>> ownTitles;
                            FSharpList<Tuple<ViewModel.Lang, string>> otherTitles;
                            ownTitles = titleEntries;
                            otherTitles = other.titleEntries;
                            titleOrder = ownTitles.CompareTo((object)(otherTitles), comp);
                            if (titleOrder < 0) {
                                return titleOrder;
                            }
                            else {
                                if (titleOrder > 0) {
                                    return titleOrder;
                                }
                                else {
                                    FSharpList<Tuple<ViewModel.Lang, string>> ownTexts;
                                    FSharpList<Tuple<ViewModel.Lang, string>> otherTexts;
                                    ownTexts = textEntries;
                                    otherTexts = other.textEntries;
                                    int textOrder = ownTexts.CompareTo((object)(otherTexts), comp);
                                    if (textOrder < 0) {
                                        return textOrder;
                                    }
                                    else {
                                        // Unlike the typed overload, this passes on every
                                        // non-negative text result, positive or zero, together
                                        // with that value, so the helper decides the result in
                                        // both cases.
                                        return App.Settings.UpgradeWindowFunctions.CompareItemsWithComparer<NativeBitmapImage>(comp, this, other, textOrder, null);
                                    }
                                }
                            }
                        }
                    }
                }
                else {
                    // A non-null item sorts after null, matching the typed overload.
                    return 1;
                }
            }
            else {
                if ((CaroselItem<NativeBitmapImage>)obj != null) {
                    return -1;
                }
                else {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Hashing is left entirely to the helper with the given comparer; the branch that returns
        /// 0 pairs with the null handling in Equals.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp) {
            if (this != null) {
                return App.Settings.UpgradeWindowFunctions.HashItem<NativeBitmapImage>(comp, this, null);
            }
            else {
                return 0;
            }
        }
        /// <summary>
        /// Uses F#'s generic equality comparer so the default hash follows the same structural
        /// rules as the comparer-driven path.
        /// </summary>
        public override int GetHashCode() {
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }
        /// <summary>
        /// Uses a type test, so an object of another type gives false instead of throwing, and the
        /// final check is left to the helper with the supplied comparer.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) {
            if (this != null) {
                CaroselItem<NativeBitmapImage> other = obj as CaroselItem<NativeBitmapImage>;
                if (other != null) {
                    return App.Settings.UpgradeWindowFunctions.EqualItems<NativeBitmapImage>(this, other, comp, null);
                }
                else {
                    return false;
                }
            }
            else {
                // Equal only when both sides are null.
                return !(obj != null);
            }
        }
        /// <summary>
        /// Compares the fields in a fixed order and stops at the first mismatch. Strings use
        /// ordinal String.Equals, the lists use F# equivalence-relation equality, and each icon
        /// uses its own Equals.
        /// </summary>
        public bool Equals(CaroselItem<NativeBitmapImage> obj) {
            if (this != null) {
                if (obj != null) {
                    if (String.Equals(videoSource, obj.videoSource)) {
                        // Lists are equal only when they have the same length and each pair
                        // matches in language and string, in the same positions.
                        if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<Tuple<ViewModel.Lang, string>>>(titleEntries, obj.titleEntries)) {
                            if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<Tuple<ViewModel.Lang, string>>>(textEntries, obj.textEntries)) {
                                // Called on the receiver's images, so every icon on this item must
                                // be non-null; a null icon on obj is passed as the argument.
                                if (inactiveIconImage.Equals(obj.inactiveIconImage)) {
                                    if (activeIconImage.Equals(obj.activeIconImage)) {
                                        if (hoverIconImage.Equals(obj.hoverIconImage)) {
                                            return clickIconImage.Equals(obj.clickIconImage);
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
                return !(obj != null);
            }
        }
        /// <summary>
        /// Routes through the typed Equals, so this path never uses the UpgradeWindowFunctions
        /// helpers; any other type, or null, gives false.
        /// </summary>
        public override bool Equals(object obj) {
            CaroselItem<NativeBitmapImage> other = obj as CaroselItem<NativeBitmapImage>;
            if (other != null) {
                return Equals(other);
            }
            else {
                return false;
            }
        }
    }
}
