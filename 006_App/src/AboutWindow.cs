/*
 * Drives the about panel: createAboutWindow builds the XAML-backed view, binds its side alignment
 * and version text to observables, and returns it together with a show function. The show function
 * runs animateIn at once if the view is loaded, or else on its next Loaded event. animateIn masks
 * the logo and logo-text grids with tiled image brushes, slides coloured polygons, scales both
 * grids from 0.8 to 1, fades in the text and buttons, and rewires the link images. A static weak
 * table remembers each link image's click handler so that a later animateIn can detach it before
 * attaching a new one.
 */
using System;
using System.Diagnostics;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Microsoft.FSharp.Core;

public static partial class AboutWindow
{
    /// <summary>
    /// Keys are held weakly, so an entry lives only as long as its Image. animateIn stores each
    /// link's click handler here so the next run can remove it; without this, each replay would add
    /// another handler and one click would start the process several times.
    /// </summary>
    private static readonly ConditionalWeakTable<Image, MouseButtonEventHandler> linkClickHandlers = new ConditionalWeakTable<Image, MouseButtonEventHandler>();
    /// <summary>
    /// The getter adds no logic; it returns the reference cell of an optional Window found at
    /// h.nv.xy.
    /// </summary>
    public static FSharpRef<FSharpOption<Window>> currentWindow
    {
        get
        {
            return h.nv.xy;
        }
    }

