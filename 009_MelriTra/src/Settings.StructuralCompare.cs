/*
 * Gives EPSettings<Key> records a total ordering for the IStructuralComparable contract.
 * CompareTo(obj, comp) reads the two records' fields in one fixed sequence: pen and tool sizes,
 * ink mode and option flags, current colour, hotkey bindings, window and toolbar placement,
 * atv/atw/atx, screenshot and tooltip fields, language and ink file, palette colours and the last
 * two fields. It returns the first nonzero result it finds. Every step passes the same IComparer
 * down, whether through F# generic comparison, a field's own CompareTo(other, comp) or
 * ComparePenColorKey for the key-tuple hotkey bindings. The sequence is the sort key, so moving,
 * adding or dropping a step changes how records order, and the method returns 0 only when every
 * step returns 0.
 */
using System;
using System.Collections;
using System.Diagnostics;
using static CrossPlatformUI;
using Microsoft.FSharp.Collections;
using static Microsoft.FSharp.Core.LanguagePrimitives;

public static partial class Settings
{
    public sealed partial class EPSettings<Key> : IEquatable<EPSettings<Key>>, IStructuralEquatable, IComparable<EPSettings<Key>>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Orders two hotkey bindings by the first key, then by the key list, then by the
        /// flag. The first difference decides, so swapping these steps changes how bindings sort. A
        /// null tuple or a null list throws NullReferenceException instead of sorting.
        /// </summary>
        private static int ComparePenColorKey(IComparer comp, Tuple<Key, FSharpList<Key>, bool> left,
            Tuple<Key, FSharpList<Key>, bool> right)
        {
            // The key goes through F# generic comparison with the caller's comparer, so a key type
            // that is itself structural is compared with that same comparer rather than a default
            // one. Any nonzero result is returned unchanged, so its magnitude is whatever the key
            // comparison produced, not only -1 or 1.
            int num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, left.Item1, right.Item1);
            if (num != 0)
            {
                return num;
            }

            // The F# list's own structural comparison walks both lists element by element with
            // comp, and the first differing key decides. When one list is a prefix of the other,
            // the shorter list sorts first. For example, a list of one key sorts before the same
            // key followed by a second one.
            num = left.Item2.CompareTo(right.Item2, comp);
            if (num != 0)
            {
                return num;
            }

