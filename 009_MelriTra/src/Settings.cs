/*
 * Gives settings records a total order by comparing their fields one at a time in a fixed sequence
 * and returning the first nonzero result. Every field comparison shares one generic comparer, so
 * nested values such as lists, tuples and optional values are ordered by their contents. Local
 * helpers handle the recurring shapes: plain fields, booleans, hotkey triples and doubles. A null
 * instance sorts before any non-null one, and two nulls are equal. Two records compare as zero
 * only when every listed field compares as zero, so a field added to the type but left out of this
 * chain never affects the ordering.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

public static partial class Settings
{
    public sealed partial class EPSettings<Key> : IEquatable<Settings.EPSettings<Key>>, IStructuralEquatable, IComparable<Settings.EPSettings<Key>>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Returns a negative, zero or positive value. The sign is set by the earliest field in the
        /// chain below that differs, so field order decides precedence: two records that differ in
        /// pen size are ordered by pen size alone, whatever their later fields hold.
        /// </summary>
        [DebuggerNonUserCode]
        public int CompareTo(Settings.EPSettings<Key> obj)
        {
            // Guards the case of a null receiver; the else branch below orders null against obj.
            if (this is object)
            {
                if (!(obj is object))
                {
                    // A non-null record sorts after a null argument.
                    return 1;
                }

                // The single comparer passed to every field comparison, so that nested values are
                // compared structurally with the same rules at every level.
                IComparer comparer = LanguagePrimitives.GenericComparer;

                // Generic field comparison through the shared comparer. It is used for every field
                // that needs no special handling.
                int CompareField<T>(T left, T right)
                {
                    return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<T>(comparer, left, right);
                }

                // Orders false before true by converting each flag to 0 or 1 and subtracting. For
                // example, left false and right true gives 0 - 1 = -1, and equal flags give 0, so
                // the result is always -1, 0 or 1.
                int CompareFlag(bool left, bool right)
                {
                    return (left ? 1 : 0) - (right ? 1 : 0);
                }

                // Compares hotkey triples lexicographically: the main key first, then the key
                // list, then the boolean. A later part is consulted only when every earlier part
                // is equal.
                int CompareHotkey(Tuple<Key, FSharpList<Key>, bool> left, Tuple<Key, FSharpList<Key>, bool> right)
                {
                    // The key type is generic, so the main key is compared through the shared
                    // comparer rather than by a type-specific method.
                    int keyResult = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<Key>(comparer, left.Item1, right.Item1);
                    if (keyResult != 0)
                    {
                        return keyResult;
                    }
                    // The key lists are compared through the same comparer, so their elements
                    // follow the same ordering rules as the main key.
                    int modifierResult = left.Item2.CompareTo(right.Item2, comparer);
                    if (modifierResult != 0)
                    {
                        return modifierResult;
                    }
                    // The boolean is the last tie-breaker, using the same false-before-true rule
                    // as the other flag fields.
                    return CompareFlag(left.Item3, right.Item3);
                }

                // Handles ordinary doubles with direct operators, which gives the usual numeric
                // order. For example, 1.0 against 1.5 returns -1 at the first test.
                int CompareNumber(double left, double right)
                {
                    if (left < right)
                    {
                        return -1;
                    }
                    if (left > right)
                    {
                        return 1;
                    }
                    // All three tests are false only when at least one operand is NaN. That case
                    // falls through to the generic comparer, which gives NaN a consistent place
                    // instead of reporting it as equal to everything.
                    if (left == right)
                    {
                        return 0;
                    }
                    return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(comparer, left, right);
                }

                // Pen size comes first and outranks every other field. It is compared with its own
                // structural CompareTo, using the shared comparer.
                int result = _penSize.CompareTo(obj._penSize, comparer);
                if (result != 0) return result;
                result = CompareField(_textSize, obj._textSize);
                if (result != 0) return result;
                result = CompareField(_highlighterSize, obj._highlighterSize);
                if (result != 0) return result;
                result = CompareField(_lineSize, obj._lineSize);
                if (result != 0) return result;
                result = CompareField(_arrowSize, obj._arrowSize);
                if (result != 0) return result;
                result = CompareField(_ellipseSize, obj._ellipseSize);
                if (result != 0) return result;
                result = CompareField(_rectangleSize, obj._rectangleSize);
                if (result != 0) return result;
                result = CompareField(_fadingInkMode, obj._fadingInkMode);
                if (result != 0) return result;
                // This boolean field goes through the flag helper, so a record with the flag false
                // sorts before one with it true when all earlier fields match.
                result = CompareFlag(_rememberContentWhenClosed, obj._rememberContentWhenClosed);
                if (result != 0) return result;
                result = CompareField(_eachToolHasOwnSize, obj._eachToolHasOwnSize);
                if (result != 0) return result;
                result = CompareField(_ghostModeDisabled, obj._ghostModeDisabled);
                if (result != 0) return result;
                result = CompareField(_showTooltipForCurrentTool, obj._showTooltipForCurrentTool);
                if (result != 0) return result;
                result = CompareField(_mouseWheelAdjustPenSize, obj._mouseWheelAdjustPenSize);
                if (result != 0) return result;
                result = CompareField(_toolbarDoesNotMoveWhenSystemTrayIconUsed, obj._toolbarDoesNotMoveWhenSystemTrayIconUsed);
                if (result != 0) return result;
                result = CompareField(_startOnWindowsLogin, obj._startOnWindowsLogin);
                if (result != 0) return result;
                result = CompareField(_checkForUpdates, obj._checkForUpdates);
                if (result != 0) return result;
                result = CompareField(_whiteboardShowsOnSingleScreen, obj._whiteboardShowsOnSingleScreen);
                if (result != 0) return result;
                result = CompareField(_whiteboardSingleScreenIndex, obj._whiteboardSingleScreenIndex);
                if (result != 0) return result;
                result = CompareField(_expandedColors, obj._expandedColors);
                if (result != 0) return result;
                result = CompareField(_sendCrashDataToTANK, obj._sendCrashDataToTANK);
                if (result != 0) return result;
                // Hotkeys-enabled is ordered by the flag helper. Only then are the individual
                // hotkey bindings compared.
                result = CompareFlag(_hotKeysEnabled, obj._hotKeysEnabled);
                if (result != 0) return result;
                result = CompareField(_currentColor, obj._currentColor);
                if (result != 0) return result;
                // Each hotkey binding is compared as a whole triple, in this fixed sequence. A
                // change to an earlier binding outranks any difference in a later one.
                result = CompareHotkey(_inkVisibleHotkey, obj._inkVisibleHotkey);
                if (result != 0) return result;
                result = CompareHotkey(_cursorHotkey, obj._cursorHotkey);
                if (result != 0) return result;
                result = CompareHotkey(_toggleFadingInkHotkey, obj._toggleFadingInkHotkey);
                if (result != 0) return result;
                result = CompareHotkey(_pencilHotkey, obj._pencilHotkey);
                if (result != 0) return result;
                result = CompareHotkey(_highlighterHotkey, obj._highlighterHotkey);
                if (result != 0) return result;
                result = CompareHotkey(_eraserHotkey, obj._eraserHotkey);
                if (result != 0) return result;
                result = CompareHotkey(_undoHotkey, obj._undoHotkey);
                if (result != 0) return result;
                result = CompareHotkey(_clearScreenHotkey, obj._clearScreenHotkey);
                if (result != 0) return result;
                result = CompareHotkey(_takeScreenshotHotkey, obj._takeScreenshotHotkey);
                if (result != 0) return result;
                result = CompareHotkey(_strokeSizeUpHotkey, obj._strokeSizeUpHotkey);
                if (result != 0) return result;
                result = CompareHotkey(_strokeSizeDownHotkey, obj._strokeSizeDownHotkey);
                if (result != 0) return result;
                result = CompareHotkey(_lineHotkey, obj._lineHotkey);
                if (result != 0) return result;
                result = CompareHotkey(_ellipseHotkey, obj._ellipseHotkey);
                if (result != 0) return result;
                result = CompareHotkey(_rectangleHotkey, obj._rectangleHotkey);
                if (result != 0) return result;
                result = CompareHotkey(_arrowHotkey, obj._arrowHotkey);
                if (result != 0) return result;
                result = CompareHotkey(_textHotkey, obj._textHotkey);
                if (result != 0) return result;
                result = CompareHotkey(_whiteboardHotkey, obj._whiteboardHotkey);
                if (result != 0) return result;
                result = CompareHotkey(_blackboardHotkey, obj._blackboardHotkey);
                if (result != 0) return result;
                result = CompareHotkey(_lastColorHotkey, obj._lastColorHotkey);
                if (result != 0) return result;
                result = CompareHotkey(_toggleToolbarVisibleHotKey, obj._toggleToolbarVisibleHotKey);
                if (result != 0) return result;
                // The six palette hotkeys are compared in index order, from 1 to 6.
                result = CompareHotkey(_miniColorPallet1HotKey, obj._miniColorPallet1HotKey);
                if (result != 0) return result;
                result = CompareHotkey(_miniColorPallet2HotKey, obj._miniColorPallet2HotKey);
                if (result != 0) return result;
                result = CompareHotkey(_miniColorPallet3HotKey, obj._miniColorPallet3HotKey);
                if (result != 0) return result;
                result = CompareHotkey(_miniColorPallet4HotKey, obj._miniColorPallet4HotKey);
                if (result != 0) return result;
                result = CompareHotkey(_miniColorPallet5HotKey, obj._miniColorPallet5HotKey);
                if (result != 0) return result;
                result = CompareHotkey(_miniColorPallet6HotKey, obj._miniColorPallet6HotKey);
                if (result != 0) return result;
                // After the hotkeys come the position fields, compared generically, so optional or
                // composite values are ordered by their contents.
                result = CompareField(_windowPositionOpt, obj._windowPositionOpt);
                if (result != 0) return result;
                result = CompareField(_toolbarPosition, obj._toolbarPosition);
                if (result != 0) return result;
                // The toolbar scale is a double and goes through the NaN-aware numeric helper.
                result = CompareNumber(_toolbarUIScale, obj._toolbarUIScale);
                if (result != 0) return result;
                // These three fields are compared generically, in this order, between the scale
                // and the screenshot settings.
                result = CompareField(atv, obj.atv);
                if (result != 0) return result;
                result = CompareField(atw, obj.atw);
                if (result != 0) return result;
                result = CompareField(atx, obj.atx);
                if (result != 0) return result;
                // The screenshot mode, folder and region settings are compared next, in that
                // order.
                result = CompareField(_saveScreenShotMode, obj._saveScreenShotMode);
                if (result != 0) return result;
                result = CompareField(_savedScreenFolderPath, obj._savedScreenFolderPath);
                if (result != 0) return result;
                result = CompareField(_screenshotOfRegion, obj._screenshotOfRegion);
                if (result != 0) return result;
                // The per-tool tooltip fields are ordered line, ellipse, rectangle, arrow.
                result = CompareField(_lineToolTipShown, obj._lineToolTipShown);
                if (result != 0) return result;
                result = CompareField(_ellipseToolTipShown, obj._ellipseToolTipShown);
                if (result != 0) return result;
                result = CompareField(_rectangleToolTipShown, obj._rectangleToolTipShown);
                if (result != 0) return result;
                result = CompareField(_arrowToolTipShown, obj._arrowToolTipShown);
                if (result != 0) return result;
                result = CompareField(_langugaeMode, obj._langugaeMode);
                if (result != 0) return result;
                result = CompareField(_inkFileLocation, obj._inkFileLocation);
                if (result != 0) return result;
                // Each palette colour uses its own structural CompareTo with the shared comparer,
                // in index order from 1 to 6.
                result = _miniColorPallet1Color.CompareTo(obj._miniColorPallet1Color, comparer);
                if (result != 0) return result;
                result = _miniColorPallet2Color.CompareTo(obj._miniColorPallet2Color, comparer);
                if (result != 0) return result;
                result = _miniColorPallet3Color.CompareTo(obj._miniColorPallet3Color, comparer);
                if (result != 0) return result;
                result = _miniColorPallet4Color.CompareTo(obj._miniColorPallet4Color, comparer);
                if (result != 0) return result;
                result = _miniColorPallet5Color.CompareTo(obj._miniColorPallet5Color, comparer);
                if (result != 0) return result;
                result = _miniColorPallet6Color.CompareTo(obj._miniColorPallet6Color, comparer);
                if (result != 0) return result;
                result = CompareField(_runningInBackgroundNotificationAlreadyBeenShown, obj._runningInBackgroundNotificationAlreadyBeenShown);
                if (result != 0) return result;
                // The last field's result is returned directly, so zero here means every field in
                // the chain matched.
                return CompareField(_prefferedRallaTraMode, obj._prefferedRallaTraMode);
            }
            else
            {
                // The receiver is null at this point: a non-null argument sorts after it.
                if (obj is object)
                {
                    return -1;
                }
                // Two nulls compare as equal.
                return 0;
            }
        }
    }
}
