/*
 * Gives SettingsWindowRow static constructors that pass their arguments on to settingsWindowRow.
 * The description and checkbox constructors unpack three parameter objects into positional
 * arguments; NewHotkey and newTop forward their own arguments in the same order.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using System.Reactive.Subjects;
using ViewModel;

namespace SideWindows
{            
    public partial class SettingsWindowRow<Key>
    {
        /// <summary>
        /// Passes creation fields (currText, langs, changedLang), then content fields, then
        /// description, with name placed last.
        /// </summary>
        public static SettingsWindowRow<Key> 
        newDescriptionRow(SettingsRowCreationParams<Key> creationParams, SettingsRowContentParams<Key> 
        contentParams, SettingsRowDescParams descParams) =>
        settingsWindowRow.newDescriptionRow(
            creationParams.currText,
            creationParams.langs, 
            creationParams.changedLang,
            contentParams.abs1 , 
            contentParams.abs2, 
            contentParams.sideWindowo,
            contentParams.sideWindowIsOpen,
            contentParams.changedText,
            descParams.description,
            contentParams.name);

        public static SettingsWindowRow<Key> 
        NewHotkey(BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotkeyIn, FSharpOption<BehaviorSubject<bool>> paused, FSharpList<Tuple<ViewModel.Lang, string>> settings_hotkey, FSharpList<Lang> langList, BehaviorSubject<bool> changedLang) => 
        settingsWindowRow.newHotkey(hotkeyIn, paused, settings_hotkey, langList, changedLang);

        /// <summary>
        /// Here name comes before checkbox, unlike newDescriptionRow, where description comes
        /// before name; the forwarded order must match settingsWindowRow.newCheckbox.
        /// </summary>
        public static SettingsWindowRow<Key>
        newCheckbox(SettingsRowCreationParams<Key> creationParams, SettingsRowContentParams<Key> contentParams, SettingsRowCheckBoxParams checkBoxParams) =>
         settingsWindowRow.newCheckbox(
            creationParams.currText,
            creationParams.langs, 
            creationParams.changedLang,
            contentParams.abs1 , 
            contentParams.abs2, 
            contentParams.sideWindowo,
            contentParams.sideWindowIsOpen,
            contentParams.changedText,
            contentParams.name,
            checkBoxParams.checkbox);


        /// <summary>
        /// NativeBitmapImage is a parameter of this method alone, since the class is generic only
        /// over Key.
        /// </summary>
        public static SettingsWindowRow<Key> 
        newTop<NativeBitmapImage>(double widthIn, FSharpList<Lang> langList, BehaviorSubject<Lang> currLangIn, NativeBitmapImage backArrow, BehaviorSubject<bool> changedLang, BehaviorSubject<bool> isSettingsOpen) =>
        settingsWindowRow.newTop(widthIn, langList, currLangIn, backArrow, changedLang, isSettingsOpen);

    }

}
