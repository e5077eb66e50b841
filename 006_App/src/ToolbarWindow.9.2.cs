/*
 * Wires toolbar and menu UI elements to reactive state: each nested type is a callable object that
 * the toolbar setup passes as a callback or subscription handler, and that acts on the named
 * containers, text blocks and subjects it receives. One group styles a button from its pointer
 * state and keeps a text child's size tied to its parent. Another shows or hides menu entries and
 * sets their heights. A third drives the update notice: its texts, its side placement, dismissing
 * it and opening the download address. Shared mutable state moves through FSharpRef cells and
 * BehaviorSubjects, so a handler sees whatever value another handler last wrote.
 */
using System;
using System.Diagnostics;
using System.Reactive.Subjects;
using static EpicPenCommonUtils.Utils;
using CrossPlatformUI;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using static UIUtils;
using static UIStrings;
using static UIStrings.Strings;

public static partial class ToolbarWindow
{
    internal sealed partial class ii<Key, NativeBitmapImage> : FSharpFunc<Tuple<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>>, Tuple<Tuple<Color, Color, Color>, Tuple<Color, Color, Color>, FSharpFunc<Unit, Unit>>>, Unit>
    {
        /// <summary>
        /// Unpacks a container with its content subject, a released/hovered/pressed colour triple
        /// for the outer element and one for the inner element, and a unit callback. The
        /// container's button-state subject drives an ib that recolours the element on each state
        /// change. The first content item must be a text block: its expectedSize feeds an ic that
        /// gets the outer container plus two parts of the text container's current margin. Finally
        /// mouseUp is routed to an ih, and the result of passing that subscription to handleDis is
        /// returned.
        /// </summary>
        public override Unit Invoke(Tuple<Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>>, Tuple<Tuple<Color, Color, Color>, Tuple<Color, Color, Color>, FSharpFunc<Unit, Unit>>> tupledArg)
        {
            Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>> item = tupledArg.Item1;

            Tuple<Tuple<Color, Color, Color>, Tuple<Color, Color, Color>, FSharpFunc<Unit, Unit>> item2 = tupledArg.Item2;

            Tuple<Container<Key, NativeBitmapImage>, BehaviorSubject<Content<Key, NativeBitmapImage>[]>> tuple = item;

            {
                BehaviorSubject<Content<Key, NativeBitmapImage>[]> contSub = tuple.Item2;

                Container<Key, NativeBitmapImage> container = tuple.Item1;

                Tuple<Tuple<Color, Color, Color>, Tuple<Color, Color, Color>, FSharpFunc<Unit, Unit>> tuple2 = item2;

                Tuple<Color, Color, Color> item3 = tuple2.Item2;

                Tuple<Color, Color, Color> item4 = tuple2.Item1;

                FSharpFunc<Unit, Unit> item5 = tuple2.Item3;

                Tuple<Color, Color, Color> tuple3 = item4;

                {
                    Color released = tuple3.Item1;

                    Color hovered = tuple3.Item2;

                    Color pressed = tuple3.Item3;

                    Tuple<Color, Color, Color> tuple4 = item3;

                    Color innerPressedColor = tuple4.Item3;

                    Color innerHoveredColor = tuple4.Item2;

                    Color innerReleasedColor = tuple4.Item1;

                    // The button-state subject is built from the container itself, so colour
                    // changes follow pointer events on that same element.
                    BehaviorSubject<ButtonState> releasedObv = UIElementToButtonsStateObv(container);

                    IDisposable item6 = robustSubscribe(new ib<Key, NativeBitmapImage>(contSub, container, released, hovered, pressed, innerReleasedColor, innerHoveredColor, innerPressedColor), releasedObv);

                    BehaviorSubject<ButtonState> bs = releasedObv;

                    Content<Key, NativeBitmapImage>[] value;

                    Content<Key, NativeBitmapImage>.TextBlock textBlock;

                    Container<Key, NativeBitmapImage> container2;

                    Tuple<double, double, double, double> tuple5;

                    double right;

                    double bottom;

                    BehaviorSubject<Tuple<double, double>> tupleObv;

                    IDisposable item8;

                    FSharpFunc<Tuple<double, double>, Unit> onNext;

                    BehaviorSubject<Tuple<double, double>> obv;

                    IDisposable item9;

                    value = contSub.Value;

                    // Only index 0 is read, so any further content items are ignored, and an empty
                    // array makes this lookup fail before anything else is wired.
                    Content<Key, NativeBitmapImage> content = ArrayModule.Item<Content<Key, NativeBitmapImage>>(0, value);

                    if (content.IsTextBlock)
                    {
                        textBlock = (Content<Key, NativeBitmapImage>.TextBlock)content;

                        {
                            TextBlock item10 = textBlock.Item2;

                            Container<Key, NativeBitmapImage> item11 = textBlock.Item1;

                            container2 = item11;

                            // The margin's current value is read once here, so later margin
                            // changes do not reach the ic handler.
                            tuple5 = item11.margin.Value;

                            right = tuple5.Item3;

                            bottom = tuple5.Item1;

                            tupleObv = item10.expectedSize;

                            onNext = new ic<Key, NativeBitmapImage>(container, right, bottom);

                            obv = tupleObv;

                            item8 = robustSubscribe(onNext, obv);

                            item9 = item8;
                        }
                    }
                    else
                    {
                        // Any first content that is not a text block ends setup with an exception,
                        // so a button built by this path must always lead with a text block.
                        throw new MatchFailureException("D:\\a\\1\\s\\EpicPenUI\\ToolbarWindow.fs", 1215, 18);
                    }

                    IDisposable disposable = container.mouseUp.Subscribe(new Action<MouseArgs>(new ih(sideMenuVisible, item5).Invoke));

                    return handleDis.Invoke(disposable);
                }
            }
        }
    }

