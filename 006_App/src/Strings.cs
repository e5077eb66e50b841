/*
 * Looks up user-interface text by language. Every entry is an F# list of (language, text) pairs,
 * and getString walks one such list to pick the text for the requested language. A text of "---"
 * in the matched pair means no translation, and getString then returns the English pair's text
 * instead. The nested Strings class owns one list per UI string, and each list is built by
 * EnglishOnly, so only the EN pair carries real text and the other eleven languages carry "---".
 * Its static constructor fills the lists in a fixed order and raises the shared InitState counter
 * after each one. Every getter refuses to return its list until the counter has reached that
 * list's position.
 */
using System;
using System.Threading;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

/// <summary>
/// Static lookup helper plus the string table. Callers pass one of the Strings lists and a
/// language, and both searches go through ListModule.Find with the predicate closures declared
/// below.
/// </summary>
public static class UIStrings
{
    /// <summary>
    /// Returns the text for lang from strList, falling back to English. Example: for a list built
    /// by EnglishOnly("Undo"), lang French finds the French pair, sees "---", and returns "Undo"
    /// from the EN pair. Lang EN returns "Undo" from the first pair with no second search. A
    /// language with no pair in the list makes Find throw KeyNotFoundException, and so does a "---"
    /// text in a list that has no EN pair.
    /// </summary>
    public static string getString(ViewModel.Lang lang, FSharpList<Tuple<ViewModel.Lang, string>> strList)
    {
        // Find stops at the first pair whose language equals lang, so if a list ever held two
        // pairs for one language, only the earlier one would be returned. A new LanguageMatcher is
        // allocated on each call because it carries lang.
        string a = ListModule.Find<Tuple<ViewModel.Lang, string>>(new LanguageMatcher(lang), strList).Item2;
        // Exact comparison against the marker: a text with spaces around the dashes, or any other
        // content, is returned as it is. A null text compares unequal here and would be returned
        // as null.
        if (string.Equals(a, "---"))
        {
            // The fallback searches the same list again from the head for the EN pair. In lists
            // from EnglishOnly that pair is the head, so this costs one comparison. If an EN text
            // were itself "---", that marker would come back unchanged.
            return ListModule.Find<Tuple<ViewModel.Lang, string>>(EnglishMatcher.Instance, strList).Item2;
        }
        // Reached whenever the matched text is anything but the marker, including every EN request
        // on an EnglishOnly list.
        return a;
    }

    /// <summary>
    /// Predicate closure for the first search. Deriving from FSharpFunc lets ListModule.Find call
    /// Invoke on each pair in list order.
    /// </summary>
    [Serializable]
    internal sealed class LanguageMatcher : FSharpFunc<Tuple<ViewModel.Lang, string>, bool>
    {
        /// <summary>
        /// The language being searched for. It is set once in the constructor and read on every
        /// Invoke.
        /// </summary>
        public ViewModel.Lang lang;

        internal LanguageMatcher(ViewModel.Lang lang)
        {
            this.lang = lang;
        }

        /// <summary>
        /// Find calls this once per pair until it returns true. With EnglishOnly lists, a French
        /// request is true on the third pair (EN, T0, French), and a Chinese request only on the
        /// twelfth.
        /// </summary>
        public override bool Invoke(Tuple<ViewModel.Lang, string> tupledArg)
        {
            ViewModel.Lang a = tupledArg.Item1;
            // Equality goes through F#'s generic equality comparer, so it follows the Lang type's
            // own F# equality rather than a plain object comparison.
            return a.Equals(lang, LanguagePrimitives.GenericEqualityComparer);
        }
    }

    /// <summary>
    /// Predicate closure for the fallback search. It tests only for Lang.EN, so it needs no
    /// per-call state.
    /// </summary>
    [Serializable]
    internal sealed class EnglishMatcher : FSharpFunc<Tuple<ViewModel.Lang, string>, bool>
    {
        /// <summary>
        /// One shared instance serves every fallback lookup, because Invoke reads nothing but its
        /// argument.
        /// </summary>
        internal static readonly EnglishMatcher Instance = new EnglishMatcher();

        internal EnglishMatcher()
        {
        }

        public override bool Invoke(Tuple<ViewModel.Lang, string> tupledArg)
        {
            ViewModel.Lang a = tupledArg.Item1;
            // Same test as LanguageMatcher with the language fixed to EN. It is true for the head
            // pair of every list built by EnglishOnly.
            return a.Equals(ViewModel.Lang.EN, LanguagePrimitives.GenericEqualityComparer);
        }
    }

