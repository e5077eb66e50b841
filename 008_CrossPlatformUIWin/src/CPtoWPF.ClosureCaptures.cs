/*
 * Constructors here build closure objects for the WPF bridge by copying their captured arguments
 * into fields, so a later Invoke can reach the abstract window or container and the WPF objects it
 * must update. Several constructors take FSharpRef cells or BehaviorSubject instances, which are
 * shared mutable state: closures built with the same cell or subject see each other's writes. The
 * file also holds the Invoke bodies that grey a combo box's text, frame and arrow, and the adapter
 * that turns a curried F# mouse callback into a WPF MouseButtonEventHandler.
 */
using System;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.FSharp.Core;
using Keys = System.Windows.Forms.Keys;
using CContainer = CrossPlatformUI.Container<System.Windows.Forms.Keys, System.Windows.Media.Imaging.BitmapImage>;
using CWindow = CrossPlatformUI.Window<System.Windows.Forms.Keys>;

namespace CrossPlatformUIWin
{
    // The captured values and constructors of the closures whose other half stands in
    // the other CPtoWPF files. `win` is the abstract window, `container` the abstract
    // container, `t`, `abstractVideo` and `scrollViewer` the abstract text box, video and scroll viewer.
    public static partial class CPtoWPF
    {
        internal sealed partial class SizeChangedWidthPublisher
        {
            public CContainer container;

            /// <summary>
            /// The grid and the container are captured as a pair, so any later use works with
            /// exactly the pair given here; neither argument is checked for null.
            /// </summary>
            internal SizeChangedWidthPublisher(FrameworkElement grid, CContainer container)
            {
                this.grid = grid;
                this.container = container;
            }
        }

        internal sealed partial class WindowDragHandler
        {
            public CContainer container;

            internal WindowDragHandler(FrameworkElement grid, CContainer container)
            {
                this.grid = grid;
                this.container = container;
            }
        }

        internal sealed partial class MouseWheelSubjectForwarder
        {
            public CContainer container;

            internal MouseWheelSubjectForwarder(CContainer container)
            {
                this.container = container;
            }
        }

        internal sealed partial class LoadedSubjectForwarder
        {
            public CContainer container;

            internal LoadedSubjectForwarder(CContainer container)
            {
                this.container = container;
            }
        }

        internal sealed partial class ScaleChangeHandler
        {
            public CWindow win;

            /// <summary>
            /// The BehaviorSubject and the FSharpRef cell are stored as references, not copied
            /// values. A handler built from the same subject and cell, such as a
            /// LoadedDpiScaleHandler, therefore works on the same scale state.
            /// </summary>
            internal ScaleChangeHandler(CWindow win, BehaviorSubject<double> uiScale, FSharpRef<double> currentScale)
            {
                this.win = win;
                this.uiScale = uiScale;
                this.currentScale = currentScale;
            }
        }

        internal sealed partial class LoadedDpiScaleHandler
        {
            public CWindow win;

            internal LoadedDpiScaleHandler(CWindow win, System.Windows.Window nativeWindow, BehaviorSubject<double> uiScale, FSharpRef<double> currentScale)
            {
                this.win = win;
                this.nativeWindow = nativeWindow;
                this.uiScale = uiScale;
                this.currentScale = currentScale;
            }
        }

        internal sealed partial class CloseShortcutHandler
        {
            public CWindow win;

            internal CloseShortcutHandler(CWindow win)
            {
                this.win = win;
            }
        }

        internal sealed partial class KeyDownPublisher
        {
            public CWindow win;

            internal KeyDownPublisher(CWindow win)
            {
                this.win = win;
            }
        }

        internal sealed partial class KeyUpPublisher
        {
            public CWindow win;

            internal KeyUpPublisher(CWindow win)
            {
                this.win = win;
            }
        }

        internal sealed partial class KeyDownTracker
        {
            public CWindow win;