    /// <summary>
    /// Wraps a double in Some; the single shared instance aoz is reused so no new function object
    /// is allocated per call.
    /// </summary>
    [Serializable]
    internal sealed class ij : FSharpFunc<double, FSharpOption<double>>
    {
        [DebuggerNonUserCode]
        internal ij()
        {
        }

        public override FSharpOption<double> Invoke(double arg0)
        {
            return FSharpOption<double>.Some(arg0);
        }

        internal static readonly ij aoz = new ij();
    }

    /// <summary>
    /// Sets menu-entry visibility and height from a boolean and two flags in the window parameters.
    /// </summary>
    [Serializable]
    internal sealed class ik<Key, NativeBitmapImage> : FSharpFunc<bool, Unit>
    {
        /// <summary>
        /// Window parameters whose amf and ame flags choose which menu entries appear.
        /// </summary>
        public CreateWindowParams<Key, NativeBitmapImage> winPars;

        /// <summary>
        /// Looks up a grid child by its string name; every call below goes through it.
        /// </summary>
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer;

        [DebuggerNonUserCode]
        internal ik(CreateWindowParams<Key, NativeBitmapImage> winPars, FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer)
        {
            this.winPars = winPars;
            this.getGridContainer = getGridContainer;
        }

        public override Unit Invoke(bool a)
        {
            // Upgrade and activate entries appear only when the argument is false and amf is set.
            // For example a=false, amf=true gives b=true, so both get height 30, while a=true
            // hides them with height 0.
            bool flag = !a && winPars.amf;

            bool b = flag;

            double height = (!b) ? 0.0 : 30.0;

            FSharpOption<double> item = FSharpOption<double>.Some(height);

            bool obj = b;

            // Both entries get the same visibility and height, so they always appear or disappear
            // as a pair.
            var instance = getGridContainer.Invoke("menuUpgradeTextBlockParent").visible;
            instance.OnNext(obj);

            var instance2 = getGridContainer.Invoke("menuActivateProTextBlockParent").visible;
            instance2.OnNext(obj);

            var instance3 = getGridContainer.Invoke("menuUpgradeTextBlockParent").height;
            instance3.OnNext(item);

            var instance4 = getGridContainer.Invoke("menuActivateProTextBlockParent").height;
            instance4.OnNext(item);

            // The settings entry ignores the argument and follows ame alone, with height 30 when
            // shown and 0 when hidden.
            var instance5 = getGridContainer.Invoke("menuSettingsTextBlockParent").visible;
            instance5.OnNext(winPars.ame);

            BehaviorSubject<FSharpOption<double>> instance6 = getGridContainer.Invoke("menuSettingsTextBlockParent").height;

            double c = (!winPars.ame) ? 0.0 : 30.0;

            // Same Some-wrapping as the height above, done through the shared ij instance.
            instance6.OnNext(ij.aoz.Invoke(c));

            return null;
        }
    }

    /// <summary>
    /// Boolean negation kept as one shared instance, apa, for use where a function value is needed.
    /// </summary>
    [Serializable]
    internal sealed class il : FSharpFunc<bool, bool>
    {
        [DebuggerNonUserCode]
        internal il()
        {
        }