    /// <summary>
    /// Holds every UI string list as a static field behind a guarded static property.
    /// CompilationMapping with ObjectType tags it for F# metadata readers, and the class declares
    /// no instance members.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class Strings
    {
        /// <summary>
        /// Show-or-hide-ink tooltip list. Because the field is internal, code elsewhere in the
        /// assembly can read it directly and bypass the InitState guard that the property enforces.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> TooltipsInkvisibleItems;
        /// <summary>
        /// Each getter returns the shared list object itself. F# lists are immutable, so no caller
        /// can alter the table through this reference.
        /// </summary>
        public static FSharpList<Tuple<ViewModel.Lang, string>> tooltips_inkvisible
        {
            get
            {
                // Each getter compares InitState with its own position in the constructor, here 1.
                // The runtime runs the static constructor before the first use of any static
                // member, so outside callers normally see 203. A lower value is only seen by code
                // that runs inside the constructor before this field is filled, and then
                // FailStaticInit throws instead of handing out a null list.
                if (Volatile.Read(ref InitState) < 1) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.TooltipsInkvisibleItems;
            }
        }

        /// <summary>
        /// Tooltip text "Cursor", guard 2. settings_cursor, at position 113, holds an equal English
        /// text in its own list.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> TooltipsCursorItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> tooltips_cursor
        {
            get
            {
                if (Volatile.Read(ref InitState) < 2) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.TooltipsCursorItems;
            }
        }

        /// <summary>
        /// Tooltip "Highlighted cursor"; its getter needs InitState of at least 3.
        /// marketing_highlightedcursor, at 146, stores the same English words separately.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> TooltipsHighlightedcursorItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> tooltips_highlightedcursor
        {
            get
            {
                if (Volatile.Read(ref InitState) < 3) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.TooltipsHighlightedcursorItems;
            }
        }

        /// <summary>
        /// Tooltip "Fading ink", guard 4. The constructor assigns it fourth and writes 4
        /// immediately after, so the getter never sees it null.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> TooltipsFadinginkItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> tooltips_fadingink
        {
            get
            {
                if (Volatile.Read(ref InitState) < 4) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.TooltipsFadinginkItems;
            }
        }

        /// <summary>
        /// Tooltip "Pen", guard 5. getString returns "Pen" for every language in this list:
        /// directly for EN and by fallback for the other eleven.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> TooltipsPenItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> tooltips_pen
        {
            get
            {
                if (Volatile.Read(ref InitState) < 5) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.TooltipsPenItems;
            }
        }

        /// <summary>
        /// Tooltip "Highlighter", guard 6. settings_highlighter (116) repeats the English text in a
        /// different list object, so the two can be given different translations.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> TooltipsHighlighterItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> tooltips_highlighter
        {
            get
            {
                if (Volatile.Read(ref InitState) < 6) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.TooltipsHighlighterItems;
            }
        }

        /// <summary>
        /// Tooltip "Line", guard 7. It equals settings_line at 118 in text only; they are separate
        /// lists.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> TooltipsLineItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> tooltips_line
        {
            get
            {
                if (Volatile.Read(ref InitState) < 7) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.TooltipsLineItems;
            }
        }

        /// <summary>
        /// Tooltip "Rectangle", guard 8. A French lookup reaches "---" on the third pair and falls
        /// back to this English word.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> TooltipsRectangleItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> tooltips_rectangle
        {
            get
            {
                if (Volatile.Read(ref InitState) < 8) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.TooltipsRectangleItems;
            }
        }

        /// <summary>
        /// Tooltip "Ellipse", guard 9. settings_ellipse at 119 has the same English text.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> TooltipsEllipseItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> tooltips_ellipse
        {
            get
            {
                if (Volatile.Read(ref InitState) < 9) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.TooltipsEllipseItems;
            }
        }

        /// <summary>
        /// Tooltip "Arrow", readable once InitState is 10 or more. A Dutch lookup stops at the
        /// fourth pair before falling back.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> TooltipsArrowItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> tooltips_arrow
        {
            get
            {
                if (Volatile.Read(ref InitState) < 10) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.TooltipsArrowItems;
            }
        }

        /// <summary>
        /// Tooltip "Text", guard 11. settings_text at 117 carries the same English word.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> TooltipsTextItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> tooltips_text
        {
            get
            {
                if (Volatile.Read(ref InitState) < 11) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.TooltipsTextItems;
            }
        }

        /// <summary>
        /// Tooltip "Eraser", guard 12, matched by the twelfth counter write in the constructor.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> TooltipsEraserItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> tooltips_eraser
        {
            get
            {
                if (Volatile.Read(ref InitState) < 12) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.TooltipsEraserItems;
            }
        }

        /// <summary>
        /// Tooltip "Pen size", guard 13. A Chinese lookup walks all twelve pairs, since Chinese
        /// ends up last in every EnglishOnly list.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> TooltipsPenSizeItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> tooltips_penSize
        {
            get
            {
                if (Volatile.Read(ref InitState) < 13) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.TooltipsPenSizeItems;
            }
        }

        /// <summary>
        /// Tooltip "Undo", guard 14. settings_undo (123) is a separate list with the same English
        /// text.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> TooltipsUndoItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> tooltips_undo
        {
            get
            {
                if (Volatile.Read(ref InitState) < 14) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.TooltipsUndoItems;
            }
        }

        /// <summary>
        /// Tooltip "Clear", guard 15. It is distinct from settings_clearscreen, whose English text
        /// is "Clear screen".
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> TooltipsClearItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> tooltips_clear
        {
            get
            {
                if (Volatile.Read(ref InitState) < 15) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.TooltipsClearItems;
            }
        }

        /// <summary>
        /// Tooltip "Screenshot", guard 16. settings_screenshot at 84 holds the same word.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> TooltipsScreenshotItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> tooltips_screenshot
        {
            get
            {
                if (Volatile.Read(ref InitState) < 16) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.TooltipsScreenshotItems;
            }
        }

        /// <summary>
        /// Tooltip "Whiteboard", guard 17. The text repeats in settings_whiteboard at 74.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> TooltipsWhiteboardItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> tooltips_whiteboard
        {
            get
            {
                if (Volatile.Read(ref InitState) < 17) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.TooltipsWhiteboardItems;
            }
        }

        /// <summary>
        /// Tooltip "Blackboard", guard 18. It is equal in text to settings_blackboard at 125.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> TooltipsBlackboardItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> tooltips_blackboard
        {
            get
            {
                if (Volatile.Read(ref InitState) < 18) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.TooltipsBlackboardItems;
            }
        }

        /// <summary>
        /// Tooltip "Menu", guard 19, the last of the tooltips_ lists.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> TooltipsMenuItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> tooltips_menu
        {
            get
            {
                if (Volatile.Read(ref InitState) < 19) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.TooltipsMenuItems;
            }
        }

        /// <summary>
        /// Menu text "About", guard 20, the first of the menu_ lists.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> MenuAboutItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> menu_about
        {
            get
            {
                if (Volatile.Read(ref InitState) < 20) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.MenuAboutItems;
            }
        }

        /// <summary>
        /// Menu text "Help". Its getter throws through FailStaticInit while InitState is below 21.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> MenuHelpItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> menu_help
        {
            get
            {
                if (Volatile.Read(ref InitState) < 21) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.MenuHelpItems;
            }
        }

        /// <summary>
        /// Menu text "Settings", guard 22. A German lookup stops at the seventh pair, finds "---"
        /// and returns "Settings".
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> MenuSettingsItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> menu_settings
        {
            get
            {
                if (Volatile.Read(ref InitState) < 22) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.MenuSettingsItems;
            }
        }

        /// <summary>
        /// Menu text "Activate Pro", guard 23.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> MenuActivateproItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> menu_activatepro
        {
            get
            {
                if (Volatile.Read(ref InitState) < 23) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.MenuActivateproItems;
            }
        }

        /// <summary>
        /// Menu text "Upgrade", guard 24, one above the previous list.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> MenuUpgradeItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> menu_upgrade
        {
            get
            {
                if (Volatile.Read(ref InitState) < 24) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.MenuUpgradeItems;
            }
        }

        /// <summary>
        /// Menu text whose English is "Setup", guard 25.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> MenuEpicpensetupItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> menu_epicpensetup
        {
            get
            {
                if (Volatile.Read(ref InitState) < 25) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.MenuEpicpensetupItems;
            }
        }

        /// <summary>
        /// Menu text "Quit", guard 26.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> MenuQuitItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> menu_quit
        {
            get
            {
                if (Volatile.Read(ref InitState) < 26) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.MenuQuitItems;
            }
        }

        /// <summary>
        /// Menu text "Close", guard 27. The next list holds the longer "Close toolbar".
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> MenuCloseItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> menu_close
        {
            get
            {
                if (Volatile.Read(ref InitState) < 27) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.MenuCloseItems;
            }
        }

        /// <summary>
        /// Menu text "Close toolbar", guard 28, the last of the menu_ lists.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> MenuClosetoolbarItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> menu_closetoolbar
        {
            get
            {
                if (Volatile.Read(ref InitState) < 28) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.MenuClosetoolbarItems;
            }
        }

        /// <summary>
        /// Pen size text "Very small". Guard 29 starts the five pensize_ lists, which run up to 33.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> PensizeVsmallItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> pensize_vsmall
        {
            get
            {
                if (Volatile.Read(ref InitState) < 29) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.PensizeVsmallItems;
            }
        }

        /// <summary>
        /// Pen size text "Small", guard 30.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> PensizeSmallItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> pensize_small
        {
            get
            {
                if (Volatile.Read(ref InitState) < 30) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.PensizeSmallItems;
            }
        }

        /// <summary>
        /// Pen size text "Medium", guard 31. fadinginkmode_medium at 36 has the same English text
        /// but is a different list, so each can get its own translations.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> PensizeMediumItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> pensize_medium
        {
            get
            {
                if (Volatile.Read(ref InitState) < 31) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.PensizeMediumItems;
            }
        }

        /// <summary>
        /// Pen size text "Large", guard 32.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> PensizeLargeItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> pensize_large
        {
            get
            {
                if (Volatile.Read(ref InitState) < 32) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.PensizeLargeItems;
            }
        }

        /// <summary>
        /// Pen size text "Very large", guard 33, closing the pensize_ lists.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> PensizeVlargeItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> pensize_vlarge
        {
            get
            {
                if (Volatile.Read(ref InitState) < 33) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.PensizeVlargeItems;
            }
        }

        /// <summary>
        /// Fading ink text "Off", guard 34. settings_rallatra_op1 (107) also reads "Off" in
        /// English.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> FadinginkmodeOffItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> fadinginkmode_off
        {
            get
            {
                if (Volatile.Read(ref InitState) < 34) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.FadinginkmodeOffItems;
            }
        }

        /// <summary>
        /// Fading ink text "Short", guard 35.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> FadinginkmodeShortItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> fadinginkmode_short
        {
            get
            {
                if (Volatile.Read(ref InitState) < 35) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.FadinginkmodeShortItems;
            }
        }

        /// <summary>
        /// Fading ink text "Medium", guard 36. See pensize_medium at 31 for the same words.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> FadinginkmodeMediumItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> fadinginkmode_medium
        {
            get
            {
                if (Volatile.Read(ref InitState) < 36) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.FadinginkmodeMediumItems;
            }
        }

        /// <summary>
        /// Fading ink text "Long", guard 37.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> FadinginkmodeLongItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> fadinginkmode_long
        {
            get
            {
                if (Volatile.Read(ref InitState) < 37) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.FadinginkmodeLongItems;
            }
        }

        /// <summary>
        /// Fading ink text "Very long", guard 38, the last of the five fadinginkmode_ lists.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> FadinginkmodeVerylongItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> fadinginkmode_verylong
        {
            get
            {
                if (Volatile.Read(ref InitState) < 38) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.FadinginkmodeVerylongItems;
            }
        }

        /// <summary>
        /// Screenshot text "Save", guard 39.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> ScreenshotSaveItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> screenshot_save
        {
            get
            {
                if (Volatile.Read(ref InitState) < 39) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.ScreenshotSaveItems;
            }
        }

        /// <summary>
        /// Screenshot text "Copy to clipboard", guard 40.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> ScreenshotCopytoclipboardItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> screenshot_copytoclipboard
        {
            get
            {
                if (Volatile.Read(ref InitState) < 40) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.ScreenshotCopytoclipboardItems;
            }
        }

        /// <summary>
        /// Screenshot text "Cancel", guard 41. upgrade_cancel at 175 holds the same English text.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> ScreenshotCancelItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> screenshot_cancel
        {
            get
            {
                if (Volatile.Read(ref InitState) < 41) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.ScreenshotCancelItems;
            }
        }

        /// <summary>
        /// Screenshot text "Error saving screenshot", guard 42.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> ScreenshotErrorsavingscreenshotItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> screenshot_errorsavingscreenshot
        {
            get
            {
                if (Volatile.Read(ref InitState) < 42) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.ScreenshotErrorsavingscreenshotItems;
            }
        }

        /// <summary>
        /// Save-dialog text "Save screenshot", guard 43.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> ScreenshotSavefiledialogSavescreenshotItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> screenshot_savefiledialog_savescreenshot
        {
            get
            {
                if (Volatile.Read(ref InitState) < 43) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.ScreenshotSavefiledialogSavescreenshotItems;
            }
        }

        /// <summary>
        /// Save-dialog text "PNG file", guard 44.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> ScreenshotSavefiledialogPngfileItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> screenshot_savefiledialog_pngfile
        {
            get
            {
                if (Volatile.Read(ref InitState) < 44) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.ScreenshotSavefiledialogPngfileItems;
            }
        }

        /// <summary>
        /// About text "Version", guard 45, the first of the about_ lists.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> AboutVersionItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> about_version
        {
            get
            {
                if (Volatile.Read(ref InitState) < 45) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.AboutVersionItems;
            }
        }

        /// <summary>
        /// About text "For personal use only", guard 46.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> AboutForpersonaluseonlyItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> about_forpersonaluseonly
        {
            get
            {
                if (Volatile.Read(ref InitState) < 46) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.AboutForpersonaluseonlyItems;
            }
        }

        /// <summary>
        /// About text "For more tools", guard 47.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> AboutFormoretoolsItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> about_formoretools
        {
            get
            {
                if (Volatile.Read(ref InitState) < 47) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.AboutFormoretoolsItems;
            }
        }

        /// <summary>
        /// About text "View privacy policy", guard 48.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> AboutViewprivacypolicyItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> about_viewprivacypolicy
        {
            get
            {
                if (Volatile.Read(ref InitState) < 48) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.AboutViewprivacypolicyItems;
            }
        }

        /// <summary>
        /// About text "Personal licence", guard 49.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> AboutPersonallicenceItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> about_personallicence
        {
            get
            {
                if (Volatile.Read(ref InitState) < 49) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.AboutPersonallicenceItems;
            }
        }

        /// <summary>
        /// About text "Business licence", guard 50.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> AboutBusinesslicenceItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> about_businesslicence
        {
            get
            {
                if (Volatile.Read(ref InitState) < 50) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.AboutBusinesslicenceItems;
            }
        }

        /// <summary>
        /// About text "Academic licence", guard 51.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> AboutAcedemiclicenceItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> about_acedemiclicence
        {
            get
            {
                if (Volatile.Read(ref InitState) < 51) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.AboutAcedemiclicenceItems;
            }
        }

        /// <summary>
        /// About text "Licensed to", guard 52.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> AboutLicencedtoItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> about_licencedto
        {
            get
            {
                if (Volatile.Read(ref InitState) < 52) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.AboutLicencedtoItems;
            }
        }

        /// <summary>
        /// About text "Trial mode", guard 53.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> AboutTrialmodeItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> about_trialmode
        {
            get
            {
                if (Volatile.Read(ref InitState) < 53) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.AboutTrialmodeItems;
            }
        }

        /// <summary>
        /// About text "% days left in trial", guard 54. getString returns the % character
        /// unchanged, as it does with any text other than "---".
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> AboutDaysleftintrialItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> about_daysleftintrial
        {
            get
            {
                if (Volatile.Read(ref InitState) < 54) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.AboutDaysleftintrialItems;
            }
        }

        /// <summary>
        /// About text "% day left in trial", the singular form with the same % marker, guard 55.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> AboutOnedayleftintrialItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> about_onedayleftintrial
        {
            get
            {
                if (Volatile.Read(ref InitState) < 55) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.AboutOnedayleftintrialItems;
            }
        }

        /// <summary>
        /// Help text "Tutorial", guard 56.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> HelpTutorialItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> help_tutorial
        {
            get
            {
                if (Volatile.Read(ref InitState) < 56) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.HelpTutorialItems;
            }
        }

        /// <summary>
        /// Help text "FAQ", guard 57.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> HelpFaqItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> help_faq
        {
            get
            {
                if (Volatile.Read(ref InitState) < 57) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.HelpFaqItems;
            }
        }

        /// <summary>
        /// Help text "Contact support", guard 58.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> HelpContactsupportItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> help_contactsupport
        {
            get
            {
                if (Volatile.Read(ref InitState) < 58) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.HelpContactsupportItems;
            }
        }

        /// <summary>
        /// Help text "Licence terms", guard 59, closing the help_ lists.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> HelpLicencetermsItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> help_licenceterms
        {
            get
            {
                if (Volatile.Read(ref InitState) < 59) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.HelpLicencetermsItems;
            }
        }

        /// <summary>
        /// Settings text "General", guard 60, the first of the settings_ lists.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsGeneralItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_general
        {
            get
            {
                if (Volatile.Read(ref InitState) < 60) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsGeneralItems;
            }
        }

        /// <summary>
        /// Settings text "Pro only", guard 61.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsProonlyItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_proonly
        {
            get
            {
                if (Volatile.Read(ref InitState) < 61) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsProonlyItems;
            }
        }

        /// <summary>
        /// Settings text "Remember ink and text when closed", guard 62.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsRememberwhenclosedItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_rememberwhenclosed
        {
            get
            {
                if (Volatile.Read(ref InitState) < 62) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsRememberwhenclosedItems;
            }
        }

        /// <summary>
        /// Settings text "Hide Pro tools", guard 63.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsHideprotoolsItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_hideprotools
        {
            get
            {
                if (Volatile.Read(ref InitState) < 63) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsHideprotoolsItems;
            }
        }

        /// <summary>
        /// Settings text "Each tool has its own size", guard 64.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsEachtoolhasownsizeItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_eachtoolhasownsize
        {
            get
            {
                if (Volatile.Read(ref InitState) < 64) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsEachtoolhasownsizeItems;
            }
        }

        /// <summary>
        /// Settings text "Toolbar always visible", guard 65.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsToolbaralwaysvisibleItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_toolbaralwaysvisible
        {
            get
            {
                if (Volatile.Read(ref InitState) < 65) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsToolbaralwaysvisibleItems;
            }
        }

        /// <summary>
        /// Settings text "Display the active tool", guard 66.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsDisplayactivetoolItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_displayactivetool
        {
            get
            {
                if (Volatile.Read(ref InitState) < 66) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsDisplayactivetoolItems;
            }
        }

        /// <summary>
        /// Settings text "Toolbar does not move when the tray icon is clicked", guard 67.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsToolbardoesnotmoveItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_toolbardoesnotmove
        {
            get
            {
                if (Volatile.Read(ref InitState) < 67) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsToolbardoesnotmoveItems;
            }
        }

        /// <summary>
        /// Settings text "Mouse wheel adjusts pen size", guard 68.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsMousewheeladjustspensizeItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_mousewheeladjustspensize
        {
            get
            {
                if (Volatile.Read(ref InitState) < 68) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsMousewheeladjustspensizeItems;
            }
        }

        /// <summary>
        /// Settings text "Check for updates", guard 69.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsCheckforupdatesItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_checkforupdates
        {
            get
            {
                if (Volatile.Read(ref InitState) < 69) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsCheckforupdatesItems;
            }
        }

        /// <summary>
        /// Settings text "Start on Windows login", guard 70. installer_startepicpenonwindowslogin
        /// at 200 repeats it in its own list.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsStartonwindowsloginItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_startonwindowslogin
        {
            get
            {
                if (Volatile.Read(ref InitState) < 70) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsStartonwindowsloginItems;
            }
        }

        /// <summary>
        /// Settings text "Quick colours", guard 71.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsQuickcolorsItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_quickcolors
        {
            get
            {
                if (Volatile.Read(ref InitState) < 71) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsQuickcolorsItems;
            }
        }

        /// <summary>
        /// Settings text "Expanded quick colours", guard 72.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsExpandedquickcolorsItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_expandedquickcolors
        {
            get
            {
                if (Volatile.Read(ref InitState) < 72) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsExpandedquickcolorsItems;
            }
        }

        /// <summary>
        /// Settings text "Start on Mac login", guard 73.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsStartonmacloginItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_startonmaclogin
        {
            get
            {
                if (Volatile.Read(ref InitState) < 73) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsStartonmacloginItems;
            }
        }

        /// <summary>
        /// Settings text "Whiteboard", guard 74, with the same words as tooltips_whiteboard at 17.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsWhiteboardItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_whiteboard
        {
            get
            {
                if (Volatile.Read(ref InitState) < 74) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsWhiteboardItems;
            }
        }

        /// <summary>
        /// Settings text "Whiteboard appears on all screens", guard 75.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsWhiteboardappearsonallscreensItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_whiteboardappearsonallscreens
        {
            get
            {
                if (Volatile.Read(ref InitState) < 75) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsWhiteboardappearsonallscreensItems;
            }
        }

        /// <summary>
        /// Settings text "Whiteboard appears on one screen", guard 76.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsWhiteboardappearsononescreenItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_whiteboardappearsononescreen
        {
            get
            {
                if (Volatile.Read(ref InitState) < 76) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsWhiteboardappearsononescreenItems;
            }
        }

        /// <summary>
        /// Settings text "Screen", guard 77.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsScreennumItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_screennum
        {
            get
            {
                if (Volatile.Read(ref InitState) < 77) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsScreennumItems;
            }
        }

        /// <summary>
        /// Settings text "Screen unavailable", guard 78.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsScreenunavailableItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_screenunavailable
        {
            get
            {
                if (Volatile.Read(ref InitState) < 78) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsScreenunavailableItems;
            }
        }

        /// <summary>
        /// Settings text "Unlock new settings", guard 79.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsUnlocknewsettingsItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_unlocknewsettings
        {
            get
            {
                if (Volatile.Read(ref InitState) < 79) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsUnlocknewsettingsItems;
            }
        }

        /// <summary>
        /// Settings text "Try Pro for free", guard 80. upgrade_tryforfree at 167 is the shorter
        /// "Try for free".
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsTryepicpenproforfreeItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_tryepicpenproforfree
        {
            get
            {
                if (Volatile.Read(ref InitState) < 80) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsTryepicpenproforfreeItems;
            }
        }

        /// <summary>
        /// Settings text "Send crash data", guard 81.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsSendcrashdataItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_sendcrashdata
        {
            get
            {
                if (Volatile.Read(ref InitState) < 81) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsSendcrashdataItems;
            }
        }

        /// <summary>
        /// Settings text "Send anonymous usage data", guard 82, the same English as
        /// installer_sendanonymoususage at 202.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsSendtelemetryItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_sendtelemetry
        {
            get
            {
                if (Volatile.Read(ref InitState) < 82) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsSendtelemetryItems;
            }
        }

        /// <summary>
        /// Settings text "Use the Print Screen key", guard 83.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsUseprintscreenkeyItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_useprintscreenkey
        {
            get
            {
                if (Volatile.Read(ref InitState) < 83) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsUseprintscreenkeyItems;
            }
        }

        /// <summary>
        /// Settings text "Screenshot", guard 84.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsScreenshotItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_screenshot
        {
            get
            {
                if (Volatile.Read(ref InitState) < 84) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsScreenshotItems;
            }
        }

        /// <summary>
        /// Settings text "Always take a screenshot of the entire desktop", guard 85.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsAlwaystakescreenshotofentiredesktopItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_alwaystakescreenshotofentiredesktop
        {
            get
            {
                if (Volatile.Read(ref InitState) < 85) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsAlwaystakescreenshotofentiredesktopItems;
            }
        }

        /// <summary>
        /// Settings text "Always ask where to save", guard 86.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsAlwaysaskwheretosaveItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_alwaysaskwheretosave
        {
            get
            {
                if (Volatile.Read(ref InitState) < 86) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsAlwaysaskwheretosaveItems;
            }
        }

        /// <summary>
        /// Settings text "Always save to", guard 87.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsAlwaysaveToItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_alwaysaveto
        {
            get
            {
                if (Volatile.Read(ref InitState) < 87) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsAlwaysaveToItems;
            }
        }

        /// <summary>
        /// Settings text "Desktop", guard 88.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsDesktopItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_desktop
        {
            get
            {
                if (Volatile.Read(ref InitState) < 88) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsDesktopItems;
            }
        }

        /// <summary>
        /// Ghost mode text "Ghost mode", guard 89, the first of four settings_ghostmode_ lists.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsGhostmodeGhostmodeItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_ghostmode_ghostmode
        {
            get
            {
                if (Volatile.Read(ref InitState) < 89) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsGhostmodeGhostmodeItems;
            }
        }

        /// <summary>
        /// Ghost mode text "Enabling this will hide the toolbar while you draw.", guard 90. The
        /// full stop is part of the stored text.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsGhostmodeEnablingthiswillItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_ghostmode_enablingthiswill
        {
            get
            {
                if (Volatile.Read(ref InitState) < 90) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsGhostmodeEnablingthiswillItems;
            }
        }

        /// <summary>
        /// Ghost mode text "Enable ghost mode", guard 91.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsGhostmodeEnableghostmodeItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_ghostmode_enableghostmode
        {
            get
            {
                if (Volatile.Read(ref InitState) < 91) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsGhostmodeEnableghostmodeItems;
            }
        }

        /// <summary>
        /// Ghost mode text "Turn off tool notifications", guard 92.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsGhostmodeTurnofftoolnotificationsItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_ghostmode_turnofftoolnotifications
        {
            get
            {
                if (Volatile.Read(ref InitState) < 92) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsGhostmodeTurnofftoolnotificationsItems;
            }
        }

        /// <summary>
        /// Settings text "Language", guard 93.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsLangugaeItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_langugae
        {
            get
            {
                if (Volatile.Read(ref InitState) < 93) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsLangugaeItems;
            }
        }

        /// <summary>
        /// Language name "English", guard 94. Like every list here it stores only an English name,
        /// so a French lookup also gets "English".
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsLanguagesEnglishItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_languages_English
        {
            get
            {
                if (Volatile.Read(ref InitState) < 94) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsLanguagesEnglishItems;
            }
        }

        /// <summary>
        /// Language name "French", guard 95. getString(French, this list) returns "French" by way
        /// of the EN fallback after matching the third pair.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsLanguagesFrenchItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_languages_french
        {
            get
            {
                if (Volatile.Read(ref InitState) < 95) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsLanguagesFrenchItems;
            }
        }

        /// <summary>
        /// Language name "Dutch", guard 96.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsLanguagesDutchItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_languages_dutch
        {
            get
            {
                if (Volatile.Read(ref InitState) < 96) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsLanguagesDutchItems;
            }
        }

        /// <summary>
        /// Language name "Portuguese", guard 97. A Portuguese lookup matches the fifth pair before
        /// falling back.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsLanguagesPortugueseItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_languages_portuguese
        {
            get
            {
                if (Volatile.Read(ref InitState) < 97) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsLanguagesPortugueseItems;
            }
        }

        /// <summary>
        /// Language name "Spanish", guard 98.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsLanguagesSpanishItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_languages_spanish
        {
            get
            {
                if (Volatile.Read(ref InitState) < 98) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsLanguagesSpanishItems;
            }
        }

        /// <summary>
        /// Language name "German", guard 99.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsLanguagesGermanItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_languages_german
        {
            get
            {
                if (Volatile.Read(ref InitState) < 99) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsLanguagesGermanItems;
            }
        }

        /// <summary>
        /// Language name "Russian", guard 100. A Russian lookup matches the eighth pair.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsLanguagesRussianItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_languages_russian
        {
            get
            {
                if (Volatile.Read(ref InitState) < 100) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsLanguagesRussianItems;
            }
        }

        /// <summary>
        /// Language name "Turkish", guard 101.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsLanguagesTurkishItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_languages_turkish
        {
            get
            {
                if (Volatile.Read(ref InitState) < 101) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsLanguagesTurkishItems;
            }
        }

        /// <summary>
        /// Language name "Japanese", guard 102, found on the tenth pair by a Japanese lookup.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsLanguagesJapaneseItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_languages_japanese
        {
            get
            {
                if (Volatile.Read(ref InitState) < 102) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsLanguagesJapaneseItems;
            }
        }

        /// <summary>
        /// Language name "Korean", guard 103.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsLanguagesKoreanItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_languages_korean
        {
            get
            {
                if (Volatile.Read(ref InitState) < 103) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsLanguagesKoreanItems;
            }
        }

        /// <summary>
        /// Language name "Chinese", guard 104, the last language name list.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsLanguagesChineseItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_languages_chinese
        {
            get
            {
                if (Volatile.Read(ref InitState) < 104) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsLanguagesChineseItems;
            }
        }

        /// <summary>
        /// Settings text "Use Pro features for free", guard 105.
        /// upgrade_rallatra_useepicpenprofeaturesforfree at 169 carries the same English.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsRallatraUseprofeaturesforfreeItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_rallatra_useprofeaturesforfree
        {
            get
            {
                if (Volatile.Read(ref InitState) < 105) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsRallatraUseprofeaturesforfreeItems;
            }
        }

        /// <summary>
        /// Settings text "Share device resources", guard 106.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsRallatraSharedeviceresourcesItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_rallatra_sharedeviceresources
        {
            get
            {
                if (Volatile.Read(ref InitState) < 106) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsRallatraSharedeviceresourcesItems;
            }
        }

        /// <summary>
        /// Option text "Off", guard 107, the first of three op lists.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsRallatraOp1Items;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_rallatra_op1
        {
            get
            {
                if (Volatile.Read(ref InitState) < 107) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsRallatraOp1Items;
            }
        }

        /// <summary>
        /// Option text "For the text tool", guard 108.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsRallatraOp2Items;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_rallatra_op2
        {
            get
            {
                if (Volatile.Read(ref InitState) < 108) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsRallatraOp2Items;
            }
        }

        /// <summary>
        /// Option text "For the whiteboard", guard 109.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsRallatraOp3Items;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_rallatra_op3
        {
            get
            {
                if (Volatile.Read(ref InitState) < 109) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsRallatraOp3Items;
            }
        }

        /// <summary>
        /// Settings text "Hotkeys", guard 110.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsHotkeysItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_hotkeys
        {
            get
            {
                if (Volatile.Read(ref InitState) < 110) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsHotkeysItems;
            }
        }

        /// <summary>
        /// Settings text "Toggle toolbar visibility", guard 111.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsToggletoolbarvisibilityItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_toggletoolbarvisibility
        {
            get
            {
                if (Volatile.Read(ref InitState) < 111) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsToggletoolbarvisibilityItems;
            }
        }

        /// <summary>
        /// Settings text "Toggle ink visibility", guard 112.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsTogglevisibilityItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_togglevisibility
        {
            get
            {
                if (Volatile.Read(ref InitState) < 112) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsTogglevisibilityItems;
            }
        }

        /// <summary>
        /// Settings text "Cursor", guard 113, with the same English as tooltips_cursor at 2.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsCursorItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_cursor
        {
            get
            {
                if (Volatile.Read(ref InitState) < 113) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsCursorItems;
            }
        }

        /// <summary>
        /// Settings text "Toggle fading ink", guard 114.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsTogglefadinginkItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_togglefadingink
        {
            get
            {
                if (Volatile.Read(ref InitState) < 114) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsTogglefadinginkItems;
            }
        }

        /// <summary>
        /// Settings text "Pencil", guard 115. The pen tooltip at 5 reads "Pen", so these two differ
        /// even in English.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsPencilItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_pencil
        {
            get
            {
                if (Volatile.Read(ref InitState) < 115) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsPencilItems;
            }
        }

        /// <summary>
        /// Settings text "Highlighter", guard 116.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsHighlighterItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_highlighter
        {
            get
            {
                if (Volatile.Read(ref InitState) < 116) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsHighlighterItems;
            }
        }

        /// <summary>
        /// Settings text "Text", guard 117.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsTextItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_text
        {
            get
            {
                if (Volatile.Read(ref InitState) < 117) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsTextItems;
            }
        }

        /// <summary>
        /// Settings text "Line", guard 118.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsLineItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_line
        {
            get
            {
                if (Volatile.Read(ref InitState) < 118) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsLineItems;
            }
        }

        /// <summary>
        /// Settings text "Ellipse", guard 119.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsEllipseItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_ellipse
        {
            get
            {
                if (Volatile.Read(ref InitState) < 119) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsEllipseItems;
            }
        }

        /// <summary>
        /// Settings text "Rectangle", guard 120.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsRectangleItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_rectangle
        {
            get
            {
                if (Volatile.Read(ref InitState) < 120) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsRectangleItems;
            }
        }

        /// <summary>
        /// Settings text "Arrow", guard 121.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsArrowItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_arrow
        {
            get
            {
                if (Volatile.Read(ref InitState) < 121) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsArrowItems;
            }
        }

        /// <summary>
        /// Settings text "Eraser", guard 122.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsEraserItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_eraser
        {
            get
            {
                if (Volatile.Read(ref InitState) < 122) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsEraserItems;
            }
        }

        /// <summary>
        /// Settings text "Undo", guard 123.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsUndoItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_undo
        {
            get
            {
                if (Volatile.Read(ref InitState) < 123) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsUndoItems;
            }
        }

        /// <summary>
        /// Settings text "Clear screen", guard 124.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsClearscreenItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_clearscreen
        {
            get
            {
                if (Volatile.Read(ref InitState) < 124) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsClearscreenItems;
            }
        }

        /// <summary>
        /// Settings text "Blackboard", guard 125.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsBlackboardItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_blackboard
        {
            get
            {
                if (Volatile.Read(ref InitState) < 125) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsBlackboardItems;
            }
        }

        /// <summary>
        /// Settings text "Take screenshot", guard 126.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsTakescreenshotItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_takescreenshot
        {
            get
            {
                if (Volatile.Read(ref InitState) < 126) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsTakescreenshotItems;
            }
        }

        /// <summary>
        /// Settings text "Video capture", guard 127.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsVideocaptureItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_videocapture
        {
            get
            {
                if (Volatile.Read(ref InitState) < 127) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsVideocaptureItems;
            }
        }

        /// <summary>
        /// Settings text "Stroke size +", guard 128. The plus sign is part of the stored text.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsStrokesizeplusItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_strokesizeplus
        {
            get
            {
                if (Volatile.Read(ref InitState) < 128) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsStrokesizeplusItems;
            }
        }

        /// <summary>
        /// Settings text "Stroke size -", guard 129. The minus sign is part of the stored text.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsStrokesizeminusItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_strokesizeminus
        {
            get
            {
                if (Volatile.Read(ref InitState) < 129) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsStrokesizeminusItems;
            }
        }

        /// <summary>
        /// Settings text "Toggle last colour", guard 130.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsTogglelastcolorItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_togglelastcolor
        {
            get
            {
                if (Volatile.Read(ref InitState) < 130) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsTogglelastcolorItems;
            }
        }

        /// <summary>
        /// Settings text "Quick colour 1", guard 131. The six quick colour lists take guards 131 to
        /// 136 in number order.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsMiniColorPallet1Items;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_miniColorPallet1
        {
            get
            {
                if (Volatile.Read(ref InitState) < 131) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsMiniColorPallet1Items;
            }
        }

        /// <summary>
        /// Settings text "Quick colour 2", guard 132.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsMiniColorPallet2Items;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_miniColorPallet2
        {
            get
            {
                if (Volatile.Read(ref InitState) < 132) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsMiniColorPallet2Items;
            }
        }

        /// <summary>
        /// Settings text "Quick colour 3", guard 133.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsMiniColorPallet3Items;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_miniColorPallet3
        {
            get
            {
                if (Volatile.Read(ref InitState) < 133) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsMiniColorPallet3Items;
            }
        }

        /// <summary>
        /// Settings text "Quick colour 4", guard 134.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsMiniColorPallet4Items;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_miniColorPallet4
        {
            get
            {
                if (Volatile.Read(ref InitState) < 134) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsMiniColorPallet4Items;
            }
        }

        /// <summary>
        /// Settings text "Quick colour 5", guard 135.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsMiniColorPallet5Items;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_miniColorPallet5
        {
            get
            {
                if (Volatile.Read(ref InitState) < 135) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsMiniColorPallet5Items;
            }
        }

        /// <summary>
        /// Settings text "Quick colour 6", guard 136.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsMiniColorPallet6Items;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_miniColorPallet6
        {
            get
            {
                if (Volatile.Read(ref InitState) < 136) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsMiniColorPallet6Items;
            }
        }

        /// <summary>
        /// Settings text "Reset to default", guard 137.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsResettodefaultItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_resettodefault
        {
            get
            {
                if (Volatile.Read(ref InitState) < 137) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsResettodefaultItems;
            }
        }

        /// <summary>
        /// Settings text "Disable hotkeys", guard 138.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsDisablehotkeysItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_disablehotkeys
        {
            get
            {
                if (Volatile.Read(ref InitState) < 138) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsDisablehotkeysItems;
            }
        }

        /// <summary>
        /// Settings text "Press a key combination", guard 139.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsPresskeycombinationItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_presskeycombination
        {
            get
            {
                if (Volatile.Read(ref InitState) < 139) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsPresskeycombinationItems;
            }
        }

        /// <summary>
        /// Settings text "Press Ctrl, Alt or Shift with a key", guard 140.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsPressctrlaltshiftItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_pressctrlaltshift
        {
            get
            {
                if (Volatile.Read(ref InitState) < 140) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsPressctrlaltshiftItems;
            }
        }

        /// <summary>
        /// Settings text "Press Control, Option or Shift with a key", guard 141.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsPresscontroloptionshiftItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_presscontroloptionshift
        {
            get
            {
                if (Volatile.Read(ref InitState) < 141) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsPresscontroloptionshiftItems;
            }
        }

        /// <summary>
        /// Settings text "Any key", guard 142.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsAnykeyItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_anykey
        {
            get
            {
                if (Volatile.Read(ref InitState) < 142) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsAnykeyItems;
            }
        }

        /// <summary>
        /// Settings text "Activation", guard 143.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsActivationItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_activation
        {
            get
            {
                if (Volatile.Read(ref InitState) < 143) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsActivationItems;
            }
        }

        /// <summary>
        /// Settings text "Deactivate", guard 144, the last settings_ list.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> SettingsDeactivateItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> settings_deactivate
        {
            get
            {
                if (Volatile.Read(ref InitState) < 144) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.SettingsDeactivateItems;
            }
        }

        /// <summary>
        /// Marketing text "Type text anywhere on the screen.", guard 145, the first of the
        /// marketing_ lists.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> MarketingTextdescriptionItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> marketing_textdescription
        {
            get
            {
                if (Volatile.Read(ref InitState) < 145) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.MarketingTextdescriptionItems;
            }
        }

        /// <summary>
        /// Marketing text "Highlighted cursor", guard 146.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> MarketingHighlightedcursorItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> marketing_highlightedcursor
        {
            get
            {
                if (Volatile.Read(ref InitState) < 146) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.MarketingHighlightedcursorItems;
            }
        }

        /// <summary>
        /// Marketing text "Highlight the cursor so your audience can follow it.", guard 147.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> MarketingHighlightedcursordescriptionItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> marketing_highlightedcursordescription
        {
            get
            {
                if (Volatile.Read(ref InitState) < 147) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.MarketingHighlightedcursordescriptionItems;
            }
        }

        /// <summary>
        /// Marketing text "Fading ink", guard 148.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> MarketingFadinginkItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> marketing_fadingink
        {
            get
            {
                if (Volatile.Read(ref InitState) < 148) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.MarketingFadinginkItems;
            }
        }

        /// <summary>
        /// Marketing text "Ink that fades away after a few seconds.", guard 149.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> MarketingFadinginkdescriptionItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> marketing_fadinginkdescription
        {
            get
            {
                if (Volatile.Read(ref InitState) < 149) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.MarketingFadinginkdescriptionItems;
            }
        }

        /// <summary>
        /// Marketing text "Draw straight lines.", guard 150.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> MarketingLinedescriptionItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> marketing_linedescription
        {
            get
            {
                if (Volatile.Read(ref InitState) < 150) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.MarketingLinedescriptionItems;
            }
        }

        /// <summary>
        /// Marketing text "Draw ellipses and circles.", guard 151.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> MarketingEllipsedescriptionItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> marketing_ellipsedescription
        {
            get
            {
                if (Volatile.Read(ref InitState) < 151) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.MarketingEllipsedescriptionItems;
            }
        }

        /// <summary>
        /// Marketing text "Draw rectangles and squares.", guard 152.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> MarketingRectangledescriptionItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> marketing_rectangledescription
        {
            get
            {
                if (Volatile.Read(ref InitState) < 152) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.MarketingRectangledescriptionItems;
            }
        }

        /// <summary>
        /// Marketing text "Draw arrows.", guard 153.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> MarketingArrowdescriptionItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> marketing_arrowdescription
        {
            get
            {
                if (Volatile.Read(ref InitState) < 153) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.MarketingArrowdescriptionItems;
            }
        }

        /// <summary>
        /// Marketing text "Draw on a white background.", guard 154.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> MarketingWhiteboarddescriptionItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> marketing_whiteboarddescription
        {
            get
            {
                if (Volatile.Read(ref InitState) < 154) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.MarketingWhiteboarddescriptionItems;
            }
        }

        /// <summary>
        /// Marketing text "Draw on a black background.", guard 155.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> MarketingBlackboarddescriptionItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> marketing_blackboarddescription
        {
            get
            {
                if (Volatile.Read(ref InitState) < 155) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.MarketingBlackboarddescriptionItems;
            }
        }

        /// <summary>
        /// Shape hint "Hold *Shift* to snap the line", guard 156. The asterisks are stored as text
        /// and reach the caller unchanged.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> ShapesurfaceHoldshiftlineItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> shapesurface_holdshiftline
        {
            get
            {
                if (Volatile.Read(ref InitState) < 156) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.ShapesurfaceHoldshiftlineItems;
            }
        }

        /// <summary>
        /// Shape hint "Hold *Shift* to draw a circle", guard 157.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> ShapesurfaceHoldshiftellipseItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> shapesurface_holdshiftellipse
        {
            get
            {
                if (Volatile.Read(ref InitState) < 157) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.ShapesurfaceHoldshiftellipseItems;
            }
        }

        /// <summary>
        /// Shape hint "Hold *Shift* to draw a square", guard 158.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> ShapesurfaceHoldshiftrectangleItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> shapesurface_holdshiftrectangle
        {
            get
            {
                if (Volatile.Read(ref InitState) < 158) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.ShapesurfaceHoldshiftrectangleItems;
            }
        }

        /// <summary>
        /// Shape hint "Hold *Shift* to snap the arrow", guard 159.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> ShapesurfaceHoldshiftarrowItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> shapesurface_holdshiftarrow
        {
            get
            {
                if (Volatile.Read(ref InitState) < 159) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.ShapesurfaceHoldshiftarrowItems;
            }
        }

        /// <summary>
        /// Update text "Update available", guard 160.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpdateUpdateavailableItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> update_updateavailable
        {
            get
            {
                if (Volatile.Read(ref InitState) < 160) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpdateUpdateavailableItems;
            }
        }

        /// <summary>
        /// Update text "Click here to download", guard 161.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpdateClickheretodownloadItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> update_clickheretodownload
        {
            get
            {
                if (Volatile.Read(ref InitState) < 161) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpdateClickheretodownloadItems;
            }
        }

        /// <summary>
        /// Update text "Ignore", guard 162.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpdateIgnoreItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> update_ignore
        {
            get
            {
                if (Volatile.Read(ref InitState) < 162) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpdateIgnoreItems;
            }
        }

        /// <summary>
        /// Upgrade text "Your Pro trial has expired", guard 163, the first of the upgrade_ lists.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeYourepicpenprotrialhasexpiredItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_yourepicpenprotrialhasexpired
        {
            get
            {
                if (Volatile.Read(ref InitState) < 163) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeYourepicpenprotrialhasexpiredItems;
            }
        }

        /// <summary>
        /// Upgrade text "Enter your activation code", guard 164.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeEnteryouractivationcodeItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_enteryouractivationcode
        {
            get
            {
                if (Volatile.Read(ref InitState) < 164) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeEnteryouractivationcodeItems;
            }
        }

        /// <summary>
        /// Upgrade text "Click here for more info", guard 165.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeClickhereformoreinfoItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_clickhereformoreinfo
        {
            get
            {
                if (Volatile.Read(ref InitState) < 165) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeClickhereformoreinfoItems;
            }
        }

        /// <summary>
        /// Upgrade text "Don't have an activation code?", guard 166. The apostrophe and question
        /// mark are part of the text.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeDonthaveanactivationcodeItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_donthaveanactivationcode
        {
            get
            {
                if (Volatile.Read(ref InitState) < 166) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeDonthaveanactivationcodeItems;
            }
        }

        /// <summary>
        /// Upgrade text "Try for free", guard 167.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeTryforfreeItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_tryforfree
        {
            get
            {
                if (Volatile.Read(ref InitState) < 167) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeTryforfreeItems;
            }
        }

        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeIdontwanttouseepicpenprorightnowItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_idontwanttouseepicpenprorightnow
        {
            get
            {
                if (Volatile.Read(ref InitState) < 168) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeIdontwanttouseepicpenprorightnowItems;
            }
        }

        /// <summary>
        /// Upgrade text "Use Pro features for free", guard 169.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeRallatraUseepicpenprofeaturesforfreeItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_rallatra_useepicpenprofeaturesforfree
        {
            get
            {
                if (Volatile.Read(ref InitState) < 169) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeRallatraUseepicpenprofeaturesforfreeItems;
            }
        }

        /// <summary>
        /// Upgrade text "Share some of your device resources to use Pro features for free.", guard
        /// 170.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeRallatraUseepicpenprofeaturesforfreecontentItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_rallatra_useepicpenprofeaturesforfreecontent
        {
            get
            {
                if (Volatile.Read(ref InitState) < 170) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeRallatraUseepicpenprofeaturesforfreecontentItems;
            }
        }

        /// <summary>
        /// Upgrade text "Enable Pro features for free", guard 171.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeRallatraEnableepicpenfeaturesforfreeItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_rallatra_enableepicpenfeaturesforfree
        {
            get
            {
                if (Volatile.Read(ref InitState) < 171) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeRallatraEnableepicpenfeaturesforfreeItems;
            }
        }

        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeRallatraIdontwanttoenablefreefeaturesrightnowItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_rallatra_idontwanttoenablefreefeaturesrightnow
        {
            get
            {
                if (Volatile.Read(ref InitState) < 172) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeRallatraIdontwanttoenablefreefeaturesrightnowItems;
            }
        }

        /// <summary>
        /// Upgrade text "Expanded toolkit", guard 173.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeExpandedtoolkitItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_expandedtoolkit
        {
            get
            {
                if (Volatile.Read(ref InitState) < 173) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeExpandedtoolkitItems;
            }
        }

        /// <summary>
        /// Upgrade text "Activate", guard 174.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeActivateItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_activate
        {
            get
            {
                if (Volatile.Read(ref InitState) < 174) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeActivateItems;
            }
        }

        /// <summary>
        /// Upgrade text "Cancel", guard 175, with the same English as screenshot_cancel at 41.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeCancelItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_cancel
        {
            get
            {
                if (Volatile.Read(ref InitState) < 175) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeCancelItems;
            }
        }

        /// <summary>
        /// Upgrade text "Try again", guard 176.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeTryagainItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_tryagain
        {
            get
            {
                if (Volatile.Read(ref InitState) < 176) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeTryagainItems;
            }
        }

        /// <summary>
        /// Upgrade text "Reset activation code", guard 177.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeResetactivationcodeItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_resetactivationcode
        {
            get
            {
                if (Volatile.Read(ref InitState) < 177) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeResetactivationcodeItems;
            }
        }

        /// <summary>
        /// Upgrade text "Activation failed", guard 178.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeActivationfailedItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_activationfailed
        {
            get
            {
                if (Volatile.Read(ref InitState) < 178) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeActivationfailedItems;
            }
        }

        /// <summary>
        /// Upgrade text "Activation successful", guard 179.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeActivationsuccessfulItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_activationsuccessful
        {
            get
            {
                if (Volatile.Read(ref InitState) < 179) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeActivationsuccessfulItems;
            }
        }

        /// <summary>
        /// Upgrade text "Keep up to date", guard 180.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeKeepuptodateItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_keepuptodate
        {
            get
            {
                if (Volatile.Read(ref InitState) < 180) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeKeepuptodateItems;
            }
        }

        /// <summary>
        /// Activation error text "Invalid activation code", guard 181. The six activation error
        /// lists take guards 181 to 186.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeActivationfailederrorInvalidactivationcodeItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_activationfailederror_invalidactivationcode
        {
            get
            {
                if (Volatile.Read(ref InitState) < 181) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeActivationfailederrorInvalidactivationcodeItems;
            }
        }

        /// <summary>
        /// Activation error text "Too many devices activated", guard 182.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeActivationfailederrorToomanydevicesItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_activationfailederror_toomanydevices
        {
            get
            {
                if (Volatile.Read(ref InitState) < 182) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeActivationfailederrorToomanydevicesItems;
            }
        }

        /// <summary>
        /// Activation error text "Network error", guard 183.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeActivationfailederrorNetworkerrorItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_activationfailederror_networkerror
        {
            get
            {
                if (Volatile.Read(ref InitState) < 183) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeActivationfailederrorNetworkerrorItems;
            }
        }

        /// <summary>
        /// Activation error text "The response could not be read", guard 184.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeActivationfailederrorResponsecouldnotbeparsedItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_activationfailederror_responsecouldnotbeparsed
        {
            get
            {
                if (Volatile.Read(ref InitState) < 184) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeActivationfailederrorResponsecouldnotbeparsedItems;
            }
        }

        /// <summary>
        /// Activation error text "The trial code has expired", guard 185.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeActivationfailederrorThetrialcodehasexpiredItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_activationfailederror_thetrialcodehasexpired
        {
            get
            {
                if (Volatile.Read(ref InitState) < 185) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeActivationfailederrorThetrialcodehasexpiredItems;
            }
        }

        /// <summary>
        /// Activation error text "Internal server error", guard 186.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> UpgradeActivationfailederrorInternalservererrorItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> upgrade_activationfailederror_internalservererror
        {
            get
            {
                if (Volatile.Read(ref InitState) < 186) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.UpgradeActivationfailederrorInternalservererrorItems;
            }
        }

        /// <summary>
        /// Crash text "The program has crashed", guard 187.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> CrashEpicpenhascrashedItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> crash_epicpenhascrashed
        {
            get
            {
                if (Volatile.Read(ref InitState) < 187) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.CrashEpicpenhascrashedItems;
            }
        }

        /// <summary>
        /// Crash text "Would you like to send a report?", guard 188.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> CrashWouldyouliketosendareportItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> crash_wouldyouliketosendareport
        {
            get
            {
                if (Volatile.Read(ref InitState) < 188) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.CrashWouldyouliketosendareportItems;
            }
        }

        /// <summary>
        /// Crash text "Thank you", guard 189.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> CrashThankyouItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> crash_thankyou
        {
            get
            {
                if (Volatile.Read(ref InitState) < 189) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.CrashThankyouItems;
            }
        }

        /// <summary>
        /// Crash text "Your report was sent", guard 190.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> CrashYourreportwassentItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> crash_yourreportwassent
        {
            get
            {
                if (Volatile.Read(ref InitState) < 190) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.CrashYourreportwassentItems;
            }
        }

        /// <summary>
        /// Crash text "There was an error", guard 191.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> CrashTherewasanerrorItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> crash_therewasanerror
        {
            get
            {
                if (Volatile.Read(ref InitState) < 191) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.CrashTherewasanerrorItems;
            }
        }

        /// <summary>
        /// Crash text "Error", guard 192.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> CrashErrorItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> crash_error
        {
            get
            {
                if (Volatile.Read(ref InitState) < 192) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.CrashErrorItems;
            }
        }

        /// <summary>
        /// Text "OK", guard 193.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> OkItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> ok
        {
            get
            {
                if (Volatile.Read(ref InitState) < 193) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.OkItems;
            }
        }

        /// <summary>
        /// Text "Exit", guard 194.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> ExitepicpenItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> exitepicpen
        {
            get
            {
                if (Volatile.Read(ref InitState) < 194) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.ExitepicpenItems;
            }
        }

        /// <summary>
        /// Text "Press Esc to exit", guard 195.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> PressesctoexitItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> pressesctoexit
        {
            get
            {
                if (Volatile.Read(ref InitState) < 195) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.PressesctoexitItems;
            }
        }

        /// <summary>
        /// Notification text "Still running", guard 196.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> NotificationsEpicpenisstillrunningItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> notifications_epicpenisstillrunning
        {
            get
            {
                if (Volatile.Read(ref InitState) < 196) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.NotificationsEpicpenisstillrunningItems;
            }
        }

        /// <summary>
        /// Notification text "The program runs in the background. Click the tray icon to show the
        /// toolbar.", guard 197. Both sentences live in one string.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> NotificationsEpicpenrunsinthebackgroundItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> notifications_epicpenrunsinthebackground
        {
            get
            {
                if (Volatile.Read(ref InitState) < 197) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.NotificationsEpicpenrunsinthebackgroundItems;
            }
        }

        /// <summary>
        /// Installer text "Installation preferences", guard 198.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> InstallerInstallationpreferencesItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> installer_installationpreferences
        {
            get
            {
                if (Volatile.Read(ref InitState) < 198) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.InstallerInstallationpreferencesItems;
            }
        }

        /// <summary>
        /// Installer text "Make it easier to use", guard 199.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> InstallerMakeepicpeneasierItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> installer_makeepicpeneasier
        {
            get
            {
                if (Volatile.Read(ref InitState) < 199) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.InstallerMakeepicpeneasierItems;
            }
        }

        /// <summary>
        /// Installer text "Start on Windows login", guard 200, with the same English as
        /// settings_startonwindowslogin at 70.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> InstallerStartepicpenonwindowsloginItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> installer_startepicpenonwindowslogin
        {
            get
            {
                if (Volatile.Read(ref InitState) < 200) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.InstallerStartepicpenonwindowsloginItems;
            }
        }

        /// <summary>
        /// Installer text "Help us improve", guard 201.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> InstallerHelpusimproveepicpenItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> installer_helpusimproveepicpen
        {
            get
            {
                if (Volatile.Read(ref InitState) < 201) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.InstallerHelpusimproveepicpenItems;
            }
        }

        /// <summary>
        /// Installer text "Send anonymous usage data", guard 202.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> InstallerSendanonymoususageItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> installer_sendanonymoususage
        {
            get
            {
                if (Volatile.Read(ref InitState) < 202) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                return Strings.InstallerSendanonymoususageItems;
            }
        }

        /// <summary>
        /// Installer text "Start on login", guard 203, the last list the constructor fills.
        /// </summary>
        internal static FSharpList<Tuple<ViewModel.Lang, string>> InstallerStartepicpenonloginItems;
        public static FSharpList<Tuple<ViewModel.Lang, string>> installer_startepicpenonlogin
        {
            get
            {
                if (Volatile.Read(ref InitState) < 203) LanguagePrimitives.IntrinsicFunctions.FailStaticInit();
                // The highest threshold, 203, matches the constructor's final counter write, so
                // this getter is the last one to unblock.
                return Strings.InstallerStartepicpenonloginItems;
            }
        }

        /// <summary>
        /// One text list with the English text and the "---" marker for every other language,
        /// which getString turns into the English text. EN comes first.
        /// </summary>
        private static FSharpList<Tuple<ViewModel.Lang, string>> EnglishOnly(string english)
        {
            // The list is built from the tail. Each Cons puts a pair in front of what is already
            // there, so the finished list holds the array below in reverse.
            FSharpList<Tuple<ViewModel.Lang, string>> list = FSharpList<Tuple<ViewModel.Lang, string>>.Empty;
            // Eleven non-English languages, including T0. After the loop they sit in this order:
            // T0, French, Dutch, Portuguese, Spanish, German, Russian, Turkish, Japanese, Korean,
            // Chinese.
            ViewModel.Lang[] others = new ViewModel.Lang[] { ViewModel.Lang.Chinese, ViewModel.Lang.Korean, ViewModel.Lang.Japanese, ViewModel.Lang.Turkish, ViewModel.Lang.Russian, ViewModel.Lang.German, ViewModel.Lang.Spanish, ViewModel.Lang.Portuguese, ViewModel.Lang.Dutch, ViewModel.Lang.French, ViewModel.Lang.T0 };
            // A new array and new pairs are made on every call, 203 times during construction, so
            // no pair is shared between lists.
            foreach (ViewModel.Lang lang in others)
            {
                // Every non-English pair carries the "---" marker, which getString recognises by
                // exact comparison and replaces with the EN text.
                list = FSharpList<Tuple<ViewModel.Lang, string>>.Cons(new Tuple<ViewModel.Lang, string>(lang, "---"), list);
            }
            // Consing EN last gives a twelve-pair list. For "Undo" the order is: EN "Undo", then
            // T0, French, Dutch, Portuguese, Spanish, German, Russian, Turkish, Japanese, Korean
            // and Chinese, each with "---".
            return FSharpList<Tuple<ViewModel.Lang, string>>.Cons(new Tuple<ViewModel.Lang, string>(ViewModel.Lang.EN, english), list);
        }

        /// <summary>
        /// Fills the lists in declaration order, raising InitState by one after each, as the
        /// getters' guards expect.
        /// </summary>
        static Strings()
        {
            // Each step builds a fresh list with EnglishOnly, so equal English texts used by
            // several keys still get separate list objects.
            TooltipsInkvisibleItems = EnglishOnly("Show or hide ink");
            // Volatile.Write after the assignment keeps the two in order: a getter whose
            // Volatile.Read sees 1 also sees TooltipsInkvisibleItems assigned. tooltips_inkvisible
            // is unblocked from here on.
            Volatile.Write(ref InitState, 1);
            TooltipsCursorItems = EnglishOnly("Cursor");
            // Each written value must equal the threshold in the matching getter, here 2 for
            // tooltips_cursor. Moving an assignment below its counter write would let that getter
            // pass while its field is still null.
            Volatile.Write(ref InitState, 2);
            TooltipsHighlightedcursorItems = EnglishOnly("Highlighted cursor");
            Volatile.Write(ref InitState, 3);
            TooltipsFadinginkItems = EnglishOnly("Fading ink");
            Volatile.Write(ref InitState, 4);
            TooltipsPenItems = EnglishOnly("Pen");
            Volatile.Write(ref InitState, 5);
            TooltipsHighlighterItems = EnglishOnly("Highlighter");
            Volatile.Write(ref InitState, 6);
            TooltipsLineItems = EnglishOnly("Line");
            Volatile.Write(ref InitState, 7);
            TooltipsRectangleItems = EnglishOnly("Rectangle");
            Volatile.Write(ref InitState, 8);
            TooltipsEllipseItems = EnglishOnly("Ellipse");
            Volatile.Write(ref InitState, 9);
            TooltipsArrowItems = EnglishOnly("Arrow");
            Volatile.Write(ref InitState, 10);
            TooltipsTextItems = EnglishOnly("Text");
            Volatile.Write(ref InitState, 11);
            TooltipsEraserItems = EnglishOnly("Eraser");
            Volatile.Write(ref InitState, 12);
            TooltipsPenSizeItems = EnglishOnly("Pen size");
            Volatile.Write(ref InitState, 13);
            TooltipsUndoItems = EnglishOnly("Undo");
            Volatile.Write(ref InitState, 14);
            TooltipsClearItems = EnglishOnly("Clear");
            Volatile.Write(ref InitState, 15);
            TooltipsScreenshotItems = EnglishOnly("Screenshot");
            Volatile.Write(ref InitState, 16);
            TooltipsWhiteboardItems = EnglishOnly("Whiteboard");
            Volatile.Write(ref InitState, 17);
            TooltipsBlackboardItems = EnglishOnly("Blackboard");
            Volatile.Write(ref InitState, 18);
            TooltipsMenuItems = EnglishOnly("Menu");
            Volatile.Write(ref InitState, 19);
            // The menu_ lists take counters 20 to 28, right after the nineteen tooltips_ lists.
            MenuAboutItems = EnglishOnly("About");
            Volatile.Write(ref InitState, 20);
            MenuHelpItems = EnglishOnly("Help");
            Volatile.Write(ref InitState, 21);
            MenuSettingsItems = EnglishOnly("Settings");
            Volatile.Write(ref InitState, 22);
            MenuActivateproItems = EnglishOnly("Activate Pro");
            Volatile.Write(ref InitState, 23);
            MenuUpgradeItems = EnglishOnly("Upgrade");
            Volatile.Write(ref InitState, 24);
            MenuEpicpensetupItems = EnglishOnly("Setup");
            Volatile.Write(ref InitState, 25);
            MenuQuitItems = EnglishOnly("Quit");
            Volatile.Write(ref InitState, 26);
            MenuCloseItems = EnglishOnly("Close");
            Volatile.Write(ref InitState, 27);
            MenuClosetoolbarItems = EnglishOnly("Close toolbar");
            Volatile.Write(ref InitState, 28);
            // The five pensize_ lists take counters 29 to 33.
            PensizeVsmallItems = EnglishOnly("Very small");
            Volatile.Write(ref InitState, 29);
            PensizeSmallItems = EnglishOnly("Small");
            Volatile.Write(ref InitState, 30);
            PensizeMediumItems = EnglishOnly("Medium");
            Volatile.Write(ref InitState, 31);
            PensizeLargeItems = EnglishOnly("Large");
            Volatile.Write(ref InitState, 32);
            PensizeVlargeItems = EnglishOnly("Very large");
            Volatile.Write(ref InitState, 33);
            // The five fadinginkmode_ lists take counters 34 to 38. "Medium" is built again here
            // as its own list, separate from the one at counter 31.
            FadinginkmodeOffItems = EnglishOnly("Off");
            Volatile.Write(ref InitState, 34);
            FadinginkmodeShortItems = EnglishOnly("Short");
            Volatile.Write(ref InitState, 35);
            FadinginkmodeMediumItems = EnglishOnly("Medium");
            Volatile.Write(ref InitState, 36);
            FadinginkmodeLongItems = EnglishOnly("Long");
            Volatile.Write(ref InitState, 37);
            FadinginkmodeVerylongItems = EnglishOnly("Very long");
            Volatile.Write(ref InitState, 38);
            // The screenshot_ lists take counters 39 to 44, including the two save-dialog texts.
            ScreenshotSaveItems = EnglishOnly("Save");
            Volatile.Write(ref InitState, 39);
            ScreenshotCopytoclipboardItems = EnglishOnly("Copy to clipboard");
            Volatile.Write(ref InitState, 40);
            ScreenshotCancelItems = EnglishOnly("Cancel");
            Volatile.Write(ref InitState, 41);
            ScreenshotErrorsavingscreenshotItems = EnglishOnly("Error saving screenshot");
            Volatile.Write(ref InitState, 42);
            ScreenshotSavefiledialogSavescreenshotItems = EnglishOnly("Save screenshot");
            Volatile.Write(ref InitState, 43);
            ScreenshotSavefiledialogPngfileItems = EnglishOnly("PNG file");
            Volatile.Write(ref InitState, 44);
            // The about_ lists take counters 45 to 55.
            AboutVersionItems = EnglishOnly("Version");
            Volatile.Write(ref InitState, 45);
            AboutForpersonaluseonlyItems = EnglishOnly("For personal use only");
            Volatile.Write(ref InitState, 46);
            AboutFormoretoolsItems = EnglishOnly("For more tools");
            Volatile.Write(ref InitState, 47);
            AboutViewprivacypolicyItems = EnglishOnly("View privacy policy");
            Volatile.Write(ref InitState, 48);
            AboutPersonallicenceItems = EnglishOnly("Personal licence");
            Volatile.Write(ref InitState, 49);
            AboutBusinesslicenceItems = EnglishOnly("Business licence");
            Volatile.Write(ref InitState, 50);
            AboutAcedemiclicenceItems = EnglishOnly("Academic licence");
            Volatile.Write(ref InitState, 51);
            AboutLicencedtoItems = EnglishOnly("Licensed to");
            Volatile.Write(ref InitState, 52);
            AboutTrialmodeItems = EnglishOnly("Trial mode");
            Volatile.Write(ref InitState, 53);
            // The % in this text is kept as it is. Nothing in this class replaces it when the text
            // is looked up.
            AboutDaysleftintrialItems = EnglishOnly("% days left in trial");
            Volatile.Write(ref InitState, 54);
            // Singular counterpart with the same % marker. Nothing here chooses between this text
            // and the plural one.
            AboutOnedayleftintrialItems = EnglishOnly("% day left in trial");
            Volatile.Write(ref InitState, 55);
            // The help_ lists take counters 56 to 59.
            HelpTutorialItems = EnglishOnly("Tutorial");
            Volatile.Write(ref InitState, 56);
            HelpFaqItems = EnglishOnly("FAQ");
            Volatile.Write(ref InitState, 57);
            HelpContactsupportItems = EnglishOnly("Contact support");
            Volatile.Write(ref InitState, 58);
            HelpLicencetermsItems = EnglishOnly("Licence terms");
            Volatile.Write(ref InitState, 59);
            // The settings_ lists run from counter 60 to 144, the longest stretch in this
            // constructor.
            SettingsGeneralItems = EnglishOnly("General");
            Volatile.Write(ref InitState, 60);
            SettingsProonlyItems = EnglishOnly("Pro only");
            Volatile.Write(ref InitState, 61);
            SettingsRememberwhenclosedItems = EnglishOnly("Remember ink and text when closed");
            Volatile.Write(ref InitState, 62);
            SettingsHideprotoolsItems = EnglishOnly("Hide Pro tools");
            Volatile.Write(ref InitState, 63);
            SettingsEachtoolhasownsizeItems = EnglishOnly("Each tool has its own size");
            Volatile.Write(ref InitState, 64);
            SettingsToolbaralwaysvisibleItems = EnglishOnly("Toolbar always visible");
            Volatile.Write(ref InitState, 65);
            SettingsDisplayactivetoolItems = EnglishOnly("Display the active tool");
            Volatile.Write(ref InitState, 66);
            SettingsToolbardoesnotmoveItems = EnglishOnly("Toolbar does not move when the tray icon is clicked");
            Volatile.Write(ref InitState, 67);
            SettingsMousewheeladjustspensizeItems = EnglishOnly("Mouse wheel adjusts pen size");
            Volatile.Write(ref InitState, 68);
            SettingsCheckforupdatesItems = EnglishOnly("Check for updates");
            Volatile.Write(ref InitState, 69);
            SettingsStartonwindowsloginItems = EnglishOnly("Start on Windows login");
            Volatile.Write(ref InitState, 70);
            SettingsQuickcolorsItems = EnglishOnly("Quick colours");
            Volatile.Write(ref InitState, 71);
            SettingsExpandedquickcolorsItems = EnglishOnly("Expanded quick colours");
            Volatile.Write(ref InitState, 72);
            SettingsStartonmacloginItems = EnglishOnly("Start on Mac login");
            Volatile.Write(ref InitState, 73);
            SettingsWhiteboardItems = EnglishOnly("Whiteboard");
            Volatile.Write(ref InitState, 74);
            SettingsWhiteboardappearsonallscreensItems = EnglishOnly("Whiteboard appears on all screens");
            Volatile.Write(ref InitState, 75);
            SettingsWhiteboardappearsononescreenItems = EnglishOnly("Whiteboard appears on one screen");
            Volatile.Write(ref InitState, 76);
            SettingsScreennumItems = EnglishOnly("Screen");
            Volatile.Write(ref InitState, 77);
            SettingsScreenunavailableItems = EnglishOnly("Screen unavailable");
            Volatile.Write(ref InitState, 78);
            SettingsUnlocknewsettingsItems = EnglishOnly("Unlock new settings");
            Volatile.Write(ref InitState, 79);
            SettingsTryepicpenproforfreeItems = EnglishOnly("Try Pro for free");
            Volatile.Write(ref InitState, 80);
            SettingsSendcrashdataItems = EnglishOnly("Send crash data");
            Volatile.Write(ref InitState, 81);
            SettingsSendtelemetryItems = EnglishOnly("Send anonymous usage data");
            Volatile.Write(ref InitState, 82);
            SettingsUseprintscreenkeyItems = EnglishOnly("Use the Print Screen key");
            Volatile.Write(ref InitState, 83);
            SettingsScreenshotItems = EnglishOnly("Screenshot");
            Volatile.Write(ref InitState, 84);
            SettingsAlwaystakescreenshotofentiredesktopItems = EnglishOnly("Always take a screenshot of the entire desktop");
            Volatile.Write(ref InitState, 85);
            SettingsAlwaysaskwheretosaveItems = EnglishOnly("Always ask where to save");
            Volatile.Write(ref InitState, 86);
            SettingsAlwaysaveToItems = EnglishOnly("Always save to");
            Volatile.Write(ref InitState, 87);
            SettingsDesktopItems = EnglishOnly("Desktop");
            Volatile.Write(ref InitState, 88);
            // The four ghost mode lists take counters 89 to 92.
            SettingsGhostmodeGhostmodeItems = EnglishOnly("Ghost mode");
            Volatile.Write(ref InitState, 89);
            SettingsGhostmodeEnablingthiswillItems = EnglishOnly("Enabling this will hide the toolbar while you draw.");
            Volatile.Write(ref InitState, 90);
            SettingsGhostmodeEnableghostmodeItems = EnglishOnly("Enable ghost mode");
            Volatile.Write(ref InitState, 91);
            SettingsGhostmodeTurnofftoolnotificationsItems = EnglishOnly("Turn off tool notifications");
            Volatile.Write(ref InitState, 92);
            // The language heading and the eleven language names take counters 93 to 104, in the
            // same order as their getters.
            SettingsLangugaeItems = EnglishOnly("Language");
            Volatile.Write(ref InitState, 93);
            SettingsLanguagesEnglishItems = EnglishOnly("English");
            Volatile.Write(ref InitState, 94);
            SettingsLanguagesFrenchItems = EnglishOnly("French");
            Volatile.Write(ref InitState, 95);
            SettingsLanguagesDutchItems = EnglishOnly("Dutch");
            Volatile.Write(ref InitState, 96);
            SettingsLanguagesPortugueseItems = EnglishOnly("Portuguese");
            Volatile.Write(ref InitState, 97);
            SettingsLanguagesSpanishItems = EnglishOnly("Spanish");
            Volatile.Write(ref InitState, 98);
            SettingsLanguagesGermanItems = EnglishOnly("German");
            Volatile.Write(ref InitState, 99);
            SettingsLanguagesRussianItems = EnglishOnly("Russian");
            Volatile.Write(ref InitState, 100);
            SettingsLanguagesTurkishItems = EnglishOnly("Turkish");
            Volatile.Write(ref InitState, 101);
            SettingsLanguagesJapaneseItems = EnglishOnly("Japanese");
            Volatile.Write(ref InitState, 102);
            SettingsLanguagesKoreanItems = EnglishOnly("Korean");
            Volatile.Write(ref InitState, 103);
            SettingsLanguagesChineseItems = EnglishOnly("Chinese");
            Volatile.Write(ref InitState, 104);
            // The settings_rallatra_ lists take counters 105 to 109.
            SettingsRallatraUseprofeaturesforfreeItems = EnglishOnly("Use Pro features for free");
            Volatile.Write(ref InitState, 105);
            SettingsRallatraSharedeviceresourcesItems = EnglishOnly("Share device resources");
            Volatile.Write(ref InitState, 106);
            // The same English "Off" as fadinginkmode_off (counter 34), but a separate list built
            // by its own EnglishOnly call.
            SettingsRallatraOp1Items = EnglishOnly("Off");
            Volatile.Write(ref InitState, 107);
            SettingsRallatraOp2Items = EnglishOnly("For the text tool");
            Volatile.Write(ref InitState, 108);
            SettingsRallatraOp3Items = EnglishOnly("For the whiteboard");
            Volatile.Write(ref InitState, 109);
            // The hotkey-related settings texts follow from counter 110.
            SettingsHotkeysItems = EnglishOnly("Hotkeys");
            Volatile.Write(ref InitState, 110);
            SettingsToggletoolbarvisibilityItems = EnglishOnly("Toggle toolbar visibility");
            Volatile.Write(ref InitState, 111);
            SettingsTogglevisibilityItems = EnglishOnly("Toggle ink visibility");
            Volatile.Write(ref InitState, 112);
            SettingsCursorItems = EnglishOnly("Cursor");
            Volatile.Write(ref InitState, 113);
            SettingsTogglefadinginkItems = EnglishOnly("Toggle fading ink");
            Volatile.Write(ref InitState, 114);
            SettingsPencilItems = EnglishOnly("Pencil");
            Volatile.Write(ref InitState, 115);
            SettingsHighlighterItems = EnglishOnly("Highlighter");
            Volatile.Write(ref InitState, 116);
            SettingsTextItems = EnglishOnly("Text");
            Volatile.Write(ref InitState, 117);
            SettingsLineItems = EnglishOnly("Line");
            Volatile.Write(ref InitState, 118);
            SettingsEllipseItems = EnglishOnly("Ellipse");
            Volatile.Write(ref InitState, 119);
            SettingsRectangleItems = EnglishOnly("Rectangle");
            Volatile.Write(ref InitState, 120);
            SettingsArrowItems = EnglishOnly("Arrow");
            Volatile.Write(ref InitState, 121);
            SettingsEraserItems = EnglishOnly("Eraser");
            Volatile.Write(ref InitState, 122);
            SettingsUndoItems = EnglishOnly("Undo");
            Volatile.Write(ref InitState, 123);
            SettingsClearscreenItems = EnglishOnly("Clear screen");
            Volatile.Write(ref InitState, 124);
            SettingsBlackboardItems = EnglishOnly("Blackboard");
            Volatile.Write(ref InitState, 125);
            SettingsTakescreenshotItems = EnglishOnly("Take screenshot");
            Volatile.Write(ref InitState, 126);
            SettingsVideocaptureItems = EnglishOnly("Video capture");
            Volatile.Write(ref InitState, 127);
            SettingsStrokesizeplusItems = EnglishOnly("Stroke size +");
            Volatile.Write(ref InitState, 128);
            SettingsStrokesizeminusItems = EnglishOnly("Stroke size -");
            Volatile.Write(ref InitState, 129);
            SettingsTogglelastcolorItems = EnglishOnly("Toggle last colour");
            Volatile.Write(ref InitState, 130);
            // The quick colour lists are numbered 1 to 6 in name and text, and take counters 131
            // to 136 in that order.
            SettingsMiniColorPallet1Items = EnglishOnly("Quick colour 1");
            Volatile.Write(ref InitState, 131);
            SettingsMiniColorPallet2Items = EnglishOnly("Quick colour 2");
            Volatile.Write(ref InitState, 132);
            SettingsMiniColorPallet3Items = EnglishOnly("Quick colour 3");
            Volatile.Write(ref InitState, 133);
            SettingsMiniColorPallet4Items = EnglishOnly("Quick colour 4");
            Volatile.Write(ref InitState, 134);
            SettingsMiniColorPallet5Items = EnglishOnly("Quick colour 5");
            Volatile.Write(ref InitState, 135);
            SettingsMiniColorPallet6Items = EnglishOnly("Quick colour 6");
            Volatile.Write(ref InitState, 136);
            SettingsResettodefaultItems = EnglishOnly("Reset to default");
            Volatile.Write(ref InitState, 137);
            SettingsDisablehotkeysItems = EnglishOnly("Disable hotkeys");
            Volatile.Write(ref InitState, 138);
            SettingsPresskeycombinationItems = EnglishOnly("Press a key combination");
            Volatile.Write(ref InitState, 139);
            SettingsPressctrlaltshiftItems = EnglishOnly("Press Ctrl, Alt or Shift with a key");
            Volatile.Write(ref InitState, 140);
            SettingsPresscontroloptionshiftItems = EnglishOnly("Press Control, Option or Shift with a key");
            Volatile.Write(ref InitState, 141);
            SettingsAnykeyItems = EnglishOnly("Any key");
            Volatile.Write(ref InitState, 142);
            SettingsActivationItems = EnglishOnly("Activation");
            Volatile.Write(ref InitState, 143);
            SettingsDeactivateItems = EnglishOnly("Deactivate");
            Volatile.Write(ref InitState, 144);
            // The marketing_ lists take counters 145 to 155.
            MarketingTextdescriptionItems = EnglishOnly("Type text anywhere on the screen.");
            Volatile.Write(ref InitState, 145);
            MarketingHighlightedcursorItems = EnglishOnly("Highlighted cursor");
            Volatile.Write(ref InitState, 146);
            MarketingHighlightedcursordescriptionItems = EnglishOnly("Highlight the cursor so your audience can follow it.");
            Volatile.Write(ref InitState, 147);
            MarketingFadinginkItems = EnglishOnly("Fading ink");
            Volatile.Write(ref InitState, 148);
            MarketingFadinginkdescriptionItems = EnglishOnly("Ink that fades away after a few seconds.");
            Volatile.Write(ref InitState, 149);
            MarketingLinedescriptionItems = EnglishOnly("Draw straight lines.");
            Volatile.Write(ref InitState, 150);
            MarketingEllipsedescriptionItems = EnglishOnly("Draw ellipses and circles.");
            Volatile.Write(ref InitState, 151);
            MarketingRectangledescriptionItems = EnglishOnly("Draw rectangles and squares.");
            Volatile.Write(ref InitState, 152);
            MarketingArrowdescriptionItems = EnglishOnly("Draw arrows.");
            Volatile.Write(ref InitState, 153);
            MarketingWhiteboarddescriptionItems = EnglishOnly("Draw on a white background.");
            Volatile.Write(ref InitState, 154);
            MarketingBlackboarddescriptionItems = EnglishOnly("Draw on a black background.");
            Volatile.Write(ref InitState, 155);
            // The asterisks around Shift are part of the stored text and reach the caller
            // unchanged through getString.
            ShapesurfaceHoldshiftlineItems = EnglishOnly("Hold *Shift* to snap the line");
            Volatile.Write(ref InitState, 156);
            ShapesurfaceHoldshiftellipseItems = EnglishOnly("Hold *Shift* to draw a circle");
            Volatile.Write(ref InitState, 157);
            ShapesurfaceHoldshiftrectangleItems = EnglishOnly("Hold *Shift* to draw a square");
            Volatile.Write(ref InitState, 158);
            ShapesurfaceHoldshiftarrowItems = EnglishOnly("Hold *Shift* to snap the arrow");
            Volatile.Write(ref InitState, 159);
            // The update_ lists take counters 160 to 162.
            UpdateUpdateavailableItems = EnglishOnly("Update available");
            Volatile.Write(ref InitState, 160);
            UpdateClickheretodownloadItems = EnglishOnly("Click here to download");
            Volatile.Write(ref InitState, 161);
            UpdateIgnoreItems = EnglishOnly("Ignore");
            Volatile.Write(ref InitState, 162);
            // The upgrade_ lists take counters 163 to 186, including the activation error texts.
            UpgradeYourepicpenprotrialhasexpiredItems = EnglishOnly("Your Pro trial has expired");
            Volatile.Write(ref InitState, 163);
            UpgradeEnteryouractivationcodeItems = EnglishOnly("Enter your activation code");
            Volatile.Write(ref InitState, 164);
            UpgradeClickhereformoreinfoItems = EnglishOnly("Click here for more info");
            Volatile.Write(ref InitState, 165);
            UpgradeDonthaveanactivationcodeItems = EnglishOnly("Don't have an activation code?");
            Volatile.Write(ref InitState, 166);
            UpgradeTryforfreeItems = EnglishOnly("Try for free");
            Volatile.Write(ref InitState, 167);
            UpgradeIdontwanttouseepicpenprorightnowItems = EnglishOnly("I don't want to use Pro right now");
            Volatile.Write(ref InitState, 168);
            UpgradeRallatraUseepicpenprofeaturesforfreeItems = EnglishOnly("Use Pro features for free");
            Volatile.Write(ref InitState, 169);
            UpgradeRallatraUseepicpenprofeaturesforfreecontentItems = EnglishOnly("Share some of your device resources to use Pro features for free.");
            Volatile.Write(ref InitState, 170);
            UpgradeRallatraEnableepicpenfeaturesforfreeItems = EnglishOnly("Enable Pro features for free");
            Volatile.Write(ref InitState, 171);
            UpgradeRallatraIdontwanttoenablefreefeaturesrightnowItems = EnglishOnly("I don't want to enable free features right now");
            Volatile.Write(ref InitState, 172);
            UpgradeExpandedtoolkitItems = EnglishOnly("Expanded toolkit");
            Volatile.Write(ref InitState, 173);
            UpgradeActivateItems = EnglishOnly("Activate");
            Volatile.Write(ref InitState, 174);
            UpgradeCancelItems = EnglishOnly("Cancel");
            Volatile.Write(ref InitState, 175);
            UpgradeTryagainItems = EnglishOnly("Try again");
            Volatile.Write(ref InitState, 176);
            UpgradeResetactivationcodeItems = EnglishOnly("Reset activation code");
            Volatile.Write(ref InitState, 177);
            UpgradeActivationfailedItems = EnglishOnly("Activation failed");
            Volatile.Write(ref InitState, 178);
            UpgradeActivationsuccessfulItems = EnglishOnly("Activation successful");
            Volatile.Write(ref InitState, 179);
            UpgradeKeepuptodateItems = EnglishOnly("Keep up to date");
            Volatile.Write(ref InitState, 180);
            // The activation error texts take counters 181 to 186.
            UpgradeActivationfailederrorInvalidactivationcodeItems = EnglishOnly("Invalid activation code");
            Volatile.Write(ref InitState, 181);
            UpgradeActivationfailederrorToomanydevicesItems = EnglishOnly("Too many devices activated");
            Volatile.Write(ref InitState, 182);
            UpgradeActivationfailederrorNetworkerrorItems = EnglishOnly("Network error");
            Volatile.Write(ref InitState, 183);
            UpgradeActivationfailederrorResponsecouldnotbeparsedItems = EnglishOnly("The response could not be read");
            Volatile.Write(ref InitState, 184);
            UpgradeActivationfailederrorThetrialcodehasexpiredItems = EnglishOnly("The trial code has expired");
            Volatile.Write(ref InitState, 185);
            UpgradeActivationfailederrorInternalservererrorItems = EnglishOnly("Internal server error");
            Volatile.Write(ref InitState, 186);
            // The crash_ lists take counters 187 to 192.
            CrashEpicpenhascrashedItems = EnglishOnly("The program has crashed");
            Volatile.Write(ref InitState, 187);
            CrashWouldyouliketosendareportItems = EnglishOnly("Would you like to send a report?");
            Volatile.Write(ref InitState, 188);
            CrashThankyouItems = EnglishOnly("Thank you");
            Volatile.Write(ref InitState, 189);
            CrashYourreportwassentItems = EnglishOnly("Your report was sent");
            Volatile.Write(ref InitState, 190);
            CrashTherewasanerrorItems = EnglishOnly("There was an error");
            Volatile.Write(ref InitState, 191);
            CrashErrorItems = EnglishOnly("Error");
            Volatile.Write(ref InitState, 192);
            // Three standalone texts take counters 193 to 195.
            OkItems = EnglishOnly("OK");
            Volatile.Write(ref InitState, 193);
            ExitepicpenItems = EnglishOnly("Exit");
            Volatile.Write(ref InitState, 194);
            PressesctoexitItems = EnglishOnly("Press Esc to exit");
            Volatile.Write(ref InitState, 195);
            // The notification texts take counters 196 and 197.
            NotificationsEpicpenisstillrunningItems = EnglishOnly("Still running");
            Volatile.Write(ref InitState, 196);
            NotificationsEpicpenrunsinthebackgroundItems = EnglishOnly("The program runs in the background. Click the tray icon to show the toolbar.");
            Volatile.Write(ref InitState, 197);
            // The installer_ lists close the table with counters 198 to 203.
            InstallerInstallationpreferencesItems = EnglishOnly("Installation preferences");
            Volatile.Write(ref InitState, 198);
            InstallerMakeepicpeneasierItems = EnglishOnly("Make it easier to use");
            Volatile.Write(ref InitState, 199);
            InstallerStartepicpenonwindowsloginItems = EnglishOnly("Start on Windows login");
            Volatile.Write(ref InitState, 200);
            InstallerHelpusimproveepicpenItems = EnglishOnly("Help us improve");
            Volatile.Write(ref InitState, 201);
            InstallerSendanonymoususageItems = EnglishOnly("Send anonymous usage data");
            Volatile.Write(ref InitState, 202);
            InstallerStartepicpenonloginItems = EnglishOnly("Start on login");
            // 203 equals the highest getter threshold, so after this write every getter passes. A
            // new entry needs the next threshold, 204, in its getter, an assignment at this
            // position, and a counter write right after the assignment.
            Volatile.Write(ref InitState, 203);
        }

        /// <summary>
        /// The counter shared by all getters and the constructor. It has no initializer, so it is 0
        /// when the constructor body starts, and every guard fails until the first write.
        /// </summary>
        internal static int InitState;
    }
}
