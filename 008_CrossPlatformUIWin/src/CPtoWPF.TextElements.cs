/*
 * Small function objects that let F# code drive WPF controls and Rx subjects: setting control
 * properties, reading text-box state, attaching and detaching event handlers, and pushing values
 * into BehaviorSubjects. Most of them subclass FSharpFunc, take their target control or subject
 * through the constructor, and act on it when Invoke is called. Methods that produce no value
 * return null, which is how F#'s unit value is returned from C#. Each event is wired in four
 * parts: a factory wraps a curried F# callback in a relay object and exposes the relay's method as
 * a WPF delegate, and an adder and a remover attach or detach that same delegate on the captured
 * control. Adapters upcast a concrete control to FrameworkElement, so a continuation written for
 * any FrameworkElement can be used where a typed function is required.
 */
using System;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;

namespace CrossPlatformUIWin
{
    public static partial class CPtoWPF
    {
        // ============================================
        // PANEL CHILDREN
        // ============================================

        internal sealed class UIElementRemover : FSharpFunc<System.Windows.UIElement, Unit>
        {
            /// <summary>
            /// The panel's child collection, captured at construction; every Invoke removes from
            /// this same collection, so one remover serves one panel.
            /// </summary>
            public System.Windows.Controls.UIElementCollection collection;

            internal UIElementRemover(System.Windows.Controls.UIElementCollection collection)
            {
                this.collection = collection;
            }

            /// <summary>
            /// Detaches the given element from the captured collection and returns the unit value.
            /// </summary>
            public override Unit Invoke(System.Windows.UIElement element)
            {
                collection.Remove(element);
                return null;
            }
        }

        // ============================================
        // BORDER
        // ============================================

        internal sealed class BorderFrameworkElementAdapter : FSharpFunc<System.Windows.Controls.Border, Unit>
        {
            /// <summary>
            /// Continuation typed for any FrameworkElement. FSharpFunc is a class, so C# gives it
            /// no variance, and a Border-typed function has to be built by wrapping.
            /// </summary>
            public FSharpFunc<System.Windows.FrameworkElement, Unit> Continuation;

            internal BorderFrameworkElementAdapter(FSharpFunc<System.Windows.FrameworkElement, Unit> continuation)
            {
                this.Continuation = continuation;
            }

            public override Unit Invoke(System.Windows.Controls.Border border)
            {
                // The Border is upcast implicitly to FrameworkElement, and the continuation's
                // result is returned unchanged.
                return Continuation.Invoke(border);
            }
        }

        internal sealed class BorderThicknessSetter : FSharpFunc<Tuple<double, double, double, double>, Unit>
        {
            /// <summary>
            /// Border whose thickness every call overwrites.
            /// </summary>
            public System.Windows.Controls.Border border;

            internal BorderThicknessSetter(System.Windows.Controls.Border border)
            {
                this.border = border;
            }

            public override Unit Invoke(Tuple<double, double, double, double> x)
            {
                // Maps the four tuple items in order onto Thickness(left, top, right, bottom) and
                // replaces all four sides at once; for example (1, 2, 3, 4) gives left 1, top 2,
                // right 3, bottom 4.
                border.BorderThickness = new System.Windows.Thickness(
                    x.Item1,
                    x.Item2,
                    x.Item3,
                    x.Item4
                );
                return null;
            }
        }

        // ============================================
        // TEXTBLOCK
        // ============================================

        internal sealed class TextBlockTextSetter : FSharpFunc<string, Unit>
        {
            /// <summary>
            /// TextBlock whose Text each call replaces.
            /// </summary>
            public System.Windows.Controls.TextBlock textBlock;

            internal TextBlockTextSetter(System.Windows.Controls.TextBlock textBlock)
            {
                this.textBlock = textBlock;
            }

            public override Unit Invoke(string str)
            {
                textBlock.Text = str;
                return null;
            }
        }

        internal sealed class TextBlockFontFamilySetter : FSharpFunc<string, Unit>
        {
            public System.Windows.Controls.TextBlock textBlock;

            internal TextBlockFontFamilySetter(System.Windows.Controls.TextBlock textBlock)
            {
                this.textBlock = textBlock;
            }