    /// <summary>
    /// Replays the whole intro animation, and it may run many times on one view, so each step first
    /// clears or replaces what an earlier run left behind. It does nothing unless the view is
    /// loaded.
    /// </summary>
    internal static void animateIn(AboutWindowView aboutWindow)
    {
        // PresentationSource.FromVisual returns null for an element that is not yet connected to a
        // window, so the DPI read below needs this check.
        if (aboutWindow.IsLoaded)
        {
            double dpiScale;
            Matrix toDevice = PresentationSource.FromVisual(aboutWindow.Root).CompositionTarget.TransformToDevice;
            // M11 is the horizontal device scale: 1.0 at 96 DPI and 1.5 at 150% scaling, and the
            // latter makes the Images constructor receive true.
            dpiScale = toDevice.M11;
            Images images = new Images(dpiScale > 1d);

            Grid logoGrid = aboutWindow.logoGrid;
            // The brush image is squeezed to a third of its width and then shifted right by 256 ×
            // 2/3 ≈ 170.67 units; TileMode.Tile repeats it across the grid.
            TransformGroup maskTransform = new TransformGroup();
            maskTransform.Children.Add(new ScaleTransform(1d / 3d, 1d));
            maskTransform.Children.Add(new TranslateTransform(256d * (2d / 3d), 0d));
            ImageBrush maskBrush = new ImageBrush(images.logoMask);
            maskBrush.TileMode = TileMode.Tile;
            maskBrush.AlignmentX = AlignmentX.Left;
            maskBrush.AlignmentY = AlignmentY.Top;
            maskBrush.Transform = maskTransform;
            logoGrid.OpacityMask = maskBrush;

            // A single easing object is shared by every animation below; with the default EaseOut
            // mode and exponent 4, motion is fast at first and slows sharply near the end.
            ExponentialEase ease = new ExponentialEase();
            ease.Exponent = 4d;

            // Clearing first stops a replay from stacking a new set of polygons on top of the
            // previous ones.
            aboutWindow.logoCanvas.Children.Clear();
            // Each pair is a colour and a delay in milliseconds; with the 200 ms added below,
            // magenta starts at 240 ms, yellow at 440 ms and cyan at 640 ms, so cyan ends at 640 +
            // 1200 = 1840 ms.
            Tuple<System.Drawing.Color, int>[] logoStripes =
            {
                Tuple.Create(UIUtils.UIColors.magenta, 40),
                Tuple.Create(UIUtils.UIColors.yellow, 240),
                Tuple.Create(UIUtils.UIColors.cyan, 440)
            };
            foreach (Tuple<System.Drawing.Color, int> stripe in logoStripes)
            {
                System.Drawing.Color colour = stripe.Item1;
                int delay = stripe.Item2;
                Polygon polygon = xm(Color.FromRgb(colour.R, colour.G, colour.B));
                ((TranslateTransform)polygon.RenderTransform).BeginAnimation(TranslateTransform.XProperty, null);
                TranslateTransform translateTransform = (TranslateTransform)polygon.RenderTransform;
                // No From value is set, so the slide runs from the current X to -100.
                DoubleAnimation slide = new DoubleAnimation(-100d, new Duration(new TimeSpan(0, 0, 0, 0, 1200)));
                slide.BeginTime = new TimeSpan(0, 0, 0, 0, delay + 200);
                slide.EasingFunction = ease;
                translateTransform.BeginAnimation(TranslateTransform.XProperty, slide);
                aboutWindow.logoCanvas.Children.Add(polygon);
            }

            // A fresh ScaleTransform, centred at (128, 60), is assigned before the storyboard is
            // built; the property paths below resolve RenderTransform.ScaleX and ScaleY against
            // it, so it must already be a ScaleTransform.
            aboutWindow.logoGrid.RenderTransform = new ScaleTransform(0.8d, 0.8d, 128d, 60d);
            // There are two identical grows, one per axis, each scaling from 0.8 to 1 over 1200 ms
            // starting at 200 ms, so the logo reaches full size at 1400 ms.
            DoubleAnimation[] logoScale = new DoubleAnimation[2];
            for (int index = 0; index < logoScale.Length; index++)
            {
                DoubleAnimation grow = new DoubleAnimation(1d, new Duration(new TimeSpan(0, 0, 0, 0, 1200)));
                grow.BeginTime = new TimeSpan(0, 0, 0, 0, 200);
                grow.EasingFunction = ease;
                logoScale[index] = grow;
            }
            foreach (DoubleAnimation animation in logoScale)
            {
                Storyboard.SetTarget(animation, aboutWindow.logoGrid);
            }
            Storyboard.SetTargetProperty(logoScale[0], new PropertyPath("RenderTransform.ScaleX"));
            Storyboard.SetTargetProperty(logoScale[1], new PropertyPath("RenderTransform.ScaleY"));
            Storyboard storyboard = new Storyboard();
            TimelineCollection children = storyboard.Children;
            foreach (DoubleAnimation animation in logoScale)
            {
                children.Add(animation);
            }
            storyboard.Begin();

            // The logo text gets the same mask layout as the logo, with the text image as the
            // brush source.
            Grid logoTextGrid = aboutWindow.logoTextGrid;
            maskTransform = new TransformGroup();
            maskTransform.Children.Add(new ScaleTransform(1d / 3d, 1d));
            maskTransform.Children.Add(new TranslateTransform(256d * (2d / 3d), 0d));
            maskBrush = new ImageBrush(images.logoText);
            maskBrush.TileMode = TileMode.Tile;
            maskBrush.AlignmentX = AlignmentX.Left;
            maskBrush.AlignmentY = AlignmentY.Top;
            maskBrush.Transform = maskTransform;
            logoTextGrid.OpacityMask = maskBrush;

            // A single white stripe with no extra delay starts at 200 ms and slides for 1640 ms,
            // ending at 1840 ms, the same moment the cyan logo stripe ends.
            Tuple<System.Drawing.Color, int>[] textStripes =
            {
                Tuple.Create(UIUtils.UIColors.white, 0)
            };
            foreach (Tuple<System.Drawing.Color, int> stripe in textStripes)
            {
                System.Drawing.Color colour = stripe.Item1;
                int delay = stripe.Item2;
                Polygon polygon = xm(Color.FromRgb(colour.R, colour.G, colour.B));
                TranslateTransform translateTransform = (TranslateTransform)polygon.RenderTransform;
                DoubleAnimation slide = new DoubleAnimation(-100d, new Duration(new TimeSpan(0, 0, 0, 0, 1640)));
                slide.BeginTime = new TimeSpan(0, 0, 0, 0, delay + 200);
                slide.EasingFunction = ease;
                translateTransform.BeginAnimation(TranslateTransform.XProperty, slide);
                aboutWindow.logoTextCanvas.Children.Add(polygon);
            }

            aboutWindow.logoTextGrid.RenderTransform = new ScaleTransform(0.8d, 0.8d, 128d, 60d);
            // The text grows over 1000 ms instead of 1200 ms, so it reaches full size at 1200 ms,
            // before the logo does at 1400 ms.
            DoubleAnimation[] textScale = new DoubleAnimation[2];
            for (int index = 0; index < textScale.Length; index++)
            {
                DoubleAnimation grow = new DoubleAnimation(1d, new Duration(new TimeSpan(0, 0, 0, 0, 1000)));
                grow.BeginTime = new TimeSpan(0, 0, 0, 0, 200);
                grow.EasingFunction = ease;
                textScale[index] = grow;
            }
            foreach (DoubleAnimation animation in textScale)
            {
                Storyboard.SetTarget(animation, aboutWindow.logoTextGrid);
            }
            Storyboard.SetTargetProperty(textScale[0], new PropertyPath("RenderTransform.ScaleX"));
            Storyboard.SetTargetProperty(textScale[1], new PropertyPath("RenderTransform.ScaleY"));
            Storyboard storyboard1 = new Storyboard();
            children = storyboard1.Children;
            foreach (DoubleAnimation animation in textScale)
            {
                children.Add(animation);
            }
            storyboard1.Begin();

            // These elements start to appear only once the logo has finished scaling at 1400 ms.
            UIElement[] fadingElements =
            {
                aboutWindow.VersionTextBlock,
                aboutWindow.codeDesignTextBlock,
                aboutWindow.handcraftedTextBlock,
                aboutWindow.buttonsStackPanel
            };
            foreach (UIElement elem in fadingElements)
            {
                // The local value 0 takes effect only after the earlier fade is removed by the
                // null timeline on the next line; the new fade then runs from 0 to 1 between 1400
                // and 2400 ms.
                elem.Opacity = 0d;
                elem.BeginAnimation(UIElement.OpacityProperty, null);
                DoubleAnimation fade = new DoubleAnimation(1d, new Duration(new TimeSpan(0, 0, 0, 0, 1000)));
                fade.BeginTime = new TimeSpan(0, 0, 0, 0, 1400);
                elem.BeginAnimation(UIElement.OpacityProperty, fade);
            }

            // Each entry pairs a link image with the string passed to Process.Start on click, its
            // colour image and its grey image.
            Tuple<Image, string, BitmapImage, BitmapImage>[] links =
            {
                Tuple.Create(aboutWindow.facebookButton, "https://www.facebook.com/StudioExample", images.facebook, images.gfacebook),
                Tuple.Create(aboutWindow.twitterButton, "https://twitter.com/StudioExample", images.twitter, images.gtwitter),
                Tuple.Create(aboutWindow.epicpenButton, "http://www.product.example", images.epicpen, images.gepicpen),
                Tuple.Create(aboutWindow.tankButton, "http://www.studio.example", images.tank, images.gtank)
            };
            foreach (Tuple<Image, string, BitmapImage, BitmapImage> link in links)
            {
                Image button = link.Item1;
                string url = link.Item2;
                BitmapImage colourImage = link.Item3;
                BitmapImage greyImage = link.Item4;
                button.Cursor = Cursors.Hand;
                MouseButtonEventHandler previousClick;
                // The handler left by an earlier run is detached before a new one is added, which
                // keeps exactly one click handler per image.
                if (linkClickHandlers.TryGetValue(button, out previousClick))
                {
                    button.MouseLeftButtonUp -= previousClick;
                    linkClickHandlers.Remove(button);
                }
                // url is a fresh variable in each iteration, so every handler opens the string
                // from its own entry.
                MouseButtonEventHandler onClick = (sender, args) => Process.Start(url);
                button.MouseLeftButtonUp += onClick;
                linkClickHandlers.Add(button, onClick);
                // Each state pushed by the subject swaps the image source: Tag 1 shows the grey
                // image and any other tag shows the colour image. Because it is a BehaviorSubject,
                // the current state is applied as soon as the subscription is made. Returning null
                // is how the F# unit value is represented.
                BehaviorSubject<UIUtils.ButtonState> buttonStates = UIUtils.UIElementToButtonsStateObv(button);
                FSharp.Control.Reactive.ObservableModule.subscribe<UIUtils.ButtonState>(
                    FSharpFunc<UIUtils.ButtonState, Unit>.FromConverter(state =>
                    {
                        button.Source = state.Tag == 1 ? greyImage : colourImage;
                        return null;
                    }),
                    buttonStates);
            }
        }
    }

