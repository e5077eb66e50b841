/*
 * Small F# function objects that serve the toolbar window. Some attach and detach handlers on the
 * toolbar's LocationChanged event and on a StackPanel's SizeChanged event, and turn curried F#
 * callbacks into the two-argument .NET delegates those events need. Others measure the toolbar
 * against its monitor's working area, turn the result into four margins and check those margins
 * against fixed limits. The rest relabel the menu, activate the window, push values into
 * view-model subjects and trace diagnostics. Most objects capture a ToolBarWindow, and bi and bk
 * both read and write an FSharpRef<bool>, so if they are given the same reference, the value bi
 * stores is the one bk tests.
 */
using Gma.System.MouseKeyHook;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;

public static partial class EpicPenUI
{
    internal sealed partial class au : FSharpFunc<EventArgs, Microsoft.FSharp.Core.Unit>
    {
        [DebuggerNonUserCode]
        internal au(ViewModel.ahm.ToolsViewModel toolsViewModel, IKeyboardMouseEvents mouseListener)
        {
            this.toolsViewModel = toolsViewModel;
            this.mouseListener = mouseListener;
        }

        /// <summary>
        /// Runs once per event and ignores the EventArgs, so any event of that shape can trigger
        /// it.
        /// </summary>
        public override Microsoft.FSharp.Core.Unit Invoke(EventArgs _arg3)
        {
            // The hook listener is disposed before asn is notified, so by the time asn's
            // subscribers run, the listener no longer raises events.
            this.mouseListener.Dispose();
            // In F# the unit value is null, so this sends a plain signal with no payload.
            toolsViewModel.asn.OnNext(null);
            return null;
        }
    }

    [Serializable]
    internal sealed class av : FSharpFunc<FSharpFunc<FileStream, Microsoft.FSharp.Core.Unit>, Microsoft.FSharp.Core.Unit>
    {
        [DebuggerNonUserCode]
        internal av()
        {
        }
    }

    [Serializable]
    internal sealed class aw : FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>
    {
        public ToolBarWindow toolBarWindow;

        [DebuggerNonUserCode]
        internal aw(ToolBarWindow toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit _arg4)
        {
            // Brings the captured toolbar window to the foreground; the unit argument only marks
            // the call as an action.
            this.toolBarWindow.Activate();
            return null;
        }
    }

    [Serializable]
    internal sealed class ax : FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.ahm.Lang, string>>, string>, Microsoft.FSharp.Core.Unit>
    {
        public ToolBarWindow toolBarWindow;

        [DebuggerNonUserCode]
        internal ax(ToolBarWindow toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        /// <summary>
        /// getStr maps a list of (language, text) pairs to the one string used for the current
        /// language. Each call below looks up one menu entry.
        /// </summary>
        public override Microsoft.FSharp.Core.Unit Invoke(FSharpFunc<FSharpList<Tuple<ViewModel.ahm.Lang, string>>, string> getStr)
        {
            // Each label is paired with a BG copy, and both get the same string, so the two texts
            // stay identical after every language change.
            this.toolBarWindow.menuAboutTextBlock.Text = getStr.Invoke(UIStrings.Strings.menu_about);
            this.toolBarWindow.menuAboutTextBlockBG.Text = getStr.Invoke(UIStrings.Strings.menu_about);
            this.toolBarWindow.menuHelpTextBlock.Text = getStr.Invoke(UIStrings.Strings.menu_help);
            this.toolBarWindow.menuHelpTextBlockBG.Text = getStr.Invoke(UIStrings.Strings.menu_help);
            this.toolBarWindow.menuSettingsTextBlock.Text = getStr.Invoke(UIStrings.Strings.menu_settings);
            this.toolBarWindow.menuSettingsTextBlockBG.Text = getStr.Invoke(UIStrings.Strings.menu_settings);
            this.toolBarWindow.menuUpgradeTextBlock.Text = getStr.Invoke(UIStrings.Strings.menu_upgrade);
            this.toolBarWindow.menuUpgradeTextBlockBG.Text = getStr.Invoke(UIStrings.Strings.menu_upgrade);
            this.toolBarWindow.menuQuitTextBlock.Text = getStr.Invoke(UIStrings.Strings.menu_quit);
            this.toolBarWindow.menuQuitTextBlockBG.Text = getStr.Invoke(UIStrings.Strings.menu_quit);
            return null;
        }
    }

