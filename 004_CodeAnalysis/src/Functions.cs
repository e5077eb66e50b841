using System;
using System.Collections;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

public static partial class CrossPlatformUI
{
    public static Point zeroPoint => new Point(0.0, 0.0);

    /// <summary>
    /// Appends the content after the existing children, so it is drawn on top of them, and pushes
    /// the new array; the old array is left as it was.
    /// </summary>
    public static void addChild<Key, NativeBitmapImage>(BehaviorSubject<Content<Key, NativeBitmapImage>[]> children, Content<Key, NativeBitmapImage> content)
    {
        children.OnNext(ArrayModule.Append(children.Value, new[] { content }));
    }

    /// <summary>
    /// A container with the same defaults as an element of the markup that sets no attribute:
    /// no name and no size, stretched in both directions, no margin, no background, fully
    /// opaque, visible and hit-testable, with fresh subjects for every event.
    /// </summary>
    public static Container<Key, NativeBitmapImage> createNewContainer<Key, NativeBitmapImage>()
    {
        return new Container<Key, NativeBitmapImage>(
            new BehaviorSubject<FSharpOption<string>>(null),
            false,
            new BehaviorSubject<FSharpOption<double>>(null),
            new BehaviorSubject<FSharpOption<double>>(null),
            new BehaviorSubject<HorizontalAlignment>(HorizontalAlignment.Stretch),
            new BehaviorSubject<VerticalAlignment>(VerticalAlignment.Stretch),
            new BehaviorSubject<Tuple<double, double, double, double>>(new Tuple<double, double, double, double>(0, 0, 0, 0)),
            new BehaviorSubject<Tuple<double, double, double, double>>(new Tuple<double, double, double, double>(0, 0, 0, 0)),
            new BehaviorSubject<FSharpOption<Color>>(null),
            new BehaviorSubject<double>(1.0),
            new BehaviorSubject<double>(0),
            new BehaviorSubject<double>(0),
            new BehaviorSubject<double>(1),
            new BehaviorSubject<FSharpOption<Cursor>>(null),
            new BehaviorSubject<bool>(true),
            new BehaviorSubject<bool>(false),
            new BehaviorSubject<bool>(true),
            new BehaviorSubject<FSharpOption<Tuple<IObservable<Tuple<string, FSharpOption<string>>>, Content<Key, NativeBitmapImage>>>>(null),
            "",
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
            new Subject<Unit>(),
            new Subject<Unit>(),
            new Subject<FSharpList<Tuple<Container<Key, NativeBitmapImage>, AnimationType, FSharpOption<double>, double, FSharpOption<TimeSpan>, TimeSpan, AnimationEase, Tuple<FSharpOption<FSharpFunc<Unit, Unit>>>>>>(),
            new BehaviorSubject<FSharpFunc<Unit, FSharpOption<object>>>(FuncConvert.FromFunc<Unit, FSharpOption<object>>(_ => null)),
            new BehaviorSubject<bool>(false),
            new BehaviorSubject<FSharpFunc<Point, FSharpOption<Content<Key, NativeBitmapImage>>>>(FuncConvert.FromFunc<Point, FSharpOption<Content<Key, NativeBitmapImage>>>(_ => null)));
    }

    /// <summary>
    /// The callers use it exactly as createNewContainer, and nothing shows a different default.
    /// </summary>
    public static Container<Key, NativeBitmapImage> createNewContainerAlt<Key, NativeBitmapImage>() => createNewContainer<Key, NativeBitmapImage>();

    /// <summary>
    /// Black 12-point Segoe UI, left aligned and centred vertically, without wrapping.
    /// </summary>
    public static TextBlock createNewTextBlock()
    {
        return new TextBlock(
            new BehaviorSubject<string>(""),
            new BehaviorSubject<string>("Segoe UI"),
            new BehaviorSubject<FontWeight>(FontWeight.Regular),
            new BehaviorSubject<FontStyle>(FontStyle.Normal),
            new BehaviorSubject<double>(12.0),
            new BehaviorSubject<Color>(Colors.black),
            new BehaviorSubject<TextAlignment>(TextAlignment.Left),
            new BehaviorSubject<VerticalTextAlignment>(VerticalTextAlignment.Centre),
            new BehaviorSubject<bool>(false),
            new BehaviorSubject<FSharpOption<double>>(null),
            new BehaviorSubject<Tuple<double, double>>(Tuple.Create(0.0, 0.0)));
    }