            /// <summary>
            /// InputKeyToFormsKey returns an option, so a WPF Key can map to None. pressedKeys is
            /// one mutable cell holding the modifier state and the key array. When the down, up and
            /// focus trackers are given the same cell, a write by one is what the others read.
            /// </summary>
            internal KeyDownTracker(CWindow win, FSharpFunc<Key, FSharpOption<Keys>> InputKeyToFormsKey, FSharpRef<Tuple<ModifierKeys, Key[]>> pressedKeys)
            {
                this.win = win;
                this.InputKeyToFormsKey = InputKeyToFormsKey;
                this.pressedKeys = pressedKeys;
            }
        }

        internal sealed partial class KeyUpTracker
        {
            public CWindow win;

            internal KeyUpTracker(CWindow win, FSharpFunc<Key, FSharpOption<Keys>> InputKeyToFormsKey, FSharpRef<Tuple<ModifierKeys, Key[]>> pressedKeys)
            {
                this.win = win;
                this.InputKeyToFormsKey = InputKeyToFormsKey;
                this.pressedKeys = pressedKeys;
            }
        }

        internal sealed partial class FocusChangedTracker
        {
            public CWindow win;

            internal FocusChangedTracker(CWindow win, FSharpFunc<Key, FSharpOption<Keys>> InputKeyToFormsKey, FSharpRef<Tuple<ModifierKeys, Key[]>> pressedKeys)
            {
                this.win = win;
                this.InputKeyToFormsKey = InputKeyToFormsKey;
                this.pressedKeys = pressedKeys;
            }
        }

        internal sealed partial class LocationPublisher
        {
            public CWindow win;

            internal LocationPublisher(CWindow win, System.Windows.Window window)
            {
                this.win = win;
                this.window = window;
            }
        }

        internal sealed partial class ScreenEdgeDistPublisher
        {
            public CWindow win;

            internal ScreenEdgeDistPublisher(CWindow win)
            {
                this.win = win;
            }
        }

        internal sealed partial class DesktopSizeSubscriber
        {
            public CWindow win;

            /// <summary>
            /// dispList is a ref cell around an immutable F# list of IDisposable. Because the cell
            /// is stored rather than the list, the closure sees a list that replaces it after
            /// construction.
            /// </summary>
            internal DesktopSizeSubscriber(CWindow win, Microsoft.FSharp.Core.FSharpRef<Microsoft.FSharp.Collections.FSharpList<IDisposable>> dispList, System.Windows.Window window, BehaviorSubject<double> osRecomendedUIScale)
            {
                this.win = win;
                this.dispList = dispList;
                this.window = window;
                this.osRecomendedUIScale = osRecomendedUIScale;
            }
        }

        internal sealed partial class WindowOpacitySetter
        {
            public CContainer container;

            internal WindowOpacitySetter(CContainer container, System.Windows.Window window)
            {
                this.container = container;
                this.window = window;
            }
        }

        internal sealed partial class OpacityDispatcher
        {
            public CContainer container;

            internal OpacityDispatcher(CContainer container, System.Windows.Window window)
            {
                this.container = container;
                this.window = window;
            }
        }

        internal sealed partial class ActivatedActiveSetter
        {
            public CWindow win;

            internal ActivatedActiveSetter(CWindow win)
            {
                this.win = win;
            }
        }

        internal sealed partial class DeactivatedActiveSetter
        {
            public CWindow win;

            internal DeactivatedActiveSetter(CWindow win)
            {
                this.win = win;
            }
        }

        internal sealed partial class ClickThroughInitializer
        {
            public CWindow win;

            /// <summary>
            /// setWindowLong and extendedStyle are options inside ref cells, so each can hold None
            /// and be filled in later through the same cell. The closure reads whatever the cell
            /// holds at the moment it runs.
            /// </summary>
            internal ClickThroughInitializer(CWindow win, Microsoft.FSharp.Core.FSharpRef<Microsoft.FSharp.Collections.FSharpList<IDisposable>> dispList, System.Windows.Window window, FSharpRef<FSharpOption<FSharpFunc<Tuple<nint, int, int>, int>>> setWindowLong, FSharpRef<FSharpOption<int>> extendedStyle)
            {
                this.win = win;
                this.dispList = dispList;
                this.window = window;
                this.setWindowLong = setWindowLong;
                this.extendedStyle = extendedStyle;
            }
        }

