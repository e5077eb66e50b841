/*
 * Function objects behind a settings side window: they bind content heights, push layout sizes,
 * track pressed keys and fill in hotkey prompt text. SettingsRowsBinder, HeightSubjectBinder and
 * ContentHeightSplitter form a curried chain: rows are applied first, then a height subject, then
 * a list of content/height pairs, and each stage wraps whatever the stage before returned.
 * PressedKeysUpdater logs and publishes each (up, down) key report after filtering it through the
 * window's isValidHotKey. ValidKeyComboEmitter turns a published pair into a combo event. Every
 * Unit-returning Invoke returns null, the value that stands for F# unit.
 */
#pragma warning disable CS8632

using CrossPlatformUI;
using EpicPenCommonUtils;
using SideWindows;
using ViewModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using UIStrings;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using System.Reactive.Subjects;

namespace ButtonBindings {
  internal static partial class ButtonBindingHelpers {
    /// <summary>
    /// Last stage of the curried chain: it holds the function built by the earlier stages and
    /// forwards each content/height list to it unchanged, returning its (observable, list) pair.
    /// </summary>
    [Serializable]
    internal sealed class ContentHeightSplitter<NativeBitmapImage, Key> : FSharpFunc<FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>, Tuple<IObservable<double>, FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>>> {
      /// <summary>
      /// The function the inner binder returned once the height subject was applied to it.
      /// </summary>
      public FSharpFunc<FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>, Tuple<IObservable<double>, FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>>> heightStep;
      internal ContentHeightSplitter(FSharpFunc<FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>, Tuple<IObservable<double>, FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>>> heightStep) => this.heightStep = heightStep;
      public override Tuple<IObservable<double>, FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>> Invoke(FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>> arg20) => this.heightStep.Invoke(arg20);
    }
                            
    /// <summary>
    /// Middle stage: it takes the height subject, applies it to the inner binder, and wraps the
    /// resulting function in a ContentHeightSplitter.
    /// </summary>
    [Serializable]
    internal sealed class HeightSubjectBinder<NativeBitmapImage, Key> : FSharpFunc<BehaviorSubject<double>, FSharpFunc<FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>, Tuple<IObservable<double>, FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>>>> {
      public FSharpFunc<IObservable<double>, FSharpFunc<FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>, Tuple<IObservable<double>, FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>>>> innerBinder;
      internal HeightSubjectBinder(FSharpFunc<IObservable<double>, FSharpFunc<FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>, Tuple<IObservable<double>, FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>>>> innerBinder) => this.innerBinder = innerBinder;
      public override FSharpFunc<FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>, Tuple<IObservable<double>, FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>>> Invoke(BehaviorSubject<double> arg10) {
        // The cast only widens the type, because BehaviorSubject<double> implements
        // IObservable<double>. The inner binder sees the subject's current value and its later
        // values, and it cannot call OnNext on it through this type.
        FSharpFunc<FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>, Tuple<IObservable<double>, FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>>> heightStep = this.innerBinder.Invoke((IObservable<double>) arg10);
        return new ContentHeightSplitter<NativeBitmapImage, Key>(heightStep);
      }
    }

    /// <summary>
    /// First stage: it applies the list of (row, flag) pairs to the wrapped binder, then hands the
    /// remaining function to a HeightSubjectBinder so the height subject can be supplied next.
    /// </summary>
    [Serializable]
    internal sealed class SettingsRowsBinder<NativeBitmapImage, Key> : FSharpFunc<FSharpList<Tuple<SettingsWindowRow<Key>, bool>>, FSharpFunc<BehaviorSubject<double>, FSharpFunc<FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>, Tuple<IObservable<double>, FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>>>>> {
      public FSharpFunc<FSharpList<Tuple<SettingsWindowRow<Key>, bool>>, FSharpFunc<IObservable<double>, FSharpFunc<FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>, Tuple<IObservable<double>, FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>>>>> rowsBinder;
      internal SettingsRowsBinder(FSharpFunc<FSharpList<Tuple<SettingsWindowRow<Key>, bool>>, FSharpFunc<IObservable<double>, FSharpFunc<FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>, Tuple<IObservable<double>, FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>>>>> rowsBinder) => this.rowsBinder = rowsBinder;
      public override FSharpFunc<BehaviorSubject<double>, FSharpFunc<FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>, Tuple<IObservable<double>, FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>>>> Invoke(FSharpList<Tuple<SettingsWindowRow<Key>, bool>> arg00) {
        FSharpFunc<IObservable<double>, FSharpFunc<FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>, Tuple<IObservable<double>, FSharpList<Tuple<Content<Key, NativeBitmapImage>, IObservable<double>>>>>> innerBinder = this.rowsBinder.Invoke(arg00);
        return new HeightSubjectBinder<NativeBitmapImage, Key>(innerBinder);
      }
    }

