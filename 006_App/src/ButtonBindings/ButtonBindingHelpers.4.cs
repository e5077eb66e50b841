/*
 * Small function objects that Rx subscriptions and mouse handlers invoke to turn observed values
 * into updates on Container and TextBlock instances, each by pushing a new value into one of their
 * BehaviorSubject properties. The color setters choose backgrounds from a pro-only flag, the
 * user's pro status and a ButtonState tag. The layout setters derive heights, widths and margins
 * from measured sizes using fixed pixel offsets. A chain of async pieces reads a folder path
 * through the settings window's parameters and stores it: SaveModeMouseHandler delays
 * LoadSaveFolderAsync, which binds the path lookup to SaveFolderPathSetter through
 * AsyncBindContinuation. Each Invoke that returns Unit returns null, which is how F# unit appears
 * in .NET.
 */
using System;
using System.Diagnostics;
using System.Reactive.Subjects;
using UIStrings;
using ViewModel;
using CrossPlatformUI;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using UIUtils;
using SideWindows;
namespace ButtonBindings
{
    internal static partial class ButtonBindingHelpers
    {
        internal sealed partial class EllipseProOnlyHandler<NativeBitmapImage, Key> : FSharpFunc<bool, Microsoft.FSharp.Core.Unit>
        {
            /// <summary>
            /// Picks the ellipse background from the pro-only flag and the current pro status. A
            /// pro-only item seen by a non-pro user gets dark gray, and every other case gets
            /// black. The color is always sent wrapped in Some, so this handler sets the background
            /// and never clears it.
            /// </summary>
            public override Microsoft.FSharp.Core.Unit Invoke(bool isPro)
            {
                BehaviorSubject<FSharpOption<Color>> background = this.ellipse.background;
                Color value;
                if (this.proOnly && !isPro)
                {
                    value = Colors.darkGray;
                }
                else
                {
                    value = Colors.black;
                }
                Color value2 = value;
                background.OnNext(FSharpOption<Color>.Some(value2));
                return null;
            }
        }

        /// <summary>
        /// Captures one value x and tests each later argument against it with F# generic equality,
        /// so values of structural F# types match by content and not by reference.
        /// </summary>
        [Serializable]
        internal sealed class EqualityPredicate : FSharpFunc<object, bool>
        {
            internal EqualityPredicate(object x)
            {
                this.x = x;
            }

            public override bool Invoke(object y)
            {
                return LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<object>(this.x, y);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public object x;
        }

        /// <summary>
        /// Sends each incoming flag unchanged to the circle's visible subject, so the circle is
        /// shown exactly while the last flag received was true.
        /// </summary>
        [Serializable]
        internal sealed class RadioButtonThreadSubscriber<NativeBitmapImage, Key> : FSharpFunc<bool, Microsoft.FSharp.Core.Unit>
        {
            internal RadioButtonThreadSubscriber(Container<Key, NativeBitmapImage> circle)
            {
                this.circle = circle;
            }

            public override Microsoft.FSharp.Core.Unit Invoke(bool selected)
            {
                this.circle.visible.OnNext(selected);
                return null;
            }

            public Container<Key, NativeBitmapImage> circle;
        }

        /// <summary>
        /// Applies the same lock rule as EllipseProOnlyHandler: a pro-only item with a non-pro user
        /// gets dark gray. In the unlocked case it uses the 184 gray built below instead of black,
        /// and that branch is the only difference between the two handlers.
        /// </summary>
        [Serializable]
        internal sealed class ProOnlyEllipseBackgroundSetter<NativeBitmapImage, Key> : FSharpFunc<bool, Microsoft.FSharp.Core.Unit>
        {
            internal ProOnlyEllipseBackgroundSetter(bool proOnly, Container<Key, NativeBitmapImage> ellipse)
            {
                this.proOnly = proOnly;
                this.ellipse = ellipse;
            }

            public override Microsoft.FSharp.Core.Unit Invoke(bool isPro)
            {
                BehaviorSubject<FSharpOption<Color>> background = this.ellipse.background;
                Color value;
                if (this.proOnly && !isPro)
                {
                    value = Colors.darkGray;
                }
                else
                {
                    // Built from four byte components, the first set to 255.
                    // BigCircleStateColorSetter uses the same 184 gray as its default case.
                    value = new Color(byte.MaxValue, (byte)184, (byte)184, (byte)184);
                }
                Color value2 = value;
                background.OnNext(FSharpOption<Color>.Some(value2));
                return null;
            }