        internal sealed partial class TopmostRefresher
        {
            public CWindow win;

            internal TopmostRefresher(CWindow win, System.Windows.Window window)
            {
                this.win = win;
                this.window = window;
            }
        }

        internal sealed partial class ScrollOffsetPublisher
        {
            public CrossPlatformUI.ScrollViewer scrollViewer;

            internal ScrollOffsetPublisher(CrossPlatformUI.ScrollViewer scrollViewer)
            {
                this.scrollViewer = scrollViewer;
            }
        }

        internal sealed partial class TextBoxTextPublisher
        {
            public CrossPlatformUI.TextBox t;

            /// <summary>
            /// textBox is the WPF System.Windows.Controls.TextBox, while t is the CrossPlatformUI
            /// one. The fully qualified names keep the two apart, since both types are called
            /// TextBox.
            /// </summary>
            internal TextBoxTextPublisher(CrossPlatformUI.TextBox t, System.Windows.Controls.TextBox textBox)
            {
                this.t = t;
                this.textBox = textBox;
            }
        }

        internal sealed partial class MediaEndedNotifier
        {
            public CrossPlatformUI.Video abstractVideo;

            internal MediaEndedNotifier(CrossPlatformUI.Video abstractVideo)
            {
                this.abstractVideo = abstractVideo;
            }
        }

        internal sealed partial class TextBlockToggle
        {
            /// <summary>
            /// Greys the selected-value text of a combo box while the box is disabled.
            /// </summary>
            public override Unit Invoke(bool enabled)
            {
                // false gives Gray and true gives Black. The Brushes properties are shared, frozen
                // instances, so no new brush is made on each call.
                textBlock.Foreground = enabled ? Brushes.Black : Brushes.Gray;
                return null;
            }
        }

        internal sealed partial class BorderPolygonToggle
        {
            /// <summary>
            /// Greys the frame and the drop-down arrow of a combo box while the box is disabled.
            /// </summary>
            public override Unit Invoke(bool enabled)
            {
                // A single brush is chosen and given to both the border and the polygon, so the
                // frame and the arrow always change together. For example, true gives DimGray to
                // both, and false gives LightGray to both.
                Brush brush = enabled ? Brushes.DimGray : Brushes.LightGray;
                border.BorderBrush = brush;
                polygon.Fill = brush;
                return null;
            }
        }

        internal sealed partial class BorderMouseCallbackHolder
        {
            /// <summary>
            /// The callback is curried: it takes the sender and returns a function of the mouse
            /// event args.
            /// </summary>
            public BorderMouseCallbackHolder(FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            /// <summary>
            /// The parameter list matches MouseButtonEventHandler, so this method can be the target
            /// of that delegate.
            /// </summary>
            internal void Invoke(object delegateArg0, MouseButtonEventArgs delegateArg1)
            {
                // InvokeFast applies the sender and the args together. If the callback is an
                // optimized two-argument F# closure it is called directly; otherwise it is applied
                // one argument at a time. The unit result is discarded.
                FSharpFunc<object, MouseButtonEventArgs>.InvokeFast<Unit>(callback, delegateArg0, delegateArg1);
            }
        }

        /// <summary>
        /// Converts a curried F# mouse callback into a MouseButtonEventHandler, the delegate type
        /// that the Border MouseDown adder and remover take.
        /// </summary>
        internal sealed class BorderMouseCallbackFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>>, MouseButtonEventHandler>
        {
            internal BorderMouseCallbackFactory()
            {
            }

            public override MouseButtonEventHandler Invoke(FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
            {
                // Each call wraps the callback in a new holder and a new delegate. Two calls with
                // the same callback therefore give delegates that are not equal, and only the
                // instance that was attached can detach it from MouseDown.
                return new MouseButtonEventHandler(new BorderMouseCallbackHolder(callback).Invoke);
            }

            /// <summary>
            /// The factory holds no state, so one shared instance serves every conversion.
            /// </summary>
            internal static readonly BorderMouseCallbackFactory Instance = new BorderMouseCallbackFactory();
        }
    }
}