    [Serializable]
    internal sealed class ay : FSharpFunc<Tuple<double, Tuple<Rectangle, Rectangle>>, Tuple<int, int, int, int>>
    {
        [DebuggerNonUserCode]
        internal ay()
        {
        }

        /// <summary>
        /// Input is (scale, (workingArea, toolbarBounds)), the same order az returns. The output is
        /// four ints read later as (left, right, top, bottom).
        /// </summary>
        public override Tuple<int, int, int, int> Invoke(Tuple<double, Tuple<Rectangle, Rectangle>> tupledArg)
        {
            double scale = tupledArg.Item1;
            Tuple<Rectangle, Rectangle> rectangles = tupledArg.Item2;
            Rectangle workingArea = rectangles.Item1;
            Rectangle toolbarBounds = rectangles.Item2;
            // Each value is a distance in screen pixels plus or minus a fixed offset scaled by
            // scale, then divided by scale and truncated. Example: scale 1.5, working area 0..1920
            // by 0..1040, toolbar at (100,50) gives left (100+810)/1.5=606, right
            // (1920-100-867)/1.5=635, top 50/1.5=33, bottom (1040-50-567)/1.5=282.
            return new Tuple<int, int, int, int>((int)((1 / scale) * (double)(toolbarBounds.Left - workingArea.Left + (int)(540 * scale))), (int)((1 / scale) * (double)(workingArea.Right - toolbarBounds.Left - (int)(578 * scale))), (int)((1 / scale) * (double)(toolbarBounds.Top - workingArea.Top + (int)(0 * scale))), (int)((1 / scale) * (double)(workingArea.Bottom - toolbarBounds.Top - (int)(378 * scale))));
        }
    }

    [Serializable]
    internal sealed class az : FSharpFunc<Microsoft.FSharp.Core.Unit, Tuple<Rectangle, Rectangle>>
    {
        public ToolBarWindow toolBarWindow;

        [DebuggerNonUserCode]
        internal az(ToolBarWindow toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        /// <summary>
        /// The unit argument only triggers the measurement; the result depends on where the window
        /// is at the moment of the call.
        /// </summary>
        public override Tuple<Rectangle, Rectangle> Invoke(Microsoft.FSharp.Core.Unit _arg5)
        {
            // Maps the window's client origin to screen coordinates, so the rectangle is in the
            // same space as Screen working areas.
            System.Windows.Point screenPoint = this.toolBarWindow.PointToScreen(new System.Windows.Point(0, 0));
            // The size comes from rootGrid's rendered ActualWidth and ActualHeight, truncated to
            // whole pixels. Before layout has run, both are 0 and the rectangle is empty.
            Rectangle bounds = new Rectangle(new System.Drawing.Point((int)screenPoint.X, (int)screenPoint.Y), new System.Drawing.Size((int)this.toolBarWindow.rootGrid.ActualWidth, (int)this.toolBarWindow.rootGrid.ActualHeight));
            // Screen.GetWorkingArea picks the monitor for this rectangle and returns its area
            // minus taskbars. Working area comes first, matching what ay expects.
            return new Tuple<Rectangle, Rectangle>(Screen.GetWorkingArea(bounds), bounds);
        }
    }

    [Serializable]
    internal sealed class ba : FSharpFunc<EventArgs, Microsoft.FSharp.Core.Unit>
    {
        [DebuggerNonUserCode]
        internal ba()
        {
        }

        /// <summary>
        /// Does nothing and returns unit, a handler for events that need no reaction.
        /// </summary>
        public override Microsoft.FSharp.Core.Unit Invoke(EventArgs _arg1)
        {
            return null;
        }
    }

    [Serializable]
    internal sealed class bb : FSharpFunc<EventHandler, Microsoft.FSharp.Core.Unit>
    {
        public ToolBarWindow toolBarWindow;

        [DebuggerNonUserCode]
        internal bb(ToolBarWindow toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        /// <summary>
        /// Adds the handler to the toolbar's LocationChanged event. bc removes it, so the same
        /// delegate instance must be passed to both.
        /// </summary>
        public override Microsoft.FSharp.Core.Unit Invoke(EventHandler eventDelegate)
        {
            this.toolBarWindow.LocationChanged += eventDelegate;
            return null;
        }
    }

