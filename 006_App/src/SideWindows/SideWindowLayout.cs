/*
 * Builds a side panel's content tree from code. Each factory method makes a fresh container
 * through NewContainer, wraps a new control record around it, and passes the result through Named,
 * so a non-null name is registered in both dictionaries. The container also gets that name pushed
 * into its name stream. Registration happens while the tree is built, so a lookup by name succeeds
 * only after the factory call that used that name has run. The static At and Background helpers
 * change an already-built element's container and return the same content, so they can wrap a
 * factory call inline.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using static CrossPlatformUI;

namespace SideWindows
{
    /// <summary>
    /// Builds a side panel's content tree in code and remembers every named element, so that the
    /// panel's closures find them by name through getContent and getContainer. A name that was
    /// never given throws KeyNotFoundException.
    /// </summary>
    internal sealed class SideWindowLayout<Key, NativeBitmapImage>
    {
        /// <summary>
        /// The indexer assigns rather than adds, so a second element built under the same name
        /// replaces the first without an error.
        /// </summary>
        private readonly Dictionary<string, Content<Key, NativeBitmapImage>> contents = new Dictionary<string, Content<Key, NativeBitmapImage>>();

        /// <summary>
        /// Gets the same keys as contents whenever a factory method receives a name, because every
        /// factory method passes its name on to NewContainer.
        /// </summary>
        private readonly Dictionary<string, Container<Key, NativeBitmapImage>> containers = new Dictionary<string, Container<Key, NativeBitmapImage>>();

        /// <summary>
        /// Each read makes a new F# function wrapper. The dictionary lookup runs only when that
        /// function is applied, so names registered after the wrapper was taken are still found.
        /// </summary>
        internal FSharpFunc<string, Content<Key, NativeBitmapImage>> getContent => FSharpFunc<string, Content<Key, NativeBitmapImage>>.FromConverter(name => contents[name]);

        internal FSharpFunc<string, Container<Key, NativeBitmapImage>> getContainer => FSharpFunc<string, Container<Key, NativeBitmapImage>>.FromConverter(name => containers[name]);

        /// <summary>
        /// For a non-null name, publishes Some(name) on the container's name stream and records the
        /// container. A null name leaves the container unnamed and unrecorded.
        /// </summary>
        internal Container<Key, NativeBitmapImage> NewContainer(string name)
        {
            Container<Key, NativeBitmapImage> container = createNewContainer<Key, NativeBitmapImage>();
            if (name != null)
            {
                container.name.OnNext(FSharpOption<string>.Some(name));
                containers[name] = container;
            }
            return container;
        }

        /// <summary>
        /// Returns the same instance it was given, so every factory method can return its result
        /// directly.
        /// </summary>
        private Content<Key, NativeBitmapImage> Named(string name, Content<Key, NativeBitmapImage> content)
        {
            if (name != null)
            {
                contents[name] = content;
            }
            return content;
        }

        /// <summary>
        /// The children sit in a BehaviorSubject seeded with the params array. The grid starts with
        /// them, and a later OnNext replaces the whole set at once.
        /// </summary>
        internal Content<Key, NativeBitmapImage> Grid(string name, params Content<Key, NativeBitmapImage>[] children)
        {
            return Named(name, Content<Key, NativeBitmapImage>.NewGrid(NewContainer(name), new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(children)));
        }

        /// <summary>
        /// Holds its children the same way as Grid: a seeded BehaviorSubject whose whole array can
        /// be swapped later.
        /// </summary>
        internal Content<Key, NativeBitmapImage> Canvas(string name, params Content<Key, NativeBitmapImage>[] children)
        {
            return Named(name, Content<Key, NativeBitmapImage>.NewCanvas(NewContainer(name), new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(children)));
        }

        internal Content<Key, NativeBitmapImage> Text(string name, double fontSize, Color color)
        {
            // Font size and colour are pushed before the text block is wrapped, so anything that
            // reads the subjects afterwards sees the requested values first.
            TextBlock textBlock = createNewTextBlock();
            textBlock.fontSize.OnNext(fontSize);
            textBlock.color.OnNext(color);
            return Named(name, Content<Key, NativeBitmapImage>.NewTextBlock(NewContainer(name), textBlock));
        }

        internal Content<Key, NativeBitmapImage> TextBox(string name)
        {
            return Named(name, Content<Key, NativeBitmapImage>.NewTextBox(NewContainer(name), createNewTextBox()));
        }

        internal Content<Key, NativeBitmapImage> Image(string name)
        {
            // The subject starts at null, which is F#'s None for an option, so the image shows
            // nothing until a bitmap is pushed.
            return Named(name, Content<Key, NativeBitmapImage>.NewImage(NewContainer(name), new BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>>(null)));
        }

        internal Content<Key, NativeBitmapImage> Video(string name)
        {
            // The string option subject starts as None. The two plain Subjects hold no value and
            // carry only events sent after a subscriber attaches.
            return Named(name, Content<Key, NativeBitmapImage>.NewVideo(NewContainer(name), new Video(new BehaviorSubject<FSharpOption<string>>(null), new Subject<Unit>(), new Subject<TimeSpan>())));
        }

        internal Content<Key, NativeBitmapImage> Rectangle(string name, double radius)
        {
            return Named(name, Content<Key, NativeBitmapImage>.NewRectangle(NewContainer(name), new BehaviorSubject<double>(radius)));
        }

        internal Content<Key, NativeBitmapImage> ScrollViewer(string name, Content<Key, NativeBitmapImage> child)
        {
            // The child goes into its own BehaviorSubject so it can be swapped later. The
            // ScrollViewer record's double subject starts at 0.0.
            return Named(name, Content<Key, NativeBitmapImage>.NewScrollViewer(NewContainer(name), new BehaviorSubject<Content<Key, NativeBitmapImage>>(child), new ScrollViewer(new BehaviorSubject<double>(0.0))));
        }

        /// <summary>
        /// A one-pixel border drawn around the child, in the colour its Border record holds.
        /// </summary>
        internal Content<Key, NativeBitmapImage> Border(string name, Content<Key, NativeBitmapImage> child)
        {
            // The colour starts black and the thickness tuple is 1.0 on all four sides. Both are
            // subjects, so a caller can push new values after the border is built.
            Border border = new Border(new BehaviorSubject<Color>(Colors.black), new BehaviorSubject<Tuple<double, double, double, double>>(new Tuple<double, double, double, double>(1.0, 1.0, 1.0, 1.0)));
            return Named(name, Content<Key, NativeBitmapImage>.NewBorder(NewContainer(name), new BehaviorSubject<Content<Key, NativeBitmapImage>>(child), border));
        }

        /// <summary>
        /// Places the content at (left, top) of its parent; a size of 0 or less leaves that side
        /// to the content.
        /// </summary>
        internal static Content<Key, NativeBitmapImage> At(Content<Key, NativeBitmapImage> content, double left, double top, double width, double height)
        {
            // Example: At(c, 10, 20, 0, 50) anchors c top-left, sets the margin to (10, 20, 0, 0),
            // the width to None and the height to Some(50).
            Container<Key, NativeBitmapImage> container = getContentContainer(content);
            container.horizontalAlignment.OnNext(HorizontalAlignment.Left);
            container.verticalAlignment.OnNext(VerticalAlignment.Top);
            container.margin.OnNext(new Tuple<double, double, double, double>(left, top, 0.0, 0.0));
            container.width.OnNext(width > 0.0 ? FSharpOption<double>.Some(width) : null);
            container.height.OnNext(height > 0.0 ? FSharpOption<double>.Some(height) : null);
            return content;
        }

        /// <summary>
        /// Sets only the background option. Alignment, size and margin keep whatever values they
        /// already had.
        /// </summary>
        internal static Content<Key, NativeBitmapImage> Background(Content<Key, NativeBitmapImage> content, Color color)
        {
            getContentContainer(content).background.OnNext(FSharpOption<Color>.Some(color));
            return content;
        }
    }
}