            public override Unit Invoke(string str)
            {
                // A new FontFamily is built from the string on every call, so the name goes
                // straight to WPF's FontFamily parsing with no caching or checking here.
                textBlock.FontFamily = new System.Windows.Media.FontFamily(str);
                return null;
            }
        }

        internal sealed class TextBlockFontSizeSetter : FSharpFunc<double, Unit>
        {
            public System.Windows.Controls.TextBlock textBlock;

            internal TextBlockFontSizeSetter(System.Windows.Controls.TextBlock textBlock)
            {
                this.textBlock = textBlock;
            }

            public override Unit Invoke(double size)
            {
                // The size is passed through in WPF device-independent units with no range check
                // here.
                textBlock.FontSize = size;
                return null;
            }
        }

        internal sealed class TextBlockWrapSetter : FSharpFunc<bool, Unit>
        {
            public System.Windows.Controls.TextBlock textBlock;

            internal TextBlockWrapSetter(System.Windows.Controls.TextBlock textBlock)
            {
                this.textBlock = textBlock;
            }

            public override Unit Invoke(bool a)
            {
                // Only Wrap and NoWrap are ever chosen: true wraps, false keeps each line on one
                // row.
                textBlock.TextWrapping = a ? System.Windows.TextWrapping.Wrap : System.Windows.TextWrapping.NoWrap;
                return null;
            }
        }

        // ============================================
        // GRID
        // ============================================

        internal sealed class GridContinuationAdapter : FSharpFunc<System.Windows.Controls.Grid, Unit>
        {
            /// <summary>
            /// Continuation for any FrameworkElement, wrapped so it can be used where a Grid-typed
            /// function is required.
            /// </summary>
            public FSharpFunc<System.Windows.FrameworkElement, Unit> Continuation;

            internal GridContinuationAdapter(FSharpFunc<System.Windows.FrameworkElement, Unit> continuation)
            {
                this.Continuation = continuation;
            }

            public override Unit Invoke(System.Windows.Controls.Grid grid)
            {
                // Upcasts the Grid and returns the continuation's result.
                return Continuation.Invoke(grid);
            }
        }

        internal sealed class SizeSubjectPusher : FSharpFunc<Tuple<double, double>, Unit>
        {
            /// <summary>
            /// A BehaviorSubject keeps the latest pushed pair and replays it to each new
            /// subscriber, so a late subscriber still sees the most recent size.
            /// </summary>
            public BehaviorSubject<Tuple<double, double>> subject;

            internal SizeSubjectPusher(BehaviorSubject<Tuple<double, double>> subject)
            {
                this.subject = subject;
            }

            public override Unit Invoke(Tuple<double, double> x)
            {
                // The pair is pushed unchanged, and subscribers run synchronously inside OnNext.
                subject.OnNext(x);
                return null;
            }
        }

        // ============================================
        // TEXTBOX
        // ============================================

        internal sealed class TextBoxTextSetter : FSharpFunc<string, Unit>
        {
            /// <summary>
            /// TextBox whose text is replaced while the caret is kept near its old position.
            /// </summary>
            public System.Windows.Controls.TextBox textBox;

            internal TextBoxTextSetter(System.Windows.Controls.TextBox textBox)
            {
                this.textBox = textBox;
            }

            public override Unit Invoke(string str)
            {
                // The caret and the old length must be read before Text is assigned, because after
                // the assignment the old length can no longer be read.
                int selectionStart = textBox.CaretIndex;
                // The whole length change is treated as lying before the caret, so the caret
                // shifts by delta. A null str throws NullReferenceException here, before the box
                // is touched.
                int delta = str.Length - textBox.Text.Length;
                // Assigning Text raises TextChanged, so any handler attached through
                // TextBoxTextChangedAdder also runs for this programmatic update.
                textBox.Text = str;
                // Clamped to [0, new length]. Example: "hello" with the caret at 5, replaced by
                // "hi", gives delta -3 and caret 2. With the caret at 1 it gives -2, which clamps
                // to 0.
                textBox.CaretIndex = Math.Max(0, Math.Min(textBox.Text.Length, selectionStart + delta));
                return null;
            }
        }

        internal sealed class TextBoxFontFamilySetter : FSharpFunc<string, Unit>
        {
            public System.Windows.Controls.TextBox textBox;