    [Serializable]
    internal sealed class bc : FSharpFunc<EventHandler, Microsoft.FSharp.Core.Unit>
    {
        public ToolBarWindow toolBarWindow;

        [DebuggerNonUserCode]
        internal bc(ToolBarWindow toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        /// <summary>
        /// Removing a delegate that was never added does nothing on a .NET event.
        /// </summary>
        public override Microsoft.FSharp.Core.Unit Invoke(EventHandler eventDelegate)
        {
            this.toolBarWindow.LocationChanged -= eventDelegate;
            return null;
        }
    }

    [Serializable]
    [CompilationMapping(SourceConstructFlags.Closure)]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal sealed class bd
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<object, FSharpFunc<EventArgs, Microsoft.FSharp.Core.Unit>> callback;

        public bd(FSharpFunc<object, FSharpFunc<EventArgs, Microsoft.FSharp.Core.Unit>> callback)
        {
            this.callback = callback;
        }

        /// <summary>
        /// Gives the curried callback the (sender, args) signature of EventHandler. InvokeFast
        /// applies both arguments in one call instead of two chained Invoke calls.
        /// </summary>
        internal void Invoke(object delegateArg0, EventArgs delegateArg1)
        {
            FSharpFunc<object, EventArgs>.InvokeFast<Microsoft.FSharp.Core.Unit>(this.callback, delegateArg0, delegateArg1);
        }
    }

    [Serializable]
    internal sealed class be : FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Microsoft.FSharp.Core.Unit>>, EventHandler>
    {
        [DebuggerNonUserCode]
        internal be()
        {
        }

        public override EventHandler Invoke(FSharpFunc<object, FSharpFunc<EventArgs, Microsoft.FSharp.Core.Unit>> callback)
        {
            // A new bd is made for each callback, so every returned EventHandler is a distinct
            // delegate. Unsubscribing needs that same returned instance.
            return new EventHandler((new bd(callback)).Invoke);
        }
    }

    [Serializable]
    internal sealed class bf : FSharpFunc<Tuple<int, int, int, int>, bool>
    {
        [DebuggerNonUserCode]
        internal bf()
        {
        }

        /// <summary>
        /// Takes the margins in ay's order. It returns true if any side is past its limit: -30 for
        /// left, right and top, and -300 for bottom.
        /// </summary>
        public override bool Invoke(Tuple<int, int, int, int> tupledArg)
        {
            int left = tupledArg.Item1;
            int right = tupledArg.Item2;
            int top = tupledArg.Item3;
            int bottom = tupledArg.Item4;
            // Example: margins (-40, 635, 33, 282) return true here. For (606, 635, 33, 282) every
            // test fails and the result is false.
            if (left < -30)
            {
                return true;
            }
            if (right < -30)
            {
                return true;
            }
            if (top < -30)
            {
                return true;
            }
            // Bottom allows ten times the slack of the other sides, so a value of -100 still
            // counts as in range.
            return bottom < -300;
        }
    }

    [Serializable]
    internal sealed class bg : FSharpFunc<string, Microsoft.FSharp.Core.Unit>
    {
        [DebuggerNonUserCode]
        internal bg()
        {
        }

        public override Microsoft.FSharp.Core.Unit Invoke(string arg00)
        {
            // Sends the text to every registered Trace listener, with no formatting added.
            Trace.WriteLine(arg00);
            return null;
        }
    }

    [Serializable]
    internal sealed class bh : FSharpFunc<bool, string>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<bool, string> clo1;

        [DebuggerNonUserCode]
        internal bh(FSharpFunc<bool, string> clo1)
        {
            this.clo1 = clo1;
        }

        /// <summary>
        /// Passes the bool straight to clo1 and returns its string, one step of a curried call.
        /// </summary>
        public override string Invoke(bool arg10)
        {
            return this.clo1.Invoke(arg10);
        }
    }

    [Serializable]
    internal sealed class bi : FSharpFunc<bool, Microsoft.FSharp.Core.Unit>
    {
        public System.Reactive.Subjects.BehaviorSubject<double> uiScale;

        public ToolBarWindow toolBarWindow;