            public bool proOnly;

            public Container<Key, NativeBitmapImage> ellipse;
        }

        /// <summary>
        /// Colors the big circle from a (pro status, ButtonState) pair together with the captured
        /// pro-only flag. The lock check runs first and returns early, so a locked item stays dark
        /// gray whatever its button state.
        /// </summary>
        [Serializable]
        internal sealed class BigCircleStateColorSetter<NativeBitmapImage, Key> : FSharpFunc<Tuple<bool, ButtonState>, Microsoft.FSharp.Core.Unit>
        {
            internal BigCircleStateColorSetter(bool proOnly, Container<Key, NativeBitmapImage> bigCircle)
            {
                this.proOnly = proOnly;
                this.bigCircle = bigCircle;
            }

            public override Microsoft.FSharp.Core.Unit Invoke(Tuple<bool, ButtonState> tupledArg)
            {
                bool item = tupledArg.Item1;
                ButtonState item2 = tupledArg.Item2;
                // Packs the captured flag with both inputs into one tuple, and the checks below
                // read from it. For example, proOnly true with pro status false takes the early
                // dark-gray return.
                Tuple<bool, bool, ButtonState> tuple = new Tuple<bool, bool, ButtonState>(this.proOnly, item, item2);
                if (tuple.Item1 && !tuple.Item2)
                {
                    this.bigCircle.background.OnNext(FSharpOption<Color>.Some(Colors.darkGray));
                    return null;
                }
                // Tags 1 and 2 get the lighter 204 gray and any other tag gets the 184 gray. For
                // example, proOnly false with tag 2 gives 204, and with tag 0 it gives 184.
                switch (tuple.Item3.Tag)
                {
                    case 1:
                        this.bigCircle.background.OnNext(FSharpOption<Color>.Some(new Color(byte.MaxValue, (byte)204, (byte)204, (byte)204)));
                        return null;
                    case 2:
                        this.bigCircle.background.OnNext(FSharpOption<Color>.Some(new Color(byte.MaxValue, (byte)204, (byte)204, (byte)204)));
                        return null;
                    default:
                        this.bigCircle.background.OnNext(FSharpOption<Color>.Some(new Color(byte.MaxValue, (byte)184, (byte)184, (byte)184)));
                        return null;
                }
            }

            public bool proOnly;

            public Container<Key, NativeBitmapImage> bigCircle;
        }

        /// <summary>
        /// Ignores the mouse arguments and passes the same captured value to setVal on every call,
        /// so repeated clicks simply set that value again.
        /// </summary>
        [Serializable]
        internal sealed class ConstantValueSetter : FSharpFunc<CrossPlatformUI.MouseArgs, Microsoft.FSharp.Core.Unit>
        {
            internal ConstantValueSetter(object value, FSharpFunc<object, Microsoft.FSharp.Core.Unit> setVal)
            {
                this.value = value;
                this.setVal = setVal;
            }

            public override Microsoft.FSharp.Core.Unit Invoke(CrossPlatformUI.MouseArgs _arg18)
            {
                return this.setVal.Invoke(this.value);
            }

            public object value;

            public FSharpFunc<object, Microsoft.FSharp.Core.Unit> setVal;
        }

        /// <summary>
        /// Sets the grid height to the measured text block height, but never lower than 18. For
        /// example, Some 12 gives 18 and Some 24 gives 24.
        /// </summary>
        [Serializable]
        internal sealed class GridHeightSetter<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<double>, Microsoft.FSharp.Core.Unit>
        {
            internal GridHeightSetter(Container<Key, NativeBitmapImage> grid)
            {
                this.grid = grid;
            }

            public override Microsoft.FSharp.Core.Unit Invoke(FSharpOption<double> tbHeight)
            {
                // Reads Value directly, so the source must deliver Some. The result is always
                // wrapped in Some, so this setter never clears the height.
                this.grid.height.OnNext(FSharpOption<double>.Some(Math.Max(tbHeight.Value, 18.0)));
                return null;
            }

            public Container<Key, NativeBitmapImage> grid;
        }

        /// <summary>
        /// Builds the margin tuple from a fixed 12, the incoming top value in the second slot, 0
        /// and 7. GridMarginTop12Setter differs only in using 12 as the last value.
        /// </summary>
        [Serializable]
        internal sealed class GridMarginSetter<NativeBitmapImage, Key> : FSharpFunc<double, Microsoft.FSharp.Core.Unit>
        {
            internal GridMarginSetter(Container<Key, NativeBitmapImage> grid)
            {
                this.grid = grid;
            }

