/*
 * Builds the settings panel from SettingsWindow.xaml and wires it to a SettingsViewModel through
 * Rx subscriptions. It returns a SettingsWindowController holding the window, a reset function and
 * a dispose function. On first load it binds two checkboxes, the reset button and ten hotkey
 * grids, each grid showing the text of its own hotkey subject. Key events anywhere in the window
 * feed settingsPressed, a BehaviorSubject of held modifiers and recorded keys, and any state with
 * at least one modifier and one key is pushed as a combo tuple into validKeyComboPressed. Clicking
 * a hotkey grid opens an animated prompt that waits for one combo, writes it into that grid's
 * subject and closes; keyListenerDisp holds the single active listener that show and hide share.
 */
using System;
using System.Diagnostics;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using FsXaml;
using FSharp.Control.Reactive;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;
using Microsoft.FSharp.Collections;
using static UIUtils;

public static partial class SettingsWindow
{
    /// <summary>
    /// Typed access to elements named in SettingsWindow.xaml. Each property looks its element up by
    /// name through Accessor.GetChild on every read and casts it, so changing an element's type in
    /// the XAML makes that cast throw on access.
    /// </summary>
    public sealed class SettingsWindowXaml : XamlContainer
    {
        /// <summary>
        /// Loads the layout from the SettingsWindow.xaml resource; createSettingsWindow uses this
        /// form.
        /// </summary>
        public SettingsWindowXaml() : base((FrameworkElement)null, "SettingsWindow.xaml")
        {
        }

        /// <summary>
        /// Wraps an element that already exists instead of loading the XAML file, which is why the
        /// resource name is empty.
        /// </summary>
        public SettingsWindowXaml(FrameworkElement existingElement) : base(existingElement, "")
        {
        }

        [TypeProviderXmlDoc("Gets the rootGrid element")]
        // SettingsWindow.xaml Line: 10 Column: 6
        public System.Windows.Controls.Grid rootGrid => (System.Windows.Controls.Grid)Accessor.GetChild("rootGrid");

        [TypeProviderXmlDoc("Gets the alignmentGrid element")]
        // SettingsWindow.xaml Line: 11 Column: 10
        public System.Windows.Controls.StackPanel alignmentGrid => (System.Windows.Controls.StackPanel)Accessor.GetChild("alignmentGrid");

        [TypeProviderXmlDoc("Gets the headerGrid element")]
        // SettingsWindow.xaml Line: 15 Column: 14
        public System.Windows.Controls.Grid headerGrid => (System.Windows.Controls.Grid)Accessor.GetChild("headerGrid");

        [TypeProviderXmlDoc("Gets the generalGrid element")]
        // SettingsWindow.xaml Line: 19 Column: 18
        public System.Windows.Controls.Grid generalGrid => (System.Windows.Controls.Grid)Accessor.GetChild("generalGrid");

        [TypeProviderXmlDoc("Gets the rememberWhenClosedTextbox element")]
        // SettingsWindow.xaml Line: 21 Column: 22
        public System.Windows.Controls.TextBlock rememberWhenClosedTextbox => (System.Windows.Controls.TextBlock)Accessor.GetChild("rememberWhenClosedTextbox");

        /// <summary>
        /// The checkbox is a plain Grid; createSettingsWindow passes it, together with
        /// rememberWhenClosedTextbox, to UIUtils.createCheckBox.
        /// </summary>
        [TypeProviderXmlDoc("Gets the rememberWhenClosedCheckbox element")]
        // SettingsWindow.xaml Line: 22 Column: 22
        public System.Windows.Controls.Grid rememberWhenClosedCheckbox => (System.Windows.Controls.Grid)Accessor.GetChild("rememberWhenClosedCheckbox");

        [TypeProviderXmlDoc("Gets the hotkeyGrid element")]
        // SettingsWindow.xaml Line: 31 Column: 18
        public System.Windows.Controls.Grid hotkeyGrid => (System.Windows.Controls.Grid)Accessor.GetChild("hotkeyGrid");

        [TypeProviderXmlDoc("Gets the inkVisibleHotkeyGrid element")]
        // SettingsWindow.xaml Line: 38 Column: 38
        public System.Windows.Controls.Grid inkVisibleHotkeyGrid => (System.Windows.Controls.Grid)Accessor.GetChild("inkVisibleHotkeyGrid");

        [TypeProviderXmlDoc("Gets the cursorHotkeyGrid element")]
        // SettingsWindow.xaml Line: 44 Column: 38
        public System.Windows.Controls.Grid cursorHotkeyGrid => (System.Windows.Controls.Grid)Accessor.GetChild("cursorHotkeyGrid");

        [TypeProviderXmlDoc("Gets the pencilHotkeyGrid element")]
        // SettingsWindow.xaml Line: 50 Column: 38
        public System.Windows.Controls.Grid pencilHotkeyGrid => (System.Windows.Controls.Grid)Accessor.GetChild("pencilHotkeyGrid");

