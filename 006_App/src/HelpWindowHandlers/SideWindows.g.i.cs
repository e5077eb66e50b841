#pragma warning disable CS1591
using System;

namespace HelpWindowHandlers {
    internal static class HelpWindowBindings {
        [Serializable()]
        internal sealed class LocalizeHelpTexts : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string>, Microsoft.FSharp.Core.Unit> {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public SideWindows.HelpSideWindow @this;
            public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<ViewModel.Lang, string>>, string> getStr) {
                this.@this.helpWindow.headerTextBlock.Text = getStr.Invoke((UIStrings.Strings.menu_help));
                this.@this.helpWindow.tutorialTextBlock.Text = getStr.Invoke((UIStrings.Strings.help_tutorial));
                this.@this.helpWindow.faqTextBlock.Text = getStr.Invoke((UIStrings.Strings.help_faq));
                this.@this.helpWindow.contactTextBlock.Text = getStr.Invoke((UIStrings.Strings.help_contactsupport));
                this.@this.helpWindow.licenceTextBlock.Text = getStr.Invoke((UIStrings.Strings.help_licenceterms));
                return null;
            }
        }
        
        [Serializable()]
        internal sealed class SetHelpWindowMargin : Microsoft.FSharp.Core.FSharpFunc<bool, Microsoft.FSharp.Core.Unit> {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public SideWindows.HelpSideWindow @this;
            public override Microsoft.FSharp.Core.Unit Invoke(bool showOnRight) {
                this.@this.helpWindow.Margin = new System.Windows.Thickness((double)(showOnRight ? 6.0 : 0.0), (double)0.0, (double)(showOnRight ? 0.0 : 6.0), (double)0.0);
                return null;
            }
        }
        [Serializable()]
        internal sealed class SetTutorialButtonBrush : Microsoft.FSharp.Core.FSharpFunc<UIUtils.ButtonState, Microsoft.FSharp.Core.Unit> {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public SideWindows.HelpSideWindow @this;
            public override Microsoft.FSharp.Core.Unit Invoke(UIUtils.ButtonState state) {
                this.@this.helpWindow.tutorialButton.Background = UIUtils.colToBrush.Invoke((state.Tag == 1 ? UIUtils.UIColors.gray : UIUtils.UIColors.cyan));
                return null;
            }
        }
        [Serializable()]
        internal sealed class SetFaqButtonBrush : Microsoft.FSharp.Core.FSharpFunc<UIUtils.ButtonState, Microsoft.FSharp.Core.Unit> {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public SideWindows.HelpSideWindow @this;
            public override Microsoft.FSharp.Core.Unit Invoke(UIUtils.ButtonState state) {
                this.@this.helpWindow.faqButton.Background = UIUtils.colToBrush.Invoke((state.Tag == 1 ? UIUtils.UIColors.gray : UIUtils.UIColors.cyan));
                return null;
            }
        }
        [Serializable()]
        internal sealed class SetSupportButtonBrush : Microsoft.FSharp.Core.FSharpFunc<UIUtils.ButtonState, Microsoft.FSharp.Core.Unit> {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public SideWindows.HelpSideWindow @this;
            public override Microsoft.FSharp.Core.Unit Invoke(UIUtils.ButtonState state) {
                this.@this.helpWindow.supportButton.Background = UIUtils.colToBrush.Invoke((state.Tag == 1 ? UIUtils.UIColors.gray : UIUtils.UIColors.cyan));
                return null;
            }
        }
        [Serializable()]
        internal sealed class SetLicenceButtonBrush : Microsoft.FSharp.Core.FSharpFunc<UIUtils.ButtonState, Microsoft.FSharp.Core.Unit> {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public SideWindows.HelpSideWindow @this;
            public override Microsoft.FSharp.Core.Unit Invoke(UIUtils.ButtonState state) {
                this.@this.helpWindow.licenceButton.Background = UIUtils.colToBrush.Invoke((state.Tag == 1 ? UIUtils.UIColors.gray : UIUtils.UIColors.cyan));
                return null;
            }
        }
        [Serializable()]
        internal sealed class AddMouseUpHandler : Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventHandler, Microsoft.FSharp.Core.Unit> {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public System.Windows.Controls.Grid eventTarget;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal AddMouseUpHandler(System.Windows.Controls.Grid eventTarget) {
                this.eventTarget = eventTarget;
            }
            public override Microsoft.FSharp.Core.Unit Invoke(System.Windows.Input.MouseButtonEventHandler eventDelegate) {
                this.eventTarget.MouseLeftButtonUp += eventDelegate;
                return null;
            }
        }
        [Serializable()]
        internal sealed class RemoveMouseUpHandler : Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventHandler, Microsoft.FSharp.Core.Unit> {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public System.Windows.Controls.Grid eventTarget;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal RemoveMouseUpHandler(System.Windows.Controls.Grid eventTarget) {
                this.eventTarget = eventTarget;
            }
            public override Microsoft.FSharp.Core.Unit Invoke(System.Windows.Input.MouseButtonEventHandler eventDelegate) {
                this.eventTarget.MouseLeftButtonUp -= eventDelegate;
                return null;
            }
        }
        