            public override Microsoft.FSharp.Core.Unit Invoke(double top)
            {
                this.grid.margin.OnNext(new Tuple<double, double, double, double>(12.0, top, 0.0, 7.0));
                return null;
            }

            public Container<Key, NativeBitmapImage> grid;
        }

        /// <summary>
        /// Unwraps the option and falls back to the captured value on None. With a default of 0,
        /// Some 5 gives 5 and None gives 0.
        /// </summary>
        [Serializable]
        internal sealed class OptionalDoubleDefault : FSharpFunc<FSharpOption<double>, double>
        {
            internal OptionalDoubleDefault(double value)
            {
                this.value = value;
            }

            public override double Invoke(FSharpOption<double> option)
            {
                return OptionModule.DefaultValue<double>(this.value, option);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public double value;
        }

        /// <summary>
        /// Uses the same minimum of 18 as GridHeightSetter and then adds 7. For example, 12 gives
        /// 25 and 30 gives 37. The class holds no state, so the single shared Instance serves every
        /// caller.
        /// </summary>
        [Serializable]
        internal sealed class OffsetMapper : FSharpFunc<double, double>
        {
            internal OffsetMapper()
            {
            }

            public override double Invoke(double tbHeight)
            {
                return Math.Max(tbHeight, 18.0) + 7.0;
            }

            internal static readonly ButtonBindingHelpers.OffsetMapper Instance = new ButtonBindingHelpers.OffsetMapper();
        }

        /// <summary>
        /// Compares a SaveScreenShotMode against the captured x with the F# generic equality
        /// comparer. This is the typed counterpart of EqualityPredicate and works directly on
        /// SaveScreenShotMode rather than on object.
        /// </summary>
        [Serializable]
        internal sealed class SaveModeMatcher : FSharpFunc<SaveScreenShotMode, bool>
        {
            internal SaveModeMatcher(SaveScreenShotMode x)
            {
                this.x = x;
            }

            public override bool Invoke(SaveScreenShotMode y)
            {
                return this.x.Equals(y, LanguagePrimitives.GenericEqualityComparer);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SaveScreenShotMode x;
        }

        /// <summary>
        /// Styles a button from a (flag, ButtonState) pair by setting the inner grid background,
        /// then the text color, then the cursor. Each goes through its own subject, so subscribers
        /// receive three separate updates in that order.
        /// </summary>
        [Serializable]
        internal sealed class ButtonStateStyleUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<bool, ButtonState>, Microsoft.FSharp.Core.Unit>
        {
            internal ButtonStateStyleUpdater(Container<Key, NativeBitmapImage> gridInner, TextBlock textBlock)
            {
                this.gridInner = gridInner;
                this.textBlock = textBlock;
            }

            public override Microsoft.FSharp.Core.Unit Invoke(Tuple<bool, ButtonState> tupledArg)
            {
                bool item = tupledArg.Item1;
                ButtonState item2 = tupledArg.Item2;
                BehaviorSubject<FSharpOption<Color>> background = this.gridInner.background;
                Color value;
                // With the flag true, tag 0 gives a very light gray background, tag 2 gives dark
                // gray and any other tag gives cyan. With the flag false the background is very
                // light gray whatever the state.
                if (item)
                {
                    switch (item2.Tag)
                    {
                        case 0:
                            value = UIColors.veryLightGray;
                            break;
                        case 2:
                            value = UIColors.darkGray;
                            break;
                        default:
                            value = UIColors.cyan;
                            break;
                    }
                }
                else
                {
                    value = UIColors.veryLightGray;
                }
                background.OnNext(FSharpOption<Color>.Some(value));
                BehaviorSubject<Color> color = this.textBlock.color;
                Color textColor;
                // The text color is chosen to pair with the background above. Tag 0 gives cyan
                // text on very light gray, other tags give white text, and a false flag gives dark
                // gray text.
                if (item)
                {
                    switch (item2.Tag)
                    {
                        case 0:
                            textColor = UIColors.cyan;
                            break;
                        case 2:
                            textColor = UIColors.white;
                            break;
                        default:
                            textColor = UIColors.white;
                            break;
                    }
                }
                else
                {
                    textColor = UIColors.darkGray;
                }
                color.OnNext(textColor);
                BehaviorSubject<FSharpOption<CrossPlatformUI.Cursor>> cursor = this.gridInner.cursor;
                FSharpOption<CrossPlatformUI.Cursor> value2;
                // Shows the hand cursor only when the flag is true. Otherwise None, represented as
                // null, is pushed, which removes the cursor setting rather than leaving the hand
                // in place.
                if (item)
                {
                    value2 = FSharpOption<CrossPlatformUI.Cursor>.Some(CrossPlatformUI.Cursor.Hand);
                }
                else
                {
                    value2 = null;
                }
                cursor.OnNext(value2);
                return null;
            }