            internal TextBoxFontFamilySetter(System.Windows.Controls.TextBox textBox)
            {
                this.textBox = textBox;
            }

            public override Unit Invoke(string str)
            {
                // As with the TextBlock version, a fresh FontFamily is built from the name on each
                // call.
                textBox.FontFamily = new System.Windows.Media.FontFamily(str);
                return null;
            }
        }

        internal sealed class TextBoxFontSizeSetter : FSharpFunc<double, Unit>
        {
            public System.Windows.Controls.TextBox textBox;

            internal TextBoxFontSizeSetter(System.Windows.Controls.TextBox textBox)
            {
                this.textBox = textBox;
            }

            public override Unit Invoke(double size)
            {
                // Passed through without a range check.
                textBox.FontSize = size;
                return null;
            }
        }

        internal sealed class TextBoxWrapSetter : FSharpFunc<bool, Unit>
        {
            public System.Windows.Controls.TextBox textBox;

            internal TextBoxWrapSetter(System.Windows.Controls.TextBox textBox)
            {
                this.textBox = textBox;
            }

            public override Unit Invoke(bool a)
            {
                // true wraps, false selects NoWrap; no other wrapping mode is produced.
                textBox.TextWrapping = a ? System.Windows.TextWrapping.Wrap : System.Windows.TextWrapping.NoWrap;
                return null;
            }
        }

        internal sealed class TextBoxReadOnlySetter : FSharpFunc<bool, Unit>
        {
            public System.Windows.Controls.TextBox textBox;

            internal TextBoxReadOnlySetter(System.Windows.Controls.TextBox textBox)
            {
                this.textBox = textBox;
            }

            public override Unit Invoke(bool e)
            {
                // The flag is inverted before it is stored: true leaves the box editable and false
                // makes it read-only.
                textBox.IsReadOnly = !e;
                return null;
            }
        }

        internal sealed class GridElementContinuation : FSharpFunc<System.Windows.Controls.Grid, Unit>
        {
            /// <summary>
            /// Continuation for any FrameworkElement, wrapped so it can be used where a Grid-typed
            /// function is required.
            /// </summary>
            public FSharpFunc<System.Windows.FrameworkElement, Unit> Continuation;

            internal GridElementContinuation(FSharpFunc<System.Windows.FrameworkElement, Unit> continuation)
            {
                this.Continuation = continuation;
            }

            public override Unit Invoke(System.Windows.Controls.Grid grid)
            {
                // Upcasts the Grid and returns the continuation's result.
                return Continuation.Invoke(grid);
            }
        }

        internal sealed partial class TextBoxTextPublisher : FSharpFunc<object, Unit>
        {
            /// <summary>
            /// TextBox whose current text is published.
            /// </summary>
            public System.Windows.Controls.TextBox textBox;

            /// <summary>
            /// The argument is ignored. textBox.Text is read at call time and passed to
            /// t.text.OnNext, so the value sent is whatever the box holds when this runs, not a
            /// value carried by an event.
            /// </summary>
            public override Unit Invoke(object _)
            {
                t.text.OnNext(textBox.Text);
                return null;
            }
        }

        internal sealed class TextBoxTextChangedAdder : FSharpFunc<System.Windows.Controls.TextChangedEventHandler, Unit>
        {
            /// <summary>
            /// TextBox whose TextChanged event the delegate is attached to.
            /// </summary>
            public System.Windows.Controls.TextBox textBox;

            internal TextBoxTextChangedAdder(System.Windows.Controls.TextBox textBox)
            {
                this.textBox = textBox;
            }

            public override Unit Invoke(System.Windows.Controls.TextChangedEventHandler eventDelegate)
            {
                // As with any multicast event, adding the same delegate twice makes it run twice
                // per change.
                textBox.TextChanged += eventDelegate;
                return null;
            }
        }

        internal sealed class TextBoxTextChangedRemover : FSharpFunc<System.Windows.Controls.TextChangedEventHandler, Unit>
        {
            public System.Windows.Controls.TextBox textBox;

            internal TextBoxTextChangedRemover(System.Windows.Controls.TextBox textBox)
            {
                this.textBox = textBox;
            }

            public override Unit Invoke(System.Windows.Controls.TextChangedEventHandler eventDelegate)
            {
                // Removal matches by delegate equality, so it must receive the very delegate that
                // the factory produced and the adder attached.
                textBox.TextChanged -= eventDelegate;
                return null;
            }
        }