    /// <summary>
    /// Creates a BehaviorSubject seeded with the given double, so each new subscriber gets that
    /// value at once. For example, Invoke(0.0) gives a subject whose first emitted value is 0.0.
    /// </summary>
    [Serializable]
    internal sealed class SubjectFactory : FSharpFunc<double, BehaviorSubject<double>> {
      /// <summary>
      /// The factory captures nothing, so one shared instance serves every caller.
      /// </summary>
      internal static readonly SubjectFactory Instance = new SubjectFactory();
      internal SubjectFactory() { }
      public override BehaviorSubject<double> Invoke(double arg00) => new BehaviorSubject<double>(arg00);
    }

    [Serializable]
    internal sealed class GridHeightUpdater<NativeBitmapImage, Key> : FSharpFunc<double, Unit> {
      public SettingsSideWindow<NativeBitmapImage, Key> @this;
      public override Unit Invoke(double h) {
        this.@this.getContainer.Invoke("standardGeneralGrid").height.OnNext(FSharpOption<double>.Some(h));
        // The parent is always 24 taller than the grid. For example, h = 300 sets the grid to 300
        // and the parent to 324.
        this.@this.getContainer.Invoke("standardGeneralGridParent").height.OnNext(FSharpOption<double>.Some(h + 24));
        return null;
      }
    }

    /// <summary>
    /// Writes the given offset as the second of the four margin values and sets the other three to
    /// 0. For example, off = 12 pushes (0, 12, 0, 0).
    /// </summary>
    [Serializable]
    internal sealed class MarginUpdater : FSharpFunc<double, Unit> {
      public Container<object, object> container;
      internal MarginUpdater(Container<object, object> container) => this.container = container;
      public override Unit Invoke(double off) {
        this.container.margin.OnNext(new Tuple<double, double, double, double>(0, off, 0, 0));
        return null;
      }
    }

    /// <summary>
    /// Accepts an (up, down) key-list pair and does nothing with it, for places that need a key
    /// handler but no reaction.
    /// </summary>
    [Serializable]
    internal sealed class NoOpKeyHandler<Key> : FSharpFunc<Tuple<FSharpList<Key>, FSharpList<Key>>, Unit> {
      internal static readonly NoOpKeyHandler<Key> Instance = new NoOpKeyHandler<Key>();
      internal NoOpKeyHandler() { }
      public override Unit Invoke(Tuple<FSharpList<Key>, FSharpList<Key>> keys) => null;
    }

    /// <summary>
    /// Turns a key into text through ToString. A null reference key throws here.
    /// </summary>
    [Serializable]
    internal sealed class KeyToStringMapper<Key> : FSharpFunc<Key, string> {
      internal static readonly KeyToStringMapper<Key> Instance = new KeyToStringMapper<Key>();
      internal KeyToStringMapper() { }
      public override string Invoke(Key k) => k.ToString();
    }

    /// <summary>
    /// Maps a key array to strings lazily through SeqModule.Map, so the mapping runs only when the
    /// sequence is enumerated, here by String.Join.
    /// </summary>
    [Serializable]
    internal sealed class KeyArrayToStrings<Key> : FSharpFunc<Key[], IEnumerable<string>> {
      public FSharpFunc<Key, string> mapping;
      internal KeyArrayToStrings(FSharpFunc<Key, string> mapping) => this.mapping = mapping;
      public override IEnumerable<string> Invoke(Key[] source) => SeqModule.Map<Key, string>(this.mapping, source);
    }

    /// <summary>
    /// Asks the captured window whether a key counts as a valid hotkey.
    /// </summary>
    [Serializable]
    internal sealed class HotKeyValidityPredicate<NativeBitmapImage, Key> : FSharpFunc<Key, bool> {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public SettingsSideWindow<NativeBitmapImage, Key> window;
      internal HotKeyValidityPredicate(SettingsSideWindow<NativeBitmapImage, Key> window) => this.window = window;
      public override bool Invoke(Key key) => this.window.isValidHotKey(key);
    }

