/*
 * Abstract contract for a side window: subclasses supply its UI element and implement reset,
 * dispose and close.
 */
using System;

namespace SideWindows
{
    [Serializable]
    public abstract class SideWindowBase
    {
        public abstract System.Windows.UIElement SideWindow { get; }
        public abstract void Reset();
        public abstract void Dispose();
        public abstract void Close();
    }
}
