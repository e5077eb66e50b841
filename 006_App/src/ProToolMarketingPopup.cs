/*
 * Builds a WPF panel that shows a per-button video, localized name and text, a buy button and a
 * learn-more link, and slides it in beside a toolbar. createCreateProToolMarketingPopup creates
 * the ProToolMarketingPopup control, subscribes it to the side, language, UI-scale and hover-state
 * observables, and returns a ProToolMarketingPopupController whose show and hide functions push
 * into one shared BehaviorSubject. Each value of that subject, combined with the latest UI scale,
 * either collapses the panel or calls ShowProToolMarketingPopup, which picks the video file,
 * positions the arrows and content, and animates the opacity mask. A mutable ref cell, kept
 * current from the side observable, carries the slide direction into that method.
 */
using FSharp.Control.Reactive;
using FsXaml;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading;
using System.Reactive.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
using static UIUtils;

public static class ProToolMarketingPopoup
{
    internal static void ShowProToolMarketingPopup(ProToolMarketingPopup proToolMarketingPopup, TranslateTransform translateTransform, FSharpRef<bool> canMenuFitRightVal, FSharpOption<ToolbarButtons.ProButtonParams> pars, bool useHDVideo)
    {
        var prop = pars.Value;
        var videoName = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("%s%s.mp4"));
        var video = videoName.Invoke(prop.buttonVideoFileName).Invoke(useHDVideo ? "@x2" : "");
        // Videos are resolved against a "video" folder under the application's base directory, not
        // under the working directory.
        var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "video", video);
        // When the file is missing, the media source is cleared and the expected file name is
        // written into videoTextBlock, so the empty video area shows which file it looked for.
        if (File.Exists(path))
        {
            proToolMarketingPopup.marketingVideo.Source = new Uri(path);
            proToolMarketingPopup.videoTextBlock.Text = "";
        }
        else
        {
            proToolMarketingPopup.marketingVideo.Source = null;
            proToolMarketingPopup.videoTextBlock.Text = video;
        }
        
        // The video starts fully transparent and is made opaque after a 200 ms delay, so it fades
        // in after the panel's slide has begun.
        proToolMarketingPopup.marketingVideo.Opacity = 0.0;
        var videoFadeInTask = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(_ =>
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(FSharpAsync.Sleep(200), FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(_arg3 =>
            {
                // FSharpAsync.Start runs the workflow on the thread pool, and WPF elements can
                // only be changed on their own thread, so the opacity change has to be marshalled
                // through the Dispatcher.
                proToolMarketingPopup.Dispatcher.Invoke(() =>
                {
                    proToolMarketingPopup.marketingVideo.Opacity = 1.0;
                });
    
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }));
        }));
        FSharpAsync.Start(videoFadeInTask, null);

        proToolMarketingPopup.Visibility = Visibility.Visible;
        // Vertical placement is derived from the button's heightIndex. For heightIndex 3 this
        // gives menuItemOffsetTop 90, parentToolbarOffsetTop 120, arrow offset -95 and content
        // offset max(0, -90) = 0. For heightIndex 8 it gives 240, 270, arrow 55 and content 60.
        double menuItemOffsetTop = prop.heightIndex * 30.0;
        double parentToolbarOffsetTop = (prop.heightIndex + 1) * 30.0;
        double leftArrowTopOffset = parentToolbarOffsetTop - 215;
        // The content offset is clamped at 0, so for low indexes the panel never moves above its
        // top margin, while the arrows keep moving with the index.
        double topOffsetFloor = Math.Max(0, menuItemOffsetTop - 180);
        proToolMarketingPopup.leftArrowPolygonTransform.Y = leftArrowTopOffset;
        proToolMarketingPopup.rightArrowPolygonTransform.Y = leftArrowTopOffset;
        proToolMarketingPopup.stackPanelTransform.Y = topOffsetFloor;
        proToolMarketingPopup.Visibility = Visibility.Visible;

        // Clears any running X animation first. An active animation would override the local value
        // set on the next line, and the slide would not restart from the edge.
        translateTransform.BeginAnimation(TranslateTransform.XProperty, null);
        // When the menu fits on the right, the mask starts one panel width to the left, otherwise
        // one width to the right. It then animates to 0, revealing the panel from that side.
        translateTransform.X = canMenuFitRightVal.contents ? -proToolMarketingPopup.ActualWidth : proToolMarketingPopup.ActualWidth;
        // Slides the mask to 0 over 200 ms. ExponentialEase with exponent 3 uses the default
        // EaseOut mode, so most of the movement happens early and then slows.
        translateTransform.BeginAnimation(TranslateTransform.XProperty, new System.Windows.Media.Animation.DoubleAnimation(0, new Duration(new TimeSpan(0,0,0,0,200)))
        {
            EasingFunction = new System.Windows.Media.Animation.ExponentialEase(){
                Exponent = 3
            },
        });
    }
    
    
    /// <summary>
    /// Creates one popup and its controller. Every subscription made here stays alive for the
    /// popup's lifetime, and none is disposed. Callers drive the popup only through the returned
    /// controller's show and hide functions. buyClicked runs when the learn-more link is released.
    /// </summary>
    public static ProToolMarketingPopupController createCreateProToolMarketingPopup(
        IObservable<bool> showOnRightObv, 
        BehaviorSubject<bool> isPro, 
        BehaviorSubject<ViewModel.Localization.Lang> lang,
        FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> buyClicked,
        BehaviorSubject<double> uiScale
    )
    {
        var menu = new ProToolMarketingPopup();
        // Each side value picks which arrow is visible and moves the panel's left margin. True
        // shows the left arrow at left 580, and false shows the right arrow at left 254. The top
        // margin stays 58 in both cases.
        FSharp.Control.Reactive.ObservableModule.subscribe(FSharpFunc<bool, Unit>.FromConverter(showOnRight =>
        {
            menu.leftArrowPolygon.Visibility = showOnRight ? Visibility.Visible : Visibility.Collapsed;
            menu.rightArrowPolygon.Visibility = showOnRight ? Visibility.Collapsed : Visibility.Visible;
            menu.HorizontalAlignment = HorizontalAlignment.Left;
            menu.Margin = new Thickness(showOnRight ? 580 : 254, 58, 0, 0);   
            return null;
        }), showOnRightObv);
        // Starts hidden, so nothing shows until show is called.
        menu.Visibility = Visibility.Hidden;

        // The shared mask is cloned so that attaching this panel's translate transform changes
        // only this copy and leaves UIUtils.WindowOpacityMask untouched.
        var oMask = UIUtils.WindowOpacityMask.Clone();
        var translateTransform = new TranslateTransform(0, 0);
        oMask.Transform = translateTransform;

        menu.rootGrid.OpacityMask = oMask;
        
        // FirstAsync limits this wiring to the first Loaded event. Later reloads do not add
        // duplicate hover subscriptions or MouseUp handlers.
        FSharp.Control.Reactive.ObservableModule.subscribe(FSharpFunc<RoutedEventArgs, Microsoft.FSharp.Core.Unit>.FromConverter(_arg1 =>
            {
                var buyButtonColor = UIElementToButtonsStateObv(menu.buyButtonBorder);
                FSharp.Control.Reactive.ObservableModule.subscribe(FSharpFunc<System.Drawing.Color, Microsoft.FSharp.Core.Unit>.FromConverter(brush =>
                {
                    menu.buyButtonBorder.Background = (Brush)colToBrush.Invoke(brush);
                    return null;
                }), FSharp.Control.Reactive.ObservableModule.map(FSharpFunc<UIUtils.ButtonState, System.Drawing.Color>.FromConverter(a =>
                {
                    // Maps the hover state's tag to the buy button's background: tag 1 gives
                    // magenta, tag 2 gives gray, and any other tag gives green.
                    switch (a.Tag)
                    {
                        case 1:
                        {
                            return UIUtils.UIColors.magenta;
                        }
                        case 2:
                        {
                            return UIUtils.UIColors.gray;
                        }
                        default:
                        {
                            return UIUtils.UIColors.green;
                        }
                    }
                }), buyButtonColor));

                var learnMoreColor = UIElementToButtonsStateObv(menu.learnMoreTextBlock);
                FSharp.Control.Reactive.ObservableModule.subscribe(FSharpFunc<System.Drawing.Color, Microsoft.FSharp.Core.Unit>.FromConverter(brush =>
                {
                    menu.learnMoreTextBlock.Foreground = (Brush)colToBrush.Invoke(brush);
                    return null;
                }), FSharp.Control.Reactive.ObservableModule.map(FSharpFunc<UIUtils.ButtonState, System.Drawing.Color>.FromConverter(b =>
                {
                    // The learn-more text uses the same mapping for tags 1 and 2, but falls back
                    // to cyan instead of green.
                    switch (b.Tag)
                    {
                        case 1:
                        {
                            return UIUtils.UIColors.magenta;
                        }
                        case 2:
                        {
                            return UIUtils.UIColors.gray;
                        }
                        default:
                        {
                            return UIUtils.UIColors.cyan;
                        }
                    }
                }), learnMoreColor));
                
                // Releasing the mouse on the learn-more text hides the panel and hands control to
                // the caller's buyClicked function.
                CommonExtensions.AddToObservable(Microsoft.FSharp.Core.CompilerServices.RuntimeHelpers.CreateEvent<System.Windows.Input.MouseButtonEventHandler, System.Windows.Input.MouseButtonEventArgs>(
                    FSharpFunc<MouseButtonEventHandler, Unit>.FromConverter(eventDelegate => { menu.learnMoreTextBlock.MouseUp += eventDelegate; return null; }),
                    FSharpFunc<MouseButtonEventHandler, Unit>.FromConverter(eventDelegate => { menu.learnMoreTextBlock.MouseUp -= eventDelegate; return null; }),
                    FSharpFunc<FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>>, MouseButtonEventHandler>.FromConverter(callback => (a, b) => callback.Invoke(a).Invoke(b))), FSharpFunc<MouseButtonEventArgs, Microsoft.FSharp.Core.Unit>.FromConverter(x =>
                {
                    // Only Visibility is changed here; showMenu keeps its last value, since this
                    // path does not push None.
                    menu.Visibility = Visibility.Hidden;
                    return buyClicked.Invoke(null);
                }));
                
                // Releasing the mouse on the buy button hides the panel and passes a fixed web
                // address to Process.Start.
                CommonExtensions.AddToObservable(Microsoft.FSharp.Core.CompilerServices.RuntimeHelpers.CreateEvent<System.Windows.Input.MouseButtonEventHandler, System.Windows.Input.MouseButtonEventArgs>(
                    FSharpFunc<MouseButtonEventHandler, Unit>.FromConverter(eventDelegate => { menu.buyButtonBorder.MouseUp += eventDelegate; return null; }),
                    FSharpFunc<MouseButtonEventHandler, Unit>.FromConverter(eventDelegate => { menu.buyButtonBorder.MouseUp -= eventDelegate; return null; }),
                    FSharpFunc<FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>>, MouseButtonEventHandler>.FromConverter(callback => (a, b) => callback.Invoke(a).Invoke(b))), FSharpFunc<MouseButtonEventArgs, Microsoft.FSharp.Core.Unit>.FromConverter(x =>
                {
                    menu.Visibility = Visibility.Hidden;
                    Process.Start("https://store.example/payment?ref=app");
                    return null;
                }));
                return null;
            }), System.Reactive.Linq.Observable.FirstAsync<RoutedEventArgs>(Microsoft.FSharp.Core.CompilerServices.RuntimeHelpers.CreateEvent<RoutedEventHandler, RoutedEventArgs>(
            FSharpFunc<RoutedEventHandler, Unit>.FromConverter(eventDelegate => { menu.Loaded += eventDelegate; return null; }),
            FSharpFunc<RoutedEventHandler, Unit>.FromConverter(eventDelegate => { menu.Loaded -= eventDelegate; return null; }),
            FSharpFunc<FSharpFunc<object, FSharpFunc<RoutedEventArgs, Unit>>, RoutedEventHandler>.FromConverter(callback => (a, b) => callback.Invoke(a).Invoke(b)))));

        // Shared mutable cell that ShowProToolMarketingPopup reads for the slide direction. It
        // stays false until showOnRightObv emits its first value.
        var canMenuFitRightVal = new FSharpRef<bool>(false);
        FSharp.Control.Reactive.ObservableModule.subscribe(FSharpFunc<bool, Microsoft.FSharp.Core.Unit>.FromConverter(s =>
        {
            canMenuFitRightVal.contents = s;
            return null;
        }), showOnRightObv);

        // Holds the currently requested button as an option. In F# a null FSharpOption is None, so
        // the subject starts in the "nothing shown" state, and combineLatest can fire as soon as
        // the other source has a value.
        var showMenu = new BehaviorSubject<FSharpOption<ToolbarButtons.ProButtonParams>>(null);
        FSharp.Control.Reactive.ObservableModule.subscribe(FSharpFunc<Tuple<FSharpOption<ToolbarButtons.ProButtonParams>, ViewModel.Localization.Lang>, Microsoft.FSharp.Core.Unit>.FromConverter(tupledArg =>
        {
            var a = tupledArg.Item1;
            var b = tupledArg.Item2;
            
            // With no button requested the texts are left as they are. They are refreshed the next
            // time a button arrives or the language changes.
            if (a == null)
                return null;
            
            var d = a;
            var prop = d.Value;
            // The name and body text are looked up again whenever either the requested button or
            // the language changes.
            menu.nameTextBlock.Text = UIStrings.getString(b,prop.buttonName);
            menu.textTextBlock.Text = UIStrings.getString(b,prop.buttonText);
            return null;
        }), FSharp.Control.Reactive.ObservableModule.combineLatest<FSharpOption<ToolbarButtons.ProButtonParams>, ViewModel.Localization.Lang>(showMenu, lang));
        
        // langMap supplies a lookup function for the current language. The learn-more and buy
        // labels are reapplied on each language change, independently of which button is shown.
        FSharp.Control.Reactive.ObservableModule.subscribe(FSharpFunc<FSharpFunc<FSharpList<Tuple<ViewModel.Localization.Lang,string>>,string>, Microsoft.FSharp.Core.Unit>.FromConverter(getStr =>
            {
                menu.learnMoreTextBlock.Text = getStr.Invoke(UIStrings.Strings.upgrade_clickhereformoreinfo);
                menu.activateButtonTextBlock.Text = getStr.Invoke(UIStrings.Strings.upgrade_buynow);
                return null;
            }), langMap(lang));

        // Loops the video: when playback ends, the position is set back to 1 ms, so it plays again
        // from near the start.
        CommonExtensions.AddToObservable(Microsoft.FSharp.Core.CompilerServices.RuntimeHelpers.CreateEvent<System.Windows.RoutedEventHandler, System.Windows.RoutedEventArgs>(
            FSharpFunc<RoutedEventHandler, Unit>.FromConverter(eventDelegate => { menu.marketingVideo.MediaEnded += eventDelegate; return null; }),
            FSharpFunc<RoutedEventHandler, Unit>.FromConverter(eventDelegate => { menu.marketingVideo.MediaEnded -= eventDelegate; return null; }),
            FSharpFunc<FSharpFunc<object, FSharpFunc<RoutedEventArgs, Unit>>, RoutedEventHandler>.FromConverter(callback => (a, b) => callback.Invoke(a).Invoke(b))), FSharpFunc<RoutedEventArgs, Microsoft.FSharp.Core.Unit>.FromConverter(_arg2 =>
        {    
            menu.marketingVideo.Position = TimeSpan.FromMilliseconds(1.0);                
            return null;
        }));
        
        // Reacts to both UI scale and the requested button. Any new scale value while a button is
        // requested runs ShowProToolMarketingPopup again, which reloads the video and replays the
        // slide and fade.
        FSharp.Control.Reactive.ObservableModule.subscribe(FSharpFunc<Tuple<double,FSharpOption<ToolbarButtons.ProButtonParams>>, Microsoft.FSharp.Core.Unit>.FromConverter(tupledArg =>
        {
            var a = tupledArg.Item1;
            var b = tupledArg.Item2;
            
            // A scale above 1.0 selects the high-resolution video. For example, 1.25 selects it,
            // while exactly 1.0 uses the standard file.
            var isLarge = a > 1.0;
            if( b == null )
            {
                // For None the video source is released before the panel is collapsed, so the
                // media element stops holding the file.
                menu.marketingVideo.Source = null;
                menu.Visibility = Visibility.Collapsed;
                return null;
            }
            
            ShowProToolMarketingPopup(menu, translateTransform, canMenuFitRightVal, b, isLarge);
            
            return null;
        }), FSharp.Control.Reactive.ObservableModule.combineLatest<double, FSharpOption<ToolbarButtons.ProButtonParams>>(uiScale, showMenu));

        // show wraps the parameters in Some and hide pushes None, so both flow through the same
        // showMenu pipeline above.
        return new ProToolMarketingPopupController(menu,
            FSharpFunc<ToolbarButtons.ProButtonParams, Unit>.FromConverter(a => { showMenu.OnNext(FSharpOption<ToolbarButtons.ProButtonParams>.Some(a)); return null; }),
            FSharpFunc<Unit, Unit>.FromConverter(a => { showMenu.OnNext(null); return null; }),
            FSharpFunc<Unit, bool>.FromConverter(_ => false));
    }

    /// <summary>
    /// UserControl defined in ProToolMarketingPopup.xaml
    /// </summary>
    public class ProToolMarketingPopup : UserControl, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Guards InitializeComponent so the XAML is injected into this instance once, even if it
        /// is called again.
        /// </summary>
        bool __components_initialized;

        /// <summary>
        /// Loads the control's visual tree when it is created, so the named-element properties
        /// below can resolve afterwards.
        /// </summary>
        public ProToolMarketingPopup()
        {
            ((System.Windows.Markup.IComponentConnector)this).InitializeComponent();
        }
        
        /// <summary>
        /// Gets the TranslateTransform named rightArrowPolygonTransform
        /// </summary>
        public System.Windows.Media.TranslateTransform rightArrowPolygonTransform { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Media.TranslateTransform>(this, "rightArrowPolygonTransform"); } }

        /// <summary>
        /// Gets the Polygon named rightArrowPolygon
        /// </summary>
        public System.Windows.Shapes.Polygon rightArrowPolygon { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Polygon>(this, "rightArrowPolygon"); } }

        /// <summary>
        /// Gets the TranslateTransform named leftArrowPolygonTransform
        /// </summary>
        public System.Windows.Media.TranslateTransform leftArrowPolygonTransform { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Media.TranslateTransform>(this, "leftArrowPolygonTransform"); } }

        /// <summary>
        /// Gets the Polygon named leftArrowPolygon
        /// </summary>
        public System.Windows.Shapes.Polygon leftArrowPolygon { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Polygon>(this, "leftArrowPolygon"); } }

        /// <summary>
        /// Gets the TextBlock named activateButtonTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock activateButtonTextBlock { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "activateButtonTextBlock"); } }

        /// <summary>
        /// Gets the Border named buyButtonBorder
        /// </summary>
        public System.Windows.Controls.Border buyButtonBorder { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Border>(this, "buyButtonBorder"); } }

        /// <summary>
        /// Gets the TextBlock named learnMoreTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock learnMoreTextBlock { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "learnMoreTextBlock"); } }

        /// <summary>
        /// Gets the TextBlock named textTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock textTextBlock { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "textTextBlock"); } }

        /// <summary>
        /// Gets the TextBlock named nameTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock nameTextBlock { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "nameTextBlock"); } }

        /// <summary>
        /// Gets the TextBlock named videoTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock videoTextBlock { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "videoTextBlock"); } }

        /// <summary>
        /// Gets the MediaElement named marketingVideo
        /// </summary>
        public System.Windows.Controls.MediaElement marketingVideo { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.MediaElement>(this, "marketingVideo"); } }

        /// <summary>
        /// Gets the TranslateTransform named stackPanelTransform
        /// </summary>
        public System.Windows.Media.TranslateTransform stackPanelTransform { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Media.TranslateTransform>(this, "stackPanelTransform"); } }

        /// <summary>
        /// Gets the Grid named alignmentGrid
        /// </summary>
        public System.Windows.Controls.Grid alignmentGrid { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "alignmentGrid"); } }

        /// <summary>
        /// Gets the Grid named rootGrid
        /// </summary>
        public System.Windows.Controls.Grid rootGrid { get { return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "rootGrid"); } }

        /// <summary>
        /// Builds the control's content from ProToolMarketingPopup.xaml through FsXaml. The
        /// named-element properties look elements up by name on each access, so they only resolve
        /// after this has run.
        /// </summary>
        void System.Windows.Markup.IComponentConnector.InitializeComponent()
        {
            if (__components_initialized) return;
            __components_initialized = true;
            FsXaml.InjectXaml.@from("ProToolMarketingPopup.xaml", true, this);
        }

        /// <summary>
        /// Nothing is connected here; the popup's events are attached in code through the
        /// subscriptions in createCreateProToolMarketingPopup.
        /// </summary>
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
        }
    }
    
    /// <summary>
    /// Record that bundles the popup with the functions used to control it. Its fields are set once
    /// in the constructor and are exposed only through get-only properties.
    /// </summary>
    [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.RecordType)]
    [System.Serializable]
    public sealed class ProToolMarketingPopupController 
    {
        /// <summary>
        /// The control itself, which a caller places in its visual tree.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 0)]
        public ProToolMarketingPopup proToolMarketingPopup 
        {
            get { return this.proToolMarketingPopup0; }
        }
        
        /// <summary>
        /// Requests the popup for the given button by pushing Some into the shared subject.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 1)]
        public FSharpFunc<ToolbarButtons.ProButtonParams, Microsoft.FSharp.Core.Unit> show 
        {
            get { return this.show1; }
        }
        
        /// <summary>
        /// Requests the popup be collapsed by pushing None into the shared subject.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 2)]
        public FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> hide 
        {
            get { return this.hide1; }
        }
        
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 3)]
        public FSharpFunc<Microsoft.FSharp.Core.Unit, bool> isShowing 
        {
            get { return this.isShowing1; }
        }
        
        public ProToolMarketingPopupController(ProToolMarketingPopup proToolMarketingPopup, Microsoft.FSharp.Core.FSharpFunc<ToolbarButtons.ProButtonParams, Microsoft.FSharp.Core.Unit> show, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> hide, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, bool> isShowing) 
        {
            this.proToolMarketingPopup0 = proToolMarketingPopup;
            this.show1 = show;
            this.hide1 = hide;
            this.isShowing1 = isShowing;
        }
        
        /// <summary>
        /// Formats the record with the "%+A" structured printer, which lists each field by name.
        /// </summary>
        public override string ToString()
        {
            return Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<Microsoft.FSharp.Core.FSharpFunc<ProToolMarketingPopoup.ProToolMarketingPopupController, string>>(new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<ProToolMarketingPopoup.ProToolMarketingPopupController, string>, Microsoft.FSharp.Core.Unit, string, string, ProToolMarketingPopoup.ProToolMarketingPopupController>("%+A")).Invoke(this);
        }
        
        /// <summary>
        /// Backing fields are hidden from the debugger, so the debugger shows the public properties
        /// instead.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal ProToolMarketingPopup proToolMarketingPopup0;
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Microsoft.FSharp.Core.FSharpFunc<ToolbarButtons.ProButtonParams, Microsoft.FSharp.Core.Unit> show1;
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> hide1;
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, bool> isShowing1;
    }
}