        public override bool Invoke(bool value)
        {
            return !value;
        }

        internal static readonly il apa = new il();
    }

    /// <summary>
    /// Reacts to a boolean event by resetting menu hover and, outside debug mode, menu press to
    /// OtherButton; the boolean itself is ignored.
    /// </summary>
    [Serializable]
    internal sealed class io : FSharpFunc<bool, Unit>
    {
        public ViewModel.ToolsViewModel toolsViewModel;

        public Subject<ToolbarButtonUtils.MenuButtons> buttonPressed;

        public Subject<ToolbarButtonUtils.MenuButtons> buttonHovered;

        [DebuggerNonUserCode]
        internal io(ViewModel.ToolsViewModel toolsViewModel, Subject<ToolbarButtonUtils.MenuButtons> buttonPressed, Subject<ToolbarButtonUtils.MenuButtons> buttonHovered)
        {
            this.toolsViewModel = toolsViewModel;
            this.buttonPressed = buttonPressed;
            this.buttonHovered = buttonHovered;
        }

        public override Unit Invoke(bool _arg28)
        {
            // The hover reset runs every time, even in debug mode.
            buttonHovered.OnNext(ToolbarButtonUtils.MenuButtons.OtherButton);

            // With debug set, the pressed subject is left alone, so the pressed menu state
            // survives.
            if (!toolsViewModel.debug)
            {
                buttonPressed.OnNext(ToolbarButtonUtils.MenuButtons.OtherButton);

                return null;
            }

            return null;
        }
    }

    /// <summary>
    /// Fills the update notice's three text blocks with strings picked by getStr from localized
    /// tables.
    /// </summary>
    [Serializable]
    internal sealed class ip : FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Lang, String>>, String>, Unit>
    {
        public FSharpFunc<string, FSharpFunc<string, Unit>> getTextBlockSetter;

        [DebuggerNonUserCode]
        internal ip(FSharpFunc<string, FSharpFunc<string, Unit>> getTextBlockSetter)
        {
            this.getTextBlockSetter = getTextBlockSetter;
        }

        /// <summary>
        /// getStr chooses one string from a list of language and text pairs; each result goes to
        /// the setter for the named block, and the result of the last setter is returned.
        /// </summary>
        public override Unit Invoke(FSharpFunc<FSharpList<Tuple<ViewModel.Lang, string>>, string> getStr)
        {
            string arg = getStr.Invoke(update_updateavailable);

            getTextBlockSetter.Invoke("updateAvailableTextBlock").Invoke(arg);

            string arg2 = getStr.Invoke(update_clickheretodownload);

            getTextBlockSetter.Invoke("clickToDownloadTextBlock").Invoke(arg2);

            string arg3 = getStr.Invoke(update_ignore);

            return getTextBlockSetter.Invoke("ignoreTextBlock").Invoke(arg3);
        }
    }

    /// <summary>
    /// Places ignoreTextBlock according to a measured size, using only the first component.
    /// </summary>
    [Serializable]
    internal sealed class iq<Key, NativeBitmapImage> : FSharpFunc<Tuple<double, double>, Unit>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer;

        [DebuggerNonUserCode]
        internal iq(FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer)
        {
            this.getContainer = getContainer;
        }

