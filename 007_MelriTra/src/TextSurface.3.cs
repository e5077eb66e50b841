/*
 * Turns text-box and move-circle events into observables of booleans and returns actions that
 * show, hide or move a Rectangle used as the text carat. The focus streams emit true on GotFocus
 * and false on LostFocus, and shouldShowTextCarat combines a focus flag with whether text mode is
 * active, for textCaratVisibilityChanged to apply. textTransform places the carat at the selection
 * start, offset by the current pen size read from a BehaviorSubject. Its bool argument chooses an
 * animated or instant move: selectionMoved supplies true, and the withoutAnimation overloads
 * supply false for pen-size changes and refreshes. onNext adapts a BehaviorSubject into an Action
 * so a stream can push into it.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using static ViewModel.ViewModel;

public static partial class TextSurface
{
    /// <summary>
    /// Each subscription attaches its own SelectionChanged handler, and disposing the subscription
    /// detaches it.
    /// </summary>
    public static IObservable<System.Reactive.EventPattern<RoutedEventArgs>> selectionChanged(TextBox textBox)
    {
        return Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(
            callback => new RoutedEventHandler((delegateArg0, delegateArg1) => callback(delegateArg0, delegateArg1)),
            eventDelegate => textBox.SelectionChanged += eventDelegate,
            eventDelegate => textBox.SelectionChanged -= eventDelegate);
    }

    public static IObservable<bool> gotFocus(TextBox textBox)
    {
        return Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(
                callback => new RoutedEventHandler((delegateArg0, delegateArg1) => callback(delegateArg0, delegateArg1)),
                eventDelegate => textBox.GotFocus += eventDelegate,
                eventDelegate => textBox.GotFocus -= eventDelegate)
            .Select(_ => true);
    }

    public static IObservable<bool> lostFocus(TextBox textBox)
    {
        return Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(
                callback => new RoutedEventHandler((delegateArg0, delegateArg1) => callback(delegateArg0, delegateArg1)),
                eventDelegate => textBox.LostFocus += eventDelegate,
                eventDelegate => textBox.LostFocus -= eventDelegate)
            .Select(_ => false);
    }

    /// <summary>
    /// SelectionLength is read when the event fires, so the stream gives true only while at least
    /// one character is selected and false when only the caret moves.
    /// </summary>
    public static IObservable<bool> selectionExists(TextBox textBox)
    {
        return Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(
                callback => new RoutedEventHandler((delegateArg0, delegateArg1) => callback(delegateArg0, delegateArg1)),
                eventDelegate => textBox.SelectionChanged += eventDelegate,
                eventDelegate => textBox.SelectionChanged -= eventDelegate)
            .Select(_ => textBox.SelectionLength > 0);
    }

    /// <summary>
    /// Hidden rather than Collapsed keeps the carat's layout space while it is invisible.
    /// </summary>
    public static Action<bool> textCaratVisibilityChanged(Rectangle textCarat)
    {
        return showCarat =>
        {
            if (showCarat)
                textCarat.Visibility = Visibility.Visible;
            else
                textCarat.Visibility = Visibility.Hidden;
        };
    }

    /// <summary>
    /// Both flags must be true, so a focused box outside text mode (true, false) gives false.
    /// </summary>
    public static bool shouldShowTextCarat(bool caratFocused, bool textModeActive)
    {
        return textModeActive && caratFocused;
    }

    /// <summary>
    /// Returns a predicate fixed on x, which is true for any mode equal to x.
    /// </summary>
    public static Func<BrushMode, bool> isBrushMode(BrushMode x)
    {
        return y => Equals(x, y);
    }

    public static Action<bool> textTransform(Rectangle textCarat, BehaviorSubject<PenSize> penSize, TextBox textBox)
    {
        return animate =>
        {
            // A zero duration makes the animation jump straight to its target.
            double animationLengthMs = animate ? 160.0 : 0.0; //If `animate` is true, animate the text carat otherwise do not animate
            Rect topLeft = textBox.GetRectFromCharacterIndex(textBox.SelectionStart); //Get the rectangle of the character at the selection start.
            double left, top;
            // An infinite Left resets both coordinates to the origin, Top included, whatever Top
            // held.
            if (double.IsInfinity(topLeft.Left)) //Sometimes the computation returns infinity, so we make sure it is a number.
            {
                left = 0.0;
                top = 0.0;
            }
            else
            {
                // The X target is left minus one pixel per pen-size unit, because 5.0 / 5.0 is 1,
                // so left 40 with a size number of 3 gives 37.
                left = topLeft.Left;
                // The Y factor (57 - 12 - 45) / 5 is 0, so the Y target is just top whatever the
                // pen size.
                top = topLeft.Top;
            }
            //Since we are using WPF, we have access to an animation library.
            //We then animate both the
            //X translation...
            textCarat.RenderTransform.BeginAnimation(TranslateTransform.XProperty,
                new DoubleAnimation(
                    ((TranslateTransform)textCarat.RenderTransform).X,
                    left - (5.0 / 5.0) * sizeToNum(penSize.Value), //One px per size
                    new Duration(TimeSpan.FromMilliseconds(animationLengthMs))) //Animate for animationLengthMs milliseconds
                {
                    // Starting from the transform's current X lets an interrupted move carry on
                    // from where the carat is; the cast throws if RenderTransform is not a
                    // TranslateTransform.
                    EasingFunction = new ExponentialEase { Exponent = 4.0, EasingMode = EasingMode.EaseOut }
                });
            //and Y...
            textCarat.RenderTransform.BeginAnimation(TranslateTransform.YProperty,
                new DoubleAnimation(
                    ((TranslateTransform)textCarat.RenderTransform).Y,
                    top + ((57.0 - 12.0 - 45.0) / 5.0) * sizeToNum(penSize.Value), //One px per size
                    new Duration(TimeSpan.FromMilliseconds(animationLengthMs))) //Animate for animationLengthMs milliseconds
                {
                    EasingFunction = new ExponentialEase { Exponent = 4.0, EasingMode = EasingMode.EaseOut }
                });
            // We have pseudo mathematical animations since we need to animate the proper number of pixels to translate the cursor to the proper point.
            //If we didn't do such math, it would look very ugly.
        };
    }

    /// <summary>
    /// Emits true on every selection change, requesting an animated carat move.
    /// </summary>
    public static IObservable<bool> selectionMoved(TextBox textBox)
    {
        return Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(
                callback => new RoutedEventHandler((delegateArg0, delegateArg1) => callback(delegateArg0, delegateArg1)),
                eventDelegate => textBox.SelectionChanged += eventDelegate,
                eventDelegate => textBox.SelectionChanged -= eventDelegate)
            .Select(_ => true);
    }

    /// <summary>
    /// Maps each pen-size change to false, so the carat is repositioned without animation.
    /// </summary>
    public static IObservable<bool> withoutAnimation(IObservable<PenSize> penSizeChanges)
    {
        return penSizeChanges.Select(_ => false);
    }

    public static IObservable<bool> withoutAnimation(IObservable<Microsoft.FSharp.Core.Unit> refreshes)
    {
        return refreshes.Select(_ => false);
    }

    /// <summary>
    /// Each bool the returned action receives becomes the subject's current value and goes to its
    /// subscribers.
    /// </summary>
    public static Action<bool> onNext(BehaviorSubject<bool> bs)
    {
        return arg00 => bs.OnNext(arg00);
    }

    /// <summary>
    /// Emits true each time the left mouse button goes down on the move circle.
    /// </summary>
    public static IObservable<bool> moveMouseDown(TextMoveCircle moveCircle)
    {
        return Observable.FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(
                callback => new MouseButtonEventHandler((delegateArg0, delegateArg1) => callback(delegateArg0, delegateArg1)),
                eventDelegate => moveCircle.MouseLeftButtonDown += eventDelegate,
                eventDelegate => moveCircle.MouseLeftButtonDown -= eventDelegate)
            .Select(_ => true);
    }
}