            public Container<Key, NativeBitmapImage> gridInner;

            public TextBlock textBlock;
        }

        /// <summary>
        /// Returns true only when the current Value of SaveScreenShotMode under pars.ajy equals
        /// PresetFolder. The value is read at click time, so the test always sees the latest mode.
        /// </summary>
        [Serializable]
        internal sealed class IsPresetFolderMode<NativeBitmapImage, Key> : FSharpFunc<CrossPlatformUI.MouseArgs, bool>
        {
            public override bool Invoke(CrossPlatformUI.MouseArgs _arg19)
            {
                SaveScreenShotMode value = this.@this.pars.ajy.SaveScreenShotMode.Value;
                SaveScreenShotMode b = SaveScreenShotMode.PresetFolder;
                return value.Equals(b, LanguagePrimitives.GenericEqualityComparer);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SettingsSideWindow<NativeBitmapImage, Key> @this;
        }

        [Serializable]
        internal sealed partial class SaveFolderPathSetter<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<string>, FSharpAsync<Microsoft.FSharp.Core.Unit>>
        {
            /// <summary>
            /// Continuation for the folder lookup. None, represented as null, leaves the stored
            /// path unchanged, while Some path is pushed into SaveScreenFolderPath. Both branches
            /// end with the builder's Zero, an async that does nothing and yields unit.
            /// </summary>
            public override FSharpAsync<Microsoft.FSharp.Core.Unit> Invoke(FSharpOption<string> _arg5)
            {
                FSharpOption<string> fsharpOption = _arg5;
                if (fsharpOption == null)
                {
                    return this.AsyncBuilder.Zero();
                }
                FSharpOption<string> fsharpOption2 = fsharpOption;
                string value = fsharpOption2.Value;
                this.@this.pars.ajy.SaveScreenFolderPath.OnNext(value);
                return this.AsyncBuilder.Zero();
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SettingsSideWindow<NativeBitmapImage, Key> @this;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsyncBuilder AsyncBuilder;
        }

        /// <summary>
        /// Hands the activation, the computation and the binder to AsyncPrimitives.Bind. Bind runs
        /// the computation and then continues with the async that binder returns for the
        /// computation's option result.
        /// </summary>
        [Serializable]
        internal sealed class AsyncBindContinuation : FSharpFunc<AsyncActivation<Microsoft.FSharp.Core.Unit>, AsyncReturn>
        {
            internal AsyncBindContinuation(FSharpAsync<FSharpOption<string>> computation, FSharpFunc<FSharpOption<string>, FSharpAsync<Microsoft.FSharp.Core.Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Microsoft.FSharp.Core.Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Microsoft.FSharp.Core.Unit, FSharpOption<string>>(ctxt, this.computation, this.binder);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<FSharpOption<string>> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpOption<string>, FSharpAsync<Microsoft.FSharp.Core.Unit>> binder;
        }

        [Serializable]
        internal sealed partial class LoadSaveFolderAsync<NativeBitmapImage, Key> : FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpAsync<Microsoft.FSharp.Core.Unit>>
        {
            /// <summary>
            /// Runs only when the delayed async starts, so pars.akl is called with unit (null) at
            /// that moment and not when the handler is built. Its async option result is paired
            /// with a SaveFolderPathSetter for the same window and builder. The two are then
            /// wrapped into a single async through AsyncBindContinuation.
            /// </summary>
            public override FSharpAsync<Microsoft.FSharp.Core.Unit> Invoke(Microsoft.FSharp.Core.Unit unitVar)
            {
                FSharpAsync<FSharpOption<string>> computation = this.@this.pars.akl.Invoke(null);
                FSharpFunc<FSharpOption<string>, FSharpAsync<Microsoft.FSharp.Core.Unit>> binder = new ButtonBindingHelpers.SaveFolderPathSetter<NativeBitmapImage, Key>(this.@this, this.AsyncBuilder);
                return AsyncPrimitives.MakeAsync<Microsoft.FSharp.Core.Unit>(new ButtonBindingHelpers.AsyncBindContinuation(computation, binder));
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SettingsSideWindow<NativeBitmapImage, Key> @this;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsyncBuilder AsyncBuilder;
        }