    /// <summary>
    /// Filters a key array lazily with the captured predicate.
    /// </summary>
    [Serializable]
    internal sealed class KeyArrayFilter<Key> : FSharpFunc<Key[], IEnumerable<Key>> {
      public FSharpFunc<Key, bool> predicate;
      internal KeyArrayFilter(FSharpFunc<Key, bool> predicate) => this.predicate = predicate;
      public override IEnumerable<Key> Invoke(Key[] source) => SeqModule.Filter<Key>(this.predicate, source);
    }

    [Serializable]
    internal sealed class KeyStringifier<Key> : FSharpFunc<Key, string> {
      internal static readonly KeyStringifier<Key> Instance = new KeyStringifier<Key>();
      internal KeyStringifier() { }
      public override string Invoke(Key k) => k.ToString();
    }

    /// <summary>
    /// Same test as HotKeyValidityPredicate, but this copy serves the published key list rather
    /// than the log line.
    /// </summary>
    [Serializable]
    internal sealed class HotKeyValidityFilter<NativeBitmapImage, Key> : FSharpFunc<Key, bool> {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public SettingsSideWindow<NativeBitmapImage, Key> window;
      internal HotKeyValidityFilter(SettingsSideWindow<NativeBitmapImage, Key> window) => this.window = window;
      public override bool Invoke(Key key) => this.window.isValidHotKey(key);
    }

    /// <summary>
    /// Lazy filter for the published down keys. Each enumeration calls isValidHotKey again.
    /// </summary>
    [Serializable]
    internal sealed class KeyArrayValidityFilter<Key> : FSharpFunc<Key[], IEnumerable<Key>> {
      public FSharpFunc<Key, bool> predicate;
      internal KeyArrayValidityFilter(FSharpFunc<Key, bool> predicate) => this.predicate = predicate;
      public override IEnumerable<Key> Invoke(Key[] source) => SeqModule.Filter<Key>(this.predicate, source);
    }

    /// <summary>
    /// Handles one (up, down) report of key arrays: it traces both sides, then publishes them to
    /// pressedKeys as F# lists. Both fields must be set before Invoke is called.
    /// </summary>
    [Serializable]
    internal sealed class PressedKeysUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<Key[], Key[]>, Unit> {
      public SettingsSideWindow<NativeBitmapImage, Key> @this;
      public BehaviorSubject<Tuple<FSharpList<Key>, FSharpList<Key>>> pressedKeys;
      public override Unit Invoke(Tuple<Key[], Key[]> tupledArg) {
        // (up, down)
        Key[] up = tupledArg.Item1;
        Key[] down = tupledArg.Item2;
        // The log shows up keys unfiltered and down keys only after the validity filter, with
        // duplicates kept. For example, up [Ctrl] and down [K, K, Q] with Q invalid logs "Ctrl --
        // K,K".
        Utils.trace<string>("pars.window.pressedKeys: " + String.Join(",", 
                    new KeyArrayToStrings<Key>(KeyToStringMapper<Key>.Instance).Invoke(up)) + " -- " + String.Join(",",
          SeqModule.Map<Key, string>(KeyStringifier<Key>.Instance, new KeyArrayFilter<Key>(new HotKeyValidityPredicate<NativeBitmapImage, Key>(this.@this)).Invoke(down))));

        // Up keys are published as given, duplicates included. Down keys are filtered, then
        // Distinct keeps the first occurrence of each key in order. The example above publishes
        // ([Ctrl], [K]), and an empty down array publishes an empty second list.
        this.pressedKeys.OnNext(new Tuple<FSharpList<Key>, FSharpList<Key>>(ListModule.OfArray<Key>(up), SeqModule.ToList<Key>(SeqModule.Distinct<Key>(new KeyArrayValidityFilter<Key>(new HotKeyValidityFilter<NativeBitmapImage, Key>(this.@this)).Invoke(down)))));

        return null;
      }
    }

