/*
 * Drives the About side panel's entrance animation. Each reset replays a scale-up and fade-in of
 * the logo, fades in the text, buttons and logotype, and wires the four link images. Reset runs
 * that work at once when the window is already loaded, and otherwise defers it to the window's
 * first Loaded event, because reset needs the window's presentation source to read the DPI scale.
 * reset first disposes everything in dispList, so disposables left from an earlier run are
 * released before the new setup.
 */
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using System;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using FSharp.Control.Reactive;


namespace SideWindows
{
  [Serializable]
  [CompilationMapping(SourceConstructFlags.ObjectType)]
  public partial class AboutSideWindow : SideWindowBase
  {
    
    internal IObservable<bool> useHighRes;
    
    internal AboutWindow aboutWindow;
    
    /// <summary>
    /// Ref cell whose list reset disposes item by item at its start; an empty list makes that step
    /// a no-op.
    /// </summary>
    internal FSharpRef<FSharpList<global::System.IDisposable>> dispList;

    public override void Reset()
    {
      if (((FrameworkElement)aboutWindow).IsLoaded)
      {
        reset();
        return;
      }
      global::System.IDisposable disposable;
      AboutWindow window = aboutWindow;
      // FirstAsync takes only the first Loaded event, so a Reset made before loading runs reset
      // once, when the window first loads.
      disposable = ObservableModule.subscribe<RoutedEventArgs>(FuncConvert.ToFSharpFunc<RoutedEventArgs>(loadedArgs => reset()), global::System.Reactive.Linq.Observable.FirstAsync<RoutedEventArgs>(global::System.Reactive.Linq.Observable.FromEvent<RoutedEventHandler, RoutedEventArgs>(handler => (sender, args) => handler(args), handler => window.Loaded += handler, handler => window.Loaded -= handler)));
    }

    public override void Dispose()
    {
    }

    public override void Close()
    {
    }

    public override global::System.Windows.UIElement SideWindow
    {
      get
      {
        return aboutWindow;
      }
    }

    
    /// <summary>
    /// Builds a filled trapezoid 120 high whose top edge spans 0..480 and bottom edge 0..360, so
    /// its right side slopes. The -480 translate puts the whole shape left of its origin: for
    /// example, the top-right corner (480,0) draws at (0,0).
    /// </summary>
    internal Polygon makePoly(Color color)
    {
      Polygon polygon = new Polygon();
      polygon.Points = new PointCollection(FSharpList<Point>.Cons(new Point(0, 0), FSharpList<Point>.Cons(new Point(0, 120), FSharpList<Point>.Cons(new Point(360, 120), FSharpList<Point>.Cons(new Point(480, 0), FSharpList<Point>.Empty)))));
      ((Shape)polygon).Fill = new SolidColorBrush(color);
      ((UIElement)polygon).RenderTransform = new TranslateTransform(-480, 0);
      return polygon;
    }

