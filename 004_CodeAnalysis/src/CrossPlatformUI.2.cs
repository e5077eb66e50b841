/*
 * Converts a tree of ReaderNode values (a type name, a string attribute map and child nodes) into
 * Content values whose properties are held in reactive subjects. Each node first gets a Container
 * built from its attributes, with fixed defaults where an attribute is missing or fails to parse.
 * The node's Type then picks the Content case, and children are converted by recursing into
 * ContentOfNode. Nodes whose Type matches no case, and their subtrees, come back as None and are
 * dropped from their parent's child list.
 */
using System;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

public static partial class CrossPlatformUI
{
/// <summary>
/// Returns None (null) for an unrecognised node type; otherwise Some content. Child nodes are
/// converted fresh inside each case, so each call builds a new set of subjects for the whole
/// subtree.
/// </summary>
internal static FSharpOption<Content<Key, NativeBitmapImage>> ContentOfNode<Key, NativeBitmapImage>(ReaderNode node)
{
// Wraps the recursive call as an F# function so ListModule.Map can apply it to node.Children.
FSharpFunc<ReaderNode, FSharpOption<Content<Key, NativeBitmapImage>>> by = FuncConvert.FromFunc<ReaderNode, FSharpOption<Content<Key, NativeBitmapImage>>>(x => ContentOfNode<Key, NativeBitmapImage>(x));
// Identity used with ListModule.Choose: Some values are unwrapped and None values removed. For
// example, children [Grid, Unknown, Rectangle] map to [Some g, None, Some r], and Choose yields
// [g, r].
FSharpFunc<FSharpOption<Content<Key, NativeBitmapImage>>, FSharpOption<Content<Key, NativeBitmapImage>>> keep = FuncConvert.FromFunc<FSharpOption<Content<Key, NativeBitmapImage>>, FSharpOption<Content<Key, NativeBitmapImage>>>(x => x);
// Gives None when the attribute is absent; lookup is by exact key.
FSharpOption<string> attribute(string name) => MapModule.TryFind<string, string>(name, node.Attributes);
// For parsers that return an option, so a value that fails to parse counts the same as a missing
// attribute.
FSharpOption<U> parsed<U>(string name, Func<string, FSharpOption<U>> parse)
{
FSharpOption<string> value = attribute(name);
return value == null ? null : parse(value.Value);
}
// For parsers that return a plain value; a present attribute is always wrapped in Some with
// whatever the parser returns.
FSharpOption<U> mapped<U>(string name, Func<string, U> parse)
{
FSharpOption<string> value = attribute(name);
return value == null ? null : FSharpOption<U>.Some(parse(value.Value));
}
// FSharpOption's None is null in C#, so the null test is the None check.
U orDefault<U>(FSharpOption<U> option, U fallback) => option == null ? fallback : option.Value;
// Attribute-driven defaults: Stretch alignments, zero margin, opacity 1.0, visible, no clipping,
// hit-testable, empty Tag. Visibility is true when absent and otherwise only when the text is
// exactly "Visible", so "Collapsed" or "visible" gives false. The second argument is true only for
// Border nodes. The remaining subjects start from constants that no attribute changes.
Container<Key, NativeBitmapImage> c = new Container<Key, NativeBitmapImage>(
new BehaviorSubject<FSharpOption<string>>(attribute("Name")),
string.Equals(node.Type, "Border"),
new BehaviorSubject<FSharpOption<double>>(parsed("Width", x => ParseDouble(x))),
new BehaviorSubject<FSharpOption<double>>(parsed("Height", x => ParseDouble(x))),
new BehaviorSubject<HorizontalAlignment>(orDefault(mapped("HorizontalAlignment", x => ParseHorizontalAlignment(x)), HorizontalAlignment.Stretch)),
new BehaviorSubject<VerticalAlignment>(orDefault(mapped("VerticalAlignment", x => ParseVerticalAlignment(x)), VerticalAlignment.Stretch)),
new BehaviorSubject<Tuple<double, double, double, double>>(orDefault(mapped("Margin", x => ParseThickness(x)), new Tuple<double, double, double, double>(0, 0, 0, 0))),
new BehaviorSubject<Tuple<double, double, double, double>>(new Tuple<double, double, double, double>(0, 0, 0, 0)),
new BehaviorSubject<FSharpOption<Color>>(parsed("Background", x => ParseColor(x))),
new BehaviorSubject<double>(orDefault(parsed("Opacity", x => ParseDouble(x)), 1.0)),
new BehaviorSubject<double>(0),
new BehaviorSubject<double>(0),
new BehaviorSubject<double>(1),
new BehaviorSubject<FSharpOption<Cursor>>(mapped("Cursor", x => ParseCursor(x))),
new BehaviorSubject<bool>(orDefault(mapped("Visibility", x => string.Equals(x, "Visible")), true)),
new BehaviorSubject<bool>(orDefault(parsed("ClipToBounds", x => ParseBool(x)), false)),
new BehaviorSubject<bool>(orDefault(parsed("IsHitTestVisible", x => ParseBool(x)), true)),
new BehaviorSubject<FSharpOption<Tuple<IObservable<Tuple<string, FSharpOption<string>>>, Content<Key, NativeBitmapImage>>>>(null),
orDefault(attribute("Tag"), ""),
new Subject<MouseArgs>(),
new Subject<MouseArgs>(),
new Subject<MouseArgs>(),
new Subject<MouseArgs>(),
new Subject<MouseArgs>(),
new Subject<double>(),
new Subject<MouseArgs>(),
new Subject<MouseArgs>(),
new Subject<MouseArgs>(),
new Subject<MouseArgs>(),
new Subject<MouseArgs>(),
new Subject<Microsoft.FSharp.Core.Unit>(),
new Subject<Microsoft.FSharp.Core.Unit>(),
new Subject<FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>>>>>(),
new BehaviorSubject<FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpOption<object>>>(FuncConvert.FromFunc<Microsoft.FSharp.Core.Unit, FSharpOption<object>>(_ => null)),
new BehaviorSubject<bool>(false),
new BehaviorSubject<FSharpFunc<Point, FSharpOption<Content<Key, NativeBitmapImage>>>>(FuncConvert.FromFunc<Point, FSharpOption<Content<Key, NativeBitmapImage>>>(_ => null)));
// Type names are compared case-sensitively; "grid" falls through to the final None.
switch (node.Type)
{
case "Grid":
case "UserControl":
// Grid and UserControl produce the same Grid content. It holds every child that converted, kept in
// the original order.
return new FSharpOption<Content<Key, NativeBitmapImage>>(Content<Key, NativeBitmapImage>.NewGrid(c, new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(ListModule.ToArray<Content<Key, NativeBitmapImage>>(ListModule.Choose<FSharpOption<Content<Key, NativeBitmapImage>>, Content<Key, NativeBitmapImage>>(keep, ListModule.Map<ReaderNode, FSharpOption<Content<Key, NativeBitmapImage>>>(by, node.Children))))));
case "ScrollViewer":
return new FSharpOption<Content<Key, NativeBitmapImage>>(Content<Key, NativeBitmapImage>.NewScrollViewer(c, new BehaviorSubject<Content<Key, NativeBitmapImage>>(ListModule.Item<Content<Key, NativeBitmapImage>>(0, ListModule.Choose<FSharpOption<Content<Key, NativeBitmapImage>>, Content<Key, NativeBitmapImage>>(keep, ListModule.Map<ReaderNode, FSharpOption<Content<Key, NativeBitmapImage>>>(by, node.Children)))), new ScrollViewer(new BehaviorSubject<double>(0))));
case "Canvas":
return new FSharpOption<Content<Key, NativeBitmapImage>>(Content<Key, NativeBitmapImage>.NewCanvas(c, new BehaviorSubject<Content<Key, NativeBitmapImage>[]>(ListModule.ToArray<Content<Key, NativeBitmapImage>>(ListModule.Choose<FSharpOption<Content<Key, NativeBitmapImage>>, Content<Key, NativeBitmapImage>>(keep, ListModule.Map<ReaderNode, FSharpOption<Content<Key, NativeBitmapImage>>>(by, node.Children))))));
case "Border":
// BorderBrush defaults to transparent and BorderThickness to zero on all sides, in addition to the
// Container built above.
var b = new Border(new BehaviorSubject<Color>(orDefault(parsed("BorderBrush", x => ParseColor(x)), Colors.transparent)),new BehaviorSubject<Tuple<double, double, double, double>>(orDefault(mapped("BorderThickness", x => ParseThickness(x)), new Tuple<double, double, double, double>(0, 0, 0, 0))));
return new FSharpOption<Content<Key, NativeBitmapImage>>(Content<Key, NativeBitmapImage>.NewBorder(c, new BehaviorSubject<Content<Key, NativeBitmapImage>>(ListModule.Item<Content<Key, NativeBitmapImage>>(0, ListModule.Choose<FSharpOption<Content<Key, NativeBitmapImage>>, Content<Key, NativeBitmapImage>>(keep, ListModule.Map<ReaderNode, FSharpOption<Content<Key, NativeBitmapImage>>>(by, node.Children)))), b));
case "Image":
// The image source starts as None; no attribute sets it here.
return new FSharpOption<Content<Key, NativeBitmapImage>>(Content<Key, NativeBitmapImage>.NewImage(c, new BehaviorSubject<FSharpOption<BitmapImage<NativeBitmapImage>>>(null)));
case "Video":
var v = new Video(new BehaviorSubject<FSharpOption<string>>(null),new Subject<Microsoft.FSharp.Core.Unit>(),new Subject<TimeSpan>());
return new FSharpOption<Content<Key, NativeBitmapImage>>(Content<Key, NativeBitmapImage>.NewVideo(c, v));
case "Rectangle":
// Fill is pushed after construction, overwriting the container's current Fill value. A missing or
// unparsable Fill sends None.
c.Fill.OnNext(parsed("Fill", x => ParseColor(x)));
return new FSharpOption<Content<Key, NativeBitmapImage>>(Content<Key, NativeBitmapImage>.NewRectangle(c, new BehaviorSubject<double>(0)));
case "Ellipse":
c.Fill.OnNext(parsed("Fill", x => ParseColor(x)));
return new FSharpOption<Content<Key, NativeBitmapImage>>(Content<Key, NativeBitmapImage>.NewEllipse(c));
case "TextBlock":
// Text controls are built by separate helpers that receive the already-built container, with None
// passed as the third argument.
return TextBlockOfNode<Key, NativeBitmapImage>(node, c, null);
case "TextBox":
return TextBoxOfNode<Key, NativeBitmapImage>(node, c, null);
case "Window":
// All window state starts from constants (identity point transforms, empty key arrays, Titlebar
// style), and none of it is read from the node's attributes.
var w = new Window<Key>(new Subject<Microsoft.FSharp.Core.Unit>(),new BehaviorSubject<TopMostMode>(TopMostMode.NotTopMost),new BehaviorSubject<bool>(false),new BehaviorSubject<Tuple<Point, FSharpOption<string>>>(new Tuple<Point, FSharpOption<string>>(zeroPoint, null)),new BehaviorSubject<double>(0),new BehaviorSubject<double>(0),new BehaviorSubject<bool>(false),new BehaviorSubject<double>(1),new BehaviorSubject<double>(1),new BehaviorSubject<FSharpOption<Rectangle>>(null),new Subject<Microsoft.FSharp.Core.Unit>(),new Subject<Microsoft.FSharp.Core.Unit>(),new Subject<FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>>(),new BehaviorSubject<bool>(false),new BehaviorSubject<bool>(false),new BehaviorSubject<FSharpOption<Tuple<double, double, double, double, string>>>(null),new Subject<Microsoft.FSharp.Core.Unit>(),new Subject<Microsoft.FSharp.Core.Unit>(),new Subject<Microsoft.FSharp.Core.Unit>(),new BehaviorSubject<double>(1),new BehaviorSubject<string>(""),new BehaviorSubject<Style>(Style.Titlebar),new Subject<Microsoft.FSharp.Core.Unit>(),new Subject<Tuple<Key[], Key>>(),new Subject<Tuple<Key[], Key>>(),new BehaviorSubject<Tuple<Key[], Key[]>>(new Tuple<Key[], Key[]>(Array.Empty<Key>(), Array.Empty<Key>())),new BehaviorSubject<FSharpFunc<Point, Point>>(FuncConvert.FromFunc<Point, Point>(p => p)),new BehaviorSubject<FSharpFunc<Point, Point>>(FuncConvert.FromFunc<Point, Point>(p => p)));
return new FSharpOption<Content<Key, NativeBitmapImage>>(Content<Key, NativeBitmapImage>.NewWindow(c, new BehaviorSubject<Content<Key, NativeBitmapImage>>(ListModule.Item<Content<Key, NativeBitmapImage>>(0, ListModule.Choose<FSharpOption<Content<Key, NativeBitmapImage>>, Content<Key, NativeBitmapImage>>(keep, ListModule.Map<ReaderNode, FSharpOption<Content<Key, NativeBitmapImage>>>(by, node.Children)))), w));
}
// Reached only when node.Type matches no case above.
return null;
}
}
