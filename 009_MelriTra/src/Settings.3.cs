using System;
using System.Collections;
using System.Diagnostics;
using CrossPlatformUI;
using Microsoft.FSharp.Collections;
using static Microsoft.FSharp.Core.LanguagePrimitives;

public static partial class Settings
{
    public sealed partial class EPSettings<Key> : IEquatable<EPSettings<Key>>, IStructuralEquatable, IComparable<EPSettings<Key>>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Orders two pen colour key bindings by the first key, then by the key list, then by the
        /// flag. The first difference decides, so swapping these steps changes how bindings sort. A
        /// null tuple or a null list throws NullReferenceException instead of sorting.
        /// </summary>
        private static int ComparePenColorKey(IComparer comp, Tuple<Key, FSharpList<Key>, bool> left,
            Tuple<Key, FSharpList<Key>, bool> right)
        {
            int num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, left.Item1, right.Item1);
            if (num != 0)
            {
                return num;
            }

            // F# list comparison goes element by element with the same comparer. A list that is a
            // prefix of the other sorts first, so [a] comes before [a; b], and two empty lists are
            // equal.
            num = left.Item2.CompareTo(right.Item2, comp);
            if (num != 0)
            {
                return num;
            }

            // Booleans map to 0 and 1, so false sorts before true. For example, false against true
            // gives 0 - 1 = -1, and equal flags give 0.
            return (left.Item3 ? 1 : 0) - (right.Item3 ? 1 : 0);
        }

        /// <summary>
        /// Orders two settings records field by field and returns the first non-zero result. The
        /// fields form a fixed priority list, so moving a step changes the order of any sorted
        /// collection or set of settings. The debugger attribute makes the debugger step over this
        /// method.
        /// </summary>
        [DebuggerNonUserCode]
        public int CompareTo(object obj, IComparer comp)
        {
            // Another record type passed as obj throws InvalidCastException here. A null obj
            // passes the cast and is handled by the null checks below.
            EPSettings<Key> ePSettings = (EPSettings<Key>)obj;
            EPSettings<Key> y = ePSettings;
            if (!(this is EPSettings<Key> x))
            {
                // A null record sorts before a non-null one, and two nulls compare equal.
                return (object)ePSettings == null ? 0 : (-1);
            }

            // A non-null record always sorts after null, so no field is read from a null
            // reference.
            if ((object)ePSettings == null)
            {
                return 1;
            }

            // PenSize has the highest priority and uses its own structural comparison with the
            // same comparer. Every later field only matters when all earlier ones are equal.
            int num = x.PenSize.CompareTo(y.PenSize, comp);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // The six numbered pen sizes are compared in index order after PenSize. A difference
            // in PenSize1 outweighs any difference in PenSize2 to PenSize6.
            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.PenSize1,
                y.PenSize1);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.PenSize2,
                y.PenSize2);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.PenSize3,
                y.PenSize3);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.PenSize4,
                y.PenSize4);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.PenSize5,
                y.PenSize5);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.PenSize6,
                y.PenSize6);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // FadingInkMode is placed between the pen sizes and the lock settings. A difference
            // here outranks every lock field.
            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.FadingInkMode, y.FadingInkMode);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // The lock flag is compared as 0 or 1, giving the same false-before-true order as the
            // helper above.
            bool pen1Locked = x.PenSize1Locked;
            bool penSize1Locked = y.PenSize1Locked;
            num = (pen1Locked ? 1 : 0) - (penSize1Locked ? 1 : 0);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // The eight size locks are compared in index order. P1SizeLock decides before
            // P2SizeLock, and so on.
            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.P1SizeLock,
                y.P1SizeLock);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.P2SizeLock,
                y.P2SizeLock);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.P3SizeLock,
                y.P3SizeLock);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.P4SizeLock,
                y.P4SizeLock);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.P5SizeLock,
                y.P5SizeLock);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.P6SizeLock,
                y.P6SizeLock);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.P7SizeLock,
                y.P7SizeLock);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.P8SizeLock,
                y.P8SizeLock);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.BrushOpacity,
                y.BrushOpacity);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.HideUIOnStartup,
                y.HideUIOnStartup);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.DrawShadowWhenHideUI,
                y.DrawShadowWhenHideUI);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // ReverseDrawingOrder is compared as 0 or 1, so a record with false sorts before one
            // with true.
            bool reverseDrawingOrder = x.ReverseDrawingOrder;
            bool reverseDrawingOrder2 = y.ReverseDrawingOrder;
            num = (reverseDrawingOrder ? 1 : 0) - (reverseDrawingOrder2 ? 1 : 0);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // DefaultPenColor is ranked before all colour key bindings, so it is not the same step
            // as DefaultPenColor1 to DefaultPenColor5 further down.
            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.DefaultPenColor,
                y.DefaultPenColor);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // The twenty-six colour key bindings are compared in slot order through the shared
            // helper. A difference in slot 1 outweighs any difference in slots 2 to 26.
            num = ComparePenColorKey(comp, x.PenColor1Key, y.PenColor1Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor2Key, y.PenColor2Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor3Key, y.PenColor3Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor4Key, y.PenColor4Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor5Key, y.PenColor5Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor6Key, y.PenColor6Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor7Key, y.PenColor7Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor8Key, y.PenColor8Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor9Key, y.PenColor9Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor10Key, y.PenColor10Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor11Key, y.PenColor11Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor12Key, y.PenColor12Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor13Key, y.PenColor13Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor14Key, y.PenColor14Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor15Key, y.PenColor15Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor16Key, y.PenColor16Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor17Key, y.PenColor17Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor18Key, y.PenColor18Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor19Key, y.PenColor19Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor20Key, y.PenColor20Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor21Key, y.PenColor21Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor22Key, y.PenColor22Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor23Key, y.PenColor23Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor24Key, y.PenColor24Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor25Key, y.PenColor25Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x.PenColor26Key, y.PenColor26Key);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // The font margins and DefaultFont rank below every pen and colour key field.
            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.FontWeightMargin,
                y.FontWeightMargin);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.FontSizeMargin,
                y.FontSizeMargin);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            double defaultFont = x.DefaultFont;
            double result = y.DefaultFont;
            // The direct <, > and == tests settle every pair of ordinary numbers. When none of
            // them holds, at least one value is NaN, and only then is the generic comparer asked.
            // For example, 12.0 against 14.0 gives -1 without calling the comparer, while NaN
            // against 12.0 falls through to it.
            num = (defaultFont < result)
                ? (-1)
                : ((defaultFont > result)
                    ? 1
                    : ((defaultFont == result)
                        ? 0
                        : HashCompare.GenericComparisonWithComparerIntrinsic(comp, defaultFont, result)));
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // The licence fields are compared in this order: the last licence, then its check
            // time, then whether checking is enabled.
            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.LastLicence,
                y.LastLicence);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.LastLicenceCheckTime,
                y.LastLicenceCheckTime);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.LicenceCheckEnabled,
                y.LicenceCheckEnabled);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // The save mode is compared before the file name, so two records with different modes
            // are ordered by mode whatever their file names are.
            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.saveMode, y.saveMode);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.saveFileName,
                y.saveFileName);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.autoHideModeOn,
                y.autoHideModeOn);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.confirmClose,
                y.confirmClose);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.okTake, y.okTake);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.showBackground,
                y.showBackground);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.autoCheckUpdate,
                y.autoCheckUpdate);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // The language mode is compared before LanguageStr, so LanguageStr only decides
            // between records whose mode is equal.
            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.langLugaeMode,
                y.langLugaeMode);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.LanguageStr,
                y.LanguageStr);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // Colours use their own structural comparison with the same comparer. TransparentColor
            // ranks before the five default pen colours, which follow in index order.
            Color transparentColor = x.TransparentColor;
            Color transparentColor2 = y.TransparentColor;
            num = transparentColor.CompareTo(transparentColor2, comp);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // This variable pair is reused for each default pen colour. Each pair is reassigned
            // before its comparison, so no value from a previous step leaks into the next.
            transparentColor = x.DefaultPenColor1;
            transparentColor2 = y.DefaultPenColor1;
            num = transparentColor.CompareTo(transparentColor2, comp);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            transparentColor = x.DefaultPenColor2;
            transparentColor2 = y.DefaultPenColor2;
            num = transparentColor.CompareTo(transparentColor2, comp);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            transparentColor = x.DefaultPenColor3;
            transparentColor2 = y.DefaultPenColor3;
            num = transparentColor.CompareTo(transparentColor2, comp);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            transparentColor = x.DefaultPenColor4;
            transparentColor2 = y.DefaultPenColor4;
            num = transparentColor.CompareTo(transparentColor2, comp);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            transparentColor = x.DefaultPenColor5;
            transparentColor2 = y.DefaultPenColor5;
            num = transparentColor.CompareTo(transparentColor2, comp);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // perf is the second-to-last field, so it only decides between records that are equal
            // in everything above.
            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.perf, y.perf);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // The last field's result is returned as it is. Records equal in every field therefore
            // compare as 0, and a difference here is the lowest-priority way two records can
            // differ.
            return HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.prefferedBrigtModel,
                y.prefferedBrigtModel);
        }
    }
}