        [Serializable]
        internal sealed class SaveModeMouseHandler<NativeBitmapImage, Key> : FSharpFunc<CrossPlatformUI.MouseArgs, Microsoft.FSharp.Core.Unit>
        {
            /// <summary>
            /// On each click, wraps LoadSaveFolderAsync in Delay so the lookup waits until the
            /// async is started. StartImmediate then runs it on the calling thread up to its first
            /// asynchronous wait. The handler returns without waiting for the path, and the null
            /// token argument means the default cancellation token is used.
            /// </summary>
            public override Microsoft.FSharp.Core.Unit Invoke(CrossPlatformUI.MouseArgs _arg20)
            {
                FSharpAsyncBuilder defaultAsyncBuilder = ExtraTopLevelOperators.DefaultAsyncBuilder;
                FSharpAsync<Microsoft.FSharp.Core.Unit> computation = defaultAsyncBuilder.Delay<Microsoft.FSharp.Core.Unit>(new ButtonBindingHelpers.LoadSaveFolderAsync<NativeBitmapImage, Key>(this.@this, defaultAsyncBuilder));
                FSharpAsync.StartImmediate(computation, null);
                return null;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SettingsSideWindow<NativeBitmapImage, Key> @this;
        }

        /// <summary>
        /// Receives a translator function and a folder path. A path equal to the current user's
        /// Desktop folder is replaced by the translated settings_desktop string, and any other path
        /// is shown as it is. string.Equals here is ordinal and case-sensitive, so a desktop path
        /// written with different casing is shown raw.
        /// </summary>
        [Serializable]
        internal sealed class DesktopFolderTextUpdater : FSharpFunc<Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, string>, Microsoft.FSharp.Core.Unit>
        {
            internal DesktopFolderTextUpdater(TextBlock textBlock)
            {
                this.textBlock = textBlock;
            }

            public override Microsoft.FSharp.Core.Unit Invoke(Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, string> tupledArg)
            {
                FSharpFunc<FSharpList<Tuple<Lang, string>>, string> item = tupledArg.Item1;
                string item2 = tupledArg.Item2;
                BehaviorSubject<string> text = this.textBlock.text;
                string value = string.Equals(item2, Environment.GetFolderPath(Environment.SpecialFolder.Desktop)) ? item.Invoke(Strings.settings_desktop) : item2;
                text.OnNext(value);
                return null;
            }

            public TextBlock textBlock;
        }

        /// <summary>
        /// Works like GridMarginSetter, with the incoming top value in the second slot, but uses 12
        /// instead of 7 as the last value.
        /// </summary>
        [Serializable]
        internal sealed class GridMarginTop12Setter<NativeBitmapImage, Key> : FSharpFunc<double, Microsoft.FSharp.Core.Unit>
        {
            internal GridMarginTop12Setter(Container<Key, NativeBitmapImage> grid)
            {
                this.grid = grid;
            }

            public override Microsoft.FSharp.Core.Unit Invoke(double top)
            {
                this.grid.margin.OnNext(new Tuple<double, double, double, double>(12.0, top, 0.0, 12.0));
                return null;
            }

            public Container<Key, NativeBitmapImage> grid;
        }

        /// <summary>
        /// Adds the captured x to each input. For example, x = 10 and input 5 gives 15.
        /// </summary>
        [Serializable]
        internal sealed class DoubleAdder : FSharpFunc<double, double>
        {
            internal DoubleAdder(double x)
            {
                this.x = x;
            }

            public override double Invoke(double y)
            {
                return this.x + y;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public double x;
        }

        /// <summary>
        /// Computes the text width from the available width minus fixed amounts: 12, the scrollbar
        /// width, a 180 reserved block, 12 and 12. For example, w = 400 with a scrollbar of 17
        /// gives 167.
        /// </summary>
        [Serializable]
        internal sealed class TextBlockWidthUpdater<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<double>, Microsoft.FSharp.Core.Unit>
        {
            internal TextBlockWidthUpdater(double scrollbarWidth, Container<Key, NativeBitmapImage> textBlockContainer, TextBlock textBlock)
            {
                this.scrollbarWidth = scrollbarWidth;
                this.textBlockContainer = textBlockContainer;
                this.textBlock = textBlock;
            }