        /// <summary>
        /// A mutable cell that may be shared, so a value written here can be seen by other holders
        /// of the same reference.
        /// </summary>
        public FSharpRef<bool> isToolbarOutOfRangeVar;

        [DebuggerNonUserCode]
        internal bi(System.Reactive.Subjects.BehaviorSubject<double> uiScale, ToolBarWindow toolBarWindow, FSharpRef<bool> isToolbarOutOfRangeVar)
        {
            this.uiScale = uiScale;
            this.toolBarWindow = toolBarWindow;
            this.isToolbarOutOfRangeVar = isToolbarOutOfRangeVar;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(bool b)
        {
            // The flag is stored before aim runs, so anything that reads it during that call sees
            // the new value.
            this.isToolbarOutOfRangeVar.contents = b;
            EpicPenUI.aim(this.uiScale, this.toolBarWindow, null);
            return null;
        }
    }

    [Serializable]
    internal sealed class bj : FSharpFunc<bool, bool>
    {
        [DebuggerNonUserCode]
        internal bj()
        {
        }

        /// <summary>
        /// Returns its input unchanged. Used as a predicate, it lets through only true values.
        /// </summary>
        public override bool Invoke(bool x)
        {
            return x;
        }
    }

    [Serializable]
    internal sealed class bk : FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>
    {
        public System.Reactive.Subjects.BehaviorSubject<double> uiScale;

        public ToolBarWindow toolBarWindow;

        public FSharpRef<bool> isToolbarOutOfRangeVar;

        [DebuggerNonUserCode]
        internal bk(System.Reactive.Subjects.BehaviorSubject<double> uiScale, ToolBarWindow toolBarWindow, FSharpRef<bool> isToolbarOutOfRangeVar)
        {
            this.uiScale = uiScale;
            this.toolBarWindow = toolBarWindow;
            this.isToolbarOutOfRangeVar = isToolbarOutOfRangeVar;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit unitVar0)
        {
            // aim is called once whatever the flag says, and a second time when the flag is set,
            // so a true flag means two calls in a row.
            if (this.isToolbarOutOfRangeVar.contents)
            {
                EpicPenUI.aim(this.uiScale, this.toolBarWindow, null);
            }
            EpicPenUI.aim(this.uiScale, this.toolBarWindow, null);
            return null;
        }
    }

    [Serializable]
    internal sealed class bl : FSharpFunc<Tuple<bool, Tuple<int, int>>, Microsoft.FSharp.Core.Unit>
    {
        public ViewModel.ahm.ToolsViewModel toolsViewModel;

        [DebuggerNonUserCode]
        internal bl(ViewModel.ahm.ToolsViewModel toolsViewModel)
        {
            this.toolsViewModel = toolsViewModel;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(Tuple<bool, Tuple<int, int>> tupledArg)
        {
            // Item1, the bool, is ignored. Only the (x, y) position is used.
            Tuple<int, int> position = tupledArg.Item2;
            // The position is wrapped in Some before it is pushed to asv, so subscribers receive
            // an option, not a bare tuple.
            this.toolsViewModel.asv.OnNext(FSharpOption<Tuple<int, int>>.Some(position));
            return null;
        }
    }

    [Serializable]
    internal sealed class bm : FSharpFunc<EventArgs, Tuple<int, int>>
    {
        public ToolBarWindow toolBarWindow;

        [DebuggerNonUserCode]
        internal bm(ToolBarWindow toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        public override Tuple<int, int> Invoke(EventArgs o)
        {
            // Left and Top are doubles, and the int casts truncate toward zero: 123.7 becomes 123
            // and -5.9 becomes -5.
            return new Tuple<int, int>((int)this.toolBarWindow.Left, (int)this.toolBarWindow.Top);
        }
    }

    [Serializable]
    internal sealed class bn : FSharpFunc<EventHandler, Microsoft.FSharp.Core.Unit>
    {
        public ToolBarWindow toolBarWindow;

        [DebuggerNonUserCode]
        internal bn(ToolBarWindow toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(EventHandler eventDelegate)
        {
            // Same pattern as bb, on the same LocationChanged event, for a second subscription
            // kept apart from the first.
            this.toolBarWindow.LocationChanged += eventDelegate;
            return null;
        }
    }