    /// <summary>
    /// The same defaults as the markup's text box: empty, editable, caret shown, no selection,
    /// and every character index at an all-zero rectangle until the native side lays it out.
    /// </summary>
    public static TextBox createNewTextBox()
    {
        return new TextBox(
            new BehaviorSubject<string>("Segoe UI"),
            new BehaviorSubject<FontWeight>(FontWeight.Regular),
            new BehaviorSubject<double>(12.0),
            new BehaviorSubject<Color>(Colors.black),
            new BehaviorSubject<TextAlignment>(TextAlignment.Left),
            new BehaviorSubject<VerticalTextAlignment>(VerticalTextAlignment.Centre),
            new BehaviorSubject<bool>(false),
            new BehaviorSubject<FSharpOption<double>>(null),
            new BehaviorSubject<Tuple<double, double>>(Tuple.Create(0.0, 0.0)),
            new BehaviorSubject<FSharpOption<Tuple<int, int>>>(null),
            new BehaviorSubject<bool>(false),
            new Subject<Unit>(),
            new BehaviorSubject<FSharpFunc<int, Tuple<double, double, double, double>>>(FuncConvert.FromFunc<int, Tuple<double, double, double, double>>(_ => Tuple.Create(0.0, 0.0, 0.0, 0.0))),
            new BehaviorSubject<string>(""),
            new BehaviorSubject<bool>(true),
            new BehaviorSubject<bool>(true));
    }

    public static ComboBox createNewComboBox()
    {
        return new ComboBox(
            new BehaviorSubject<FSharpList<Tuple<string, string>>>(FSharpList<Tuple<string, string>>.Empty),
            new BehaviorSubject<FSharpOption<string>>(null),
            new BehaviorSubject<bool>(true),
            new BehaviorSubject<bool>(false));
    }

    /// <summary>
    /// A visible, solid, square-ended black stroke one unit thick.
    /// </summary>
    public static StrokeProperties createStrokeProperties()
    {
        return new StrokeProperties(
            new BehaviorSubject<double>(1.0),
            new BehaviorSubject<Color>(Colors.black),
            new BehaviorSubject<bool>(false),
            new BehaviorSubject<double[]>(new double[0]),
            new BehaviorSubject<bool>(true));
    }

    /// <summary>
    /// The container of any content but a ContentShape or a WPFElement, which have none.
    /// </summary>
    public static Container<Key, NativeBitmapImage> getContentContainer<Key, NativeBitmapImage>(Content<Key, NativeBitmapImage> content)
    {
        switch (content.Tag)
        {
            case 0: return ((Content<Key, NativeBitmapImage>.TextBox)content).item1;
            case 1: return ((Content<Key, NativeBitmapImage>.Image)content).item1;
            case 2: return ((Content<Key, NativeBitmapImage>.Video)content).item1;
            case 3: return ((Content<Key, NativeBitmapImage>.TextBlock)content).item1;
            case 4: return ((Content<Key, NativeBitmapImage>.ComboBox)content).item1;
            case 5: return ((Content<Key, NativeBitmapImage>.Grid)content).item1;
            case 6: return ((Content<Key, NativeBitmapImage>.ScrollViewer)content).item1;
            case 7: return ((Content<Key, NativeBitmapImage>.Canvas)content).item1;
            case 8: return ((Content<Key, NativeBitmapImage>.Border)content).item1;
            case 9: return ((Content<Key, NativeBitmapImage>.Rectangle)content).item1;
            case 10: return ((Content<Key, NativeBitmapImage>.Ellipse)content).item;
            case 12: return ((Content<Key, NativeBitmapImage>.Window)content).item1;
            default: throw new ArgumentException("This content has no container: " + content.GetType().Name, nameof(content));
        }
    }

    /// <summary>
    /// TextBlock's hash: its fields folded from the last to the first.
    /// </summary>
    internal static int textBlockHash(IEqualityComparer comp, TextBlock t, Unit unitVar)
    {
        object[] fields = { t._expectedSize, t._maxWidth, t._wordWrap, t._verticalAlignment, t._textAlignment, t._color, t._fontSize, t._fontStyle, t._fontWeight, t._fontFamily, t._text };
        int hash = 0;
        foreach (object field in fields)
        {
            hash = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, field) + ((hash << 6) + (hash >> 2));
        }
        return hash;
    }

    /// <summary>
    /// The rest of TextBlock.Equals(object, comp), after text, font family and weight.
    /// </summary>
    internal static bool textBlockRestEqual(TextBlock t, TextBlock other, IEqualityComparer comp, Unit unitVar)
    {
        return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, t._fontStyle, other._fontStyle)
            && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, t._fontSize, other._fontSize)
            && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, t._color, other._color)
            && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, t._textAlignment, other._textAlignment)
            && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, t._verticalAlignment, other._verticalAlignment)
            && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, t._wordWrap, other._wordWrap)
            && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, t._maxWidth, other._maxWidth)
            && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, t._expectedSize, other._expectedSize);
    }

    /// <summary>
    /// The rest of TextBlock.Equals(TextBlock), after text.
    /// </summary>
    internal static bool textBlockRestEqualER(TextBlock t, TextBlock other, Unit unitVar)
    {
        return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(t._fontFamily, other._fontFamily)
            && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(t._fontWeight, other._fontWeight)
            && textBlockRestEqual(t, other, LanguagePrimitives.GenericEqualityERComparer, null);
    }
}
