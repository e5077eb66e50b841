// Stand-in for the outside tray-icon control `Hardcodet.Wpf.TaskbarNotification` (no registry
// serves it). Only the members the drawing program (007) calls: Icon, ToolTipText, ContextMenu,
// Visibility, the TrayLeftMouseDown event and ShowBalloonTip. The tray work is handed on to
// WinForms' NotifyIcon; the WPF ContextMenu opens at the mouse on a right click.
using System;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Hardcodet.Wpf.TaskbarNotification
{
    public enum BalloonIcon
    {
        None,
        Info,
        Warning,
        Error
    }

    public class TaskbarIcon : FrameworkElement, IDisposable
    {
        public static readonly RoutedEvent TrayLeftMouseDownEvent =
            EventManager.RegisterRoutedEvent("TrayLeftMouseDown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TaskbarIcon));

        private readonly System.Windows.Forms.NotifyIcon notifyIcon = new System.Windows.Forms.NotifyIcon();

        public TaskbarIcon()
        {
            notifyIcon.MouseDown += OnNotifyIconMouseDown;
            notifyIcon.Visible = Visibility == Visibility.Visible;
        }

        /// <summary>Raised when the tray icon is pressed with the left mouse button.</summary>
        public event RoutedEventHandler TrayLeftMouseDown
        {
            add { AddHandler(TrayLeftMouseDownEvent, value); }
            remove { RemoveHandler(TrayLeftMouseDownEvent, value); }
        }

        public System.Drawing.Icon Icon
        {
            get { return notifyIcon.Icon; }
            set { notifyIcon.Icon = value; }
        }

        /// <summary>The tray tool tip; Windows shows at most 63 characters of it.</summary>
        public string ToolTipText
        {
            get { return notifyIcon.Text; }
            set { notifyIcon.Text = value != null && value.Length > 63 ? value.Substring(0, 63) : value; }
        }

        public void ShowBalloonTip(string title, string message, BalloonIcon symbol)
        {
            System.Windows.Forms.ToolTipIcon icon;
            switch (symbol)
            {
                case BalloonIcon.Info: icon = System.Windows.Forms.ToolTipIcon.Info; break;
                case BalloonIcon.Warning: icon = System.Windows.Forms.ToolTipIcon.Warning; break;
                case BalloonIcon.Error: icon = System.Windows.Forms.ToolTipIcon.Error; break;
                default: icon = System.Windows.Forms.ToolTipIcon.None; break;
            }
            notifyIcon.ShowBalloonTip(5000, title, message, icon);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // The tray icon shows only while the element is Visible.
            if (e.Property == VisibilityProperty)
                notifyIcon.Visible = (Visibility)e.NewValue == Visibility.Visible;
        }

        private void OnNotifyIconMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                RaiseEvent(new RoutedEventArgs(TrayLeftMouseDownEvent, this));
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Right && ContextMenu != null)
            {
                ContextMenu.Placement = PlacementMode.MousePoint;
                ContextMenu.IsOpen = true;
            }
        }

        public void Dispose()
        {
            notifyIcon.Visible = false;
            notifyIcon.Dispose();
        }
    }
}
