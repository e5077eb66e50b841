/*
 * Computes a structural hash for a settings object by folding each stored field, in a fixed order,
 * into one running integer. A local mixing function adds each field's hash to the total. A second
 * local function first reduces each hotkey binding, a tuple of a key, a list of keys and a flag,
 * to one integer. Every field hash is computed with the IEqualityComparer the caller passes in.
 * Because of this, the field order is part of the result, and reordering the steps changes every
 * hash value.
 */
using System;
using System.Collections.Generic;



using FSharp.Control.Reactive;

using static ViewModel;
using System.Net.Http;

using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using static Microsoft.FSharp.Core.ExtraTopLevelOperators;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.Reactive.Linq;
using System.Security.Cryptography;

public static partial class Settings {

    public sealed partial class EPSettings<Key> : IEquatable<EPSettings<Key>>, IComparable, IComparable<EPSettings<Key>>,
    System.Collections.IStructuralEquatable, System.Collections.IStructuralComparable {
        /// <summary>
        /// Implements IStructuralEquatable.GetHashCode: the total starts at 0, each field's hash
        /// goes through CombineHash in turn, and the value after the last field is returned. If a
        /// field takes part in the type's equality under a comparer, it needs a matching step here,
        /// so that equal settings still reach equal hashes.
        /// </summary>
        public int GetHashCode(System.Collections.IEqualityComparer comp)
        {
            // Mixes one field's hash into the running total. The previous total is shifted left by
            // 6 and right by 2, and both are added to the new value and the constant. As a result,
            // every earlier field affects every later step.
            int CombineHash(int hash, int value)
            {
                // Worked example: with a total of 0 and a field hash of 5, both shifts give 0, so
                // the result is -1640531527 + 5 = -1640531522. In C#'s default unchecked context
                // these additions wrap on overflow instead of throwing, and >> on a negative total
                // keeps the sign bit.
                return -1640531527 + (value + ((hash << 6) + (hash >> 2)));
            }

            // Reduces a hotkey tuple to one integer by taking its three items in order. At each
            // step the previous result is multiplied by 33, written as a shift by 5 plus itself,
            // and XOR-ed with the next item.
            int HashHotkeys(System.Tuple<Key, FSharpList<Key>, bool> hotkeyBinding)
            {
                // The first item has the generic Key type, so it is hashed through the F# generic
                // helper with the caller's comparer.
                int keyHash = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, hotkeyBinding.Item1);
                // Item2 is an F# list of keys and is hashed structurally with the same comparer,
                // so lists that hold equal keys in the same order give the same value.
                int bindingHash = ((keyHash << 5) + keyHash) ^ hotkeyBinding.Item2.GetHashCode(comp);
                // The flag adds only 1 or 0. Example: a key hash of 3 and a list hash of 0 give 99
                // from the step above. Then 99 * 33 = 3267, and a true flag turns it into 3267 ^ 1
                // = 3266, while false leaves 3267.
                return ((bindingHash << 5) + bindingHash) ^ (hotkeyBinding.Item3 ? 1 : 0);
            }

            if (this != null) {
                // Since the total starts at 0, the first CombineHash call yields just the constant
                // plus the first field's hash.
                int num = 0;
                // Most fields go through the F# generic hash helper with the caller's comparer, so
                // any nested values inside them are hashed by the same rules.
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._prefferedRallaTraMode));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._runningInBackgroundNotificationAlreadyBeenShown));
                // The six palette colors call their own comparer-aware GetHashCode, from slot 6
                // down to slot 1. Each slot is mixed in at a different position, so swapping two
                // colors between slots changes the total.
                num = CombineHash(num, this._miniColorPallet6Color.GetHashCode(comp));
                num = CombineHash(num, this._miniColorPallet5Color.GetHashCode(comp));
                num = CombineHash(num, this._miniColorPallet4Color.GetHashCode(comp));
                num = CombineHash(num, this._miniColorPallet3Color.GetHashCode(comp));
                num = CombineHash(num, this._miniColorPallet2Color.GetHashCode(comp));
                num = CombineHash(num, this._miniColorPallet1Color.GetHashCode(comp));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._inkFileLocation));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._langugaeMode));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._arrowToolTipShown));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._rectangleToolTipShown));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._ellipseToolTipShown));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._lineToolTipShown));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._screenshotOfRegion));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._savedScreenFolderPath));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._saveScreenShotMode));
                // atx, atw and atv are hashed the same way as their neighbours.
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.atx));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.atw));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.atv));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._toolbarUIScale));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._toolbarPosition));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._windowPositionOpt));
                // Each hotkey tuple is reduced by HashHotkeys before it is mixed in, so a change
                // to its key, its key list or its flag alters the total.
                num = CombineHash(num, HashHotkeys(this._miniColorPallet6HotKey));
                num = CombineHash(num, HashHotkeys(this._miniColorPallet5HotKey));
                num = CombineHash(num, HashHotkeys(this._miniColorPallet4HotKey));
                num = CombineHash(num, HashHotkeys(this._miniColorPallet3HotKey));
                num = CombineHash(num, HashHotkeys(this._miniColorPallet2HotKey));
                num = CombineHash(num, HashHotkeys(this._miniColorPallet1HotKey));
                num = CombineHash(num, HashHotkeys(this._toggleToolbarVisibleHotKey));
                num = CombineHash(num, HashHotkeys(this._lastColorHotkey));
                num = CombineHash(num, HashHotkeys(this._blackboardHotkey));
                num = CombineHash(num, HashHotkeys(this._whiteboardHotkey));
                num = CombineHash(num, HashHotkeys(this._textHotkey));
                num = CombineHash(num, HashHotkeys(this._arrowHotkey));
                num = CombineHash(num, HashHotkeys(this._rectangleHotkey));
                num = CombineHash(num, HashHotkeys(this._ellipseHotkey));
                num = CombineHash(num, HashHotkeys(this._lineHotkey));
                num = CombineHash(num, HashHotkeys(this._strokeSizeDownHotkey));
                num = CombineHash(num, HashHotkeys(this._strokeSizeUpHotkey));
                num = CombineHash(num, HashHotkeys(this._takeScreenshotHotkey));
                num = CombineHash(num, HashHotkeys(this._clearScreenHotkey));
                num = CombineHash(num, HashHotkeys(this._undoHotkey));
                num = CombineHash(num, HashHotkeys(this._eraserHotkey));
                num = CombineHash(num, HashHotkeys(this._highlighterHotkey));
                num = CombineHash(num, HashHotkeys(this._pencilHotkey));
                num = CombineHash(num, HashHotkeys(this._toggleFadingInkHotkey));
                num = CombineHash(num, HashHotkeys(this._cursorHotkey));
                num = CombineHash(num, HashHotkeys(this._inkVisibleHotkey));
                // The current color goes through the generic helper, unlike the palette colors
                // above; both paths receive the same comparer.
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._currentColor));
                // hotKeysEnabled is folded in directly as 1 or 0 instead of going through the
                // comparer. It still takes part in the hash, so equal settings must agree on it.
                num = CombineHash(num, this._hotKeysEnabled ? 1 : 0);
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._sendCrashDataToTANK));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._expandedColors));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._whiteboardSingleScreenIndex));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._whiteboardShowsOnSingleScreen));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._checkForUpdates));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._startOnWindowsLogin));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._toolbarDoesNotMoveWhenSystemTrayIconUsed));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._mouseWheelAdjustPenSize));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._showTooltipForCurrentTool));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._ghostModeDisabled));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._eachToolHasOwnSize));
                // rememberContentWhenClosed is folded in as 1 or 0, in the same way as
                // hotKeysEnabled.
                num = CombineHash(num, this._rememberContentWhenClosed ? 1 : 0);
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._fadingInkMode));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._rectangleSize));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._ellipseSize));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._arrowSize));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._lineSize));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._highlighterSize));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this._textSize));
                // penSize is hashed last with the same comparer, so its nested values
                // count toward the hash in the same way as the other fields.
                num = CombineHash(num, this._penSize.GetHashCode(comp));
                // The running total after the last field is the hash; no further step is applied
                // to it.
                return num;
            }
            else {
                // Yields 0 as the hash when the null test fails.
                return 0;
            }
        }
    }
}
