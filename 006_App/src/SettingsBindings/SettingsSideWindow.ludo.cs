/*
 * Function objects that the SettingsSideWindow bindings invoke as values arrive, turning measured
 * sizes, button states, language lookups, plan flags and mouse clicks into new values pushed
 * through OnNext on container and text-block observables. Each one keeps only the controls and
 * numbers captured in its fields and computes its output from those plus the incoming argument, so
 * one instance can run many times. Several share layout constants (12, 180, the 2 px button
 * border) that must stay in step across classes. The folder-picker click runs
 * FolderPickerClickHandler, then LoadSaveFolderAsync, then AsyncBindContinuation, then
 * SaveFolderPathSetter, which stores a chosen folder in SaveScreenFolderPath.
 */
namespace SettingsBindings
{
    
    using CrossPlatformUI;
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Control;
    using Microsoft.FSharp.Core;
    using SideWindows;
    using System;
    using System.Reactive.Subjects;
    using UIStrings;
    using UIUtils;
    using ViewModel;
    internal static partial class ButtonBindings
    {
        /// <summary>
        /// Pushes a margin for grid each time a position arrives: fixed values 12, 0 and 7 surround
        /// the incoming value, which fills the second slot.
        /// </summary>
        [Serializable]
        internal sealed class GridMarginUpdater<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
        {
            public Container<Key, NativeBitmapImage> grid;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal GridMarginUpdater(Container<Key, NativeBitmapImage> grid)
            {
                this.grid = grid;
            }
            public override Unit Invoke(double top)
            {
                // A new four-tuple is built on every call, so each subscriber gets a distinct
                // margin object, even when top repeats.
                this.grid.margin.OnNext(new Tuple<double, double, double, double>(12d, top, 0d, 7d));
                return null;
            }
        }
        /// <summary>
        /// Computes where the next row starts from a row's measured height and its own starting
        /// offset. Stateless, so the shared Instance is used instead of new objects.
        /// </summary>
        [Serializable]
        internal sealed class OffsetHeightCalculator : FSharpFunc<Tuple<FSharpOption<double>, double>, double>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal OffsetHeightCalculator()
            {
            }
            public override double Invoke(Tuple<FSharpOption<double>, double> tupledArg)
            {
                FSharpOption<double> height = tupledArg.Item1;
                double top = tupledArg.Item2;
                // Height is floored at 18 before the 7 gap is added; height must be Some. Example:
                // top 20, height 10 gives 20 + (18 + 7) = 45, while height 30 gives 20 + 37 = 57.
                return top + (Math.Max(height.Value, 18d) + 7d);
            }
            internal static readonly OffsetHeightCalculator Instance = new OffsetHeightCalculator();
        }
        /// <summary>
        /// Predicate that is true when a SaveScreenShotMode equals the mode captured in x at
        /// construction, usable to filter a mode stream down to one value.
        /// </summary>
        [Serializable]
        internal sealed class SaveModeEquality : FSharpFunc<SaveScreenShotMode, bool>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public SaveScreenShotMode x;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal SaveModeEquality(SaveScreenShotMode x)
            {
                this.x = x;
            }
            public override bool Invoke(SaveScreenShotMode y)
            {
                // Uses F# generic structural equality, so two union values with the same case and
                // fields compare equal even if they are different instances.
                return this.x.Equals(y, LanguagePrimitives.GenericEqualityComparer);
            }
        }
        /// <summary>
        /// Restyles a button from its enabled flag and state: it sets the inner grid's background
        /// and cursor and the text block's colour in one pass, so the three always reflect the same
        /// pair.
        /// </summary>
        [Serializable]
        internal sealed class ButtonStateColorUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<bool, ButtonState>, Unit>
        {
            public Container<Key, NativeBitmapImage> gridInner;
            public TextBlock textBlock;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ButtonStateColorUpdater(Container<Key, NativeBitmapImage> gridInner, TextBlock textBlock)
            {
                this.gridInner = gridInner;
                this.textBlock = textBlock;
            }
            public override Unit Invoke(Tuple<bool, ButtonState> tupledArg)
            {
                bool enabled = tupledArg.Item1;
                ButtonState state = tupledArg.Item2;
                Color background;
                // Enabled mapping by state.Tag: 0 gives veryLightGray, 2 gives darkGray, any other
                // tag gives cyan. Disabled always gives veryLightGray, whatever the tag.
                if (enabled)
                {
                    switch (state.Tag)
                    {
                        case 0:
                            background = UIColors.veryLightGray;
                            break;
                        case 2:
                            background = UIColors.darkGray;
                            break;
                        default:
                            background = UIColors.cyan;
                            break;
                    }
                }
                else
                {
                    background = UIColors.veryLightGray;
                }
                this.gridInner.background.OnNext(FSharpOption<Color>.Some(background));
                Color textColor;
                // Text colour pairs with the background above: tag 0 gets cyan text on light gray,
                // every other enabled tag gets white, and a disabled button gets darkGray text.
                if (enabled)
                {
                    switch (state.Tag)
                    {
                        case 0:
                            textColor = UIColors.cyan;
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
                this.textBlock.color.OnNext(textColor);
                FSharpOption<Cursor> cursor;
                // Only enabled buttons get the hand cursor. A disabled one pushes null, which is
                // FSharpOption None, so no cursor value is given.
                if (enabled)
                {
                    cursor = FSharpOption<Cursor>.Some(Cursor.Hand);
                }
                else
                {
                    cursor = null;
                }
                this.gridInner.cursor.OnNext(cursor);
                return null;
            }
        }
        [Serializable]
        internal sealed class IsPresetFolderMode<NativeBitmapImage, Key> : FSharpFunc<MouseArgs, bool>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public SettingsSideWindow<NativeBitmapImage, Key> @this;
            public override bool Invoke(MouseArgs args)
            {
                SaveScreenShotMode mode = this.@this.pars.ait.SaveScreenShotMode.Value;
                SaveScreenShotMode presetFolder = SaveScreenShotMode.PresetFolder;
                return mode.Equals(presetFolder, LanguagePrimitives.GenericEqualityComparer);
            }
        }
        /// <summary>
        /// Continuation after the folder dialog: a Some folder is pushed into SaveScreenFolderPath,
        /// while None, which arrives as null, leaves the stored path untouched.
        /// </summary>
        [Serializable]
        internal sealed class SaveFolderPathSetter<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<string>, FSharpAsync<Unit>>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public SettingsSideWindow<NativeBitmapImage, Key> @this;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsyncBuilder Builder;
            public override FSharpAsync<Unit> Invoke(FSharpOption<string> folder)
            {
                if (folder != null)
                {
                    this.@this.pars.ait.SaveScreenFolderPath.OnNext(folder.Value);
                }
                // Builder.Zero() is an async that completes at once with unit, so the bound
                // workflow ends right after the optional write.
                return this.Builder.Zero();
            }
        }
        /// <summary>
        /// Glue that runs computation and hands its result to binder inside the async machinery,
        /// equivalent to let! result = computation in an async block.
        /// </summary>
        [Serializable]
        internal sealed class AsyncBindContinuation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<FSharpOption<string>> computation;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpOption<string>, FSharpAsync<Unit>> binder;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal AsyncBindContinuation(FSharpAsync<FSharpOption<string>> computation, FSharpFunc<FSharpOption<string>, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }
            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                // AsyncPrimitives.Bind starts computation on the supplied activation context and
                // continues with binder's async once a result arrives. Cancellation and exceptions
                // travel through ctxt.
                return AsyncPrimitives.Bind<Unit, FSharpOption<string>>(ctxt, this.computation, this.binder);
            }
        }
        /// <summary>
        /// Body of the delayed folder workflow. It obtains the picker async from pars.ajg and binds
        /// its result to a new SaveFolderPathSetter.
        /// </summary>
        [Serializable]
        internal sealed class LoadSaveFolderAsync<NativeBitmapImage, Key> : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public SettingsSideWindow<NativeBitmapImage, Key> @this;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsyncBuilder Builder;
            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                // Called only when the delayed workflow starts, not when the click handler builds
                // it, so each click gets a fresh async from pars.ajg.
                FSharpAsync<FSharpOption<string>> pickFolder = this.@this.pars.ajg.Invoke(null);
                FSharpFunc<FSharpOption<string>, FSharpAsync<Unit>> setFolder = new SaveFolderPathSetter<NativeBitmapImage, Key>(this.@this, this.Builder);
                return AsyncPrimitives.MakeAsync<Unit>(new AsyncBindContinuation(pickFolder, setFolder));
            }
        }
        [Serializable]
        internal sealed class FolderPickerClickHandler<NativeBitmapImage, Key> : FSharpFunc<MouseArgs, Unit>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public SettingsSideWindow<NativeBitmapImage, Key> @this;
            public override Unit Invoke(MouseArgs args)
            {
                FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
                // Delay defers LoadSaveFolderAsync.Invoke until the workflow is started, so
                // nothing touches pars during construction.
                FSharpAsync<Unit> computation = builder.Delay<Unit>(new LoadSaveFolderAsync<NativeBitmapImage, Key>(this.@this, builder));
                // StartImmediate runs on the calling thread up to the first asynchronous wait; the
                // null option means no cancellation token is passed, so the default one is used.
                FSharpAsync.StartImmediate(computation, null);
                return null;
            }
        }
        /// <summary>
        /// Sets the folder label from a (localizer, path) pair, showing a localized name for the
        /// desktop and the raw path otherwise.
        /// </summary>
        [Serializable]
        internal sealed class DesktopFolderLabelUpdater : FSharpFunc<Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, string>, Unit>
        {
            public TextBlock textBlock;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal DesktopFolderLabelUpdater(TextBlock textBlock)
            {
                this.textBlock = textBlock;
            }
            public override Unit Invoke(Tuple<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, string> tupledArg)
            {
                FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getString = tupledArg.Item1;
                string path = tupledArg.Item2;
                string text;
                // string.Equals is ordinal and case-sensitive, so a desktop path that differs only
                // in letter case or has a trailing separator shows as the raw path rather than the
                // localized desktop text.
                if (string.Equals(path, Environment.GetFolderPath(Environment.SpecialFolder.Desktop)))
                {
                    text = getString.Invoke(UIStrings.Strings.settings_desktop);
                }
                else
                {
                    text = path;
                }
                this.textBlock.text.OnNext(text);
                return null;
            }
        }
        /// <summary>
        /// Same as GridMarginUpdater except the last slot is 12 instead of 7, for a grid that needs
        /// more space after it.
        /// </summary>
        [Serializable]
        internal sealed class GridBottomMarginUpdater<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
        {
            public Container<Key, NativeBitmapImage> grid;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal GridBottomMarginUpdater(Container<Key, NativeBitmapImage> grid)
            {
                this.grid = grid;
            }
            public override Unit Invoke(double top)
            {
                this.grid.margin.OnNext(new Tuple<double, double, double, double>(12d, top, 0d, 12d));
                return null;
            }
        }
        /// <summary>
        /// Adds the captured x to each incoming value, letting a fixed offset be applied to a
        /// position stream.
        /// </summary>
        [Serializable]
        internal sealed class OffsetAdder2 : FSharpFunc<double, double>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public double x;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal OffsetAdder2(double x)
            {
                this.x = x;
            }
            public override double Invoke(double y)
            {
                return this.x + y;
            }
        }
        /// <summary>
        /// Limits the description text column so it fits beside the 180-wide button column and the
        /// scrollbar.
        /// </summary>
        [Serializable]
        internal sealed class TextMaxWidthUpdater<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<double>, Unit>
        {
            public double scrollbarWidth;
            public Container<Key, NativeBitmapImage> textBlockContainer;
            public TextBlock textBlock;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal TextMaxWidthUpdater(double scrollbarWidth, Container<Key, NativeBitmapImage> textBlockContainer, TextBlock textBlock)
            {
                this.scrollbarWidth = scrollbarWidth;
                this.textBlockContainer = textBlockContainer;
                this.textBlock = textBlock;
            }
            public override Unit Invoke(FSharpOption<double> w)
            {
                // Width must be Some. Example: w 600 with scrollbarWidth 17 gives 600 - 12 - 17 -
                // 180 - 12 - 12 = 367, used for both the text block's maxWidth and its container's
                // width.
                double width = w.Value - 12d - this.scrollbarWidth - 180d - 12d - 12d;
                this.textBlock.maxWidth.OnNext(FSharpOption<double>.Some(width));
                this.textBlockContainer.width.OnNext(FSharpOption<double>.Some(width));
                return null;
            }
        }
        /// <summary>
        /// Keeps the inner button grid 4 narrower than the outer one, leaving 2 on each side to
        /// match the 2 + 2 border in ButtonHeightUpdater.
        /// </summary>
        [Serializable]
        internal sealed class ButtonInnerWidthUpdater<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<double>, Unit>
        {
            public Container<Key, NativeBitmapImage> buttonInnerGrid;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ButtonInnerWidthUpdater(Container<Key, NativeBitmapImage> buttonInnerGrid)
            {
                this.buttonInnerGrid = buttonInnerGrid;
            }
            public override Unit Invoke(FSharpOption<double> w)
            {
                // Width must be Some. Example: 180 becomes 176.
                this.buttonInnerGrid.width.OnNext(FSharpOption<double>.Some(w.Value - 4d));
                return null;
            }
        }
        /// <summary>
        /// Height counterpart of ButtonInnerWidthUpdater: the inner grid is 4 shorter, 2 at top and
        /// 2 at bottom.
        /// </summary>
        [Serializable]
        internal sealed class ButtonInnerHeightUpdater<NativeBitmapImage, Key> : FSharpFunc<FSharpOption<double>, Unit>
        {
            public Container<Key, NativeBitmapImage> buttonInnerGrid;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ButtonInnerHeightUpdater(Container<Key, NativeBitmapImage> buttonInnerGrid)
            {
                this.buttonInnerGrid = buttonInnerGrid;
            }
            public override Unit Invoke(FSharpOption<double> h)
            {
                this.buttonInnerGrid.height.OnNext(FSharpOption<double>.Some(h.Value - 4d));
                return null;
            }
        }
        [Serializable]
        internal sealed class ButtonHeightUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<double, double>, Unit>
        {
            public Container<Key, NativeBitmapImage> buttonGrid;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ButtonHeightUpdater(Container<Key, NativeBitmapImage> buttonGrid)
            {
                this.buttonGrid = buttonGrid;
            }
            public override Unit Invoke(Tuple<double, double> tupledArg)
            {
                double textHeight = tupledArg.Item2;
                // Button height is the text height plus 2 + 6 padding on each side. Example: text
                // height 16 gives 2 + 6 + 16 + 6 + 2 = 32.
                this.buttonGrid.height.OnNext(FSharpOption<double>.Some(2d + 6d + textHeight + 6d + 2d));
                return null;
            }
        }
        /// <summary>
        /// Lines a description row up with its button: both text containers get the taller of the
        /// two heights, and the background grid and the button's margin are derived from it.
        /// </summary>
        [Serializable]
        internal sealed class TextAndBackgroundLayoutUpdater<NativeBitmapImage, Key> : FSharpFunc<Tuple<FSharpOption<double>, Tuple<double, double>>, Unit>
        {
            public double scrollbarWidth;
            public Container<Key, NativeBitmapImage> standardGeneralGridContainer;
            public double margin;
            public Container<Key, NativeBitmapImage> bgGrid;
            public Container<Key, NativeBitmapImage> textBlockContainer;
            public Container<Key, NativeBitmapImage> buttonGrid;
            public Container<Key, NativeBitmapImage> buttonTextBlockContainer;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal TextAndBackgroundLayoutUpdater(double scrollbarWidth, Container<Key, NativeBitmapImage> standardGeneralGridContainer, double margin, Container<Key, NativeBitmapImage> bgGrid, Container<Key, NativeBitmapImage> textBlockContainer, Container<Key, NativeBitmapImage> buttonGrid, Container<Key, NativeBitmapImage> buttonTextBlockContainer)
            {
                this.scrollbarWidth = scrollbarWidth;
                this.standardGeneralGridContainer = standardGeneralGridContainer;
                this.margin = margin;
                this.bgGrid = bgGrid;
                this.textBlockContainer = textBlockContainer;
                this.buttonGrid = buttonGrid;
                this.buttonTextBlockContainer = buttonTextBlockContainer;
            }
            public override Unit Invoke(Tuple<FSharpOption<double>, Tuple<double, double>> tupledArg)
            {
                FSharpOption<double> textHeight = tupledArg.Item1;
                Tuple<double, double> buttonSize = tupledArg.Item2;
                double buttonHeight = buttonSize.Item2;
                // Text height must be Some. Example: text 20 and button 32 give height 32 for both
                // text containers.
                double height = Math.Max(textHeight.Value, buttonHeight);
                this.textBlockContainer.height.OnNext(FSharpOption<double>.Some(height));
                this.buttonTextBlockContainer.height.OnNext(FSharpOption<double>.Some(height));
                // Background adds margin above and below. With height 32 and margin 8 it is 48.
                this.bgGrid.height.OnNext(FSharpOption<double>.Some(height + this.margin + this.margin));
                // Offset is half the amount by which height exceeds the text height, clamped at 0.
                // With text 20 and height 32 it is 6; when the text is taller, height equals it
                // and offset is 0.
                double offset = Math.Max(0d, height - textHeight.Value) / 2d;
                // The left value subtracts 12, scrollbarWidth and 180, the same terms
                // TextMaxWidthUpdater subtracts, so the button column starts where the text
                // column's budget ends. Changing one without the other makes them overlap or drift
                // apart. The button's top is margin + offset, 14 in the example.
                this.buttonGrid.margin.OnNext(new Tuple<double, double, double, double>(this.standardGeneralGridContainer.width.Value.Value - 12d - this.scrollbarWidth - 180d, this.margin + offset, 0d, 0d));
                return null;
            }
        }
        /// <summary>
        /// Wraps a colour in Some for observables that take an optional colour. Stateless, so one
        /// shared Instance serves all callers.
        /// </summary>
        [Serializable]
        internal sealed class ColorToOptionWrapper : FSharpFunc<Color, FSharpOption<Color>>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ColorToOptionWrapper()
            {
            }
            public override FSharpOption<Color> Invoke(Color color)
            {
                return FSharpOption<Color>.Some(color);
            }
            internal static readonly ColorToOptionWrapper Instance = new ColorToOptionWrapper();
        }
        /// <summary>
        /// Restyles a button from its state alone, using CrossPlatformUI.Colors rather than
        /// UIColors.
        /// </summary>
        [Serializable]
        internal sealed class ButtonStateVisualUpdater<NativeBitmapImage, Key> : FSharpFunc<ButtonState, Unit>
        {
            public Container<Key, NativeBitmapImage> buttonInnerGrid;
            public TextBlock buttonTextBlock;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ButtonStateVisualUpdater(Container<Key, NativeBitmapImage> buttonInnerGrid, TextBlock buttonTextBlock)
            {
                this.buttonInnerGrid = buttonInnerGrid;
                this.buttonTextBlock = buttonTextBlock;
            }
            public override Unit Invoke(ButtonState state)
            {
                Color background;
                // Tag 1 inverts the scheme to white background with cyan text; every other tag
                // gives cyan background with white text.
                if (state.Tag == 1)
                {
                    background = CrossPlatformUI.Colors.white;
                }
                else
                {
                    background = CrossPlatformUI.Colors.cyan;
                }
                this.buttonInnerGrid.background.OnNext(ColorToOptionWrapper.Instance.Invoke(background));
                Color textColor;
                if (state.Tag == 1)
                {
                    textColor = CrossPlatformUI.Colors.cyan;
                }
                else
                {
                    textColor = CrossPlatformUI.Colors.white;
                }
                this.buttonTextBlock.color.OnNext(textColor);
                return null;
            }
        }
        /// <summary>
        /// Localizes the captured (Lang, string) list with each incoming lookup function and shows
        /// the result. A new lookup, such as after a language switch, rewrites the text.
        /// </summary>
        [Serializable]
        internal sealed class DescriptionTextUpdater : FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Unit>
        {
            public FSharpList<Tuple<Lang, string>> descriptinText;
            public TextBlock textBlock;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal DescriptionTextUpdater(FSharpList<Tuple<Lang, string>> descriptinText, TextBlock textBlock)
            {
                this.descriptinText = descriptinText;
                this.textBlock = textBlock;
            }
            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getString)
            {
                this.textBlock.text.OnNext(getString.Invoke(this.descriptinText));
                return null;
            }
        }
        /// <summary>
        /// Same pattern as DescriptionTextUpdater, applied to the button caption list and the
        /// button's text block.
        /// </summary>
        [Serializable]
        internal sealed class ButtonTextUpdater : FSharpFunc<FSharpFunc<FSharpList<Tuple<Lang, string>>, string>, Unit>
        {
            public FSharpList<Tuple<Lang, string>> buttonText;
            public TextBlock buttonTextBlock;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ButtonTextUpdater(FSharpList<Tuple<Lang, string>> buttonText, TextBlock buttonTextBlock)
            {
                this.buttonText = buttonText;
                this.buttonTextBlock = buttonTextBlock;
            }
            public override Unit Invoke(FSharpFunc<FSharpList<Tuple<Lang, string>>, string> getString)
            {
                this.buttonTextBlock.text.OnNext(getString.Invoke(this.buttonText));
                return null;
            }
        }
        /// <summary>
        /// Positions the background grid: the incoming value fills the second margin slot and the
        /// other three stay 0.
        /// </summary>
        [Serializable]
        internal sealed class BackgroundTopMarginUpdater<NativeBitmapImage, Key> : FSharpFunc<double, Unit>
        {
            public Container<Key, NativeBitmapImage> bgGrid;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal BackgroundTopMarginUpdater(Container<Key, NativeBitmapImage> bgGrid)
            {
                this.bgGrid = bgGrid;
            }
            public override Unit Invoke(double top)
            {
                this.bgGrid.margin.OnNext(new Tuple<double, double, double, double>(0d, top, 0d, 0d));
                return null;
            }
        }
        [Serializable]
        internal sealed class ProVisibilityUpdater<NativeBitmapImage, Key> : FSharpFunc<bool, Unit>
        {
            public Container<Key, NativeBitmapImage> bgGrid;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ProVisibilityUpdater(Container<Key, NativeBitmapImage> bgGrid)
            {
                this.bgGrid = bgGrid;
            }
            public override Unit Invoke(bool isPro)
            {
                // Visibility is the negation of the flag: true hides the background grid and false
                // shows it.
                this.bgGrid.visible.OnNext(!isPro);
                return null;
            }
        }
    }
}