    /// <summary>
    /// Builds the view and its reactive bindings, then returns the view with a show function that
    /// starts the intro animation; the caller decides when to call show.
    /// </summary>
    public static Tuple<AboutWindowView, FSharpFunc<Unit, Unit>> createAboutWindow(ViewModel.ud.AboutViewModel viewModel, BehaviorSubject<UIStrings.Lang> lang, IObservable<bool> showOnRightObv)
    {
        AboutWindowView aboutWindow = new AboutWindowView();
        // True aligns the header and content to the left with a 6-unit left margin; false aligns
        // them to the right with a 6-unit right margin.
        FSharp.Control.Reactive.ObservableModule.subscribe<bool>(
            FSharpFunc<bool, Unit>.FromConverter(showOnRight =>
            {
                aboutWindow.headerGrid.HorizontalAlignment = showOnRight ? HorizontalAlignment.Left : HorizontalAlignment.Right;
                aboutWindow.alignmentGrid.HorizontalAlignment = showOnRight ? HorizontalAlignment.Left : HorizontalAlignment.Right;
                double leftMargin = showOnRight ? 6d : 0d;
                double rightMargin = showOnRight ? 0d : 6d;
                aboutWindow.Margin = new Thickness(leftMargin, 0d, rightMargin, 0d);
                return null;
            }),
            showOnRightObv);
        BehaviorSubject<Tuple<int, int, int>> versionObv = viewModel.aaw;
        FSharp.Control.Reactive.ObservableModule.subscribe<Tuple<int, int, int>>(
            FSharpFunc<Tuple<int, int, int>, Unit>.FromConverter(version =>
            {
                // A version of (2, 1, 0) displays as "V 2.1.0".
                aboutWindow.VersionTextBlock.Text = string.Format("V {0}.{1}.{2}", version.Item1, version.Item2, version.Item3);
                return null;
            }),
            versionObv);
        // If show is called before the view is loaded, animateIn is deferred to the Loaded event
        // instead of the call being dropped.
        FSharpFunc<Unit, Unit> show = FSharpFunc<Unit, Unit>.FromConverter(unit =>
        {
            if (aboutWindow.IsLoaded)
            {
                animateIn(aboutWindow);
                return null;
            }
            // onLoaded is declared before it is assigned so the lambda can refer to itself. It
            // unsubscribes first, so later Loaded events, which WPF can raise again when the view
            // is reattached, do not replay the animation by themselves.
            RoutedEventHandler onLoaded = null;
            onLoaded = (sender, args) =>
            {
                aboutWindow.Loaded -= onLoaded;
                animateIn(aboutWindow);
            };
            aboutWindow.Loaded += onLoaded;
            return null;
        });
        return new Tuple<AboutWindowView, FSharpFunc<Unit, Unit>>(aboutWindow, show);
    }

