/*
 * Implements what a slide-menu button press does. A press can publish the button's optional value
 * to the menu's value subject, run its optional click handler, or do both. A pro-gated press
 * instead records the button's position, reports the menu press and opens the marketing popup.
 * ProButtonParams equality and hashing are here too, and the hash uses only the row and the video
 * path.
 */
using System;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;

// Module values and functions of ToolbarButtonUtils that the slide-menu closures call and no file
// held: the press steps of a slide-menu button (alp selects its value,
// alq runs its click action, toggleSubMenu does both) and the pro-gated press (alm, also called
// twitchButton), which shows the marketing popup instead of selecting the tool.
public static partial class ToolbarButtonUtils
{
    internal static Unit alp<Key, NativeBitmapImage>(SlideMenu<Key, NativeBitmapImage> slideMenu, Button<Key, NativeBitmapImage> button, Unit unitVar)
    {
        FSharpOption<object> value = button.valueOption;
        // F# None is null, so a button without a value publishes nothing.
        if (value != null)
        {
            slideMenu.valueSubject.OnNext(value);
        }
        // F# unit is represented as null, which every Unit-returning function here returns.
        return null;
    }

    internal static Unit alq<Key, NativeBitmapImage>(Button<Key, NativeBitmapImage> button, Unit unitVar)
    {
        FSharpOption<FSharpFunc<Unit, Unit>> click = button.clickHandler;
        if (click != null)
        {
            click.Value.Invoke(null);
        }
        return null;
    }

    internal static Unit toggleSubMenu<Key, NativeBitmapImage>(SlideMenu<Key, NativeBitmapImage> slideMenu, Button<Key, NativeBitmapImage> button, FSharpOption<object> unitVar)
    {
        // The value is published before the click handler runs, so valueSubject observers react
        // first; the option argument is not used.
        alp(slideMenu, button, null);
        return alq(button, null);
    }

    internal static Unit alm<Key, NativeBitmapImage>(FSharpFunc<ProButtonParams<NativeBitmapImage>, Unit> showMarketingPopup, SubjectBase<MenuButtons> buttonPressed, SlideMenu<Key, NativeBitmapImage> slideMenu, BehaviorSubject<FSharpOption<int>> showProToolMarketingIndexValue, Button<Key, NativeBitmapImage> button, ProButtonParams<NativeBitmapImage> pbp)
    {
        // Matching is by reference, so a distinct but equal Button is not found; the third button
        // in buttonList gives index 2.
        int index = Microsoft.FSharp.Collections.ListModule.FindIndex(new ButtonHolderMatcher<Key, NativeBitmapImage>(button), slideMenu.buttonList);
        // The index is stored before the press is reported and the popup is shown, so both run
        // after the subject already holds it.
        showProToolMarketingIndexValue.OnNext(FSharpOption<int>.Some(index));
        buttonPressed.OnNext(slideMenu.menuType);
        return showMarketingPopup.Invoke(pbp);
    }

    internal static Unit twitchButton<Key, NativeBitmapImage>(FSharpFunc<ProButtonParams<NativeBitmapImage>, Unit> showMarketingPopup, SubjectBase<MenuButtons> buttonPressed, SlideMenu<Key, NativeBitmapImage> slideMenu, BehaviorSubject<FSharpOption<int>> showProToolMarketingIndexValue, Button<Key, NativeBitmapImage> button, ProButtonParams<NativeBitmapImage> pbp)
    {
        return alm(showMarketingPopup, buttonPressed, slideMenu, showProToolMarketingIndexValue, button, pbp);
    }

    internal sealed partial class ButtonHolderMatcher<Key, NativeBitmapImage>
    {
        public override bool Invoke(Button<Key, NativeBitmapImage> other)
        {
            // Identity, not structural equality, decides the match.
            return ReferenceEquals(other, button);
        }
    }

    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed partial class ProButtonParams<NativeBitmapImage>
    {
        public bool Equals(ProButtonParams<NativeBitmapImage> obj)
        {
            return Equals(obj, LanguagePrimitives.GenericEqualityComparer);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj, LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, System.Collections.IEqualityComparer comp)
        {
            if (!(obj is ProButtonParams<NativeBitmapImage> other))
            {
                return false;
            }
            // proFlag is compared by reference, videoPath by ordinal string equality, and the
            // lists and image through comp; evaluation stops at the first mismatch.
            return ReferenceEquals(proFlag, other.proFlag) && rowIndex == other.rowIndex
                && string.Equals(videoPath, other.videoPath)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, nameLocales, other.nameLocales)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, textLocales, other.textLocales)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, marketingImage, other.marketingImage);
        }

        public override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public int GetHashCode(System.Collections.IEqualityComparer comp)
        {
            // Records that are equal always share row and video, so this hash stays consistent
            // with Equals; row 3 with a null video hashes to 3.
            return rowIndex ^ (videoPath == null ? 0 : videoPath.GetHashCode());
        }
    }
}