    [Serializable]
    internal sealed class bo : FSharpFunc<EventHandler, Microsoft.FSharp.Core.Unit>
    {
        public ToolBarWindow toolBarWindow;

        [DebuggerNonUserCode]
        internal bo(ToolBarWindow toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(EventHandler eventDelegate)
        {
            this.toolBarWindow.LocationChanged -= eventDelegate;
            return null;
        }
    }

    [Serializable]
    [CompilationMapping(SourceConstructFlags.Closure)]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal sealed class bp
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<object, FSharpFunc<EventArgs, Microsoft.FSharp.Core.Unit>> callback;

        public bp(FSharpFunc<object, FSharpFunc<EventArgs, Microsoft.FSharp.Core.Unit>> callback)
        {
            this.callback = callback;
        }

        internal void Invoke(object delegateArg0, EventArgs delegateArg1)
        {
            // Same adapter as bd, here for the handlers made by bq.
            FSharpFunc<object, EventArgs>.InvokeFast<Microsoft.FSharp.Core.Unit>(this.callback, delegateArg0, delegateArg1);
        }
    }

    [Serializable]
    internal sealed class bq : FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Microsoft.FSharp.Core.Unit>>, EventHandler>
    {
        [DebuggerNonUserCode]
        internal bq()
        {
        }

        public override EventHandler Invoke(FSharpFunc<object, FSharpFunc<EventArgs, Microsoft.FSharp.Core.Unit>> callback)
        {
            // Each call wraps the callback in a new bp, so every returned handler has its own
            // identity for later removal.
            return new EventHandler((new bp(callback)).Invoke);
        }
    }

    [Serializable]
    internal sealed class br : FSharpFunc<System.Windows.Controls.Border, Microsoft.FSharp.Core.Unit>
    {
        public System.Windows.Thickness borderThickness;

        public System.Windows.Thickness margin;

        [DebuggerNonUserCode]
        internal br(System.Windows.Thickness borderThickness, System.Windows.Thickness margin)
        {
            this.borderThickness = borderThickness;
            this.margin = margin;
        }

        /// <summary>
        /// Overwrites the Border's thickness and margin with the two values captured at
        /// construction, so one instance can style several borders alike.
        /// </summary>
        public override Microsoft.FSharp.Core.Unit Invoke(System.Windows.Controls.Border bor)
        {
            bor.BorderThickness = this.borderThickness;
            bor.Margin = this.margin;
            return null;
        }
    }

    [Serializable]
    internal sealed class bt : FSharpFunc<bool, Microsoft.FSharp.Core.Unit>
    {
        public ToolBarWindow toolBarWindow;

        [DebuggerNonUserCode]
        internal bt(ToolBarWindow toolBarWindow)
        {
            this.toolBarWindow = toolBarWindow;
        }
    }

    [Serializable]
    internal sealed class bu : FSharpFunc<bool, string>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<bool, string> clo3;

        [DebuggerNonUserCode]
        internal bu(FSharpFunc<bool, string> clo3)
        {
            this.clo3 = clo3;
        }

        public override string Invoke(bool arg30)
        {
            return this.clo3.Invoke(arg30);
        }
    }

    [Serializable]
    internal sealed class bv : FSharpFunc<double, FSharpFunc<bool, string>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<double, FSharpFunc<bool, string>> clo2;

        [DebuggerNonUserCode]
        internal bv(FSharpFunc<double, FSharpFunc<bool, string>> clo2)
        {
            this.clo2 = clo2;
        }

        /// <summary>
        /// Applies the double, then wraps the remaining bool-to-string function in bu, so the chain
        /// continues one argument at a time.
        /// </summary>
        public override FSharpFunc<bool, string> Invoke(double arg20)
        {
            FSharpFunc<bool, string> rest = this.clo2.Invoke(arg20);
            return new bu(rest);
        }
    }

    [Serializable]
    internal sealed class bw : FSharpFunc<int, FSharpFunc<double, FSharpFunc<bool, string>>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<int, FSharpFunc<double, FSharpFunc<bool, string>>> clo1;

        [DebuggerNonUserCode]
        internal bw(FSharpFunc<int, FSharpFunc<double, FSharpFunc<bool, string>>> clo1)
        {
            this.clo1 = clo1;
        }

