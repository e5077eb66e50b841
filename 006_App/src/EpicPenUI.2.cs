/*
 * Helpers for the toolbar window: a Win32 rectangle struct with value equality and ordering, thin
 * wrappers that attach callbacks to window and global mouse events, and setup steps run as the
 * window comes up. checkPointerLeave starts a global mouse hook that resets the hover and pressed
 * subjects to OtherButton on outside clicks, and hands the hook to a close handler when the window
 * closes. registerSetWindowLong waits for SourceInitialized, then stores a pointer-width-matched
 * setter in setWindowLong and the window's current extended style in extendedStyle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reactive;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using Gma.System.MouseKeyHook;
using Microsoft.FSharp.Core;

public static partial class EpicPenUI
{
    // Typedefs for External Win32 interfacing
    [Serializable]
    [StructLayout(LayoutKind.Explicit)]
    public struct _RECT : IEquatable<_RECT>, IStructuralEquatable, IComparable<_RECT>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Explicit offsets give 16 bytes in left, top, right, bottom order, matching the native
        /// RECT so it can be marshalled as-is.
        /// </summary>
        [FieldOffset(0)]
        public int left;
        [FieldOffset(4)]
        public int top;
        [FieldOffset(8)]
        public int right;
        [FieldOffset(12)]
        public int bottom;

        public int CompareTo(_RECT obj)
        {
            // Lexicographic order on left, then top, right, bottom; e.g. (0,5,…) against (0,3,…)
            // ties on left and returns positive from top.
            int result = left.CompareTo(obj.left);
            if (result != 0)
            {
                return result;
            }
            result = top.CompareTo(obj.top);
            if (result != 0)
            {
                return result;
            }
            result = right.CompareTo(obj.right);
            if (result != 0)
            {
                return result;
            }
            return bottom.CompareTo(obj.bottom);
        }

        public int CompareTo(object obj)
        {
            // The unboxing cast throws for a non-_RECT argument, so mixed-type comparisons fail
            // rather than return an order.
            return CompareTo((_RECT)obj);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            // The supplied comparer is ignored; ordering is always the field-wise one.
            return CompareTo((_RECT)obj);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            int hash = 0;
            // Folds bottom, right, top, then left into the running hash with shifts, so equal
            // rectangles always hash equally; the comparer argument is unused.
            hash = -1640531527 + (bottom + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + (right + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + (top + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + (left + ((hash << 6) + (hash >> 2)));
            return hash;
        }

        public override int GetHashCode()
        {
            return GetHashCode(StructuralComparisons.StructuralEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            return obj is _RECT && Equals((_RECT)obj);
        }

        public bool Equals(_RECT obj)
        {
            return left == obj.left && top == obj.top && right == obj.right && bottom == obj.bottom;
        }

        public override bool Equals(object obj)
        {
            return obj is _RECT && Equals((_RECT)obj);
        }
    }

    [Serializable]
    internal sealed partial class ToolBarClosedHandler : FSharpFunc<EventArgs, Microsoft.FSharp.Core.Unit>
    {
        /// <summary>
        /// Kept on the handler so closing the toolbar can reach the view model and the global hook.
        /// </summary>
        public ViewModel.Tools.ToolsViewModel toolsViewModel;
        public IKeyboardMouseEvents mouseListener;
    }

    internal static void registerLoaded(ToolBarWindow toolBarWindow, Action<object, RoutedEventArgs> callback)
    {
        // Each call adds another handler that is never removed here, so registering twice runs the
        // callback twice.
        toolBarWindow.Loaded += new RoutedEventHandler((sender, e) => callback(sender, e));
    }

    internal static void registerSourceInitialized(ToolBarWindow toolBarWindow, Action<object, EventArgs> callback)
    {
        toolBarWindow.SourceInitialized += new EventHandler((sender, e) => callback(sender, e));
    }

    internal static void mouseUpExt(IKeyboardMouseEvents mouseListener, Action<object, MouseEventExtArgs> callback)
    {
        mouseListener.MouseUpExt += new EventHandler<MouseEventExtArgs>((sender, e) => callback(sender, e));
    }

    internal static void registerClosed(ToolBarWindow toolBarWindow, Action<object, EventArgs> callback)
    {
        toolBarWindow.Closed += new EventHandler((sender, e) => callback(sender, e));
    }

    internal static void checkPointerLeave(ViewModel.Tools.ToolsViewModel toolsViewModel, ToolBarWindow toolBarWindow, Subject<ToolbarButtons.MenuButtons> buttonPressed, Subject<ToolbarButtons.MenuButtons> buttonHovered)
    {
        // The global hook reports mouse-ups anywhere on the desktop, not only inside the toolbar.
        IKeyboardMouseEvents mouseListener = Hook.GlobalEvents();

        mouseUpExt(mouseListener, (sender, e) =>
        {
            // Only a release while no tool interaction is under way and the toolbar is not the
            // active window counts as leaving; hover is cleared before pressed.
            if (!toolsViewModel.isInteracting && !toolBarWindow.IsActive)
            {
                buttonHovered.OnNext(ToolbarButtons.MenuButtons.OtherButton);
                buttonPressed.OnNext(ToolbarButtons.MenuButtons.OtherButton);
            }
        });

        // The closed args go to a handler holding the view model and this listener.
        ToolBarClosedHandler closedHandler = new ToolBarClosedHandler(toolsViewModel, mouseListener);
        registerClosed(toolBarWindow, (sender, e) => closedHandler.Invoke(e));
    }

    internal static void registerSetWindowLong(ToolBarWindow toolBarWindow)
    {
        registerSourceInitialized(toolBarWindow, (sender, e) =>
        {
            Type pointerType = typeof(IntPtr);
            // IntPtr is 8 bytes in a 64-bit process; the Ptr variants of Get/SetWindowLong exist
            // only in 64-bit user32, hence the choice.
            bool is64BitProcess =
                Marshal.SizeOf(pointerType.IsGenericType ? pointerType.GetGenericTypeDefinition() : pointerType) == 8;

            // The handle exists only from SourceInitialized onward, which is why this runs inside
            // that event.
            IntPtr mainWindowPtr = new WindowInteropHelper(toolBarWindow).Handle;

            if (is64BitProcess)
            {
                setWindowLong = (hwnd, index, styles) => SetWindowLongPtr(hwnd, index, styles);
                // Index -20 is GWL_EXSTYLE, the window's extended style.
                extendedStyle = GetWindowLongPtr(mainWindowPtr, -20);
            }
            else
            {
                setWindowLong = (hwnd, index, styles) => SetWindowLong(hwnd, index, styles);
                extendedStyle = GetWindowLong(mainWindowPtr, -20);
            }
        });
    }

    internal static bool isWhiteboardSpanning(double scale)
    {
        // Exactly 1.0 counts as not spanning.
        return scale > 1.0;
    }

    internal static async Task revealRootGrid(ToolBarWindow toolBarWindow)
    {
        // Yields once so the reveal happens after the current work, then Dispatcher.Invoke sets
        // Opacity on the window's thread wherever the continuation resumed.
        await Task.Delay(1);

        toolBarWindow.Dispatcher.Invoke(new Action(() => toolBarWindow.rootGrid.Opacity = 1.0));
    }

    internal static void registerSelectedMode(ToolBarWindow toolBarWindow, bool isMenuActive, ViewModel.Tools.WhiteboardMode mode)
    {
        // Defaults to black ellipse and white path; e.g. WhiteboardOverDesk with the menu inactive
        // keeps these.
        toolBarWindow.logoEllipse.Fill = System.Windows.Media.Brushes.Black;
        toolBarWindow.logoPath.Fill = System.Windows.Media.Brushes.White;

        if (mode.Tag == ViewModel.Tools.WhiteboardMode.Tags.WhiteboardOverDesk)
        {
            // Only WhiteboardOverDesk with an active menu inverts the logo colours.
            if (isMenuActive)
            {
                toolBarWindow.logoEllipse.Fill = System.Windows.Media.Brushes.White;
                toolBarWindow.logoPath.Fill = System.Windows.Media.Brushes.Black;
            }
        }
    }
}
