using System;
using System.Collections.Generic;


using FSharpUtils.Library;
using FSharpUtils.Newtonsoft;

using FSharp.Control.Reactive;

using ViewModel;
using System.Net.Http;

using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using static Microsoft.FSharp.Core.ExtraTopLevelOperators;
using UI = ViewModel.AppStateModule;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.ComponentModel.DataAnnotations;
using System.Reactive.Linq;
using System.Security.Cryptography;

public static partial class Settings {

    public sealed partial class EPSettings<Key> : IEquatable<EPSettings<Key>>, IComparable, IComparable<EPSettings<Key>>,
    System.Collections.IStructuralEquatable, System.Collections.IStructuralComparable {
        public int GetHashCode(System.Collections.IEqualityComparer comp)
        {
            // Mixes one field hash into the running total. The shifts make the result depend on
            // the order of calls, so swapping two fields with equal values still changes the hash.
            int CombineHash(int hash, int value)
            {
                // Overflow wraps silently because C# arithmetic is unchecked unless the project
                // turns checking on; enabling it would make this throw on ordinary settings.
                // Example: with hash 0 and value 5 the result is -1640531527 + 5 = -1640531522.
                return -1640531527 + (value + ((hash << 6) + (hash >> 2)));
            }

            // Hashes one shortcut entry from its main key, its list of extra keys and its flag.
            // All three take part, so two bindings that differ only in the flag still hash apart.
            int HashHotkeys(System.Tuple<Key, FSharpList<Key>, bool> hotkeyBinding)
            {
                int keyHash = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, hotkeyBinding.Item1);
                // (x << 5) + x is x * 33. For example, a key hash of 2 gives 66, which is then
                // XORed with the list's hash. The comparer is passed down so the list elements are
                // hashed the same way as the top-level fields.
                int bindingHash = ((keyHash << 5) + keyHash) ^ hotkeyBinding.Item2.GetHashCode(comp);
                // The flag can only flip the lowest bit of the result.
                return ((bindingHash << 5) + bindingHash) ^ (hotkeyBinding.Item3 ? 1 : 0);
            }

            if (this != null) {
                // Fields are folded in a fixed order. Reordering or inserting a line changes every
                // hash, so any hashes kept from earlier runs would no longer match. Any field
                // added to equality must be added here too, or equal settings could hash
                // differently.
                int num = 0;
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.rallaTraMode));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.useTouchForPen));
                // These fields hash themselves with the same comparer, so their nested contents
                // follow the caller's equality rules.
                num = CombineHash(num, this.preferFullBlackWhiteScreenshots.GetHashCode(comp));
                num = CombineHash(num, this.saveImagesWithoutPrompt.GetHashCode(comp));
                num = CombineHash(num, this.copyToClipboardAfterConversion.GetHashCode(comp));
                num = CombineHash(num, this.showOnlyOnceSaveLocationDialog.GetHashCode(comp));
                num = CombineHash(num, this.showOnlyOnceConversionTutorialDialog.GetHashCode(comp));
                num = CombineHash(num, this.enablePenSensor.GetHashCode(comp));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.localIPAddress));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.languageMode));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.showHidden));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.useKinectOverMouse));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.useKinectOverWebcam));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.useKinectOverTouch));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.autoSaveAsTemplate));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.autoSaveDirectory));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.saveScreenShotMode));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.autoClearAfterSave));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.lastBillingDueDateTime));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.licenceSettings));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.licenceCountLeft));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.positionOfFirstScreen));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.positionOfSecondScreen));
                // Each shortcut tuple is hashed through the same helper, so every binding is
                // weighted the same way. Their order here must stay fixed.
                num = CombineHash(num, HashHotkeys(this.hotkeys));
                num = CombineHash(num, HashHotkeys(this.quickHotkeys));
                num = CombineHash(num, HashHotkeys(this.exitHotkeys));
                num = CombineHash(num, HashHotkeys(this.penModeHotkeys));
                num = CombineHash(num, HashHotkeys(this.eraserModeHotkeys));
                num = CombineHash(num, HashHotkeys(this.flatLineModeHotkeys));
                num = CombineHash(num, HashHotkeys(this.rectangleModeHotkeys));
                num = CombineHash(num, HashHotkeys(this.ellipseModeHotkeys));
                num = CombineHash(num, HashHotkeys(this.undoHotkeys));
                num = CombineHash(num, HashHotkeys(this.clearHotkeys));
                num = CombineHash(num, HashHotkeys(this.convertPDFHotkeys));
                num = CombineHash(num, HashHotkeys(this.convertPPTHotkeys));
                num = CombineHash(num, HashHotkeys(this.convertWORDHotkeys));
                num = CombineHash(num, HashHotkeys(this.take4KShotHotkeys));
                num = CombineHash(num, HashHotkeys(this.takeFullShotHotkeys));
                num = CombineHash(num, HashHotkeys(this.takeCurrentMonitorAreaHotkeys));
                num = CombineHash(num, HashHotkeys(this.selectMonitor1AreaHotkeys));
                num = CombineHash(num, HashHotkeys(this.selectMonitor2AreaHotkeys));
                num = CombineHash(num, HashHotkeys(this.zoomInHotkeys));
                num = CombineHash(num, HashHotkeys(this.zoomOutHotkeys));
                num = CombineHash(num, HashHotkeys(this.zoomInToCursorHotkeys));
                num = CombineHash(num, HashHotkeys(this.zoomInToPenLocationHotkeys));
                num = CombineHash(num, HashHotkeys(this.moveZoomAreaLeftHotkeys));
                num = CombineHash(num, HashHotkeys(this.moveZoomAreaRightHotkeys));
                num = CombineHash(num, HashHotkeys(this.moveZoomAreaUpHotkeys));
                num = CombineHash(num, HashHotkeys(this.moveZoomAreaDownHotkeys));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.penColourWhenActive));
                // This flag is folded in directly as 1 or 0 instead of going through the comparer.
                // It still takes part in the hash, so equal settings must agree on it.
                num = CombineHash(num, this.useHardwareOverlay ? 1 : 0);
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.autoUpdateSoftware));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.preferLocalAppCalibration));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.fadeAmount));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.startMinimised));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.showToolbarOnStartup));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.rememberToolbarPosition));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.hideToolbarWhenDrawing));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.showCursorHighlight));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.smoothInk));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.showTooltips));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.confirmBeforeClear));
                // This flag is folded in as 1 or 0, in the same way as the hardware overlay flag.
                num = CombineHash(num, this.artificalPenPressureDefaults ? 1 : 0);
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.defaultInkFadingBehaviour));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.penSize1));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.penSize2));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.penSize3));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.penSize4));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.penSize5));
                num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.penSize6));
                // The calibration data is hashed last with the same comparer, so its nested values
                // count toward the hash in the same way as the other fields.
                num = CombineHash(num, this.userCalibration.GetHashCode(comp));
                return num;
            }
            else {
                return 0;
            }
        }
    }
}