        [TypeProviderXmlDoc("Gets the highlighterHotkeyGrid element")]
        // SettingsWindow.xaml Line: 56 Column: 38
        public System.Windows.Controls.Grid highlighterHotkeyGrid => (System.Windows.Controls.Grid)Accessor.GetChild("highlighterHotkeyGrid");

        [TypeProviderXmlDoc("Gets the eraserHotkeyGrid element")]
        // SettingsWindow.xaml Line: 62 Column: 38
        public System.Windows.Controls.Grid eraserHotkeyGrid => (System.Windows.Controls.Grid)Accessor.GetChild("eraserHotkeyGrid");

        [TypeProviderXmlDoc("Gets the undoHotkeyGrid element")]
        // SettingsWindow.xaml Line: 70 Column: 38
        public System.Windows.Controls.Grid undoHotkeyGrid => (System.Windows.Controls.Grid)Accessor.GetChild("undoHotkeyGrid");

        [TypeProviderXmlDoc("Gets the clearScreenHotkeyGrid element")]
        // SettingsWindow.xaml Line: 76 Column: 38
        public System.Windows.Controls.Grid clearScreenHotkeyGrid => (System.Windows.Controls.Grid)Accessor.GetChild("clearScreenHotkeyGrid");

        [TypeProviderXmlDoc("Gets the screenshotHotkeyGrid element")]
        // SettingsWindow.xaml Line: 82 Column: 38
        public System.Windows.Controls.Grid screenshotHotkeyGrid => (System.Windows.Controls.Grid)Accessor.GetChild("screenshotHotkeyGrid");

        [TypeProviderXmlDoc("Gets the strokeSizePlusHotkeyGrid element")]
        // SettingsWindow.xaml Line: 88 Column: 38
        public System.Windows.Controls.Grid strokeSizePlusHotkeyGrid => (System.Windows.Controls.Grid)Accessor.GetChild("strokeSizePlusHotkeyGrid");

        [TypeProviderXmlDoc("Gets the strokeSizeMinusHotkeyGrid element")]
        // SettingsWindow.xaml Line: 94 Column: 38
        public System.Windows.Controls.Grid strokeSizeMinusHotkeyGrid => (System.Windows.Controls.Grid)Accessor.GetChild("strokeSizeMinusHotkeyGrid");

        /// <summary>
        /// A Grid used as a button. createSettingsWindow casts its first child to TextBlock and
        /// recolours it, so that child must stay first.
        /// </summary>
        [TypeProviderXmlDoc("Gets the resetToDefaultButton element")]
        // SettingsWindow.xaml Line: 101 Column: 30
        public System.Windows.Controls.Grid resetToDefaultButton => (System.Windows.Controls.Grid)Accessor.GetChild("resetToDefaultButton");

        [TypeProviderXmlDoc("Gets the disableHotkeysTextBlock element")]
        // SettingsWindow.xaml Line: 104 Column: 30
        public System.Windows.Controls.TextBlock disableHotkeysTextBlock => (System.Windows.Controls.TextBlock)Accessor.GetChild("disableHotkeysTextBlock");

        [TypeProviderXmlDoc("Gets the disableHotkeysCheckbox element")]
        // SettingsWindow.xaml Line: 105 Column: 30
        public System.Windows.Controls.Grid disableHotkeysCheckbox => (System.Windows.Controls.Grid)Accessor.GetChild("disableHotkeysCheckbox");

        /// <summary>
        /// pressKeyComboGrid1 to 3 make up the key-combo prompt that showKeyComboPrompt positions
        /// and animates and hideKeyComboPrompt hides.
        /// </summary>
        [TypeProviderXmlDoc("Gets the pressKeyComboGrid1 element")]
        // SettingsWindow.xaml Line: 113 Column: 22
        public System.Windows.Controls.Grid pressKeyComboGrid1 => (System.Windows.Controls.Grid)Accessor.GetChild("pressKeyComboGrid1");

        [TypeProviderXmlDoc("Gets the pressKeyComboGrid2 element")]
        // SettingsWindow.xaml Line: 114 Column: 26
        public System.Windows.Controls.Grid pressKeyComboGrid2 => (System.Windows.Controls.Grid)Accessor.GetChild("pressKeyComboGrid2");

        [TypeProviderXmlDoc("Gets the pressKeyComboGrid3 element")]
        // SettingsWindow.xaml Line: 115 Column: 30
        public System.Windows.Controls.Grid pressKeyComboGrid3 => (System.Windows.Controls.Grid)Accessor.GetChild("pressKeyComboGrid3");

        /// <summary>
        /// Shows the held modifiers joined with "+"; keyComboTextBlock2 holds the alt, ctrl and
        /// shift runs.
        /// </summary>
        [TypeProviderXmlDoc("Gets the keyComboTextBlock1 element")]
        // SettingsWindow.xaml Line: 118 Column: 38
        public System.Windows.Controls.TextBlock keyComboTextBlock1 => (System.Windows.Controls.TextBlock)Accessor.GetChild("keyComboTextBlock1");