        public override FSharpFunc<double, FSharpFunc<bool, string>> Invoke(int arg10)
        {
            // First link of the int, then double, then bool chain: the int is applied here and the
            // rest is handed to bv.
            FSharpFunc<double, FSharpFunc<bool, string>> rest = this.clo1.Invoke(arg10);
            return new bv(rest);
        }
    }

    [Serializable]
    internal sealed class bx : FSharpFunc<Tuple<Tuple<int, int, int, int>, double>, bool>
    {
        [DebuggerNonUserCode]
        internal bx()
        {
        }

        public override bool Invoke(Tuple<Tuple<int, int, int, int>, double> tupledArg)
        {
            // Only Item2 of the margins, the right margin, is used. The other three are ignored.
            Tuple<int, int, int, int> margins = tupledArg.Item1;
            double width = tupledArg.Item2;
            int right = margins.Item2;
            // Builds a curried formatter for "%i - %f - %b" that takes the int, then the double,
            // then the bool, and returns the text.
            FSharpFunc<int, FSharpFunc<double, FSharpFunc<bool, string>>> format = PrintfModule.PrintFormatToStringThen<FSharpFunc<int, FSharpFunc<double, FSharpFunc<bool, string>>>>(new PrintfFormat<FSharpFunc<int, FSharpFunc<double, FSharpFunc<bool, string>>>, Microsoft.FSharp.Core.Unit, string, string, Tuple<int, double, bool>>("%i - %f - %b"));
            // Logs the right margin, the width (%f prints six decimals) and whether right is less
            // than the truncated width. Example: right 635 and width 700.4 log "635 - 700.400000 -
            // true".
            Trace.WriteLine(FSharpFunc<int, double>.InvokeFast<bool, string>(new bw(format), right, width, right < (int)width));
            // The result is the strict opposite test, so it returns false when right equals the
            // truncated width. In the example it returns false.
            return right > (int)width;
        }
    }

    [Serializable]
    internal sealed class bz : FSharpFunc<System.Windows.SizeChangedEventArgs, double>
    {
        [DebuggerNonUserCode]
        internal bz()
        {
        }

        public override double Invoke(System.Windows.SizeChangedEventArgs o)
        {
            // Only the new width is kept. Height changes pass through as the current width.
            System.Windows.Size newSize = o.NewSize;
            return newSize.Width;
        }
    }

    [Serializable]
    internal sealed class ca : FSharpFunc<System.Windows.SizeChangedEventHandler, Microsoft.FSharp.Core.Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public System.Windows.Controls.StackPanel eventTarget;

        [DebuggerNonUserCode]
        internal ca(System.Windows.Controls.StackPanel eventTarget)
        {
            this.eventTarget = eventTarget;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(System.Windows.SizeChangedEventHandler eventDelegate)
        {
            ((System.Windows.FrameworkElement)this.eventTarget).SizeChanged += eventDelegate;
            return null;
        }
    }

    [Serializable]
    internal sealed class cb : FSharpFunc<System.Windows.SizeChangedEventHandler, Microsoft.FSharp.Core.Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public System.Windows.Controls.StackPanel eventTarget;

        [DebuggerNonUserCode]
        internal cb(System.Windows.Controls.StackPanel eventTarget)
        {
            this.eventTarget = eventTarget;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(System.Windows.SizeChangedEventHandler eventDelegate)
        {
            ((System.Windows.FrameworkElement)this.eventTarget).SizeChanged -= eventDelegate;
            return null;
        }
    }

    [Serializable]
    [CompilationMapping(SourceConstructFlags.Closure)]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal sealed class cc
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<object, FSharpFunc<System.Windows.SizeChangedEventArgs, Microsoft.FSharp.Core.Unit>> callback;

        public cc(FSharpFunc<object, FSharpFunc<System.Windows.SizeChangedEventArgs, Microsoft.FSharp.Core.Unit>> callback)
        {
            this.callback = callback;
        }

        internal void Invoke(object delegateArg0, System.Windows.SizeChangedEventArgs delegateArg1)
        {
            // Adapts the curried callback to SizeChangedEventHandler's (sender, args) signature,
            // applying both arguments in one call.
            FSharpFunc<object, System.Windows.SizeChangedEventArgs>.InvokeFast<Microsoft.FSharp.Core.Unit>(this.callback, delegateArg0, delegateArg1);
        }
    }
}