        internal sealed class TextChangedEventRelay
        {
            /// <summary>
            /// Curried F# callback that takes the sender first, then the event args.
            /// </summary>
            public FSharpFunc<object, FSharpFunc<System.Windows.Controls.TextChangedEventArgs, Unit>> callback;

            public TextChangedEventRelay(FSharpFunc<object, FSharpFunc<System.Windows.Controls.TextChangedEventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            /// <summary>
            /// Has the TextChangedEventHandler signature, so it can be bound as a delegate target.
            /// </summary>
            internal void Invoke(object sender, System.Windows.Controls.TextChangedEventArgs e)
            {
                // InvokeFast applies the curried callback to sender and e in one call, without
                // first building a separate function for sender.
                FSharpFunc<object, System.Windows.Controls.TextChangedEventArgs>.InvokeFast<Unit>(callback, sender, e);
            }
        }

        internal sealed class TextChangedHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<System.Windows.Controls.TextChangedEventArgs, Unit>>, System.Windows.Controls.TextChangedEventHandler>
        {
            internal TextChangedHandlerFactory()
            {
            }

            public override System.Windows.Controls.TextChangedEventHandler Invoke(FSharpFunc<object, FSharpFunc<System.Windows.Controls.TextChangedEventArgs, Unit>> callback)
            {
                // Each call creates a new relay and delegate. Two calls with the same callback
                // give delegates that compare unequal, so detaching needs the delegate returned by
                // the original call.
                return new System.Windows.Controls.TextChangedEventHandler(new TextChangedEventRelay(callback).Invoke);
            }

            /// <summary>
            /// The factory holds no state, so one shared instance serves every caller.
            /// </summary>
            internal static readonly TextChangedHandlerFactory Instance = new TextChangedHandlerFactory();
        }

        internal sealed class TextBoxFocusSetter : FSharpFunc<Unit, Unit>
        {
            /// <summary>
            /// TextBox that receives keyboard focus.
            /// </summary>
            public System.Windows.Controls.TextBox textBox;

            internal TextBoxFocusSetter(System.Windows.Controls.TextBox textBox)
            {
                this.textBox = textBox;
            }

            public override Unit Invoke(Unit x)
            {
                // Focus returns whether focus was actually taken; that result is discarded, so
                // callers cannot tell whether focus moved.
                textBox.Focus();
                return null;
            }
        }

        internal sealed class TextBoxCaretBrushSetter : FSharpFunc<bool, Unit>
        {
            public System.Windows.Controls.TextBox textBox;

            internal TextBoxCaretBrushSetter(System.Windows.Controls.TextBox textBox)
            {
                this.textBox = textBox;
            }

            public override Unit Invoke(bool v)
            {
                // true sets CaretBrush to null, which is WPF's default caret appearance. false
                // paints the caret transparent, so it is hidden while the box stays usable.
                textBox.CaretBrush = v ? null : new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
                return null;
            }
        }

        internal sealed class TextBoxCharacterRectGetter : FSharpFunc<int, Tuple<double, double, double, double>>
        {
            public System.Windows.Controls.TextBox textBox;

            internal TextBoxCharacterRectGetter(System.Windows.Controls.TextBox textBox)
            {
                this.textBox = textBox;
            }

            public override Tuple<double, double, double, double> Invoke(int index)
            {
                // WPF gives this rectangle in the TextBox's own coordinates.
                var rect = textBox.GetRectFromCharacterIndex(index);
                // Flattened to (X, Y, Width, Height) so the F# side needs no System.Windows.Rect.
                return new Tuple<double, double, double, double>(rect.X, rect.Y, rect.Width, rect.Height);
            }
        }

        internal sealed class SelectionSubjectPusher : FSharpFunc<FSharpOption<Tuple<int, int>>, Unit>
        {
            /// <summary>
            /// Holds optional (start, length) selection pairs and replays the latest one to new
            /// subscribers.
            /// </summary>
            public BehaviorSubject<FSharpOption<Tuple<int, int>>> subject;

            internal SelectionSubjectPusher(BehaviorSubject<FSharpOption<Tuple<int, int>>> subject)
            {
                this.subject = subject;
            }

