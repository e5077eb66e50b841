/*
 * Provides small F# function objects that the settings side window's bindings pass around as
 * callbacks. Most push a value into a BehaviorSubject they captured at construction, such as text,
 * margin, color, background, screen index or child list, so every subscriber sees the new current
 * value. Others compute a value: a predicate on a mode-and-flag pair, offset sums, negation,
 * wrapping a double in an option or falling back from one, and fixed layout parameters. Stateless
 * classes expose a shared static Instance, while the rest keep their inputs in public fields.
 * Every Unit-returning Invoke returns null, which is how F# represents the unit value in .NET.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using FSharp.Control.Reactive;
using Unit = Microsoft.FSharp.Core.Unit;

namespace SettingsBindings{
    internal static partial class ButtonBindings
    {
        /// <summary>
        /// Hands an optional language string straight to the side window's langValueChanged, so a
        /// None reaches the window unchanged and is not replaced by any default here.
        /// </summary>
        [Serializable]
        internal sealed class LangValueChangedForwarder<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<string>, Unit>
        {
            /// <summary>
            /// Window that receives the language change; the constructor sets it, and Invoke reads
            /// it on every call.
            /// </summary>
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> SideWindow;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal LangValueChangedForwarder(SideWindows.SettingsSideWindow<NativeBitmapImage, Key> sideWindow)
            {
                this.SideWindow = sideWindow;
            }

            public override global::Microsoft.FSharp.Core.Unit Invoke(FSharpOption<string> value)
            {
                this.SideWindow.langValueChanged(value);
                // Returning null is returning F# unit; callers get no information back from this
                // callback.
                return null;
            }
        }

        /// <summary>
        /// Accepts any bool and has no effect, for bindings that need a bool handler but must not
        /// react.
        /// </summary>
        [Serializable]
        internal sealed class NoOpBoolHandler : FSharpFunc<bool, Unit>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal NoOpBoolHandler()
            {
            }

            public override global::Microsoft.FSharp.Core.Unit Invoke(bool _arg1)
            {
                return null;
            }

            /// <summary>
            /// The class holds no state, so this one shared instance serves every caller without a
            /// new allocation.
            /// </summary>
            internal static readonly ButtonBindings.NoOpBoolHandler Instance = new ButtonBindings.NoOpBoolHandler();
        }

        /// <summary>
        /// Writes each received object into the captured BehaviorSubject, which replaces the
        /// subject's current value and notifies its subscribers; later subscribers also start from
        /// this value.
        /// </summary>
        [Serializable]
        internal sealed class ObjectSubjectNotifier1 : FSharpFunc<object, Unit>
        {
            public BehaviorSubject<object> objectArg;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ObjectSubjectNotifier1(BehaviorSubject<object> objectArg)
            {
                this.objectArg = objectArg;
            }

            public override global::Microsoft.FSharp.Core.Unit Invoke(object arg00)
            {
                // OnNext on a disposed or completed subject does not deliver the value, so the
                // subject's lifetime must outlast this callback's use.
                this.objectArg.OnNext(arg00);
                return null;
            }
        }

        /// <summary>
        /// Behaves the same way as ObjectSubjectNotifier1: every object passed in becomes the new
        /// current value of its own captured subject.
        /// </summary>
        [Serializable]
        internal sealed class ObjectSubjectNotifier2 : FSharpFunc<object, Unit>
        {
            public BehaviorSubject<object> objectArg;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ObjectSubjectNotifier2(BehaviorSubject<object> objectArg)
            {
                this.objectArg = objectArg;
            }

            public override global::Microsoft.FSharp.Core.Unit Invoke(object arg00)
            {
                this.objectArg.OnNext(arg00);
                return null;
            }
        }

        /// <summary>
        /// Same forwarding as the other object notifiers; each instance is bound to the one subject
        /// given to its constructor.
        /// </summary>
        [Serializable]
        internal sealed class ObjectSubjectNotifier3 : FSharpFunc<object, Unit>
        {
            public BehaviorSubject<object> objectArg;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ObjectSubjectNotifier3(BehaviorSubject<object> objectArg)
            {
                this.objectArg = objectArg;
            }

            public override global::Microsoft.FSharp.Core.Unit Invoke(object arg00)
            {
                this.objectArg.OnNext(arg00);
                return null;
            }
        }

        /// <summary>
        /// Forwards each object to its captured subject; two instances built over the same subject
        /// would both write the same current value.
        /// </summary>
        [Serializable]
        internal sealed class ObjectSubjectNotifier4 : FSharpFunc<object, Unit>
        {
            public BehaviorSubject<object> objectArg;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ObjectSubjectNotifier4(BehaviorSubject<object> objectArg)
            {
                this.objectArg = objectArg;
            }

            public override global::Microsoft.FSharp.Core.Unit Invoke(object arg00)
            {
                this.objectArg.OnNext(arg00);
                return null;
            }
        }

        /// <summary>
        /// Same object-to-subject forwarding as the other notifiers, with the subject fixed at
        /// construction.
        /// </summary>
        [Serializable]
        internal sealed class ObjectSubjectNotifier5 : FSharpFunc<object, Unit>
        {
            public BehaviorSubject<object> objectArg;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ObjectSubjectNotifier5(BehaviorSubject<object> objectArg)
            {
                this.objectArg = objectArg;
            }

            public override global::Microsoft.FSharp.Core.Unit Invoke(object arg00)
            {
                this.objectArg.OnNext(arg00);
                return null;
            }
        }

        /// <summary>
        /// Same object-to-subject forwarding; the subject field is public, so reassigning it
        /// redirects later calls.
        /// </summary>
        [Serializable]
        internal sealed class ObjectSubjectNotifier6 : FSharpFunc<object, Unit>
        {
            public BehaviorSubject<object> objectArg;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ObjectSubjectNotifier6(BehaviorSubject<object> objectArg)
            {
                this.objectArg = objectArg;
            }

            public override global::Microsoft.FSharp.Core.Unit Invoke(object arg00)
            {
                this.objectArg.OnNext(arg00);
                return null;
            }
        }

        /// <summary>
        /// Maps a mode and flag pair to a bool. For example, a mode with tag 0 paired with false
        /// gives false, the same mode paired with true gives true, and tag 2 gives true whatever
        /// the flag is.
        /// </summary>
        [Serializable]
        internal sealed class BrightModeFlagPredicate1 : FSharpFunc<Tuple<ViewModel.RallaTraMode, bool>, bool>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal BrightModeFlagPredicate1()
            {
            }

            public override bool Invoke(Tuple<ViewModel.RallaTraMode, bool> _arg2)
            {
                global::System.Tuple<global::ViewModel.RallaTraMode, bool> pair = _arg2;
                bool result;
                // The predicate is true when the mode's union case tag is 2 or when the paired
                // flag is set. Tag 2 relies on the case order of RallaTraMode, so reordering
                // those cases changes the result.
                if (pair.Item1.Tag == 2 || pair.Item2)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
                return result;
            }

            /// <summary>
            /// The predicate is stateless, so one shared instance is reused wherever this test is
            /// needed.
            /// </summary>
            internal static readonly ButtonBindings.BrightModeFlagPredicate1 Instance = new ButtonBindings.BrightModeFlagPredicate1();
        }

        /// <summary>
        /// Forwards each object into its captured subject in the same way as the other object
        /// notifiers.
        /// </summary>
        [Serializable]
        internal sealed class ObjectSubjectNotifier7 : FSharpFunc<object, Unit>
        {
            public BehaviorSubject<object> objectArg;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ObjectSubjectNotifier7(BehaviorSubject<object> objectArg)
            {
                this.objectArg = objectArg;
            }

            public override global::Microsoft.FSharp.Core.Unit Invoke(object arg00)
            {
                this.objectArg.OnNext(arg00);
                return null;
            }
        }

        /// <summary>
        /// Gives the same result as BrightModeFlagPredicate1 for every input, so a change to the
        /// tag test has to be made in each predicate class to keep them in step.
        /// </summary>
        [Serializable]
        internal sealed class BrightModeFlagPredicate2 : FSharpFunc<Tuple<ViewModel.RallaTraMode, bool>, bool>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal BrightModeFlagPredicate2()
            {
            }

            public override bool Invoke(Tuple<ViewModel.RallaTraMode, bool> _arg3)
            {
                global::System.Tuple<global::ViewModel.RallaTraMode, bool> pair = _arg3;
                bool result;
                // As in the first predicate, true comes from union case tag 2 or a set flag, so
                // the result depends on the case order of RallaTraMode.
                if (pair.Item1.Tag == 2 || pair.Item2)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
                return result;
            }

            internal static readonly ButtonBindings.BrightModeFlagPredicate2 Instance = new ButtonBindings.BrightModeFlagPredicate2();
        }

        /// <summary>
        /// Turns an optional string into the whiteboard single-screen index. For example, Some "2"
        /// pushes 2, and None falls back to "0" and pushes 0. Text that int.Parse rejects throws
        /// FormatException before the subject is touched.
        /// </summary>
        [Serializable]
        internal sealed class SideWindowIndexSetter<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<string>, Unit>
        {
            /// <summary>
            /// No constructor sets this field, so the creator must assign it before the first
            /// Invoke, or the access to pars throws a NullReferenceException.
            /// </summary>
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

            public override global::Microsoft.FSharp.Core.Unit Invoke(FSharpOption<string> index)
            {
                // DefaultValue substitutes "0" only for None; a Some value is parsed exactly as
                // given.
                int num = int.Parse(OptionModule.DefaultValue<string>("0", index));
                BehaviorSubject<int> whiteboardSingleScreenIndex = this.@this.pars.ait.WhiteboardSingleScreenIndex;
                int value = num;
                whiteboardSingleScreenIndex.OnNext(value);
                return null;
            }
        }

        /// <summary>
        /// Pushes each bool into its captured BehaviorSubject&lt;bool&gt; as the new current value.
        /// </summary>
        [Serializable]
        internal sealed class BoolSubjectNotifier1 : FSharpFunc<bool, Unit>
        {
            public BehaviorSubject<bool> objectArg;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal BoolSubjectNotifier1(BehaviorSubject<bool> objectArg)
            {
                this.objectArg = objectArg;
            }

            public override global::Microsoft.FSharp.Core.Unit Invoke(bool arg00)
            {
                this.objectArg.OnNext(arg00);
                return null;
            }
        }

        /// <summary>
        /// The third copy of the mode-or-flag test: true for mode tag 2 or a set flag, false
        /// otherwise.
        /// </summary>
        [Serializable]
        internal sealed class BrightModeFlagPredicate3 : FSharpFunc<Tuple<ViewModel.RallaTraMode, bool>, bool>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal BrightModeFlagPredicate3()
            {
            }

            public override bool Invoke(Tuple<ViewModel.RallaTraMode, bool> _arg4)
            {
                global::System.Tuple<global::ViewModel.RallaTraMode, bool> pair = _arg4;
                bool result;
                if (pair.Item1.Tag == 2 || pair.Item2)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
                return result;
            }

            internal static readonly ButtonBindings.BrightModeFlagPredicate3 Instance = new ButtonBindings.BrightModeFlagPredicate3();
        }

        /// <summary>
        /// Unpacks a five-item tuple into the Hotkey case of SettingsWindowRow. The items go to
        /// NewHotkey in their tuple order, so the tuple a caller builds must list them in
        /// NewHotkey's parameter order.
        /// </summary>
        [Serializable]
        internal sealed class HotkeyRowFactory<Key> : FSharpFunc<Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<ViewModel.Lang, string>>, FSharpList<ViewModel.Lang>, BehaviorSubject<bool>>, SideWindows.SettingsWindowRow<Key>>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal HotkeyRowFactory()
            {
            }
           
            public override SideWindows.SettingsWindowRow<Key> Invoke(Tuple<BehaviorSubject<Tuple<Key, FSharpList<Key>, bool>>, BehaviorSubject<bool>, FSharpList<Tuple<ViewModel.Lang, string>>, FSharpList<ViewModel.Lang>, BehaviorSubject<bool>> o)
            {
                global::System.Tuple<global::System.Reactive.Subjects.BehaviorSubject<global::System.Tuple<Key, global::Microsoft.FSharp.Collections.FSharpList<Key>, bool>>, global::System.Reactive.Subjects.BehaviorSubject<bool>, Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<global::ViewModel.Lang, string>>, global::Microsoft.FSharp.Collections.FSharpList<global::ViewModel.Lang>, global::System.Reactive.Subjects.BehaviorSubject<bool>> args = o;
                // Each item is passed on as it is, so the subjects in the tuple become the row's
                // own subjects and are not copies.
                return SideWindows.SettingsWindowRow<Key>.NewHotkey(args.Item1, args.Item2, args.Item3, args.Item4, args.Item5);
            }

            internal static readonly ButtonBindings.HotkeyRowFactory<Key> Instance = new ButtonBindings.HotkeyRowFactory<Key>();
        }

        /// <summary>
        /// Accepts a color and ignores it, for bindings that need a color callback with no effect.
        /// </summary>
        [Serializable]
        internal sealed class NoOpColorHandler : FSharpFunc<global::CrossPlatformUI.Color, Unit>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal NoOpColorHandler()
            {
            }

            public override global::Microsoft.FSharp.Core.Unit Invoke(global::CrossPlatformUI.Color _arg1)
            {
                return null;
            }

            internal static readonly ButtonBindings.NoOpColorHandler Instance = new ButtonBindings.NoOpColorHandler();
        }

        /// <summary>
        /// Builds color picker layout parameters with the first two values fixed at 54.0 and 0.0
        /// and the caller's value as the third. For example, 10.0 yields (54.0, 0.0, 10.0).
        /// </summary>
        [Serializable]
        internal sealed class ColorPickerLayoutFactory : FSharpFunc<double, global::ColorPickerControl.ColorPickerLayoutParams>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ColorPickerLayoutFactory()
            {
            }

            public override global::ColorPickerControl.ColorPickerLayoutParams Invoke(double topMargin)
            {
                return new global::ColorPickerControl.ColorPickerLayoutParams(54.0, 0.0, topMargin);
            }

            internal static readonly ButtonBindings.ColorPickerLayoutFactory Instance = new ButtonBindings.ColorPickerLayoutFactory();
        }

        /// <summary>
        /// Wraps any double in Some and never produces None. When its output goes to
        /// DoubleOptionFallback, the wrapped value is returned and the fallback is never used.
        /// </summary>
        [Serializable]
        internal sealed class OptionWrapper : FSharpFunc<double, FSharpOption<double>>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal OptionWrapper()
            {
            }

            public override global::Microsoft.FSharp.Core.FSharpOption<double> Invoke(double arg0)
            {
                return global::Microsoft.FSharp.Core.FSharpOption<double>.Some(arg0);
            }

            internal static readonly ButtonBindings.OptionWrapper Instance = new ButtonBindings.OptionWrapper();
        }

        /// <summary>
        /// Sets the header text block's margin from a flag and a pair of doubles, and uses only the
        /// first double of the pair. The container is looked up by the name "headerTextBlock" on
        /// every call, so that name must resolve through getContainer.
        /// </summary>
        [Serializable]
        internal sealed class HeaderMarginUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<bool, Tuple<double, double>>, Unit>
        {
            /// <summary>
            /// No constructor sets this field, so it has to be assigned before Invoke runs.
            /// </summary>
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

            public override global::Microsoft.FSharp.Core.Unit Invoke(Tuple<bool, Tuple<double, double>> tupledArg)
            {
                bool item = tupledArg.Item1;
                Tuple<double, double> tuple = tupledArg.Item2;
                Tuple<double, double> tuple2 = tuple;
                double item2 = tuple2.Item1;
                BehaviorSubject<global::System.Tuple<double, double, double, double>> margin = this.@this.getContainer.Invoke("headerTextBlock").margin;
                double newValue;
                // When the flag is true, the computed offset is zero and only the constant 6.0
                // added below remains.
                if (item)
                {
                    newValue = 0.0;
                }
                else
                {
                    // Example: with the flag false and a first value of 100.0, the offset is 510 -
                    // 18 - 100 = 392, and the margin below becomes 398. A first value above 492
                    // makes the offset negative.
                    newValue = 510.0 - 18.0 - item2;
                }
                // Only the first margin slot varies; the other three are always written as 0.0.
                margin.OnNext(new Tuple<double, double, double, double>(newValue + 6.0, 0.0, 0.0, 0.0));
                return null;
            }
        }

        /// <summary>
        /// Resolves the menu_settings translations through the supplied lookup function and writes
        /// the resulting string to the header text block. Each call resolves the text again, so
        /// passing a lookup for a different language relabels the header.
        /// </summary>
        [Serializable]
        internal sealed class HeaderTextLocalizer<NativeBitmapImage, Key> : FSharpFunc<FSharpFunc<Microsoft.FSharp.Collections.FSharpList<Tuple<ViewModel.Lang, string>>, string>, Unit>
        {
            /// <summary>
            /// No constructor sets this field, so it must be assigned before Invoke, which uses it
            /// to find "headerTextBlock" by name.
            /// </summary>
            public SideWindows.SettingsSideWindow<NativeBitmapImage, Key> @this;

            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getStr)
            {
                this.@this.getTextBlock("headerTextBlock").text.OnNext(getStr.Invoke(UIStrings.Strings.menu_settings));
                return null;
            }
        }

        /// <summary>
        /// Returns the option's value when it is Some and the captured default when it is None. For
        /// example, with a default of 5.0, Some 3.0 gives 3.0 and None gives 5.0.
        /// </summary>
        [Serializable]
        internal sealed class DoubleOptionFallback : FSharpFunc<FSharpOption<double>, double>
        {
            public double value;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal DoubleOptionFallback(double value)
            {
                this.value = value;
            }

            public override double Invoke(FSharpOption<double> option)
            {
                return OptionModule.DefaultValue<double>(this.value, option);
            }
        }

        /// <summary>
        /// Writes a margin whose second slot is the supplied value and whose other slots are fixed
        /// at 12, 12 and 7. For example, 20.0 gives (12, 20, 12, 7).
        /// </summary>
        [Serializable]
        internal sealed class TextBlockMarginSetter<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
        {
            public global::CrossPlatformUI.Container<Key, NativeBitmapImage> textBlockContainer;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal TextBlockMarginSetter(global::CrossPlatformUI.Container<Key, NativeBitmapImage> textBlockContainer)
            {
                this.textBlockContainer = textBlockContainer;
            }

            public override global::Microsoft.FSharp.Core.Unit Invoke(double top)
            {
                this.textBlockContainer.margin.OnNext(new Tuple<double, double, double, double>(12.0, top, 12.0, 7.0));
                return null;
            }
        }

        /// <summary>
        /// Pushes each string unchanged into the captured text block's text subject.
        /// </summary>
        [Serializable]
        internal sealed class TextBlockTextSetter : FSharpFunc<string, Unit>
        {
            public global::CrossPlatformUI.TextBlock textBlock;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal TextBlockTextSetter(global::CrossPlatformUI.TextBlock textBlock)
            {
                this.textBlock = textBlock;
            }

            public override global::Microsoft.FSharp.Core.Unit Invoke(string str)
            {
                this.textBlock.text.OnNext(str);
                return null;
            }
        }

        /// <summary>
        /// Adds both values plus a constant 7. For example, (10.0, 20.0) gives 37.0.
        /// </summary>
        [Serializable]
        internal sealed class SumPlusSevenCalculator : FSharpFunc<Tuple<double, double>, double>
        {

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal SumPlusSevenCalculator()
            {
            }

            public override double Invoke(Tuple<double, double> tupledArg)
            {
                Tuple<double, double> tuple = tupledArg;
                double item = tuple.Item1;
                double item2 = tuple.Item2;
                return item + item2 + 7.0;
            }

            internal static readonly ButtonBindings.SumPlusSevenCalculator Instance = new ButtonBindings.SumPlusSevenCalculator();
        }

        /// <summary>
        /// Sets a margin of 36 in the first slot and, in the second, half the space left when the
        /// second value of the pair is taken from 18, rounded down.
        /// </summary>
        [Serializable]
        internal sealed class CenteredMarginSetter<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Unit>
        {
            public CrossPlatformUI.Container<Key, NativeBitmapImage> tbContainer;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal CenteredMarginSetter(CrossPlatformUI.Container<Key, NativeBitmapImage> tbContainer)
            {
                this.tbContainer = tbContainer;
            }

            public override Unit Invoke(Tuple<double, double> tupledArg)
            {
                Tuple<double, double> tuple = tupledArg;
                double item = tuple.Item1;
                double item2 = tuple.Item2;
                // Examples: a second value of 12 gives floor(3.0) = 3; 13 gives floor(2.5) = 2; 20
                // gives floor(-1.0) = -1. A value above 18 therefore produces a negative second
                // slot.
                this.tbContainer.margin.OnNext(new Tuple<double, double, double, double>(36.0, Math.Floor((18.0 - item2) / 2.0), 0.0, 0.0));
                return null;
            }
        }

        /// <summary>
        /// Colors a text block by entitlement: dark gray only when the item is marked pro-only and
        /// the incoming flag is false; black in the other three cases.
        /// </summary>
        [Serializable]
        internal sealed class ProOnlyColorSetter : FSharpFunc<bool, Unit>
        {
            /// <summary>
            /// Fixed at construction; when it is false, the text is black for every incoming flag.
            /// </summary>
            public bool proOnly;

            public global::CrossPlatformUI.TextBlock tb;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ProOnlyColorSetter(bool proOnly, global::CrossPlatformUI.TextBlock tb)
            {
                this.proOnly = proOnly;
                this.tb = tb;
            }

            public override global::Microsoft.FSharp.Core.Unit Invoke(bool isPro)
            {
                BehaviorSubject<global::CrossPlatformUI.Color> color = this.tb.color;
                global::CrossPlatformUI.Color newValue;
                // Truth table: pro-only and not pro gives dark gray; pro-only and pro gives black;
                // not pro-only gives black whatever the flag is.
                if (this.proOnly && !isPro)
                {
                    newValue = global::CrossPlatformUI.Colors.darkGray;
                }
                else
                {
                    newValue = global::CrossPlatformUI.Colors.black;
                }
                color.OnNext(newValue);
                return null;
            }
        }

        /// <summary>
        /// Passes each child content to CrossPlatformUI.addChild together with the captured
        /// children subject, so every child is added to that one subject's array.
        /// </summary>
        [Serializable]
        internal sealed class ChildAppender<NativeBitmapImage, Key> : FSharpFunc<global::CrossPlatformUI.Content<Key, NativeBitmapImage>, Unit>
        {
            public BehaviorSubject<global::CrossPlatformUI.Content<Key, NativeBitmapImage>[]> children;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ChildAppender(BehaviorSubject<global::CrossPlatformUI.Content<Key, NativeBitmapImage>[]> children)
            {
                this.children = children;
            }

            public override global::Microsoft.FSharp.Core.Unit Invoke(global::CrossPlatformUI.Content<Key, NativeBitmapImage> child)
            {
                global::CrossPlatformUI.addChild<Key, NativeBitmapImage>(this.children, child);
                return null;
            }
        }

        /// <summary>
        /// Keeps one list of per-language strings and a text block. Invoke applies the supplied
        /// lookup function to that list and writes the chosen string, so the list stays fixed and
        /// only the lookup varies between calls.
        /// </summary>
        [Serializable]
        internal sealed class TextBlockLocalizer : FSharpFunc<FSharpFunc<FSharpList<global::System.Tuple<global::ViewModel.Lang, string>>, string>, Unit>
        {
            public FSharpList<global::System.Tuple<ViewModel.Lang, string>> text;

            public global::CrossPlatformUI.TextBlock textBlock;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal TextBlockLocalizer(FSharpList<Tuple<ViewModel.Lang, string>> text, CrossPlatformUI.TextBlock textBlock)
            {
                this.text = text;
                this.textBlock = textBlock;
            }

            public override global::Microsoft.FSharp.Core.Unit Invoke(FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getString)
            {
                // Whatever the lookup returns is written, including any value it gives when no
                // entry in the list matches.
                this.textBlock.text.OnNext(getString.Invoke(this.text));
                return null;
            }
        }

        /// <summary>
        /// Writes a grid margin of (12, top, 0, 7). This differs from TextBlockMarginSetter only in
        /// the third slot, 0 here against 12 there.
        /// </summary>
        [Serializable]
        internal sealed class GridMarginSetter<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
        {
            public CrossPlatformUI.Container<Key, NativeBitmapImage> grid;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GridMarginSetter(CrossPlatformUI.Container<Key, NativeBitmapImage> grid)
            {
                this.grid = grid;
            }

            public override Unit Invoke(double top)
            {
                this.grid.margin.OnNext(new Tuple<double, double, double, double>(12.0, top, 0.0, 7.0));
                return null;
            }
        }

        /// <summary>
        /// Adds the captured offset x to its argument. For example, x = 8.0 and y = 4.0 give 12.0;
        /// a negative x shifts the result down.
        /// </summary>
        [Serializable]
        internal sealed class AddOffsetCalculator : FSharpFunc<double, double>
        {
            public double x;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal AddOffsetCalculator(double x)
            {
                this.x = x;
            }

            public override double Invoke(double y)
            {
                return this.x + y;
            }
        }

        /// <summary>
        /// Wraps each color in Some before pushing it, so this setter always sets a background and
        /// never clears one with None.
        /// </summary>
        [Serializable]
        internal sealed class GridBackgroundSetter<NativeBitmapImage, Key> : FSharpFunc<global::CrossPlatformUI.Color, Unit>
        {
            public CrossPlatformUI.Container<Key, NativeBitmapImage> grid;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GridBackgroundSetter(CrossPlatformUI.Container<Key, NativeBitmapImage> grid)
            {
                this.grid = grid;
            }

            public override Unit Invoke(CrossPlatformUI.Color col)
            {
                this.grid.background.OnNext(FSharpOption<CrossPlatformUI.Color>.Some(col));
                return null;
            }
        }

        /// <summary>
        /// Returns the inverse of its input; it is stateless, so the shared Instance can be used
        /// anywhere.
        /// </summary>
        [Serializable]
        internal sealed class BoolNegator : FSharpFunc<bool, bool>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal BoolNegator()
            {
            }

            public override bool Invoke(bool value)
            {
                return !value;
            }

            internal static readonly ButtonBindings.BoolNegator Instance = new ButtonBindings.BoolNegator();
        }

        /// <summary>
        /// Pushes each bool into its own captured subject, in the same way as BoolSubjectNotifier1.
        /// </summary>
        [Serializable]
        internal sealed class BoolSubjectNotifier2 : FSharpFunc<bool, Unit>
        {
            public BehaviorSubject<bool> objectArg;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal BoolSubjectNotifier2(BehaviorSubject<bool> objectArg)
            {
                this.objectArg = objectArg;
            }

            public override global::Microsoft.FSharp.Core.Unit Invoke(bool arg00)
            {
                this.objectArg.OnNext(arg00);
                return null;
            }
        }

        /// <summary>
        /// Applies func1 and then passes its result to func2. For example, with BoolNegator as
        /// func1, an input of true reaches func2 as false.
        /// </summary>
        [Serializable]
        internal sealed class ComposedBoolAction : FSharpFunc<bool, Unit>
        {
            public FSharpFunc<bool, bool> func1;

            public FSharpFunc<bool, Unit> func2;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ComposedBoolAction(FSharpFunc<bool, bool> func1, FSharpFunc<bool, Unit> func2)
            {
                this.func1 = func1;
                this.func2 = func2;
            }

            public override global::Microsoft.FSharp.Core.Unit Invoke(bool x)
            {
                // The order matters: func2 only ever sees values that func1 has already
                // transformed.
                return this.func2.Invoke(this.func1.Invoke(x));
            }
        }

        /// <summary>
        /// Overwrites the contents of the captured reference cell with each value it receives, so
        /// any code holding the same cell reads the latest value. It does not add the new value to
        /// the old one.
        /// </summary>
        [Serializable]
        internal sealed class RefValueSetter : FSharpFunc<double, Unit>
        {
            public global::Microsoft.FSharp.Core.FSharpRef<double> offsetAcuRef;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal RefValueSetter(global::Microsoft.FSharp.Core.FSharpRef<double> offsetAcuRef)
            {
                this.offsetAcuRef = offsetAcuRef;
            }

            public override Unit Invoke(double o)
            {
                // op_ColonEquals is F#'s := assignment, which replaces the cell's contents.
                global::Microsoft.FSharp.Core.Operators.op_ColonEquals<double>(this.offsetAcuRef, o);
                return null;
            }
        }

        [Serializable]
        internal sealed partial class ColorPickerMarginSetter<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Unit>
        {
            /// <summary>
            /// Set by the constructor; the class derives from FSharpFunc over a pair of doubles, so
            /// callers use an instance as a callback that takes two doubles.
            /// </summary>
            public global::CrossPlatformUI.Container<Key, NativeBitmapImage> tbContainer;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ColorPickerMarginSetter(global::CrossPlatformUI.Container<Key, NativeBitmapImage> tbContainer)
            {
                this.tbContainer = tbContainer;
            }
        }
    }
}