        public override Unit Invoke(Tuple<double, double> tupledArg)
        {
            double item = tupledArg.Item1;

            _ = tupledArg.Item2;

            var instance = getContainer.Invoke("ignoreTextBlock").margin;

            // The first margin part is 300 - 11 - width. A width of 80 gives a first part of 209
            // with the rest fixed at 25, 11 and 0, so wider text moves the block toward the left.
            var value = new Tuple<double, double, double, double>(300.0 - 11.0 - item, 25.0, 11.0, 0.0);

            instance.OnNext(value);

            return null;
        }
    }

    /// <summary>
    /// Reports a screenshot save failure through winPars.amn, pairing a localized title with the
    /// given message.
    /// </summary>
    [Serializable]
    internal sealed class ir<Key, NativeBitmapImage> : FSharpFunc<string, Unit>
    {
        public CreateWindowParams<Key, NativeBitmapImage> winPars;

        public ViewModel.ToolsViewModel toolsViewModel;

        [DebuggerNonUserCode]
        internal ir(CreateWindowParams<Key, NativeBitmapImage> winPars, ViewModel.ToolsViewModel toolsViewModel)
        {
            this.winPars = winPars;
            this.toolsViewModel = toolsViewModel;
        }

        public override Unit Invoke(string message)
        {
            // The title language is read from the view model when the error occurs, so it follows
            // the current language setting.
            return winPars.amn.Invoke(new Tuple<string, string>(getString(toolsViewModel.Lang.Value, screenshot_errorsavingscreenshot), message));
        }
    }

    /// <summary>
    /// Predicate on a four-int tuple that tests only the second value; the other three are read and
    /// ignored.
    /// </summary>
    [Serializable]
    internal sealed class it : FSharpFunc<Tuple<int, int, int, int>, bool>
    {
        [DebuggerNonUserCode]
        internal it()
        {
        }

        public override bool Invoke(Tuple<int, int, int, int> tupledArg)
        {
            int item = tupledArg.Item1;

            int item2 = tupledArg.Item2;

            _ = tupledArg.Item3;

            _ = tupledArg.Item4;

            // The comparison is strict: (0, 300, 0, 0) gives true, while a second value of exactly
            // 272 gives false.
            return item2 > 272;
        }

        internal static readonly it apb = new it();
    }

    /// <summary>
    /// Moves the update notice to one side of the toolbar and shows the arrow that matches that
    /// side.
    /// </summary>
    [Serializable]
    internal sealed class iu<Key, NativeBitmapImage> : FSharpFunc<bool, Unit>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer;

        /// <summary>
        /// Shared cell holding the last side chosen, so other handlers can read the current
        /// placement.
        /// </summary>
        public FSharpRef<bool> fitsOnRightVar;

        [DebuggerNonUserCode]
        internal iu(FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer, FSharpRef<bool> fitsOnRightVar)
        {
            this.getGridContainer = getGridContainer;
            this.fitsOnRightVar = fitsOnRightVar;
        }

        public override Unit Invoke(bool fitsOnRight)
        {
            // The cell is written before any UI change, so readers see the new side even while the
            // subjects below are notifying.
            fitsOnRightVar.Value = fitsOnRight;

            var instance = getGridContainer.Invoke("updateLeftArrowPolygon").visible;
            instance.OnNext(fitsOnRight);

            var instance3 = getGridContainer.Invoke("updateRightArrowPolygon").visible;
            instance3.OnNext(!fitsOnRight);

            // The current margin is read first so that only its first part is replaced and the
            // other three carry over unchanged.
            var tupledArg = getGridContainer.Invoke("updateGrid").margin.Value;

            double item = tupledArg.Item2;

            double item2 = tupledArg.Item3;

            double item5 = tupledArg.Item4;

            BehaviorSubject<Tuple<double, double, double, double>> instance2 = getGridContainer.Invoke("updateGrid").margin;

            // true gives a first margin part of 572 and false gives 222; for example margins (222,
            // 4, 5, 6) become (572, 4, 5, 6) when fitsOnRight turns true.
            double left = (!fitsOnRight) ? 222.0 : 572.0;

            instance2.OnNext(new Tuple<double, double, double, double>(left, item, item2, item5));

            return null;
        }
    }

    /// <summary>
    /// Disposes the given subscription; the shared instance apc is the per-item action used when
    /// the update notice is torn down.
    /// </summary>
    [Serializable]
    internal sealed class iv : FSharpFunc<IDisposable, Unit>
    {
        [DebuggerNonUserCode]
        internal iv()
        {
        }

        public override Unit Invoke(IDisposable d)
        {
            d.Dispose();

            return null;
        }

        internal static readonly iv apc = new iv();
    }

    /// <summary>
    /// Dismisses the update notice by disposing every stored subscription and then hiding its grid.
    /// </summary>
    [Serializable]
    internal sealed class iw<Key, NativeBitmapImage> : FSharpFunc<Unit, Unit>
    {
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer;

        /// <summary>
        /// List of subscriptions owned by the update notice; this handler only reads and disposes
        /// it and does not empty or replace the cell.
        /// </summary>
        public FSharpRef<FSharpList<IDisposable>> updateDispList;

        [DebuggerNonUserCode]
        internal iw(FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer, FSharpRef<FSharpList<IDisposable>> updateDispList)
        {
            this.getGridContainer = getGridContainer;
            this.updateDispList = updateDispList;
        }

        public override Unit Invoke(Unit unitVar0)
        {
            FSharpList<IDisposable> value = updateDispList.Value;

            iv apc = ToolbarWindow.iv.apc;

            // Disposal runs in list order. If one Dispose throws, the rest are skipped and the
            // grid stays visible.
            foreach (IDisposable arg in value)
            {
                apc.Invoke(arg);
            }

            // Hiding comes after disposal, so no remaining handler can reshow the grid from a late
            // notification.
            getGridContainer.Invoke("updateGrid").visible.OnNext(false);

            return null;
        }
    }

    /// <summary>
    /// Another Dispose action with its own shared instance, apd, that behaves the same as iv.
    /// </summary>
    [Serializable]
    internal sealed class ix : FSharpFunc<IDisposable, Unit>
    {
        [DebuggerNonUserCode]
        internal ix()
        {
        }

        public override Unit Invoke(IDisposable d)
        {
            d.Dispose();

            return null;
        }

        internal static readonly ix apd = new ix();
    }

    /// <summary>
    /// On click, opens the update download address through winPars.amc and then dismisses the
    /// update notice.
    /// </summary>
    [Serializable]
    internal sealed class iy<Key, NativeBitmapImage> : FSharpFunc<MouseArgs, Unit>
    {
        public CreateWindowParams<Key, NativeBitmapImage> winPars;

        public FSharpFunc<Unit, Unit> dismissUpdateUI;

        public string downloadURL;

        [DebuggerNonUserCode]
        internal iy(CreateWindowParams<Key, NativeBitmapImage> winPars, FSharpFunc<Unit, Unit> dismissUpdateUI, string downloadURL)
        {
            this.winPars = winPars;
            this.dismissUpdateUI = dismissUpdateUI;
            this.downloadURL = downloadURL;
        }

        public override Unit Invoke(MouseArgs _arg32)
        {
            string text = downloadURL;

            string text2 = text;

            // The Uri constructor throws for a null or non-absolute string, so a malformed address
            // fails here before the check below.
            Uri uri = new Uri(text2);

            // Both tests must pass. A well-formed address whose text does not begin with "http"
            // goes to the failure path, and the notice then stays open.
            if (uri.IsWellFormedOriginalString() && uri.OriginalString.StartsWith("http"))
            {
                winPars.amc.Invoke(downloadURL);

                return dismissUpdateUI.Invoke(null);
            }

            string message = "Download url was not well formed";

            // Raised as an F# failure exception instead of returning, so the click handler's
            // subscriber receives the error.
            throw Operators.Failure(message);
        }
    }

    /// <summary>
    /// Click handler that only dismisses the update notice and ignores the mouse arguments.
    /// </summary>
    [Serializable]
    internal sealed class iz : FSharpFunc<MouseArgs, Unit>
    {
        public FSharpFunc<Unit, Unit> dismissUpdateUI;

        [DebuggerNonUserCode]
        internal iz(FSharpFunc<Unit, Unit> dismissUpdateUI)
        {
            this.dismissUpdateUI = dismissUpdateUI;
        }

        public override Unit Invoke(MouseArgs _arg33)
        {
            return dismissUpdateUI.Invoke(null);
        }
    }

    [Serializable]
    internal sealed partial class ja<Key, NativeBitmapImage> : FSharpFunc<string, Unit>
    {
        /// <summary>
        /// Window parameters shared with the other update-notice handlers.
        /// </summary>
        public CreateWindowParams<Key, NativeBitmapImage> winPars;

        /// <summary>
        /// Name-based lookup of grid children, shared with iu and iw.
        /// </summary>
        public FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer;

        /// <summary>
        /// Same placement cell that iu writes, held here so its current side can be read.
        /// </summary>
        public FSharpRef<bool> fitsOnRightVar;

        /// <summary>
        /// The same subscription list cell that iw disposes, kept so it can be reached from here.
        /// </summary>
        public FSharpRef<FSharpList<IDisposable>> updateDispList;

        public FSharpFunc<Unit, Unit> dismissUpdateUI;

        /// <summary>
        /// Stores the shared cells by reference, so later writes through fitsOnRightVar or
        /// updateDispList are visible here and in the other handlers holding them.
        /// </summary>
        [DebuggerNonUserCode]
        internal ja(CreateWindowParams<Key, NativeBitmapImage> winPars, FSharpFunc<string, Container<Key, NativeBitmapImage>> getGridContainer, FSharpRef<bool> fitsOnRightVar, FSharpRef<FSharpList<IDisposable>> updateDispList, FSharpFunc<Unit, Unit> dismissUpdateUI)
        {
            this.winPars = winPars;
            this.getGridContainer = getGridContainer;
            this.fitsOnRightVar = fitsOnRightVar;
            this.updateDispList = updateDispList;
            this.dismissUpdateUI = dismissUpdateUI;
        }
    }
}