            public override Unit Invoke(FSharpOption<Tuple<int, int>> selection)
            {
                // Both None and Some values are forwarded exactly as given.
                subject.OnNext(selection);
                return null;
            }
        }

        internal sealed class TextBoxSelectionGetter : FSharpFunc<object, FSharpOption<Tuple<int, int>>>
        {
            public System.Windows.Controls.TextBox textBox;

            internal TextBoxSelectionGetter(System.Windows.Controls.TextBox textBox)
            {
                this.textBox = textBox;
            }

            /// <summary>
            /// The argument is ignored, and the selection is read at call time.
            /// </summary>
            public override FSharpOption<Tuple<int, int>> Invoke(object _)
            {
                // Always returns Some, never None. Example: "hello" with "ell" selected gives (1,
                // 3); the caret at 2 with nothing selected gives (2, 0).
                return FSharpOption<Tuple<int, int>>.Some(new Tuple<int, int>(textBox.SelectionStart, textBox.SelectionLength));
            }
        }

        internal sealed class TextBoxSelectionChangedAdder : FSharpFunc<System.Windows.RoutedEventHandler, Unit>
        {
            /// <summary>
            /// TextBox whose SelectionChanged event the delegate is attached to.
            /// </summary>
            public System.Windows.Controls.TextBox textBox;

            internal TextBoxSelectionChangedAdder(System.Windows.Controls.TextBox textBox)
            {
                this.textBox = textBox;
            }

            public override Unit Invoke(System.Windows.RoutedEventHandler eventDelegate)
            {
                // SelectionChanged uses RoutedEventHandler, which is why this relay family differs
                // from the TextChanged one.
                textBox.SelectionChanged += eventDelegate;
                return null;
            }
        }

        internal sealed class TextBoxSelectionChangedRemover : FSharpFunc<System.Windows.RoutedEventHandler, Unit>
        {
            public System.Windows.Controls.TextBox textBox;

            internal TextBoxSelectionChangedRemover(System.Windows.Controls.TextBox textBox)
            {
                this.textBox = textBox;
            }

            public override Unit Invoke(System.Windows.RoutedEventHandler eventDelegate)
            {
                // Must receive the same delegate instance that was added, because removal matches
                // by delegate equality.
                textBox.SelectionChanged -= eventDelegate;
                return null;
            }
        }

        internal sealed class SelectionChangedRelay
        {
            /// <summary>
            /// Curried callback that takes the sender, then the RoutedEventArgs.
            /// </summary>
            public FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback;

            public SelectionChangedRelay(FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            internal void Invoke(object sender, System.Windows.RoutedEventArgs e)
            {
                // Applies the callback to both arguments in one InvokeFast call.
                FSharpFunc<object, System.Windows.RoutedEventArgs>.InvokeFast<Unit>(callback, sender, e);
            }
        }

        internal sealed class SelectionChangedHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>>, System.Windows.RoutedEventHandler>
        {
            internal SelectionChangedHandlerFactory()
            {
            }

            public override System.Windows.RoutedEventHandler Invoke(FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback)
            {
                // A new relay is made per call, so keep the returned delegate if it is to be
                // removed later.
                return new System.Windows.RoutedEventHandler(new SelectionChangedRelay(callback).Invoke);
            }

            /// <summary>
            /// The factory holds no state, so one instance is shared.
            /// </summary>
            internal static readonly SelectionChangedHandlerFactory Instance = new SelectionChangedHandlerFactory();
        }

        internal sealed class SizeSubjectNotifier : FSharpFunc<Tuple<double, double>, Unit>
        {
            /// <summary>
            /// Latest size pair, replayed to new subscribers.
            /// </summary>
            public BehaviorSubject<Tuple<double, double>> subject;

            internal SizeSubjectNotifier(BehaviorSubject<Tuple<double, double>> subject)
            {
                this.subject = subject;
            }

            public override Unit Invoke(Tuple<double, double> x)
            {
                // Pushes the pair unchanged, as SizeSubjectPusher does.
                subject.OnNext(x);
                return null;
            }
        }

        internal sealed class IsScaleAboveOne : FSharpFunc<double, bool>
        {
            internal IsScaleAboveOne()
            {
            }