    internal void reset()
    {
      ListModule.Iterate<global::System.IDisposable>(FuncConvert.ToFSharpFunc<global::System.IDisposable>(item => item.Dispose()), dispList.contents);
      if (((FrameworkElement)aboutWindow).IsLoaded)
      {
        // M11 of TransformToDevice is the horizontal DPI scale, 1.0 at 96 DPI and 1.5 at 144 DPI;
        // any value above 1 selects the high-resolution image set.
        double num = PresentationSource.FromVisual(aboutWindow).CompositionTarget.TransformToDevice.M11;
        Images images = new Images(num > 1);
        ExponentialEase exponentialEase = new ExponentialEase();
        exponentialEase.Exponent = 4;
        ((UIElement)aboutWindow.logoGrid).RenderTransform = new ScaleTransform(0.8, 0.8, 128, 60);
        // Range(1,2) yields indices 1 and 2, giving exactly two animations; list[0] is bound to
        // ScaleX and list[1] to ScaleY, so this count must stay at two.
        FSharpList<DoubleAnimation> list = ListModule.Map<int, DoubleAnimation>(FuncConvert.ToFSharpFunc<int, DoubleAnimation>(index => makeScaleAnimation(exponentialEase, index)), SeqModule.ToList<int>(Enumerable.Range(1, 2)));
        ListModule.Iterate<DoubleAnimation>(FuncConvert.ToFSharpFunc<DoubleAnimation>(animation => setScaleAnimationTarget(animation)), list);
        Storyboard.SetTargetProperty(list[0], new PropertyPath("RenderTransform.ScaleX", new object[0]));
        Storyboard.SetTargetProperty(list[1], new PropertyPath("RenderTransform.ScaleY", new object[0]));
        Storyboard storyboard = new Storyboard();
        TimelineCollection children = storyboard.Children;
        ListModule.Iterate<DoubleAnimation>(FuncConvert.ToFSharpFunc<DoubleAnimation>(animation => children.Add(animation)), list);
        storyboard.Begin();
        ((UIElement)aboutWindow.logoGrid).BeginAnimation(UIElement.OpacityProperty, null);
        ((UIElement)aboutWindow.logoGrid).Opacity = 0;
        Grid logoGrid = aboutWindow.logoGrid;
        DependencyProperty opacityProperty = UIElement.OpacityProperty;
        // Fades from 0 to 1 over 1200 ms after a 200 ms delay, so the logo is fully opaque 1400 ms
        // after reset.
        DoubleAnimation doubleAnimation = new DoubleAnimation(0, 1, new Duration(new TimeSpan(0, 0, 0, 0, 1200)));
        doubleAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 200);
        logoGrid.BeginAnimation(opacityProperty, doubleAnimation);
        ListModule.Iterate<UIElement>(FuncConvert.ToFSharpFunc<UIElement>(element => fadeIn(element)), FSharpList<UIElement>.Cons(aboutWindow.textFadeInGrid, FSharpList<UIElement>.Cons(aboutWindow.buttonsStackPanel, FSharpList<UIElement>.Cons(aboutWindow.logoTypeTextBlock, FSharpList<UIElement>.Empty))));
        // Each tuple pairs a button image with its link and two image pairs from the DPI-selected
        // Images, the plain pair and the g-prefixed pair; setupLinkButton is called once for each
        // of the four.
        ListModule.Iterate<Tuple<Image, string, Tuple<BitmapImage, BitmapImage>, Tuple<BitmapImage, BitmapImage>>>(FuncConvert.ToFSharpFunc<Tuple<Image, string, Tuple<BitmapImage, BitmapImage>, Tuple<BitmapImage, BitmapImage>>>(link => setupLinkButton(link)), FSharpList<Tuple<Image, string, Tuple<BitmapImage, BitmapImage>, Tuple<BitmapImage, BitmapImage>>>.Cons(new Tuple<Image, string, Tuple<BitmapImage, BitmapImage>, Tuple<BitmapImage, BitmapImage>>(aboutWindow.facebookButton, "https://www.facebook.com/ExampleStudioSocial", images.facebook, images.gfacebook), FSharpList<Tuple<Image, string, Tuple<BitmapImage, BitmapImage>, Tuple<BitmapImage, BitmapImage>>>.Cons(new Tuple<Image, string, Tuple<BitmapImage, BitmapImage>, Tuple<BitmapImage, BitmapImage>>(aboutWindow.twitterButton, "https://twitter.com/ExampleStudioSocial", images.twitter, images.gtwitter), FSharpList<Tuple<Image, string, Tuple<BitmapImage, BitmapImage>, Tuple<BitmapImage, BitmapImage>>>.Cons(new Tuple<Image, string, Tuple<BitmapImage, BitmapImage>, Tuple<BitmapImage, BitmapImage>>(aboutWindow.epicpenButton, "https://drawing-app.example/", images.epicpen, images.gepicpen), FSharpList<Tuple<Image, string, Tuple<BitmapImage, BitmapImage>, Tuple<BitmapImage, BitmapImage>>>.Cons(new Tuple<Image, string, Tuple<BitmapImage, BitmapImage>, Tuple<BitmapImage, BitmapImage>>(aboutWindow.tankButton, "http://studio.example/", images.tank, images.gtank), FSharpList<Tuple<Image, string, Tuple<BitmapImage, BitmapImage>, Tuple<BitmapImage, BitmapImage>>>.Empty)))));
        return;
      }
    }
  }
}
