/*
 * Builds a settings window whose controls are two-way bound to BehaviorSubjects for language, pro
 * mode, hiding pro tools, UI scale and expanded colors. The nested Window class loads
 * LangWindow.xaml once through FsXaml and reaches its controls by XAML name. createLangWindow
 * fills the language combo box from the Lang union's cases. For most settings it then pushes
 * subject values into the matching control and control changes back into the subject. A static ref
 * cell, exposed as currentWindow, can hold an optional window shared with callers.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Reflection;


public static class LangWindow
{
    /// <summary>
    /// Starts as null, which F# reads as None; nothing here assigns it, so callers change its
    /// contents through currentWindow.
    /// </summary>
    private static readonly FSharpRef<FSharpOption<System.Windows.Window>> currentWindowRef = new FSharpRef<FSharpOption<System.Windows.Window>>(null);

    /// <summary>
    /// Hands out the same ref cell each time, so callers share state by writing its contents rather
    /// than replacing the field.
    /// </summary>
    public static FSharpRef<FSharpOption<System.Windows.Window>> currentWindow
    {
        get
        {
            return currentWindowRef;
        }
    }

    ///<summary>Window defined in LangWindow.xaml</summary>
    public class Window : System.Windows.Window, IComponentConnector
    {
        /// <summary>
        /// Guards InitializeComponent so the XAML is injected at most once, even though the
        /// constructor and any other caller may both invoke it.
        /// </summary>
        private bool componentsInitialized;

        public Window()
        {
            ((IComponentConnector)this).InitializeComponent();
        }
        /// <summary>
        /// Each accessor looks the control up by name on every call; the string must match an
        /// x:Name in LangWindow.xaml.
        /// </summary>
        public System.Windows.Controls.CheckBox expandedColorsCheckBox
        {
            get
            {
                return global::FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.CheckBox>(this, "expandedColorsCheckBox");
            }
        }
        public System.Windows.Controls.CheckBox hideProToolsCheckBox
        {
            get
            {
                return global::FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.CheckBox>(this, "hideProToolsCheckBox");
            }
        }
        public System.Windows.Controls.CheckBox isProCheckBox
        {
            get
            {
                return global::FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.CheckBox>(this, "isProCheckBox");
            }
        }
        public System.Windows.Controls.TextBlock uiScaleTextblock
        {
            get
            {
                return global::FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "uiScaleTextblock");
            }
        }
        public System.Windows.Controls.Slider uiScaleSlider
        {
            get
            {
                return global::FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Slider>(this, "uiScaleSlider");
            }
        }
        public System.Windows.Controls.ComboBox langComboBox
        {
            get
            {
                return global::FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.ComboBox>(this, "langComboBox");
            }
        }
        public System.Windows.Controls.Grid rootGrid
        {
            get
            {
                return global::FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "rootGrid");
            }
        }

        void IComponentConnector.InitializeComponent()
        {
            if (!componentsInitialized)
            {
                componentsInitialized = true;
                global::FsXaml.InjectXaml.@from("LangWindow.xaml", true, this);
            }
        }

        /// <summary>
        /// Left empty because controls are reached through the named-member accessors, not through
        /// connection ids.
        /// </summary>
        void IComponentConnector.Connect(int connectionId, object target)
        {
        }
    }

    public static Window createLangWindow(BehaviorSubject<ViewModel.Lang> lang, BehaviorSubject<bool> isPro, BehaviorSubject<bool> hideProTools, BehaviorSubject<double> uiScale, BehaviorSubject<bool> expandedColors)
    {
        // Each Lang union case becomes a ComboBoxItem showing the case name, with a case value in
        // Tag; MakeUnion gets an empty field array, so this expects every case to have no fields.
        Window langXaml = new Window();
        (from x in Microsoft.FSharp.Reflection.FSharpType.GetUnionCases(typeof(ViewModel.Lang), null) select new System.Windows.Controls.ComboBoxItem
        {
            Content = x.Name,
            Tag = Microsoft.FSharp.Reflection.FSharpValue.MakeUnion(x, new object[]
            {
            }, null)
        }).ToList().ForEach(delegate (ComboBoxItem x)
        {
            langXaml.langComboBox.Items.Add(x);
        });
        // First throws InvalidOperationException if no item's Tag equals lang.Value; this runs
        // before SelectionChanged is hooked, so the initial pick is not written back to lang.
        langXaml.langComboBox.SelectedItem = langXaml.langComboBox.Items.Cast<ComboBoxItem>().First((ComboBoxItem cbi) => ((ViewModel.Lang)cbi.Tag).Equals(lang.Value));
        langXaml.langComboBox.SelectionChanged += ((object _arg1, SelectionChangedEventArgs _arg2) => lang.OnNext((ViewModel.Lang)((ComboBoxItem)langXaml.langComboBox.SelectedItem).Tag));
        // Unlike the other settings there is no ObserveOn, so this runs on whichever thread calls
        // lang.OnNext; FindIndex gives -1 when nothing matches.
        var disposable = lang.DistinctUntilChanged().Subscribe(delegate (ViewModel.Lang a)
        {
            langXaml.langComboBox.SelectedIndex = langXaml.langComboBox.Items.Cast<ComboBoxItem>().ToList().FindIndex((ComboBoxItem o) => a.Equals(o.Tag));
        });
        // ObserveOn captures the context current at creation time, so this method needs a current
        // SynchronizationContext. The subject's replayed value is posted there rather than applied
        // at once.
        disposable = isPro.DistinctUntilChanged().ObserveOn(SynchronizationContext.Current).Subscribe(delegate (bool a)
        {
            langXaml.isProCheckBox.IsChecked = new System.Boolean?(a);
        });
        // Checked and Unchecked are merged so either change pushes the box's current state.
        // Setting IsChecked at 121 raises these too, echoing the same value back;
        // DistinctUntilChanged at 119 keeps that from looping.
        disposable = Observable.FromEvent<RoutedEventHandler, RoutedEventArgs>(handler => (sender, args) => handler(args), handler => langXaml.isProCheckBox.Checked += handler, handler => langXaml.isProCheckBox.Checked -= handler)
            .Merge(Observable.FromEvent<RoutedEventHandler, RoutedEventArgs>(handler => (sender, args) => handler(args), handler => langXaml.isProCheckBox.Unchecked += handler, handler => langXaml.isProCheckBox.Unchecked -= handler))
            .Subscribe(delegate (RoutedEventArgs _arg3)
            {
                isPro.OnNext((bool)langXaml.isProCheckBox.IsChecked);
            });
        disposable = hideProTools.DistinctUntilChanged().ObserveOn(SynchronizationContext.Current).Subscribe(delegate (bool a)
        {
            langXaml.hideProToolsCheckBox.IsChecked = new System.Boolean?(a);
        });
        disposable = Observable.FromEvent<RoutedEventHandler, RoutedEventArgs>(handler => (sender, args) => handler(args), handler => langXaml.hideProToolsCheckBox.Checked += handler, handler => langXaml.hideProToolsCheckBox.Checked -= handler)
            .Merge(Observable.FromEvent<RoutedEventHandler, RoutedEventArgs>(handler => (sender, args) => handler(args), handler => langXaml.hideProToolsCheckBox.Unchecked += handler, handler => langXaml.hideProToolsCheckBox.Unchecked -= handler))
            .Subscribe(delegate (RoutedEventArgs _arg4)
            {
                hideProTools.OnNext((bool)langXaml.hideProToolsCheckBox.IsChecked);
            });
        // The invariant culture keeps the label locale-neutral, e.g. 1.5 shows as "1.5" rather
        // than "1,5".
        disposable = uiScale.DistinctUntilChanged().ObserveOn(SynchronizationContext.Current).Subscribe(delegate (double a)
        {
            langXaml.uiScaleSlider.Value = a;
            langXaml.uiScaleTextblock.Text = a.ToString(CultureInfo.InvariantCulture);
        });
        // Every ValueChanged pushes the slider value, so a drag sends each intermediate value;
        // writing Value at 141 echoes back here and is stopped by DistinctUntilChanged.
        disposable = Observable.FromEvent<RoutedPropertyChangedEventHandler<double>, RoutedPropertyChangedEventArgs<double>>(handler => (sender, args) => handler(args), handler => langXaml.uiScaleSlider.ValueChanged += handler, handler => langXaml.uiScaleSlider.ValueChanged -= handler)
            .Subscribe(delegate (RoutedPropertyChangedEventArgs<double> _arg5)
            {
                uiScale.OnNext(langXaml.uiScaleSlider.Value);
            });
        // expandedColors is read only once, so later changes to the subject do not reach the
        // checkbox. It is set before the events are hooked, so this assignment is not pushed back.
        langXaml.expandedColorsCheckBox.IsChecked = new System.Boolean?(expandedColors.Value);
        disposable = Observable.FromEvent<RoutedEventHandler, RoutedEventArgs>(handler => (sender, args) => handler(args), handler => langXaml.expandedColorsCheckBox.Checked += handler, handler => langXaml.expandedColorsCheckBox.Checked -= handler)
            .Merge(Observable.FromEvent<RoutedEventHandler, RoutedEventArgs>(handler => (sender, args) => handler(args), handler => langXaml.expandedColorsCheckBox.Unchecked += handler, handler => langXaml.expandedColorsCheckBox.Unchecked -= handler))
            .Subscribe(delegate (RoutedEventArgs _arg6)
            {
                expandedColors.OnNext((bool)langXaml.expandedColorsCheckBox.IsChecked);
            });
        ((FrameworkElement)langXaml).Loaded += delegate (object _arg8, RoutedEventArgs _arg7)
        {
        };
        // The window is returned without being shown.
        return langXaml;
    }
}