            public override bool Invoke(double s)
            {
                // The comparison is strict: 1.5 gives true, exactly 1.0 gives false, and NaN gives
                // false because every comparison with NaN is false.
                return s > 1.0;
            }

            /// <summary>
            /// Holds no state, so one instance is shared.
            /// </summary>
            internal static readonly IsScaleAboveOne Instance = new IsScaleAboveOne();
        }

        //Image
        internal sealed class ImageFrameworkElementAdapter : FSharpFunc<System.Windows.Controls.Image, Unit>
        {
            /// <summary>
            /// Continuation for any FrameworkElement, wrapped so it can be used where an
            /// Image-typed function is required.
            /// </summary>
            public FSharpFunc<System.Windows.FrameworkElement, Unit> Continuation;

            internal ImageFrameworkElementAdapter(FSharpFunc<System.Windows.FrameworkElement, Unit> continuation)
            {
                this.Continuation = continuation;
            }

            public override Unit Invoke(System.Windows.Controls.Image image)
            {
                // Upcasts the Image and returns the continuation's result.
                return Continuation.Invoke(image);
            }
        }

        //Video
        internal sealed class MediaEndedAdder : FSharpFunc<System.Windows.RoutedEventHandler, Unit>
        {
            /// <summary>
            /// MediaElement whose MediaEnded event is being wired.
            /// </summary>
            public System.Windows.Controls.MediaElement video;

            internal MediaEndedAdder(System.Windows.Controls.MediaElement video)
            {
                this.video = video;
            }

            public override Unit Invoke(System.Windows.RoutedEventHandler eventDelegate)
            {
                // Adding the same delegate twice makes it fire twice when playback ends.
                video.MediaEnded += eventDelegate;
                return null;
            }
        }

        internal sealed class MediaEndedRemover : FSharpFunc<System.Windows.RoutedEventHandler, Unit>
        {
            public System.Windows.Controls.MediaElement video;

            internal MediaEndedRemover(System.Windows.Controls.MediaElement video)
            {
                this.video = video;
            }

            public override Unit Invoke(System.Windows.RoutedEventHandler eventDelegate)
            {
                // Detaches only by delegate equality, so pass the delegate the factory returned
                // and the adder attached.
                video.MediaEnded -= eventDelegate;
                return null;
            }
        }

        internal sealed class MediaEndedRelay
        {
            /// <summary>
            /// Curried callback that takes the sender, then the RoutedEventArgs.
            /// </summary>
            public FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback;

            public MediaEndedRelay(FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            internal void Invoke(object sender, System.Windows.RoutedEventArgs e)
            {
                // Applies the callback to sender and e together through InvokeFast.
                FSharpFunc<object, System.Windows.RoutedEventArgs>.InvokeFast<Unit>(callback, sender, e);
            }
        }

        internal sealed class MediaEndedHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>>, System.Windows.RoutedEventHandler>
        {
            internal MediaEndedHandlerFactory()
            {
            }

            public override System.Windows.RoutedEventHandler Invoke(FSharpFunc<object, FSharpFunc<System.Windows.RoutedEventArgs, Unit>> callback)
            {
                // Each call wraps the callback in a new relay, so delegates from separate calls do
                // not compare equal.
                return new System.Windows.RoutedEventHandler(new MediaEndedRelay(callback).Invoke);
            }

            /// <summary>
            /// The factory holds no state, so one instance is shared.
            /// </summary>
            internal static readonly MediaEndedHandlerFactory Instance = new MediaEndedHandlerFactory();
        }

        internal sealed partial class MediaEndedNotifier : FSharpFunc<System.Windows.RoutedEventArgs, Unit>
        {
            public override Unit Invoke(System.Windows.RoutedEventArgs _)
            {
                // The event args are ignored, and OnNext(null) is called on
                // abstractVideo.mediaEnded, so subscribers get a payload-free signal each time
                // playback reaches the end.
                abstractVideo.mediaEnded.OnNext(null);
                return null;
            }
        }

        internal sealed partial class VideoPlayer : FSharpFunc<Tuple<double, Tuple<bool, FSharpOption<string>>>, Unit>
        {
            /// <summary>
            /// MediaElement this player acts on.
            /// </summary>
            public System.Windows.Controls.MediaElement video;
        }
    }
}