        [TypeProviderXmlDoc("Gets the keyComboTextBlock2 element")]
        // SettingsWindow.xaml Line: 120 Column: 34
        public System.Windows.Controls.TextBlock keyComboTextBlock2 => (System.Windows.Controls.TextBlock)Accessor.GetChild("keyComboTextBlock2");
    }

    /// <summary>
    /// Adapts a C# Converter to an F# function so it can be passed to ListModule and
    /// ObservableModule.
    /// </summary>
    static FSharpFunc<T, TResult> fsFunc<T, TResult>(Converter<T, TResult> f) => FSharpFunc<T, TResult>.FromConverter(f);

    /// <summary>
    /// Adapts an Action to an F# function returning unit. F# represents the unit value as null,
    /// hence the null return.
    /// </summary>
    static FSharpFunc<T, Unit> fsAction<T>(Action<T> f) => FSharpFunc<T, Unit>.FromConverter(x => { f(x); return null; });

    /// <summary>
    /// Builds the 48 keys allowed as the non-modifier part of a hotkey: A to Z (26), the top-row
    /// digits D0 to D9 (10) and F1 to F12 (12). Keys outside this list, numpad digits included, are
    /// dropped by addPressedKey.
    /// </summary>
    static FSharpList<Key> _validHotKeys() =>
      FSharpList<Key>.Cons(Key.A,
        FSharpList<Key>.Cons(Key.B,
        FSharpList<Key>.Cons(Key.C,
        FSharpList<Key>.Cons(Key.D,
        FSharpList<Key>.Cons(Key.E,
        FSharpList<Key>.Cons(Key.F,
        FSharpList<Key>.Cons(Key.G,
        FSharpList<Key>.Cons(Key.H,
        FSharpList<Key>.Cons(Key.I,
        FSharpList<Key>.Cons(Key.J,
        FSharpList<Key>.Cons(Key.K,
        FSharpList<Key>.Cons(Key.L,
        FSharpList<Key>.Cons(Key.M,
        FSharpList<Key>.Cons(Key.N,
        FSharpList<Key>.Cons(Key.O,
        FSharpList<Key>.Cons(Key.P,
        FSharpList<Key>.Cons(Key.Q,
        FSharpList<Key>.Cons(Key.R,
        FSharpList<Key>.Cons(Key.S,
        FSharpList<Key>.Cons(Key.T,
        FSharpList<Key>.Cons(Key.U,
        FSharpList<Key>.Cons(Key.V,
        FSharpList<Key>.Cons(Key.W,
        FSharpList<Key>.Cons(Key.X,
        FSharpList<Key>.Cons(Key.Y,
        FSharpList<Key>.Cons(Key.Z,
        FSharpList<Key>.Cons(Key.D0,
        FSharpList<Key>.Cons(Key.D1,
        FSharpList<Key>.Cons(Key.D2,
        FSharpList<Key>.Cons(Key.D3,
        FSharpList<Key>.Cons(Key.D4,
        FSharpList<Key>.Cons(Key.D5,
        FSharpList<Key>.Cons(Key.D6,
        FSharpList<Key>.Cons(Key.D7,
        FSharpList<Key>.Cons(Key.D8,
        FSharpList<Key>.Cons(Key.D9,
        FSharpList<Key>.Cons(Key.F1,
        FSharpList<Key>.Cons(Key.F2,
        FSharpList<Key>.Cons(Key.F3,
        FSharpList<Key>.Cons(Key.F4,
        FSharpList<Key>.Cons(Key.F5,
        FSharpList<Key>.Cons(Key.F6,
        FSharpList<Key>.Cons(Key.F7,
        FSharpList<Key>.Cons(Key.F8,
        FSharpList<Key>.Cons(Key.F9,
        FSharpList<Key>.Cons(Key.F10,
        FSharpList<Key>.Cons(Key.F11,
        FSharpList<Key>.Cons(Key.F12,
        FSharpList<Key>.Empty))))))))))))))))))))))))))))))))))))))))))))))));

    /// <summary>
    /// Calls _validHotKeys on every read, so each access builds a fresh list; addPressedKey reads
    /// it once for each key it tests.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    public static FSharpList<Key> validHotKeys => _validHotKeys();