    /// <summary>
    /// A typed wrapper over the AboutWindow.xaml tree. Each property looks up its named element
    /// through Accessor.GetChild on every access and casts the result, so an element of a different
    /// type makes the cast throw InvalidCastException.
    /// </summary>
    public sealed class AboutWindowView : FsXaml.XamlContainer
    {
        public AboutWindowView() : base((FrameworkElement)null, "AboutWindow.xaml")
        {
        }

        /// <summary>
        /// Wraps an element that is already built; the empty path means no XAML file is named.
        /// </summary>
        public AboutWindowView(FrameworkElement existingElement) : base(existingElement, "")
        {
        }

        public Grid rootGrid
        {
            get
            {
                return (Grid)Accessor.GetChild("rootGrid");
            }
        }

        public StackPanel alignmentGrid
        {
            get
            {
                return (StackPanel)Accessor.GetChild("alignmentGrid");
            }
        }

        public Grid headerGrid
        {
            get
            {
                return (Grid)Accessor.GetChild("headerGrid");
            }
        }

        public TextBlock codeDesignTextBlock
        {
            get
            {
                return (TextBlock)Accessor.GetChild("codeDesignTextBlock");
            }
        }

        public TextBlock handcraftedTextBlock
        {
            get
            {
                return (TextBlock)Accessor.GetChild("handcraftedTextBlock");
            }
        }