    /// <summary>
    /// Reacts to a published (modifiers, hotkeys) pair by raising a combo event.
    /// </summary>
    [Serializable]
    internal sealed class ValidKeyComboEmitter<Key> : FSharpFunc<Tuple<FSharpList<Key>, FSharpList<Key>>, Unit> {
      public Subject<Tuple<FSharpList<Key>, Key>> validKeyComboPressed;
      internal ValidKeyComboEmitter(Subject<Tuple<FSharpList<Key>, Key>> validKeyComboPressed) => this.validKeyComboPressed = validKeyComboPressed;
      public override Unit Invoke(Tuple<FSharpList<Key>, FSharpList<Key>> tupledArg) {
        FSharpList<Key> mods = tupledArg.Item1;
        FSharpList<Key> hotkeys = tupledArg.Item2;

        // Both lists must be non-empty and only the first hotkey is used: ([Ctrl], [K, M]) emits
        // (Ctrl, K), while ([], [K]) or ([Ctrl], []) emits nothing.
        if (mods.Length > 0 && hotkeys.Length > 0) {
          this.validKeyComboPressed.OnNext(new Tuple<FSharpList<Key>, Key>(mods, hotkeys[0]));
          return null;
        }

        return null;
      }
    }

    /// <summary>
    /// Fills three prompt text blocks using getStr, which picks one string from a list of (Lang,
    /// string) pairs.
    /// </summary>
    [Serializable]
    internal sealed class PressHintTextUpdater<NativeBitmapImage, Key> : FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Unit> {
      public SettingsSideWindow<NativeBitmapImage, Key> @this;
      public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getStr) {
        // A Tag of 1 on pars.akn selects settings_presscontroloptionshift, and any other tag
        // selects settings_pressctrlaltshift.
        this.@this.getTextBlock("pressModKeyTextBlock").text.OnNext(getStr.Invoke(this.@this.pars.akn.Tag == 1 ? UIStrings.Strings.settings_presscontroloptionshift : UIStrings.Strings.settings_pressctrlaltshift));
        this.@this.getTextBlock("pressKeyCombinationTextBlock").text.OnNext(getStr.Invoke(UIStrings.Strings.settings_presskeycombination));
        this.@this.getTextBlock("setHotkeyOkayButtonTextblock").text.OnNext(getStr.Invoke(UIStrings.Strings.ok));
        return null;
      }
    }

    /// <summary>
    /// Pushes false into showPressKeyCombo each time it runs, whatever unit value it gets.
    /// </summary>
    [Serializable]
    internal sealed class HidePressKeyComboAction : FSharpFunc<Unit, Unit> {
      public BehaviorSubject<bool> showPressKeyCombo;
      internal HidePressKeyComboAction(BehaviorSubject<bool> showPressKeyCombo) => this.showPressKeyCombo = showPressKeyCombo;
      public override Unit Invoke(Unit unitVar0) {
        this.showPressKeyCombo.OnNext(false);
        return null;
      }
    }

    /// <summary>
    /// Maps the show flag to an optional prompt state built from the captured name strings, hotkey
    /// subject and show subject.
    /// </summary>
    [Serializable]
    internal sealed class HotkeyStateSelector<Key> : FSharpFunc<bool, FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>> {
      public BehaviorSubject<bool> showPressKeyCombo;
      public FSharpList<Tuple<Lang, string>> nameString;
      public BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotkey;
      internal HotkeyStateSelector(BehaviorSubject<bool> showPressKeyCombo, FSharpList<Tuple<Lang, string>> nameString, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>> hotkey) {
        this.showPressKeyCombo = showPressKeyCombo;
        this.nameString = nameString;
        this.hotkey = hotkey;
      }
      /// <summary>
      /// True yields Some(nameString, hotkey, an action that pushes false into showPressKeyCombo).
      /// False yields null, the value F# uses for None, so subscribers must treat null as no
      /// prompt.
      /// </summary>
      public override FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>> Invoke(bool _arg6) => _arg6 ? FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>.Some(new Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>(this.nameString, this.hotkey, new HidePressKeyComboAction(this.showPressKeyCombo))) : null;
    }

    [Serializable]
    internal sealed partial class HotkeyStateMapper<Key> : FSharpFunc<Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<Lang, string>>, FSharpList<Lang>, BehaviorSubject<bool>>, IObservable<FSharpOption<Tuple<FSharpList<Tuple<Lang, string>>, BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, FSharpFunc<Unit, Unit>>>>> {
      /// <summary>
      /// Takes no arguments and sets no fields.
      /// </summary>
      [DebuggerNonUserCode]
      internal HotkeyStateMapper() { }
    }            
  }
}