        [Serializable()]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet=System.Runtime.InteropServices.CharSet.Auto)]
        [System.Runtime.CompilerServices.SpecialName()]
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
        internal sealed class MouseButtonHandlerDispatcher {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Microsoft.FSharp.Core.Unit>> callback;
            public MouseButtonHandlerDispatcher(Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Microsoft.FSharp.Core.Unit>> callback) {
                this.callback = callback;
            }
            internal void Invoke(object delegateArg0, System.Windows.Input.MouseButtonEventArgs delegateArg1) {
                Microsoft.FSharp.Core.FSharpFunc<object, System.Windows.Input.MouseButtonEventArgs>.InvokeFast<Microsoft.FSharp.Core.Unit>(this.callback, delegateArg0, delegateArg1);
            }
        }
        
        [Serializable()]
        internal sealed class MouseButtonHandlerFactory : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Microsoft.FSharp.Core.Unit>>, System.Windows.Input.MouseButtonEventHandler> {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal MouseButtonHandlerFactory() {
            }
            public override System.Windows.Input.MouseButtonEventHandler Invoke(Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Microsoft.FSharp.Core.Unit>> callback) {
                return new System.Windows.Input.MouseButtonEventHandler(new HelpWindowBindings.MouseButtonHandlerDispatcher(callback).Invoke);
            }
        }
        [Serializable()]
        internal sealed class OpenUserGuide : Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Microsoft.FSharp.Core.Unit> {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal OpenUserGuide() {
            }
            public override Microsoft.FSharp.Core.Unit Invoke(System.Windows.Input.MouseButtonEventArgs _arg1) {
                System.Diagnostics.Process.Start("http://annotator.example/userguide");
                return null;
            }
        }
        [Serializable()]
        internal sealed class AddMouseUpHandlerAlt : Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventHandler, Microsoft.FSharp.Core.Unit> {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public System.Windows.Controls.Grid eventTarget;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal AddMouseUpHandlerAlt(System.Windows.Controls.Grid eventTarget) {
                this.eventTarget = eventTarget;
            }
            public override Microsoft.FSharp.Core.Unit Invoke(System.Windows.Input.MouseButtonEventHandler eventDelegate) {
                this.eventTarget.MouseLeftButtonUp += eventDelegate;
                return null;
            }
        }
        [Serializable()]
        internal sealed class RemoveMouseUpHandlerAlt : Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventHandler, Microsoft.FSharp.Core.Unit> {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public System.Windows.Controls.Grid eventTarget;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal RemoveMouseUpHandlerAlt(System.Windows.Controls.Grid eventTarget) {
                this.eventTarget = eventTarget;
            }
            public override Microsoft.FSharp.Core.Unit Invoke(System.Windows.Input.MouseButtonEventHandler eventDelegate) {
                this.eventTarget.MouseLeftButtonUp -= eventDelegate;
                return null;
            }
        }
        
        [Serializable()]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet=System.Runtime.InteropServices.CharSet.Auto)]
        [System.Runtime.CompilerServices.SpecialName()]
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
        internal sealed class MouseButtonHandlerDispatcherAlt {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Microsoft.FSharp.Core.Unit>> callback;
            public MouseButtonHandlerDispatcherAlt(Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Microsoft.FSharp.Core.Unit>> callback) {
                this.callback = callback;
            }
            internal void Invoke(object delegateArg0, System.Windows.Input.MouseButtonEventArgs delegateArg1) {
                Microsoft.FSharp.Core.FSharpFunc<object, System.Windows.Input.MouseButtonEventArgs>.InvokeFast<Microsoft.FSharp.Core.Unit>(this.callback, delegateArg0, delegateArg1);
            }
        }
        
        [Serializable()]
        internal sealed class MouseButtonHandlerFactoryAlt : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Microsoft.FSharp.Core.Unit>>, System.Windows.Input.MouseButtonEventHandler> {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal MouseButtonHandlerFactoryAlt() {
            }
            public override System.Windows.Input.MouseButtonEventHandler Invoke(Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Microsoft.FSharp.Core.Unit>> callback) {
                return new System.Windows.Input.MouseButtonEventHandler(new HelpWindowBindings.MouseButtonHandlerDispatcherAlt(callback).Invoke);
            }
        }
        [Serializable()]
        internal sealed class OpenFaqPage : Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Microsoft.FSharp.Core.Unit> {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal OpenFaqPage() {
            }
            public override Microsoft.FSharp.Core.Unit Invoke(System.Windows.Input.MouseButtonEventArgs _arg2) {
                System.Diagnostics.Process.Start("http://annotator.example/faq");
                return null;
            }
        }
        [Serializable()]
        internal sealed class AddMouseUpHandlerB : Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventHandler, Microsoft.FSharp.Core.Unit> {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public System.Windows.Controls.Grid eventTarget;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal AddMouseUpHandlerB(System.Windows.Controls.Grid eventTarget) {
                this.eventTarget = eventTarget;
            }
            public override Microsoft.FSharp.Core.Unit Invoke(System.Windows.Input.MouseButtonEventHandler eventDelegate) {
                this.eventTarget.MouseLeftButtonUp += eventDelegate;
                return null;
            }
        }
        [Serializable()]
        internal sealed class RemoveMouseUpHandlerB : Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventHandler, Microsoft.FSharp.Core.Unit> {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public System.Windows.Controls.Grid eventTarget;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal RemoveMouseUpHandlerB(System.Windows.Controls.Grid eventTarget) {
                this.eventTarget = eventTarget;
            }
            public override Microsoft.FSharp.Core.Unit Invoke(System.Windows.Input.MouseButtonEventHandler eventDelegate) {
                this.eventTarget.MouseLeftButtonUp -= eventDelegate;
                return null;
            }
        }
        
        [Serializable()]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet=System.Runtime.InteropServices.CharSet.Auto)]
        [System.Runtime.CompilerServices.SpecialName()]
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
        internal sealed class MouseButtonHandlerDispatcherB {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Microsoft.FSharp.Core.Unit>> callback;
            public MouseButtonHandlerDispatcherB(Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Microsoft.FSharp.Core.Unit>> callback) {
                this.callback = callback;
            }
            internal void Invoke(object delegateArg0, System.Windows.Input.MouseButtonEventArgs delegateArg1) {
                Microsoft.FSharp.Core.FSharpFunc<object, System.Windows.Input.MouseButtonEventArgs>.InvokeFast<Microsoft.FSharp.Core.Unit>(this.callback, delegateArg0, delegateArg1);
            }
        }
        
        [Serializable()]
        internal sealed class MouseButtonHandlerFactoryB : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Microsoft.FSharp.Core.Unit>>, System.Windows.Input.MouseButtonEventHandler> {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal MouseButtonHandlerFactoryB() {
            }
            public override System.Windows.Input.MouseButtonEventHandler Invoke(Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Microsoft.FSharp.Core.Unit>> callback) {
                return new System.Windows.Input.MouseButtonEventHandler(new HelpWindowBindings.MouseButtonHandlerDispatcherB(callback).Invoke);
            }
        }
        [Serializable()]
        internal sealed class OpenSupportPage : Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Microsoft.FSharp.Core.Unit> {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal OpenSupportPage() {
            }
            public override Microsoft.FSharp.Core.Unit Invoke(System.Windows.Input.MouseButtonEventArgs _arg3) {
                System.Diagnostics.Process.Start("http://annotator.example/support");
                return null;
            }
        }
        [Serializable()]
        internal sealed class AddMouseUpHandlerC : Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventHandler, Microsoft.FSharp.Core.Unit> {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public System.Windows.Controls.Grid eventTarget;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal AddMouseUpHandlerC(System.Windows.Controls.Grid eventTarget) {
                this.eventTarget = eventTarget;
            }
            public override Microsoft.FSharp.Core.Unit Invoke(System.Windows.Input.MouseButtonEventHandler eventDelegate) {
                this.eventTarget.MouseLeftButtonUp += eventDelegate;
                return null;
            }
        }
        [Serializable()]
        internal sealed class RemoveMouseUpHandlerC : Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventHandler, Microsoft.FSharp.Core.Unit> {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public System.Windows.Controls.Grid eventTarget;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal RemoveMouseUpHandlerC(System.Windows.Controls.Grid eventTarget) {
                this.eventTarget = eventTarget;
            }
            public override Microsoft.FSharp.Core.Unit Invoke(System.Windows.Input.MouseButtonEventHandler eventDelegate) {
                this.eventTarget.MouseLeftButtonUp -= eventDelegate;
                return null;
            }
        }
        
        [Serializable()]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet=System.Runtime.InteropServices.CharSet.Auto)]
        [System.Runtime.CompilerServices.SpecialName()]
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
        internal sealed class MouseButtonHandlerDispatcherC {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Microsoft.FSharp.Core.Unit>> callback;
            public MouseButtonHandlerDispatcherC(Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Microsoft.FSharp.Core.Unit>> callback) {
                this.callback = callback;
            }
            internal void Invoke(object delegateArg0, System.Windows.Input.MouseButtonEventArgs delegateArg1) {
                Microsoft.FSharp.Core.FSharpFunc<object, System.Windows.Input.MouseButtonEventArgs>.InvokeFast<Microsoft.FSharp.Core.Unit>(this.callback, delegateArg0, delegateArg1);
            }
        }
        
        [Serializable()]
        internal sealed class MouseButtonHandlerFactoryC : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Microsoft.FSharp.Core.Unit>>, System.Windows.Input.MouseButtonEventHandler> {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal MouseButtonHandlerFactoryC() {
            }
            public override System.Windows.Input.MouseButtonEventHandler Invoke(Microsoft.FSharp.Core.FSharpFunc<object, Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Microsoft.FSharp.Core.Unit>> callback) {
                return new System.Windows.Input.MouseButtonEventHandler(new HelpWindowBindings.MouseButtonHandlerDispatcherC(callback).Invoke);
            }
        }
        [Serializable()]
        internal sealed class OpenLicencePage : Microsoft.FSharp.Core.FSharpFunc<System.Windows.Input.MouseButtonEventArgs, Microsoft.FSharp.Core.Unit> {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal OpenLicencePage() {
            }
            public override Microsoft.FSharp.Core.Unit Invoke(System.Windows.Input.MouseButtonEventArgs _arg4) {
                System.Diagnostics.Process.Start("http://annotator.example/eula");
                return null;
            }
        }
    }
}