        public StackPanel buttonsStackPanel
        {
            get
            {
                return (StackPanel)Accessor.GetChild("buttonsStackPanel");
            }
        }

        public Image facebookButton
        {
            get
            {
                return (Image)Accessor.GetChild("facebookButton");
            }
        }

        public Image twitterButton
        {
            get
            {
                return (Image)Accessor.GetChild("twitterButton");
            }
        }

        public Image tankButton
        {
            get
            {
                return (Image)Accessor.GetChild("tankButton");
            }
        }

        public Image epicpenButton
        {
            get
            {
                return (Image)Accessor.GetChild("epicpenButton");
            }
        }

        public Grid logoGrid
        {
            get
            {
                return (Grid)Accessor.GetChild("logoGrid");
            }
        }

        public Canvas logoCanvas
        {
            get
            {
                return (Canvas)Accessor.GetChild("logoCanvas");
            }
        }

        public Grid logoTextGrid
        {
            get
            {
                return (Grid)Accessor.GetChild("logoTextGrid");
            }
        }

        public Canvas logoTextCanvas
        {
            get
            {
                return (Canvas)Accessor.GetChild("logoTextCanvas");
            }
        }

        public TextBlock VersionTextBlock
        {
            get
            {
                return (TextBlock)Accessor.GetChild("VersionTextBlock");
            }
        }
    }

    [Serializable]
    public partial class Images
    {
        /// <summary>
        /// The fields are internal and are set outside these getters; each getter returns its field
        /// unchanged, so a field that was never set yields null.
        /// </summary>
        internal BitmapImage logoMaskImage;
        internal BitmapImage logoTextImage;
        internal BitmapImage twitterImage;
        internal BitmapImage facebookImage;
        internal BitmapImage epicpenImage;
        internal BitmapImage tankImage;
        internal BitmapImage greyTwitterImage;
        internal BitmapImage greyFacebookImage;
        internal BitmapImage greyEpicpenImage;
        internal BitmapImage greyTankImage;

        public BitmapImage logoMask
        {
            get
            {
                return this.logoMaskImage;
            }
        }

        public BitmapImage logoText
        {
            get
            {
                return this.logoTextImage;
            }
        }

        public BitmapImage twitter
        {
            get
            {
                return this.twitterImage;
            }
        }

        public BitmapImage facebook
        {
            get
            {
                return this.facebookImage;
            }
        }

        public BitmapImage epicpen
        {
            get
            {
                return this.epicpenImage;
            }
        }

        public BitmapImage tank
        {
            get
            {
                return this.tankImage;
            }
        }

        /// <summary>
        /// The g-prefixed getters return the grey variants, which animateIn shows while a button's
        /// state Tag is 1.
        /// </summary>
        public BitmapImage gtwitter
        {
            get
            {
                return this.greyTwitterImage;
            }
        }

        public BitmapImage gfacebook
        {
            get
            {
                return this.greyFacebookImage;
            }
        }

        public BitmapImage gepicpen
        {
            get
            {
                return this.greyEpicpenImage;
            }
        }

        public BitmapImage gtank
        {
            get
            {
                return this.greyTankImage;
            }
        }
    }
}