            public override Microsoft.FSharp.Core.Unit Invoke(FSharpOption<double> w)
            {
                double num = w.Value - 12.0 - this.scrollbarWidth - 180.0 - 12.0 - 12.0;
                // The same number goes to both maxWidth and the container width so the two stay
                // equal. A width below 216 plus scrollbarWidth gives a negative number, which is
                // passed on unchanged.
                this.textBlock.maxWidth.OnNext(FSharpOption<double>.Some(num));
                this.textBlockContainer.width.OnNext(FSharpOption<double>.Some(num));
                return null;
            }

            public double scrollbarWidth;

            public Container<Key, NativeBitmapImage> textBlockContainer;

            public TextBlock textBlock;
        }

        /// <summary>
        /// Makes the inner grid 4 narrower than the measured width, so 100 gives 96. Together with
        /// ButtonInnerHeightSetter, this keeps the inner grid 4 smaller than its source in both
        /// dimensions. The source must deliver Some.
        /// </summary>
        [Serializable]
        internal sealed class ButtonInnerWidthSetter<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<double>, Microsoft.FSharp.Core.Unit>
        {
            internal ButtonInnerWidthSetter(Container<Key, NativeBitmapImage> buttonInnerGrid)
            {
                this.buttonInnerGrid = buttonInnerGrid;
            }

            public override Microsoft.FSharp.Core.Unit Invoke(FSharpOption<double> w)
            {
                this.buttonInnerGrid.width.OnNext(FSharpOption<double>.Some(w.Value - 4.0));
                return null;
            }

            public Container<Key, NativeBitmapImage> buttonInnerGrid;
        }

        /// <summary>
        /// Mirrors ButtonInnerWidthSetter for height, so Some 40 gives 36. The source must deliver
        /// Some.
        /// </summary>
        [Serializable]
        internal sealed class ButtonInnerHeightSetter<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<double>, Microsoft.FSharp.Core.Unit>
        {
            internal ButtonInnerHeightSetter(Container<Key, NativeBitmapImage> buttonInnerGrid)
            {
                this.buttonInnerGrid = buttonInnerGrid;
            }

            public override Microsoft.FSharp.Core.Unit Invoke(FSharpOption<double> h)
            {
                this.buttonInnerGrid.height.OnNext(FSharpOption<double>.Some(h.Value - 4.0));
                return null;
            }

            public Container<Key, NativeBitmapImage> buttonInnerGrid;
        }

        /// <summary>
        /// Sets the button grid height to the second tuple element plus 16, made up of 2 + 6 on
        /// each side. For example, 20 gives 36. The first element is read but does not affect the
        /// result.
        /// </summary>
        [Serializable]
        internal sealed class ButtonGridHeightSetter<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Microsoft.FSharp.Core.Unit>
        {
            internal ButtonGridHeightSetter(Container<Key, NativeBitmapImage> buttonGrid)
            {
                this.buttonGrid = buttonGrid;
            }

            public override Microsoft.FSharp.Core.Unit Invoke(Tuple<double, double> tupledArg)
            {
                double item = tupledArg.Item1;
                double num = tupledArg.Item2;
                this.buttonGrid.height.OnNext(FSharpOption<double>.Some(2.0 + 6.0 + num + 6.0 + 2.0));
                return null;
            }

            public Container<Key, NativeBitmapImage> buttonGrid;
        }

        [Serializable]
        internal sealed partial class ButtonLayoutState<NativeBitmapImage, Key> : FSharpFunc<Tuple<FSharpOption<double>, Tuple<double, double>>, Microsoft.FSharp.Core.Unit>
        {
            /// <summary>
            /// Holds a callback over (optional width, (double, double)) tuples, which carries the
            /// scrollbar width and a margin as numbers along with five containers.
            /// </summary>
            public double scrollbarWidth;

            public Container<Key, NativeBitmapImage> standardGeneralGridContainer;

            public double margin;

            public Container<Key, NativeBitmapImage> bgGrid;

            public Container<Key, NativeBitmapImage> textBlockContainer;

            public Container<Key, NativeBitmapImage> buttonGrid;

            public Container<Key, NativeBitmapImage> buttonTextBlockContainer;
        }
    }
}