    /// <summary>
    /// Linear membership test using F# structural equality. It walks the list by reassigning its
    /// parameters and looping instead of recursing, so long lists use no extra stack. An F# empty
    /// list has a null tail, which marks the end, so an empty list returns false. Example:
    /// contains(Key.C, [A; B; C]) compares A, then B, then C, and returns true on the third step.
    /// </summary>
    internal static Boolean contains<T>(T e, FSharpList<T> xs1)
    {
        while (true)
        {
            FSharpList<T> xs = xs1;
            FSharpList<T> tl1 = xs.TailOrNull;
            if (tl1 != null)
            {
                var tl = tl1;
                T hd = xs.HeadOrDefault;
                if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<T>(e, hd))
                {
                    return true;
                }
                else
                {
                    // Reassigning e to itself changes nothing; only xs1 advances to the tail.
                    T e1 = e;
                    xs1 = tl;
                    e = e1;
                    continue;
                }
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Binds one hotkey grid to its subject. The subject is stored in grid.Tag so
    /// showKeyComboPrompt can later cast it back and write a new combo into it. The grid's first
    /// child must be a TextBlock, which receives hotKeyToStr of every value. A BehaviorSubject
    /// replays its current value on subscribe, so the text is filled in at once, not only after the
    /// next change.
    /// </summary>
    internal static Unit createGridAssignedHotKey(Grid grid, BehaviorSubject<Tuple<ModifierKeys, FSharpOption<ModifierKeys>, FSharpOption<ModifierKeys>, Key>> hotkey)
    {
        // showKeyComboPrompt casts Tag back to exactly this subject type, so storing anything else
        // here makes that cast throw.
        grid.Tag = hotkey;

        var disp = ObservableModule.subscribe(fsAction((String str) =>
        {
            ((TextBlock)grid.Children[0]).Text = str;
        }),
        ObservableModule.map(fsFunc((Tuple<ModifierKeys, FSharpOption<ModifierKeys>, FSharpOption<ModifierKeys>, Key> tuple) =>
        {
            return hotKeyToStr(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4);
        }), hotkey));
        return null;
    }

    /// <summary>
    /// Reads Keyboard.Modifiers and returns the held modifiers in the fixed order Control, Alt,
    /// Shift, whatever order they were pressed in. Example: with Shift and Control held, the pairs
    /// are (true, Control), (false, Alt), (true, Shift); filtering and mapping give [Control;
    /// Shift]. With none held it returns the empty list. The unit argument is ignored.
    /// </summary>
    internal static FSharpList<ModifierKeys> getPressedModifiers(Unit unitVar0)
    {
        return ListModule.Map(fsFunc((Tuple<Boolean, ModifierKeys> tuple) => tuple.Item2),
            ListModule.Filter(fsFunc((Tuple<Boolean, ModifierKeys> tuple) => tuple.Item1),
                FSharpList<Tuple<Boolean, ModifierKeys>>.Cons(Tuple.Create(((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control), ModifierKeys.Control),
                FSharpList<Tuple<Boolean, ModifierKeys>>.Cons(Tuple.Create(((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt), ModifierKeys.Alt),
                FSharpList<Tuple<Boolean, ModifierKeys>>.Cons(Tuple.Create(((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift), ModifierKeys.Shift),
                FSharpList<Tuple<Boolean, ModifierKeys>>.Empty)))));
    }

    /// <summary>
    /// Pushes a new state into pressedKeys: the modifiers held right now, and the new key placed in
    /// front of the keys already recorded. Modifier keys and keys not in validHotKeys are dropped,
    /// then Distinct removes repeats and keeps each first occurrence, so the most recent valid key
    /// ends up at the head. Example: with [A] recorded and Control held, pressing B gives
    /// ([Control], [B; A]); pressing A next gives [A; B; A], reduced to [A; B].
    /// </summary>
    internal static Unit addPressedKey(BehaviorSubject<Tuple<FSharpList<ModifierKeys>, FSharpList<Key>>> pressedKeys, Key key)
    {
        // Reading pressedKeys.Value relies on the subject holding a value, which
        // createSettingsWindow provides through its initial empty state.
        pressedKeys.OnNext(Tuple.Create(getPressedModifiers(null),
            ListModule.Distinct(ListModule.Filter(fsFunc((Key x) => x != Key.LeftAlt && x != Key.RightAlt && x != Key.LeftCtrl && x != Key.RightCtrl && x != Key.LeftShift && x != Key.RightShift && contains(x, validHotKeys)),
                FSharpList<Key>.Cons(key, pressedKeys.Value.Item2)))));
        return null;
    }

    /// <summary>
    /// Closes the key-combo prompt. It pushes false into aau, disposes the stored combo listener if
    /// there is one, and hides pressKeyComboGrid1. It runs on every window Loaded, on presses in
    /// hotkeyGrid or generalGrid, through the controller's reset, and from the listener itself
    /// after it records a combo.
    /// </summary>
    internal static Unit hideKeyComboPrompt(ViewModel.ud.SettingsViewModel settingsViewModel, SettingsWindowXaml settingsWindow, FSharpRef<FSharpOption<IDisposable>> keyListenerDisp, Unit unitVar0)
    {
        settingsViewModel.aau.OnNext(false);
        var matchValue = keyListenerDisp.Value;
        // A null FSharpOption is None, so there is nothing to dispose.
        if (matchValue == null)
        {
        }
        else
        {
            FSharpOption<IDisposable> value = matchValue;
            value.Value.Dispose();
        }
        settingsWindow.pressKeyComboGrid1.Visibility = Visibility.Hidden;
        return null;
    }

    /// <summary>
    /// Opens the prompt for one hotkey grid. It recovers that grid's subject from Tag, pushes true
    /// into aau, and disposes any previous listener so only one grid captures at a time. It then
    /// subscribes to validKeyComboPressed. The first combo to arrive is written into the grid's
    /// subject, which updates the grid's text through createGridAssignedHotKey, and
    /// hideKeyComboPrompt then disposes this same subscription, so each opening records at most one
    /// combo.
    /// </summary>
    internal static Unit showKeyComboPrompt(ViewModel.ud.SettingsViewModel settingsViewModel, SettingsWindowXaml settingsWindow, Subject<Tuple<ModifierKeys, FSharpOption<ModifierKeys>, FSharpOption<ModifierKeys>, Key>> validKeyComboPressed, FSharpRef<FSharpOption<IDisposable>> keyListenerDisp, Grid grid, Unit unitVar)
    {
        var hotKey = (BehaviorSubject<Tuple<ModifierKeys, FSharpOption<ModifierKeys>, FSharpOption<ModifierKeys>, Key>>)grid.Tag;
        settingsViewModel.aau.OnNext(true);
        var matchValue = keyListenerDisp.Value;
        if (matchValue == null)
        {
        }
        else
        {
            FSharpOption<IDisposable> value = matchValue;
            value.Value.Dispose();
        }
        // The disposable is kept in the shared keyListenerDisp cell, which is where the hide call
        // inside the callback looks for it.
        keyListenerDisp.Value = FSharpOption<IDisposable>.Some(ObservableModule.subscribe(fsFunc((Tuple<ModifierKeys, FSharpOption<ModifierKeys>, FSharpOption<ModifierKeys>, Key> tuple) =>
        {
            // Copies the four items into a new tuple before pushing it into the grid's subject.
            hotKey.OnNext(Tuple.Create(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4));
            return hideKeyComboPrompt(settingsViewModel, settingsWindow, keyListenerDisp, null);
        }),
            validKeyComboPressed));
        var matchValue1 = grid.Focus();

        // Finds the clicked grid's top-left corner in hotkeyGrid coordinates. pressKeyComboGrid1
        // is placed 29 left of it and 32 above it, and pressKeyComboGrid2 starts with a margin of
        // (29, 32) that cancels that offset. Example: a grid at (200, 100) gives grid1 the margin
        // (171, 68), and 171 + 29 and 68 + 32 bring grid2's corner back to (200, 100).
        var point = grid.TranslatePoint(new System.Windows.Point(), settingsWindow.hotkeyGrid);
        settingsWindow.pressKeyComboGrid1.Margin = new Thickness(point.X - 29, point.Y - 32, 0, 0);

        // Passing null removes any animation left on the property by a previous opening. A
        // finished animation holds its end value over the local value, so without this the
        // assignment below would have no visible effect.
        settingsWindow.pressKeyComboGrid2.BeginAnimation(FrameworkElement.MarginProperty, null);
        settingsWindow.pressKeyComboGrid2.Margin = new Thickness(29, 32, 0, 0);

        settingsWindow.pressKeyComboGrid2.BeginAnimation(FrameworkElement.WidthProperty, null);
        // 107 by 30 is the size the growth animation starts from.
        settingsWindow.pressKeyComboGrid2.Width = 107;

        settingsWindow.pressKeyComboGrid2.BeginAnimation(FrameworkElement.HeightProperty, null);
        settingsWindow.pressKeyComboGrid2.Height = 30;

        settingsWindow.pressKeyComboGrid3.BeginAnimation(FrameworkElement.MarginProperty, null);
        // Grid3 starts at the opposite offset to grid2, (-29, -32). Both margins animate to zero
        // with the same duration and easing, so the two offsets add up to zero throughout the
        // animation.
        settingsWindow.pressKeyComboGrid3.Margin = new Thickness(-29, -32, 0, 0);

        // The prompt is shown only after every start value is set, so it never appears with the
        // previous opening's final layout.
        settingsWindow.pressKeyComboGrid1.Visibility = Visibility.Visible;

        // Each animation lasts 2,000,000 ticks, which is 0.2 seconds at 100 ns per tick, with an
        // exponential ease of exponent 3. Over that time grid2 grows from 107 by 30 to 165 by 117
        // while its margin shrinks to zero.
        settingsWindow.pressKeyComboGrid2.BeginAnimation(FrameworkElement.MarginProperty, new ThicknessAnimation(new Thickness(0, 0, 0, 0), new Duration(TimeSpan.FromTicks(2000000L))) { EasingFunction = new ExponentialEase(){Exponent = 3}});
        settingsWindow.pressKeyComboGrid2.BeginAnimation(FrameworkElement.WidthProperty, new DoubleAnimation(165, new Duration(TimeSpan.FromTicks(2000000L))) { EasingFunction = new ExponentialEase() { Exponent = 3 } });
        settingsWindow.pressKeyComboGrid2.BeginAnimation(FrameworkElement.HeightProperty, new DoubleAnimation(117, new Duration(TimeSpan.FromTicks(2000000L))) { EasingFunction = new ExponentialEase() { Exponent = 3 } });
        settingsWindow.pressKeyComboGrid3.BeginAnimation(FrameworkElement.MarginProperty, new ThicknessAnimation(new Thickness(0, 0, 0, 0), new Duration(TimeSpan.FromTicks(2000000L))) { EasingFunction = new ExponentialEase() { Exponent = 3 } });
        return null;
    }

    /// <summary>
    /// Creates the window and wires every subscription, then returns the controller. showOnRightObv
    /// decides which side the panel aligns to.
    /// </summary>
    public static SettingsWindowController createSettingsWindow(ViewModel.ud.SettingsViewModel settingsViewModel, IObservable<Boolean> showOnRightObv)
    {
        var settingsWindow = new SettingsWindowXaml();
        // FirstAsync limits this setup to the first Loaded event, so the checkboxes, reset button
        // and hotkey grids are bound only once even if the window loads again. The hide handler
        // further down has no such limit and runs on every Loaded.
        IDisposable disp = Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(
            eventDelegate => settingsWindow.Loaded += eventDelegate, eventDelegate => settingsWindow.Loaded -= eventDelegate)
            .Select(pattern => pattern.EventArgs).FirstAsync().Subscribe((RoutedEventArgs _arg2) =>
        {
            var dpiMultiplier = PresentationSource.FromVisual(settingsWindow.Root).CompositionTarget.TransformToDevice.M11;
            UIUtils.createCheckBox(settingsWindow.rememberWhenClosedTextbox, settingsWindow.rememberWhenClosedCheckbox, settingsViewModel.aai, false);
            UIUtils.createCheckBox(settingsWindow.disableHotkeysTextBlock, settingsWindow.disableHotkeysCheckbox, settingsViewModel.aat, true);
            var resetButton = settingsWindow.resetToDefaultButton;
            // Recomputes the reset button's look whenever aat or the button state changes;
            // CombineLatest waits until both have produced a value. With aat true, a state Tag of
            // 1 gives magenta, 2 gives gray and anything else cyan. With aat false the button is
            // gray with dark gray text and an arrow cursor.
            Observable.CombineLatest(settingsViewModel.aat, UIUtils.UIElementToButtonsStateObv(resetButton), (enabled, btnState) => Tuple.Create(enabled, btnState)).Subscribe(tuple =>
            {
                var enabled = tuple.Item1;
                var btnState = tuple.Item2;
                settingsWindow.resetToDefaultButton.Background = colToBrush.Invoke(enabled ? btnState.Tag == 1 ? UIColors.magenta : btnState.Tag == 2 ? UIColors.gray : UIColors.cyan : UIColors.gray);
                ((TextBlock)settingsWindow.resetToDefaultButton.Children[0]).Foreground = new SolidColorBrush(enabled ? Colors.Black : Colors.DarkGray);
                settingsWindow.resetToDefaultButton.Cursor = enabled ? Cursors.Hand : Cursors.Arrow;
            });
            Observable.FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(
                eventDelegate => resetButton.MouseLeftButtonUp += eventDelegate, eventDelegate => resetButton.MouseLeftButtonUp -= eventDelegate).Subscribe(_0 =>
            {
                // Checked at click time, so releases while aat is false do nothing even though the
                // handler stays attached.
                if (settingsViewModel.aat.Value)
                {
                    settingsViewModel.aav.OnNext(null);
                }
            });

            // Each grid must be paired with the subject of the hotkey it labels. The list near the
            // end of this method repeats the same ten grids for click handling.
            createGridAssignedHotKey(settingsWindow.inkVisibleHotkeyGrid, settingsViewModel.aaj);
            createGridAssignedHotKey(settingsWindow.cursorHotkeyGrid, settingsViewModel.aak);
            createGridAssignedHotKey(settingsWindow.pencilHotkeyGrid, settingsViewModel.aal);
            createGridAssignedHotKey(settingsWindow.highlighterHotkeyGrid, settingsViewModel.aam);
            createGridAssignedHotKey(settingsWindow.eraserHotkeyGrid, settingsViewModel.aan);
            createGridAssignedHotKey(settingsWindow.clearScreenHotkeyGrid, settingsViewModel.aap);
            createGridAssignedHotKey(settingsWindow.undoHotkeyGrid, settingsViewModel.aao);
            createGridAssignedHotKey(settingsWindow.screenshotHotkeyGrid, settingsViewModel.aaq);
            createGridAssignedHotKey(settingsWindow.strokeSizePlusHotkeyGrid, settingsViewModel.aar);
            createGridAssignedHotKey(settingsWindow.strokeSizeMinusHotkeyGrid, settingsViewModel.aas);
        });

        // Shared key state of (held modifiers, recorded keys). It starts with two empty lists so
        // addPressedKey can always read Value. Key down goes through addPressedKey and key up
        // through yg.
        var settingsPressed = new BehaviorSubject<Tuple<FSharpList<ModifierKeys>, FSharpList<Key>>>(
            Tuple.Create(FSharpList<ModifierKeys>.Empty, FSharpList<Key>.Empty));
        // A plain Subject keeps no value, so a listener attached by showKeyComboPrompt sees only
        // combos pressed after it subscribes.
        Subject<Tuple<ModifierKeys, FSharpOption<ModifierKeys>, FSharpOption<ModifierKeys>, Key>> validKeyComboPressed = new Subject<Tuple<ModifierKeys, FSharpOption<ModifierKeys>, FSharpOption<ModifierKeys>, Key>>();

        // Logs each state that differs from the previous one.
        disp = settingsPressed.DistinctUntilChanged().Subscribe(keys =>
        {
            Trace.TraceInformation(keys + "");
        });

        // Attached at window level, so bubbling KeyDown events from elements inside the window,
        // such as a focused hotkey grid, arrive here unless something has already handled them.
        settingsWindow.AddHandler(Keyboard.KeyDownEvent, new KeyEventHandler((sender, e) => addPressedKey(settingsPressed, e.Key)));

        settingsWindow.AddHandler(Keyboard.KeyUpEvent, new KeyEventHandler((sender, e) => yg(settingsPressed, e.Key)));

        // The three runs are created once and recoloured in place by the subscription below, and
        // these same instances are then added to keyComboTextBlock2.
        var altRun = new Run("alt");
        var ctrlRun = new Run("ctrl");
        var shiftRun = new Run("shift");
        disp = settingsPressed.Subscribe(tuple =>
        {
            var modKeys = tuple.Item1;
            var keys = tuple.Item2;
            // A held modifier turns its run white and an unheld one yellow.
            altRun.Foreground = new SolidColorBrush(ListModule.Exists(fsFunc((ModifierKeys y) => ModifierKeys.Alt == y), modKeys) ? Colors.White : Colors.Yellow);
            ctrlRun.Foreground = new SolidColorBrush(ListModule.Exists(fsFunc((ModifierKeys y) => ModifierKeys.Control == y), modKeys) ? Colors.White : Colors.Yellow);
            shiftRun.Foreground = new SolidColorBrush(ListModule.Exists(fsFunc((ModifierKeys y) => ModifierKeys.Shift == y), modKeys) ? Colors.White : Colors.Yellow);
            // Maps each modifier through modKeyToStr, appends "+" to each and concatenates them
            // left to right, starting from an empty string. Two held modifiers give their two
            // names each followed by "+"; none gives empty text.
            settingsWindow.keyComboTextBlock1.Text = ListModule.Fold(fsFunc((String a) => fsFunc((String b) => a + b)), "",
                ListModule.Map(fsFunc((String str) => str + "+"), ListModule.Map(fsFunc((ModifierKeys modKey) => modKeyToStr(modKey)), modKeys)));
        });

        settingsWindow.keyComboTextBlock2.Inlines.Clear();
        settingsWindow.keyComboTextBlock2.Inlines.AddRange(
            FSharpList<Run>.Cons(altRun,
            FSharpList<Run>.Cons(new Run(", "),
            FSharpList<Run>.Cons(ctrlRun,
            FSharpList<Run>.Cons(new Run(", "),
            FSharpList<Run>.Cons(shiftRun,
            FSharpList<Run>.Empty))))));

        disp = settingsPressed.Subscribe(tuple =>
        {
            var modKeys = tuple.Item1;
            var keys = tuple.Item2;
            // A combo needs at least one modifier and at least one key. Up to three modifiers fill
            // the tuple in the Control, Alt, Shift order of getPressedModifiers, with missing ones
            // as None (null), and the key is the head of the list, the most recent valid key.
            // Example: Shift then Control held and K pressed gives (Control, Some Shift, None, K).
            // Every emission of settingsPressed that meets the condition pushes a combo, not only
            // the first.
            if (modKeys.Length > 0 && keys.Length > 0)
                validKeyComboPressed.OnNext(Tuple.Create(modKeys[0], modKeys.Length > 1 ? FSharpOption<ModifierKeys>.Some(modKeys[1]) : null, modKeys.Length > 2 ? FSharpOption<ModifierKeys>.Some(modKeys[2]) : null, keys[0]));
        });

        disp = validKeyComboPressed.Subscribe(tuple =>
        {
            // The key is logged as its integer value.
            Trace.TraceInformation("++ " + Tuple.Create(tuple.Item1, tuple.Item2, tuple.Item3, ((int)tuple.Item4)));
        });

        // Mutable cell shared by all the closures here, holding the active combo listener; null
        // means None, so no prompt is listening.
        FSharpRef<FSharpOption<IDisposable>> keyListenerDisp = new FSharpRef<FSharpOption<IDisposable>>(null);
        // Exposed through the controller so callers can close the prompt.
        FSharpFunc<Unit, Unit> reset = fsFunc((Unit unitVar0) => hideKeyComboPrompt(settingsViewModel, settingsWindow, keyListenerDisp, unitVar0));
        Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(
            eventDelegate => settingsWindow.Loaded += eventDelegate, eventDelegate => settingsWindow.Loaded -= eventDelegate).Subscribe(x =>
            {
                hideKeyComboPrompt(settingsViewModel, settingsWindow, keyListenerDisp, null);
            });

        // The prompt starts hidden, even before the first Loaded event.
        settingsWindow.pressKeyComboGrid1.Visibility = Visibility.Hidden;
        var hotkeyGrid = settingsWindow.hotkeyGrid;
        // A press anywhere in hotkeyGrid or generalGrid closes an open prompt. Opening a prompt
        // uses PreviewMouseLeftButtonUp on the hotkey grids, which fires after the button-down. A
        // click that also reaches hotkeyGrid therefore closes the old prompt before the new one
        // opens.
        Observable.FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(
            eventDelegate => hotkeyGrid.MouseLeftButtonDown += eventDelegate, eventDelegate => hotkeyGrid.MouseLeftButtonDown -= eventDelegate).Subscribe(x =>
            {
                hideKeyComboPrompt(settingsViewModel, settingsWindow, keyListenerDisp, null);
            });
        var generalGrid = settingsWindow.generalGrid;
        Observable.FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(
            eventDelegate => generalGrid.MouseLeftButtonDown += eventDelegate, eventDelegate => generalGrid.MouseLeftButtonDown -= eventDelegate).Subscribe(x =>
            {
                hideKeyComboPrompt(settingsViewModel, settingsWindow, keyListenerDisp, null);
            });

        // For each of the ten hotkey grids, every value of aat recolours the grid's text (blue
        // when true, dark gray when false) and sets its cursor. It also attaches a release handler
        // that opens the prompt only if aat is true at the moment of the click.
        ListModule.Iterate(fsAction((Grid grid) =>
        {
            ObservableModule.subscribe(fsAction((Boolean enabled) =>
            {
                ((TextBlock)grid.Children[0]).Foreground = new SolidColorBrush(enabled ? Color.FromRgb(0, 173, 237) : Colors.DarkGray);
                grid.Cursor = enabled ? Cursors.Hand : Cursors.Arrow;

                Observable.FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(
                    eventDelegate => grid.PreviewMouseLeftButtonUp += eventDelegate, eventDelegate => grid.PreviewMouseLeftButtonUp -= eventDelegate).Subscribe(x =>
                    {
                        if (settingsViewModel.aat.Value)
                        {
                            showKeyComboPrompt(settingsViewModel, settingsWindow, validKeyComboPressed, keyListenerDisp, grid, null);
                        }
                    });
            }), settingsViewModel.aat);
        }), FSharpList<Grid>.Cons(settingsWindow.inkVisibleHotkeyGrid,
              FSharpList<Grid>.Cons(settingsWindow.cursorHotkeyGrid,
              FSharpList<Grid>.Cons(settingsWindow.pencilHotkeyGrid,
              FSharpList<Grid>.Cons(settingsWindow.highlighterHotkeyGrid,
              FSharpList<Grid>.Cons(settingsWindow.eraserHotkeyGrid,
              FSharpList<Grid>.Cons(settingsWindow.clearScreenHotkeyGrid,
              FSharpList<Grid>.Cons(settingsWindow.undoHotkeyGrid,
              FSharpList<Grid>.Cons(settingsWindow.screenshotHotkeyGrid,
              FSharpList<Grid>.Cons(settingsWindow.strokeSizePlusHotkeyGrid,
              FSharpList<Grid>.Cons(settingsWindow.strokeSizeMinusHotkeyGrid,
              FSharpList<Grid>.Empty)))))))))));

        // When showOnRight is true, the header and content align left with a 6-unit left margin;
        // when false, they align right with a 6-unit right margin.
        disp = ObservableModule.subscribe(fsAction((Boolean showOnRight) =>
        {
            settingsWindow.headerGrid.HorizontalAlignment = showOnRight ? System.Windows.HorizontalAlignment.Left : System.Windows.HorizontalAlignment.Right;
            settingsWindow.alignmentGrid.HorizontalAlignment = showOnRight ? System.Windows.HorizontalAlignment.Left : System.Windows.HorizontalAlignment.Right;
            settingsWindow.Margin = new System.Windows.Thickness(showOnRight ? 6 : 0, 0, showOnRight ? 0 : 6, 0);
        }),
        showOnRightObv);
        // The dispose function disposes whatever disp holds when it is called. After this method
        // returns, that is the showOnRightObv subscription, the last one assigned to disp.
        return new SettingsWindowController(settingsWindow, reset, fsFunc((Unit unitVar) =>
        {
            disp.Dispose();
            return (Unit)null;
        }));
    }

    /// <summary>
    /// Record returned by createSettingsWindow: the window, plus reset and dispose functions that
    /// each take unit. All three are set once in the constructor and exposed read-only.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class SettingsWindowController
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SettingsWindowXaml _settingsWindow;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpFunc<Unit, Unit> _reset;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpFunc<Unit, Unit> _dispose;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public SettingsWindowXaml settingsWindow => this._settingsWindow;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpFunc<Unit, Unit> reset => this._reset;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpFunc<Unit, Unit> dispose => this._dispose;

        public SettingsWindowController(SettingsWindowXaml settingsWindow, FSharpFunc<Unit, Unit> reset, FSharpFunc<Unit, Unit> dispose)
        {
            this._settingsWindow = settingsWindow;
            this._reset = reset;
            this._dispose = dispose;
        }
    }
}