            // Mapping each flag to 0 or 1 and subtracting gives only -1, 0 or 1. Left true and
            // right false gives 1 - 0 = 1, left false and right true gives 0 - 1 = -1. The helper
            // therefore returns 0 only when the first key, the key list and the flag all match.
            return (left.Item3 ? 1 : 0) - (right.Item3 ? 1 : 0);
        }

        /// <summary>
        /// The attribute marks the method as non-user code, so a debugger using Just My Code steps
        /// over it instead of into each of its many field steps.
        /// </summary>
        [DebuggerNonUserCode]
        public int CompareTo(object obj, IComparer comp)
        {
            // A null obj casts to null and is handled below, but a non-null obj of any other type
            // makes this cast throw InvalidCastException. The method then never returns a value
            // for that obj.
            EPSettings<Key> ePSettings = (EPSettings<Key>)obj;
            // y aliases the cast argument and x, bound next, is this record. A negative result
            // therefore means this record sorts before obj, and a positive one means it sorts
            // after.
            EPSettings<Key> y = ePSettings;
            if (!(this is EPSettings<Key> x))
            {
                return (object)ePSettings == null ? 0 : (-1);
            }

            // A null argument makes every record compare greater than it, so nulls sort first when
            // records are ordered through this method.
            if ((object)ePSettings == null)
            {
                return 1;
            }

            // penSize has the highest priority and uses its own structural comparison with the
            // same comparer. Every later field only matters when all earlier ones are equal.
            int num = x._penSize.CompareTo(y._penSize, comp);
            // Every step below uses the same pair of early returns. A negative or positive value
            // goes back to the caller exactly as the field comparison produced it, so callers
            // should test only the sign. Only an exact 0 lets the next field be examined.
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // The six tool sizes are compared in order after penSize. A difference in textSize
            // outweighs any difference in highlighterSize to rectangleSize.
            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._textSize,
                y._textSize);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._highlighterSize,
                y._highlighterSize);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._lineSize,
                y._lineSize);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._arrowSize,
                y._arrowSize);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._ellipseSize,
                y._ellipseSize);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._rectangleSize,
                y._rectangleSize);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // fadingInkMode is placed between the tool sizes and the option flags. A difference
            // here outranks every flag below.
            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._fadingInkMode, y._fadingInkMode);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // rememberContentWhenClosed is compared as 0 or 1, giving the same false-before-true
            // order as the helper above.
            bool pen1Locked = x._rememberContentWhenClosed;
            bool penSize1Locked = y._rememberContentWhenClosed;
            // pen1Locked and penSize1Locked hold x's and y's value of this field. With x false and
            // y true the subtraction gives 0 - 1 = -1, and CompareTo returns at once without
            // looking at fadingInkMode's later neighbours.
            num = (pen1Locked ? 1 : 0) - (penSize1Locked ? 1 : 0);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // The eight option flags are compared in order. eachToolHasOwnSize decides before
            // ghostModeDisabled, and so on.
            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._eachToolHasOwnSize,
                y._eachToolHasOwnSize);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._ghostModeDisabled,
                y._ghostModeDisabled);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._showTooltipForCurrentTool,
                y._showTooltipForCurrentTool);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._mouseWheelAdjustPenSize,
                y._mouseWheelAdjustPenSize);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._toolbarDoesNotMoveWhenSystemTrayIconUsed,
                y._toolbarDoesNotMoveWhenSystemTrayIconUsed);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._startOnWindowsLogin,
                y._startOnWindowsLogin);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._checkForUpdates,
                y._checkForUpdates);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._whiteboardShowsOnSingleScreen,
                y._whiteboardShowsOnSingleScreen);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // After the eight flags come whiteboardSingleScreenIndex, expandedColors and
            // sendCrashDataToTANK, each by generic comparison with comp. The index is only reached
            // when whiteboardShowsOnSingleScreen is equal in both records.
            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._whiteboardSingleScreenIndex,
                y._whiteboardSingleScreenIndex);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._expandedColors,
                y._expandedColors);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._sendCrashDataToTANK,
                y._sendCrashDataToTANK);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // hotKeysEnabled is compared as 0 or 1, so a record with false sorts before one
            // with true.
            bool reverseDrawingOrder = x._hotKeysEnabled;
            bool reverseDrawingOrder2 = y._hotKeysEnabled;
            // The subtraction yields -1, 0 or 1. With x true and y false it gives 1 - 0 = 1, so x
            // sorts after y no matter how currentColor or any binding below differs.
            num = (reverseDrawingOrder ? 1 : 0) - (reverseDrawingOrder2 ? 1 : 0);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // currentColor is ranked before all hotkey bindings, so it is not the same step as the
            // palette colours further down.
            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._currentColor,
                y._currentColor);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // The twenty-six hotkey bindings are compared in order through the shared helper. A
            // difference in the first outweighs any difference in the other 25.
            num = ComparePenColorKey(comp, x._inkVisibleHotkey, y._inkVisibleHotkey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._cursorHotkey, y._cursorHotkey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._toggleFadingInkHotkey, y._toggleFadingInkHotkey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._pencilHotkey, y._pencilHotkey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._highlighterHotkey, y._highlighterHotkey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._eraserHotkey, y._eraserHotkey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._undoHotkey, y._undoHotkey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._clearScreenHotkey, y._clearScreenHotkey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._takeScreenshotHotkey, y._takeScreenshotHotkey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._strokeSizeUpHotkey, y._strokeSizeUpHotkey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._strokeSizeDownHotkey, y._strokeSizeDownHotkey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._lineHotkey, y._lineHotkey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._ellipseHotkey, y._ellipseHotkey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._rectangleHotkey, y._rectangleHotkey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._arrowHotkey, y._arrowHotkey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._textHotkey, y._textHotkey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._whiteboardHotkey, y._whiteboardHotkey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._blackboardHotkey, y._blackboardHotkey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._lastColorHotkey, y._lastColorHotkey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._toggleToolbarVisibleHotKey, y._toggleToolbarVisibleHotKey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // The six mini palette hotkeys are compared in index order 1 to 6. They come well
            // before the palette colours near the end, so a difference in the sixth palette hotkey
            // outranks any difference in any palette colour.
            num = ComparePenColorKey(comp, x._miniColorPallet1HotKey, y._miniColorPallet1HotKey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._miniColorPallet2HotKey, y._miniColorPallet2HotKey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._miniColorPallet3HotKey, y._miniColorPallet3HotKey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._miniColorPallet4HotKey, y._miniColorPallet4HotKey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._miniColorPallet5HotKey, y._miniColorPallet5HotKey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = ComparePenColorKey(comp, x._miniColorPallet6HotKey, y._miniColorPallet6HotKey);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // The window and toolbar positions and toolbarUIScale rank below every hotkey field.
            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._windowPositionOpt,
                y._windowPositionOpt);
            // The position fields use generic comparison with comp, so whatever ordering their
            // types define under that comparer applies. A difference in _windowPositionOpt
            // outranks any difference in _toolbarPosition or toolbarUIScale.
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._toolbarPosition,
                y._toolbarPosition);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            double defaultFont = x._toolbarUIScale;
            double result = y._toolbarUIScale;
            // The three direct tests settle every pair of ordinary doubles: 1.25 against 1.5 gives
            // -1, 1.5 against 1.25 gives 1, and equal values give 0. Only when at least one side
            // is NaN are all three tests false, and the pair is then handed to generic comparison
            // with comp.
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

            // The licence fields are compared in this order: the stored licence, then the trial
            // expiration date, then whether the trial-expired notice was shown.
            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.atv,
                y.atv);
            // atv, atw and atx each go through generic comparison with comp like the other
            // non-boolean fields. Their order means atw is only read when atv is equal, and atx
            // only when both are equal.
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.atw,
                y.atw);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x.atx,
                y.atx);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // The screenshot save mode is compared before the save folder, so two records with
            // different modes are ordered by mode whatever their folders are.
            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._saveScreenShotMode, y._saveScreenShotMode);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._savedScreenFolderPath,
                y._savedScreenFolderPath);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // _screenshotOfRegion follows the save mode and folder path, so it only separates
            // records whose screenshot mode and folder already compare equal.
            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._screenshotOfRegion,
                y._screenshotOfRegion);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // The four tooltip flags run line, ellipse, rectangle, arrow. This is not the order of
            // the tool sizes above, where arrow comes before ellipse and rectangle, so the two
            // groups rank the same tools differently.
            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._lineToolTipShown,
                y._lineToolTipShown);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._ellipseToolTipShown, y._ellipseToolTipShown);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._rectangleToolTipShown,
                y._rectangleToolTipShown);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._arrowToolTipShown,
                y._arrowToolTipShown);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // The language mode is compared before inkFileLocation, so inkFileLocation only
            // decides between records whose mode is equal.
            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._langugaeMode,
                y._langugaeMode);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._inkFileLocation,
                y._inkFileLocation);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // Colours use their own structural comparison with the same comparer. The six palette
            // colours follow in index order.
            Color transparentColor = x._miniColorPallet1Color;
            Color transparentColor2 = y._miniColorPallet1Color;
            // The palette colour is compared through its own CompareTo with comp rather than
            // through generic comparison, unlike _currentColor above. Any nonzero result is
            // returned as that method produced it.
            num = transparentColor.CompareTo(transparentColor2, comp);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // This variable pair is reused for each palette colour. Each pair is reassigned
            // before its comparison, so no value from a previous step leaks into the next.
            transparentColor = x._miniColorPallet2Color;
            transparentColor2 = y._miniColorPallet2Color;
            // Slot 2 is only reached when slot 1 compared 0, so with slot 1 red in x and blue in
            // y, slots 2 to 6 never affect the result.
            num = transparentColor.CompareTo(transparentColor2, comp);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            transparentColor = x._miniColorPallet3Color;
            transparentColor2 = y._miniColorPallet3Color;
            num = transparentColor.CompareTo(transparentColor2, comp);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            transparentColor = x._miniColorPallet4Color;
            transparentColor2 = y._miniColorPallet4Color;
            num = transparentColor.CompareTo(transparentColor2, comp);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            transparentColor = x._miniColorPallet5Color;
            transparentColor2 = y._miniColorPallet5Color;
            num = transparentColor.CompareTo(transparentColor2, comp);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            transparentColor = x._miniColorPallet6Color;
            transparentColor2 = y._miniColorPallet6Color;
            // The sixth palette colour is the last colour step. Past it, only the
            // background-notification flag and _prefferedRallaTraMode can still separate two
            // records.
            num = transparentColor.CompareTo(transparentColor2, comp);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // runningInBackgroundNotificationAlreadyBeenShown is the second-to-last field, so it
            // only decides between records that are equal in everything above.
            num = HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._runningInBackgroundNotificationAlreadyBeenShown, y._runningInBackgroundNotificationAlreadyBeenShown);
            if (num < 0)
            {
                return num;
            }

            if (num > 0)
            {
                return num;
            }

            // The last field's result is returned directly with no sign test, so CompareTo yields
            // 0 only when this and every earlier step were 0. Any nonzero value here reaches the
            // caller as the generic comparison produced it.
            return HashCompare.GenericComparisonWithComparerIntrinsic(comp, x._prefferedRallaTraMode,
                y._prefferedRallaTraMode);
        }
    }
}
